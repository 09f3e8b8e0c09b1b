/*
 * Makes a bomb go off when this trigger touches any object with a Rigidbody whose tag is not
 * Death, and hands every other effect to the parent BombBOOM.
 */
using UnityEngine;

public class BombChild : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.GetComponent<Rigidbody>() && other.tag != "Death")
		{
			gameObject.GetComponentInParent<BombBOOM>().coll.enabled = false;
			// The object that touched the trigger is pushed straight up with 2000 units of force.
			// The parent's renderer and collider are turned off, its explosion, fire and sound are
			// turned on, and the whole bomb is destroyed 2 seconds later.
			other.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.up * 2000);
            gameObject.GetComponentInParent<BombBOOM>().expl.SetActive(true);
            gameObject.GetComponentInParent<BombBOOM>().fire.SetActive(true);
            gameObject.GetComponentInParent<BombBOOM>().gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponentInParent<BombBOOM>().gameObject.GetComponent<AudioSource>().enabled = true;
            Destroy(gameObject.GetComponentInParent<BombBOOM>().gameObject, 2.0f);
		}
	}
}
