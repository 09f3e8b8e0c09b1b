using System;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private void Start()
    {
        this.photonView = base.GetComponent<global::Photon.Pun.PhotonView>();
    }

    private void Update()
    {
        bool playerBullet = this.playerBullet;
        bool player2Bullet = this.player2Bullet;
        if (playerBullet)
        {
            base.transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        else if (player2Bullet)
        {
            base.transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        else
        {
            base.transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        // Translate moves along the bullet's own local left, so z is pinned to 0 to keep it in the
        // play plane whatever its rotation.
        base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, 0f);
    }

    private void DestroyMe()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void OnEnable()
    {
        // This runs on every enable, so each activation schedules its own removal five seconds
        // later.
        base.Invoke("DestroyMe", 5f);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Anything without ActionMan, scenery included, removes the bullet with no other effect.
        bool flag = !collision.gameObject.GetComponent<ActionMan>();
        if (flag)
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
        bool flag2 = collision.gameObject.GetComponent<ActionMan>();
        if (flag2)
        {
            // Every fighter hit must carry ManPrefScript, and chosenSkin must be a valid index
            // into allMans; if allMans is empty no sound plays.
            for (int i = 0; i < collision.gameObject.GetComponent<ManPrefScript>().allMans.Length; i++)
            {
                collision.gameObject.GetComponent<ManPrefScript>().allMans[collision.gameObject.GetComponent<ManPrefScript>().chosenSkin].gameObject.GetComponent<AudioSource>().Play();
            }
            collision.gameObject.GetComponent<ActionMan>().timer = 1f;
            // This runs for every fighter hit, same side included, before the side checks.
            collision.gameObject.GetComponent<ActionMan>().gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            bool flag3 = this.player2Bullet && collision.gameObject.GetComponent<ActionMan>().player2;
            if (flag3)
            {
                // Disabling the collider stops further contacts this frame, since Destroy only
                // takes effect at the end of the frame.
                base.gameObject.GetComponent<BoxCollider>().enabled = false;
                UnityEngine.Object.Destroy(base.gameObject);
            }
            bool flag4 = this.playerBullet && collision.gameObject.GetComponent<ActionMan>().player;
            if (flag4)
            {
                base.gameObject.GetComponent<BoxCollider>().enabled = false;
                UnityEngine.Object.Destroy(base.gameObject);
            }
            // Player 2's bullet hitting the player; a bullet with neither flag is handled by the
            // later player check, so each hit pushes once.
            bool flag5 = this.player2Bullet && collision.gameObject.GetComponent<ActionMan>().player;
            if (flag5)
            {
                // Unparenting keeps the blood effect alive, because destroying the bullet also
                // destroys its children.
                this.bloodHit.SetActive(true);
                this.bloodHit.transform.parent = null;
                bool flag6 = !this.reverse;
                if (flag6)
                {
                    // reverse flips the push. By default a player is knocked left, and player2 and
                    // bots are knocked right, with a force of 150 along world axes.
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                bool flag7 = this.reverse;
                if (flag7)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                UnityEngine.Object.Destroy(base.gameObject);
            }
            bool flag8 = !this.player2Bullet && collision.gameObject.GetComponent<ActionMan>().player2;
            if (flag8)
            {
                this.bloodHit.SetActive(true);
                this.bloodHit.transform.parent = null;
                bool flag9 = !this.reverse;
                if (flag9)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                bool flag10 = this.reverse;
                if (flag10)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                UnityEngine.Object.Destroy(base.gameObject);
            }
            // A bullet with neither flag that hits a bot gets no push here; the bot check below
            // also matches and applies it.
            bool flag11 = !this.player2Bullet && !this.playerBullet && collision.gameObject.GetComponent<ActionMan>().BOT;
            if (flag11)
            {
                this.bloodHit.SetActive(true);
                this.bloodHit.transform.parent = null;
                base.gameObject.GetComponent<BoxCollider>().enabled = false;
                UnityEngine.Object.Destroy(base.gameObject);
            }
            bool flag12 = !this.player2Bullet && !this.playerBullet && collision.gameObject.GetComponent<ActionMan>().player;
            if (flag12)
            {
                this.bloodHit.SetActive(true);
                this.bloodHit.transform.parent = null;
                bool flag13 = !this.reverse;
                if (flag13)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                bool flag14 = this.reverse;
                if (flag14)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                UnityEngine.Object.Destroy(base.gameObject);
            }
            bool flag15 = !this.player2Bullet && collision.gameObject.GetComponent<ActionMan>().BOT;
            if (flag15)
            {
                this.bloodHit.SetActive(true);
                this.bloodHit.transform.parent = null;
                bool flag16 = !this.reverse;
                if (flag16)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                bool flag17 = this.reverse;
                if (flag17)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                UnityEngine.Object.Destroy(base.gameObject);
            }
        }
    }

    public bool playerBullet;

    public bool player2Bullet;

    public bool reverse;

    public GameObject bloodHit;

    private global::Photon.Pun.PhotonView photonView;
}
