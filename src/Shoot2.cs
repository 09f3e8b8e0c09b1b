/*
 * The same hold-to-aim button for the second local player. Pressing makes PlayerHand2 kinematic
 * and resets it through ResetRotation2, holding turns it around Vector3.down at 150 degrees per
 * second, and releasing returns it to physics and calls PlayerFire2. It has no online branch.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Shoot2 : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public Transform PlayerHand;
    public bool HOLD;

    // Update is called once per frame
    void Update()
    {
        if (HOLD)
        {

            PersistentSingleton<PlayerController>.Instance.PlayerHand2.transform.Rotate(Vector3.down * Time.deltaTime * 150f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        PersistentSingleton<PlayerController>.Instance.PlayerHand2.GetComponent<Rigidbody>().isKinematic = true;
        PersistentSingleton<PlayerController>.Instance.ResetRotation2();
        HOLD = true;
        Debug.Log(gameObject.name + " Was Clicked.");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        HOLD = false;
        PersistentSingleton<PlayerController>.Instance.PlayerHand2.GetComponent<Rigidbody>().isKinematic = false;
        PersistentSingleton<PlayerController>.Instance.PlayerFire2();
        Debug.Log(gameObject.name + " Pointer up.");
    }
}
