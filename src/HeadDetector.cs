using UnityEngine;

public class HeadDetector : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Ground")
        {
            // The head flag is set from any ground contact; there is no Stay handler, so it
            // follows only enter and exit events.
            gameObject.GetComponentInParent<ActionMan>().headOnGround = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Ground")
        {
            gameObject.GetComponentInParent<ActionMan>().headOnGround = false;
        }
    }
}
