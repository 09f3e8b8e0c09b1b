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
			// One random point gives both position and rotation. An empty points array throws here.
			int point = Random.Range(0, points.Length);
			if(Multiplayer)
			{
				PhotonNetwork.Instantiate(prefabBomb.name, points[point].transform.position , points[point].transform.rotation, 0);
			}
			else
			{
				Instantiate(prefabBomb, points[point].transform.position , points[point].transform.rotation);
			}
			timer = 3;
		}
	}
}
