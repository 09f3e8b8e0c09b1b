using UnityEngine;

/// <summary>
/// The parts of a bomb that BombChild sets off: its own collider, the explosion and the fire.
/// </summary>
public class BombBOOM : MonoBehaviour
{
    public Collider coll;
    public GameObject expl;
    public GameObject fire;
}
