/*
 * Moves this object to MyPose's position every frame and zeroes its rotation when feet is set.
 * When online, a copy whose PhotonView is not owned locally gets a kinematic Rigidbody, so physics
 * does not move it.
 */
using UnityEngine;
using Photon.Pun;

public class setmypos : MonoBehaviour
{

    public Transform MyPose;
    public bool feet;

    public bool Online;
    PhotonView photonView;
    Rigidbody _rigidbody;

    // Use this for initialization
    void Start()
    {
        if (Online)
        {
            _rigidbody = GetComponent<Rigidbody>();
            photonView = GetComponent<PhotonView>();

            if (!photonView.IsMine)
            {
                _rigidbody.isKinematic = true;
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        transform.position = MyPose.position;

        if (feet)
        {
            transform.eulerAngles = Vector3.zero;
        }
    }
}
