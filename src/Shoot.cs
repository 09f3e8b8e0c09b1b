/*
 * A UI hold-to-aim button for player 1 that drives the PlayerController singleton's PlayerHand.
 * Pressing makes the arm kinematic and resets it, and each frame while held the arm turns at 150
 * degrees per second. Releasing hands it back to physics and fires through PlayerFire.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Shoot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public Transform PlayerHand;
    public bool HOLD;

    public bool Online;

    // Update is called once per frame
    private void Update()
    {
        // The Online branch matches Controll's MultiPlayer rule: PlayerId 0 turns around forward
        // and any other id turns around down, here at 150 instead of 115 degrees per second.
        if (Online)
        {
            if (HOLD)
            {
                if (GameControllerMP.Instance.PlayerId == 0)
                {
                    PersistentSingleton<PlayerController>.Instance.PlayerHand.transform.Rotate(Vector3.forward * Time.deltaTime * 150f);
                }
                else
                {
                    PersistentSingleton<PlayerController>.Instance.PlayerHand.transform.Rotate(Vector3.down * Time.deltaTime * 150f);
                }
            }
        }
        else
        {
            if (HOLD)
            {
                PersistentSingleton<PlayerController>.Instance.PlayerHand.transform.Rotate(Vector3.forward * Time.deltaTime * 150f);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The arm is made kinematic while held, so physics does not move it during the scripted
        // rotation.
        PersistentSingleton<PlayerController>.Instance.PlayerHand.GetComponent<Rigidbody>().isKinematic = true;
        PersistentSingleton<PlayerController>.Instance.ResetRotation();
        HOLD = true;
        Debug.Log(gameObject.name + " Was Clicked.");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        HOLD = false;


        PersistentSingleton<PlayerController>.Instance.PlayerHand.GetComponent<Rigidbody>().isKinematic = false;
        // Going through PlayerFire means the same button fires either a local or a networked
        // bullet, depending on the stored mode.
        PersistentSingleton<PlayerController>.Instance.PlayerFire();
        Debug.Log(gameObject.name + " Pointer up.");
    }
}
