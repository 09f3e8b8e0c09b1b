/*
 * Runs the local match. Awake picks a level, the player bodies, arms and shoot points are found,
 * and keyboard or UI input becomes arm swings, jumps and bullets. The mode is read from the
 * SinglePlayer pref. Outside MultiPlayer, Start finds the tagged player and then ActivateGameMode
 * sets up one or two players. In MultiPlayer, ActivateMultiPlayerMode does that setup with the
 * spawned player. Controll reads PlayerHand every frame, so one of these setups has to come first.
 * A fire key swings the arm: pressing it resets the arm, holding it rotates the arm, and releasing
 * it shoots.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;




public class PlayerController : PersistentSingleton<PlayerController>
{
    PhotonView photonView;
    public GameControllerMP gameControllerMP;

    public Button jump1;
    public Button jump2;
    public Button jump;

    public int PlayerMultiplayerId;

    public GameObject player;
    public Rigidbody playerRBODY;
    public ActionMan playerScript;
    public GameObject PlayerBullet;
    public GameObject EnemyBullet;
    public GameObject ShootPointPlayer;
    public Transform PlayerHand;
    /// <summary>
    /// This is the arm rotation saved at setup. ResetRotation puts it back at every fire press, so
    /// each swing starts from the same pose.
    /// </summary>
    public Quaternion myHandRot;

    public GameObject player2;
    public Rigidbody playerRBODY2;
    public ActionMan playerScript2;
    public GameObject PlayerBullet2;
    public GameObject ShootPointPlayer2;
    public Transform PlayerHand2;
    public Quaternion myHandRot2;

    public GameObject playerONE;
    public GameObject playerTWO;
    public GameObject playerBOT;

    public bool TwoPlayer;

    public GameObject player1Muzzle;
    public GameObject player2Muzzle;

    /// <summary>
    /// This is read from PlayerPrefs on every access, so it follows whatever value was stored last.
    /// A missing key gives GetInt's default of 0, cast to GameMode.
    /// </summary>
    public GameMode gameMode
    {
        get { return (GameMode)PlayerPrefs.GetInt("SinglePlayer"); }
    }

    //Controls
    public GameObject SinglePlayerContr, MultiplayerContr;
    public GameObject localControls;
    public GameObject multiplayerControls;
    public GameObject[] levels;

    /// <summary>
    /// This value is saved in PlayerPrefs, so it lasts between sessions. ActivateLevel moves it
    /// forward and sets it to -1 after the end of the list, so the next increment lands on 0.
    /// </summary>
    public int CurrentActivateLevelID
    {
        get 
        {
            return PlayerPrefs.GetInt("CurrentActivateLevelID");
        }
        set
        {
            PlayerPrefs.SetInt("CurrentActivateLevelID", value);
        }
    }

    protected override void Awake()
    {
        photonView = GetComponent<PhotonView>();
		if (gameMode != GameMode.MultiPlayer)
		{
            ActivateLevel();
		}
    }

    /// <summary>
    /// The stored ID is increased first and then used, so a stored 0 shows level 1. Example with 3
    /// levels: a stored 1 becomes 2 and shows level 2. The next call makes it 3, which is out of
    /// range, so it shows a random level and stores -1. The call after that shows level 0.
    /// </summary>
    public void ActivateLevel()
    {       
        CurrentActivateLevelID++;
        int currLvl = CurrentActivateLevelID < levels.Length ? CurrentActivateLevelID : Random.Range(0, levels.Length);

        // Every level is hidden first, so only the chosen one is left active.
        foreach (var item in levels)
        {
            item.SetActive(false);
        }
        levels[currLvl].SetActive(true);

        if (CurrentActivateLevelID >= levels.Length) 
        {
            CurrentActivateLevelID = -1;           
        }
    }

    // Use this for initialization
    void Start()
    {
        // Outside MultiPlayer the player is already in the scene and is found by tag. In
        // MultiPlayer this setup waits for ActivateMultiPlayerMode.
        if (gameMode != GameMode.MultiPlayer)
        {
            ShootPointPlayer = GameObject.FindGameObjectWithTag("ShootPointPlayer");
            player = GameObject.FindGameObjectWithTag("Player");

            playerRBODY = player.GetComponent<Rigidbody>();
            playerScript = player.GetComponent<ActionMan>();

            // The arm is the first child that has a HingeJoint. Its transform is what the fire
            // input rotates.
            PlayerHand = player.gameObject.GetComponentInChildren<HingeJoint>().GetComponent<Transform>();
            myHandRot = PlayerHand.transform.rotation;

            // This starts the 0.4 second lock during which Jump and Jump2 do nothing.
            GameStart = 0.4f;
        }

        ActivateGameMode();
    }

    /// <summary>
    /// After each setup, the two control panels are switched on or off from TwoPlayer. In this
    /// class only ActivateTwoPlayerGameMode assigns TwoPlayer, so the OnePlayer case uses whatever
    /// value the field already holds.
    /// </summary>
    public void ActivateGameMode()
    {
        switch (gameMode)
        {
            case GameMode.OnePlayer:
                ActivateOnePlayerGameMode();
                SinglePlayerContr.SetActive(!TwoPlayer);
                MultiplayerContr.SetActive(TwoPlayer);
                break;
            case GameMode.TwoPlayer:
                ActivateTwoPlayerGameMode();
                SinglePlayerContr.SetActive(!TwoPlayer);
                MultiplayerContr.SetActive(TwoPlayer);
                break;
            // Nothing happens here for MultiPlayer. ActivateMultiPlayerMode does the setup once
            // the player has been spawned.
            case GameMode.MultiPlayer:
                break;
        }
    }

    /// <summary>
    /// Shows the body that the PlayerSkin pref picks from the player's allMans and applies the Skin
    /// pref through ChangeSkin. The stored index must fall inside allMans.
    /// </summary>
    public void ActivateOnePlayerGameMode()
    {
        player1Muzzle = player.GetComponentInChildren<ParticleSystem>().gameObject;
        multiplayerControls.SetActive(false);
        localControls.SetActive(true);

        int skinID = PlayerPrefs.GetInt("Skin");
        int playerID = PlayerPrefs.GetInt("PlayerSkin");
        ManPrefScript man = player.GetComponent<ManPrefScript>();
        GameObject playerObj = man.allMans[playerID];
        playerObj.SetActive(true);
        playerObj.GetComponentInChildren<ChangeSkin>().SetSkin(skinID);
    }

    public void ActivateTwoPlayerGameMode()
    {
        // The flag is set from the stored mode, so it is true when this runs from
        // ActivateGameMode's TwoPlayer case. The panel switch right after this call depends on it.
        TwoPlayer = gameMode == GameMode.TwoPlayer;
        multiplayerControls.SetActive(true);
        localControls.SetActive(false);

        // Player 2 is found by tag, the same way Start finds player 1.
        ShootPointPlayer2 = GameObject.FindGameObjectWithTag("ShootPointPlayer2");
        player2 = GameObject.FindGameObjectWithTag("Player2");

        playerRBODY2 = player2.GetComponent<Rigidbody>();
        playerScript2 = player2.GetComponent<ActionMan>();

        PlayerHand2 = player2.gameObject.GetComponentInChildren<HingeJoint>().GetComponent<Transform>();
        myHandRot2 = PlayerHand2.transform.rotation;

        player1Muzzle = player.GetComponentInChildren<ParticleSystem>().gameObject;
        player2Muzzle = player2.GetComponentInChildren<ParticleSystem>().gameObject;

        // Each local player gets the body picked in the menu. The random coin gives one player
        // skin1 and the other skin2, so the two always differ.
        int man1 = PlayerPrefs.GetInt("Player1Skin");
        int man2 = PlayerPrefs.GetInt("Player2Skin");

        player.GetComponent<ManPrefScript>().allMans[man1].SetActive(true);
        player2.GetComponent<ManPrefScript>().allMans[man2].SetActive(true);

        // Random.Range with ints excludes the upper bound, so rnd is 0 or 1 and exactly one of the
        // two branches below runs.
        int rnd = Random.Range(0, 2);
        if (rnd == 0)
        {
            player.GetComponent<ManPrefScript>().allMans[man1].GetComponentInChildren<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[man1].GetComponentInChildren<ChangeSkin>().skin1;
            player2.GetComponent<ManPrefScript>().allMans[man2].GetComponentInChildren<Renderer>().material = player2.GetComponent<ManPrefScript>().allMans[man2].GetComponentInChildren<ChangeSkin>().skin2;
        }
        if (rnd == 1)
        {
            player.GetComponent<ManPrefScript>().allMans[man1].GetComponentInChildren<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[man1].GetComponentInChildren<ChangeSkin>().skin2;
            player2.GetComponent<ManPrefScript>().allMans[man2].GetComponentInChildren<Renderer>().material = player2.GetComponent<ManPrefScript>().allMans[man2].GetComponentInChildren<ChangeSkin>().skin1;
        }
    }

    /// <summary>
    /// Called with the spawned local player; it repeats the Start setup for that object and then
    /// hands it to GameController.
    /// </summary>
    public void ActivateMultiPlayerMode(GameObject Player)
    {
        Debug.Log(Player.name);
        // Here the shoot point comes from the spawned object's ManPrefScript, not from a tag
        // search. This ties it to that specific player.
        ShootPointPlayer = Player.GetComponent<ManPrefScript>().ShootPoint.gameObject;
        player = Player;

        SinglePlayerContr.SetActive(true);
        player1Muzzle = player.GetComponentInChildren<ParticleSystem>().gameObject;
        multiplayerControls.SetActive(false);
        localControls.SetActive(true);

        playerRBODY = player.GetComponent<Rigidbody>();
        playerScript = player.GetComponent<ActionMan>();

        PlayerHand = player.gameObject.GetComponentInChildren<HingeJoint>().GetComponent<Transform>();
        myHandRot = PlayerHand.transform.rotation;

        // This restarts the 0.4 second jump lock for the newly spawned player.
        GameStart = 0.4f;
        GameController.instance.MPInit(player);
    }

    /// <summary>
    /// Seconds left before jumps are allowed. Update lowers it every frame with no floor, so it
    /// goes negative, and the jump methods only check that it is zero or less.
    /// </summary>
    public float GameStart;

    // Update is called once per frame
    void Update()
    {
        GameStart -= Time.deltaTime;

        Controll();
    }

    /// <summary>
    /// Polls the keys each frame: e and w for player 1, o and i for player 2. GetKeyDown makes the
    /// arm kinematic and resets it, GetKey rotates it at 115 degrees per second, and GetKeyUp hands
    /// it back to physics and fires. GetKey is also true on the press frame and is checked before
    /// the reset, so that frame's turn is undone.
    /// </summary>
    private void Controll()
    {
        //PLAYER 1 CONTROLS
        if (Input.GetKey("e"))
        {
            // In MultiPlayer the rotation axis depends on PlayerId: id 0 turns around forward and
            // any other id turns around down.
            if (gameMode == GameMode.MultiPlayer)
            {
                if (gameControllerMP.PlayerId == 0)
                {
                    PlayerHand.transform.Rotate(Vector3.forward * Time.deltaTime * 115f);
                }
                else
                {
                    PlayerHand.transform.Rotate(Vector3.down * Time.deltaTime * 115f);
                }
            }
            else
            {
                PlayerHand.transform.Rotate(Vector3.forward * Time.deltaTime * 115f);
            }              
        }

        if (Input.GetKeyUp("e"))
        {
            PlayerHand.GetComponent<Rigidbody>().isKinematic = false;
            PlayerFire();
        }
        if (Input.GetKeyDown("e"))
        {
            PlayerHand.GetComponent<Rigidbody>().isKinematic = true;
            ResetRotation();
        }

        if (Input.GetKeyDown("w"))
        {
            Jump();
        }

        //PLAYER 2 CONTROLS
        if (Input.GetKey("o"))
        {
            // Player 2 always turns around Vector3.down, like the non-zero MultiPlayer id.
            PlayerHand2.transform.Rotate(Vector3.down * Time.deltaTime * 115f);
        }

        if (Input.GetKeyUp("o"))
        {
            PlayerHand2.GetComponent<Rigidbody>().isKinematic = false;
            PlayerFire2();
        }
        if (Input.GetKeyDown("o"))
        {
            PlayerHand2.GetComponent<Rigidbody>().isKinematic = true;
            ResetRotation2();
        }

        if (Input.GetKeyDown("i"))
        {
            Jump2();
        }
    }
    /// <summary>
    /// Jumps only when the player is grounded, the head is not on the ground, and the start lock is
    /// over. It disables jump2 until InterJump2 runs 1.5 seconds later, sets the ActionMan timer to
    /// 3, and pushes 800 along the body's local up.
    /// </summary>
    public void Jump2()
    {
        if (playerScript2.grounded && !playerScript2.headOnGround && GameStart <= 0)
        {
            jump2.interactable = false;
            Invoke("InterJump2", 1.5f);

            playerScript2.timer = 3.0f;
            playerRBODY2.AddRelativeForce(Vector3.up * 800);
        }
    }

    /// <summary>
    /// Shows the muzzle and spawns a local bullet at shoot point 2. It then copies player 2's
    /// ManReverse into the bullet's reverse flag.
    /// </summary>
    public void PlayerFire2()
    {
        player2Muzzle.SetActive(true);
        GameObject bullet = Instantiate(PlayerBullet2, ShootPointPlayer2.transform.position, ShootPointPlayer2.transform.rotation);
        bullet.GetComponent<Bullet>().reverse = playerScript2.ManReverse;
    }
    /// <summary>
    /// The muzzle turns on when a bullet is fired and off here at the next press. So it stays
    /// visible from release until the next swing starts.
    /// </summary>
    public void ResetRotation2()
    {
        player2Muzzle.SetActive(false);
        PlayerHand2.transform.rotation = myHandRot2;
    }

    /// <summary>
    /// Jump and Jump2 call this and InterJump2 by name through Invoke, so renaming either one
    /// breaks the re-enable.
    /// </summary>
    void InterJump()
    {
        jump.interactable = true;
        jump1.interactable = true;
    }

    void InterJump2()
    {
        jump2.interactable = true;
    }

    /// <summary>
    /// Same rules as Jump2, but two buttons, jump1 and jump, are disabled until InterJump runs.
    /// </summary>
    public void Jump()
    {
        if (playerScript.grounded && !playerScript.headOnGround && GameStart <= 0)
        {
            jump1.interactable = false;
            jump.interactable = false;
            Invoke("InterJump", 1.5f);
            jump.interactable = false;

            playerScript.timer = 3.0f;
            playerRBODY.AddRelativeForce(Vector3.up * 800);
        }
    }

    /// <summary>
    /// Fires only when ActionMan's cooldown is false. The key path and Shoot call PlayerFire
    /// directly, so they skip this check.
    /// </summary>
    public void Fire()
    {
        if (!playerScript.cooldown)
        {
            PlayerFire();
        }
    }

    /// <summary>
    /// In MultiPlayer the bullet is created through the network. Otherwise it is created locally,
    /// with the same muzzle and reverse handling.
    /// </summary>
    public void PlayerFire()
    {
        if (gameMode == GameMode.MultiPlayer)
        {
            PlayerFireMP();
        }
        else
        {
            player1Muzzle.SetActive(true);
            GameObject bullet = Instantiate(PlayerBullet, ShootPointPlayer.transform.position, ShootPointPlayer.transform.rotation);
            bullet.GetComponent<Bullet>().reverse = playerScript.ManReverse;
        }
    }

    /// <summary>
    /// PhotonNetwork.Instantiate looks up the prefab by its name through Photon's prefab pool,
    /// which by default searches Resources folders. The prefab must be reachable under
    /// PlayerBullet.name.
    /// </summary>
    public void PlayerFireMP()
    {
        player1Muzzle.SetActive(true);
        GameObject bullet;

        if (gameControllerMP.PlayerId == 0)
        {
            bullet = PhotonNetwork.Instantiate(PlayerBullet.name, ShootPointPlayer.transform.position, ShootPointPlayer.transform.rotation, 0);
        }
        else
        {
            bullet = PhotonNetwork.Instantiate(PlayerBullet.name, ShootPointPlayer.transform.position, ShootPointPlayer.transform.rotation, 0);
        }
        bullet.GetComponent<Bullet>().reverse = playerScript.ManReverse;
    }

    /// <summary>
    /// Both Controll and Shoot.OnPointerDown call this at the start of a press.
    /// </summary>
    public void ResetRotation()
    {
        player1Muzzle.SetActive(false);
        PlayerHand.transform.rotation = myHandRot;
    }
}
