using UnityEngine;

public class CheckGround : MonoBehaviour
{
    public ActionMan MyMan;

    // Start is called before the first frame update
    void Start()
    {
        MyMan = GetComponentInParent<ActionMan>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        // Stay also sets grounded, so leaving one ground collider while still touching another
        // restores the flag on the next physics step.
        if(other.gameObject.tag == "Ground")
            MyMan.grounded = true;
    }

    void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "Ground")
            MyMan.grounded = true;
    }

    void OnTriggerExit(Collider other)
    {
        // Exit clears the flag even if another ground collider is still touching.
        if(other.gameObject.tag == "Ground")
            MyMan.grounded = false;
    }
}
