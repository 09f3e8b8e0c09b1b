/*
 * Declares an empty MonoBehaviour named MPMan, with no fields or methods.
 */
using UnityEngine;

public class MPMan : MonoBehaviour
{
}
