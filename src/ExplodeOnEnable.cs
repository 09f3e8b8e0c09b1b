/*
 * When enabled, each Rigidbody in r gets a random push of 300 to 990 per axis.
 */
using UnityEngine;

public class ExplodeOnEnable : MonoBehaviour {

	public Rigidbody[] r;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnEnable()
	{
		foreach (var item in r)
		{
			item.AddForce(new Vector3(Random.Range(30, 100), Random.Range(30, 100), Random.Range(30, 100)) * 10);
		}
	}
}
