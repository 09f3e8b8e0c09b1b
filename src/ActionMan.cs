/*
 * Drives one fighter, human or bot: each frame it flattens the fighter onto the XY plane, and once
 * it lands tilted with its head down it waits a short delay, turns upright and freezes position z
 * again. GameStart counts down from 1, so uprighting waits two seconds and bot actions wait one. A
 * bot jumps and fires whenever its cooldown is clear; Fire starts a one-second cooldown, the hand
 * sweeps during it, and ResetRotation restores the hand. All uprighting branches share the timer
 * field.
 */
using UnityEngine;

public class ActionMan : MonoBehaviour
{
    ManPrefScript prefScript;

    public bool grounded;
    public float timer;
    public bool player;
    /// <summary>
    /// Set in Awake, so with several fighters in a scene it refers to whichever one woke last.
    /// </summary>
    public static ActionMan instance;

    public float coolDown;
    public bool cooldown;
    public Transform botHand;
    public Transform botShootPoint;
    public Quaternion botHandStartRot;
    

    public bool player2;
    public bool BOT;
    public float botHandTurnSpeed;
    public bool ManReverse;

    public GameObject AiMuzzle;
    public bool headOnGround;

    float GameStart;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        prefScript = GetComponent<ManPrefScript>();
        ManReverse = false;
        GameStart = 1;

        coolDown = 1;
        if (!BOT)
        {
            // Delay before uprighting starts: 0.1 s of scaled time for a human, 0.5 s for a bot;
            // every branch rearms it with these same values.
            timer = 0.1f;
        }
        if (BOT)
        {
            timer = 0.5f;
        }
        if (botHand)
        {

            botHandStartRot = botHand.rotation;
        }
    }
	/// <summary>
	/// rotateTime is set when the fighter is grounded, head down and has a positive quaternion z;
	/// rotateTime1 covers negative z. Both stay set until the upright turn finishes or the fighter
	/// leaves the ground.
	/// </summary>
	bool rotateTime;
	bool rotateTime1;
    // Update is called once per frame
    void Update()
    {
        GameStart -= Time.deltaTime;
        // While airborne the delay is rearmed every frame and all constraints are lifted, so the
        // countdown starts only after landing.
        if(!grounded)
        {
            if (!BOT)
            {
                timer = 0.1f;
            }
            if (BOT)
            {
                timer = 0.5f;
            }
            gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
            rotateTime = false;
            rotateTime1 = false;
        }

         if (grounded)
        {
            // rotation.z is the quaternion component, not an angle; its sign gives the tilt
            // direction.
            if (transform.rotation.z != 0 && headOnGround)
            {
                if (transform.rotation.z > 0)
                {
                    rotateTime = true;
                    rotateTime1 = false;
                }
            }
        }         

        if (grounded) {
            if (transform.rotation.z != 0 && headOnGround)
            {
                if (transform.rotation.z <  0)
                {
                    rotateTime = false;
                    rotateTime1 = true;
                }

            }
        }  
        // Pins z to 0 and drops the x and y quaternion parts, so only the z/w part of the rotation
        // is kept and the fighter stays in the 2D plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, 0);
        transform.rotation = new Quaternion(0, 0, transform.rotation.z, transform.rotation.w);

        // Example with timer 0.1: the first 0.1 s only counts down, the next 1 s turns at 170
        // degrees per second, then the rotation is snapped, position z is frozen and the timer is
        // rearmed.
        if (!BOT && GameStart <= -1)
        {
            if (rotateTime)
            {
                timer -= Time.deltaTime;
                if(timer < 0f)
                {                   
                    transform.Rotate(Vector3.forward * Time.deltaTime * (-170));
                    if (timer < -1f)
                    {
                        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                        transform.rotation = new Quaternion(0, 0, 0,0);                 

                        rotateTime = false;

                        if (!BOT)
                        {
                            timer = 0.1f;
                        }
                        if (BOT)
                        {
                            timer = 0.5f;
                        }
                    }
                }

                
            }
            if (rotateTime1)
            {
                timer -= Time.deltaTime;
                if (timer < 0f)
                {                   
                    transform.Rotate(Vector3.forward * Time.deltaTime * 170);
                    if (timer < -1f)
                    {
                        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                        transform.rotation = new Quaternion(0, 0, 0, 0);

                        rotateTime1 = false;

                        if (!BOT)
                        {
                            timer = 0.1f;
                        }
                        if (BOT)
                        {
                            timer = 0.5f;
                        }
                    }
                }               
            }
        }

        // Bots upright without needing headOnGround; the direction is re-read every frame from the
        // sign of z, turning at 400 degrees per second until the timer passes -1.
        if (BOT && GameStart <= -1 && grounded)
        {
            if (transform.rotation.z != 0)
            {
                timer -= Time.deltaTime;
                if (timer < 0f)
                {
                    if (transform.rotation.z > 0 && timer > -1)
                    {
                        transform.Rotate(Vector3.forward * Time.deltaTime * (-400));
                    }

                    if (transform.rotation.z < 0 && timer > -1)
                    {
                        transform.Rotate(Vector3.forward * Time.deltaTime * 400);
                    }

                    if (timer < -1)
                    {
                        gameObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
                        transform.rotation = new Quaternion(0, 0, 0, 0);

                        if (!BOT)
                        {
                            timer = 0.1f;
                        }
                        if (BOT)
                        {
                            timer = 0.5f;
                        }
                    }
                }
            }
        }

        // Bot actions start once GameStart reaches 0, one second before uprighting is allowed at
        // -1.
        if (BOT && GameStart <= 0)
        {
            if (!cooldown)
            {
                if (grounded)
                {
                    Jump();
                }

                Fire();
            }

            // During the one-second cooldown the hand sweeps downward at the speed chosen in Fire,
            // so the angle of the next shot depends on that speed.
            if (cooldown)
            {
                botHand.transform.Rotate(Vector3.down * Time.deltaTime * botHandTurnSpeed);               
                coolDown -= Time.deltaTime;              

                if (coolDown < 0)
                {                   
                    cooldown = false;
                    coolDown = 1;
                }
            }
        }
    }

    void OnTriggerExit(Collider collision)
    {
        // Leaving any one of these tagged colliders clears the flag, even if another is still
        // overlapping.
        if (collision.tag == "Player" || collision.tag == "Player2" || collision.tag == "Enemy")
        {
            ManReverse = false;
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        if (collision.tag == "Player" || collision.tag == "Player2" || collision.tag == "Enemy")
        {
            ManReverse = true;
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound: randomSign is 0 or 1, the tilt is -30 to 29
    /// degrees and the sideways push 0 to 99, added to a fixed upward force of 400.
    /// </summary>
    void Jump()
    {
        int randomSign = Random.Range(0, 2);

        if (grounded)
        {
            transform.Rotate(Vector3.forward * Random.Range(-30, 30));
            if (randomSign == 0)
            {
                GetComponent<Rigidbody>().AddForce(Vector3.left * Random.Range(0, 100));
            }
            else
            {
                GetComponent<Rigidbody>().AddForce(Vector3.right * Random.Range(0, 100));
            }

            GetComponent<Rigidbody>().AddForce(Vector3.up * 400);
        }
    }

    void Fire()
    {
        // A sweep speed of 65 to 89 degrees per second for the coming cooldown.
        botHandTurnSpeed = Random.Range(65, 90);
        cooldown = true;
        GameObject bullet = Instantiate(PlayerController.Instance.EnemyBullet, botShootPoint.transform.position, botShootPoint.transform.rotation);
        // The bullet inherits ManReverse, which is true while this fighter overlaps another tagged
        // fighter.
        bullet.GetComponent<Bullet>().reverse = ManReverse;
        
        AiMuzzle.SetActive(true);
        // After 0.2 s the hand returns to its start rotation, and the cooldown keeps sweeping it
        // for the remaining 0.8 s.
        Invoke("ResetRotation", 0.2f);
    }

    void ResetRotation()
    {
        AiMuzzle.SetActive(false);
        botHand.transform.rotation = botHandStartRot;
    }
}
