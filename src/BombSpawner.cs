using UnityEngine;
using Photon.Pun;

public class BombSpawner : MonoBehaviour {
	
	public GameObject prefabBomb;
	float timer;
	public GameObject[] points;
	public bool Multiplayer;
	// Use this for initialization
	void Start ()
	{
		// The first bomb drops after 1.5 seconds, then one every 3 seconds.
		timer = 1.5f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		timer -= Time.deltaTime;
		if (timer <= 0)
		{
			if(Multiplayer)
			{
				// Position and rotation come from two separate random picks, so a bomb can use one
				// point's position with another point's rotation. An empty points array throws
				// here.
				PhotonNetwork.Instantiate(prefabBomb.name, points[Random.Range(0, points.Length)].transform.position , points[Random.Range(0, points.Length)].transform.rotation, 0);
			}
			else
			{
				Instantiate(prefabBomb, points[Random.Range(0, points.Length)].transform.position , points[Random.Range(0, points.Length)].transform.rotation);
			}
			timer = 3;
		}
	}
}
