using UnityEngine;

public class RotateInMenu : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about the Y axis at 150 degrees per second, whatever the frame rate.
        transform.Rotate(Vector3.down * Time.deltaTime * 150);
    }
}
