/*
 * Moves a projectile along its local negative x axis, removes it after five seconds, and applies
 * hit effects when it touches an ActionMan character. The flags playerBullet and player2Bullet
 * mark which side fired it, and the target's player, player2 and BOT flags pick the outcome.
 * Same-side hits remove the bullet quietly, while other hits show bloodHit and push the target
 * sideways, with reverse flipping the push direction. Contact with anything that is not a
 * character just destroys the bullet.
 */
using Photon.Pun;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private void Start()
    {
        photonView = GetComponent<PhotonView>();
    }

    private void Update()
    {
        // Every branch moves at the same 40 units per second along local -x, so the flags only
        // matter on collision. Over the five-second lifetime that is about 200 units.
        if (playerBullet)
        {
            transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        else if (player2Bullet)
        {
            transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        else
        {
            transform.Translate(Vector3.left * Time.deltaTime * 40f);
        }
        // Z is reset to 0 every frame, so the bullet stays on the z = 0 plane even if its rotation
        // tilts the movement.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
    }

    private void DestroyMe()
    {
        Destroy(gameObject);
    }

    private void OnEnable()
    {
        // The timer is scheduled each time the object is enabled, so the 5-second lifetime counts
        // from activation rather than creation.
        Invoke("DestroyMe", 5f);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.GetComponent<ActionMan>())
        {
            Destroy(gameObject);
        }
        // Unity defers Destroy to the end of the frame, so the checks below still run in this call
        // even after an earlier Destroy.
        if (collision.gameObject.GetComponent<ActionMan>())
        {
            // Plays the AudioSource on the allMans entry at chosenSkin, and the loop repeats that
            // same call once per entry.
            for (int i = 0; i < collision.gameObject.GetComponent<ManPrefScript>().allMans.Length; i++)
            {
                collision.gameObject.GetComponent<ManPrefScript>().allMans[collision.gameObject.GetComponent<ManPrefScript>().chosenSkin].gameObject.GetComponent<AudioSource>().Play();
            }
            // Sets the target's timer to 1 and frees all Rigidbody constraints, so the forces
            // below can move and rotate it.
            collision.gameObject.GetComponent<ActionMan>().timer = 1f;
            collision.gameObject.GetComponent<ActionMan>().gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            // On a same-side hit the collider is disabled so no further contacts fire, and the
            // bullet is removed with no effect or push.
            if (player2Bullet && collision.gameObject.GetComponent<ActionMan>().player2)
            {
                gameObject.GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject);
            }
            if (playerBullet && collision.gameObject.GetComponent<ActionMan>().player)
            {
                gameObject.GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject);
            }
            // Player 2's bullet hitting the player; a bullet with neither flag is handled by the
            // later player check, so each hit pushes once.
            if (player2Bullet && collision.gameObject.GetComponent<ActionMan>().player)
            {
                bloodHit.SetActive(true);
                // Detached so the effect is not destroyed along with the bullet.
                bloodHit.transform.parent = null;
                if (!reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                if (reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                Destroy(gameObject);
            }
            if (!player2Bullet && collision.gameObject.GetComponent<ActionMan>().player2)
            {
                bloodHit.SetActive(true);
                bloodHit.transform.parent = null;
                if (!reverse)
                {
                    // Pushes player2 targets right by a force of 150 along world x unless reverse
                    // is set, which is the opposite of player targets.
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                if (reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                Destroy(gameObject);
            }
            // A flagless bullet hitting a BOT matches both this block and the last one, so
            // bloodHit is activated twice and only the last block pushes. A playerBullet hitting a
            // BOT matches only the last block.
            if (!player2Bullet && !playerBullet && collision.gameObject.GetComponent<ActionMan>().BOT)
            {
                bloodHit.SetActive(true);
                bloodHit.transform.parent = null;
                gameObject.GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject);
            }
            if (!player2Bullet && !playerBullet && collision.gameObject.GetComponent<ActionMan>().player)
            {
                bloodHit.SetActive(true);
                bloodHit.transform.parent = null;
                if (!reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                if (reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                Destroy(gameObject);
            }
            if (!player2Bullet && collision.gameObject.GetComponent<ActionMan>().BOT)
            {
                bloodHit.SetActive(true);
                bloodHit.transform.parent = null;
                if (!reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 150f);
                }
                if (reverse)
                {
                    collision.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.left * 150f);
                }
                Destroy(gameObject);
            }
        }
    }

    public bool playerBullet;

    public bool player2Bullet;

    /// <summary>
    /// Flips the sign of every push. When false, player targets go left and player2 or BOT targets
    /// go right.
    /// </summary>
    public bool reverse;

    /// <summary>
    /// Effect object shown on damaging hits and unparented when it is used.
    /// </summary>
    public GameObject bloodHit;

    private PhotonView photonView;
}
