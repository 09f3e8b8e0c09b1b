/*
 * Reacts when this trigger collider touches objects tagged TrainDeath, Train or Death: it removes
 * the character's models, activates destroyModel and scatters its pieces, briefly slows time, adds
 * a point to a PlayerPrefs score and schedules a level restart. The player and player2 flags pick
 * which score rises and which banner shows, and the SCORED PlayerPrefs flag stops further points
 * while it holds 1. In multiplayer the owning client broadcasts the scattering and its sound
 * through Photon RPCs. The restart is a chain of Invokes: RestartLevel shows the banner, then
 * RestartLevel1 reloads the scene or hands off to GameControllerMP, each skipped once
 * controller.GameOver is true.
 */
using System;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DetectDeath : MonoBehaviour
{
    /// <summary>
    /// A death with player set adds to EnemyScore; a death with player2 set, or with neither flag
    /// set, adds to MyScore.
    /// </summary>
    public bool player2;
    public bool player;
    public GameController controller;
    public GameControllerMP controllerMP;
    PhotonView photonView;
    public GameObject player1Scored;
    public GameObject player2Scored;
    public GameObject AiScored;

    /// <summary>
    /// Casts the SinglePlayer PlayerPrefs int to GameMode; a missing key reads as 0, which maps to
    /// the GameMode member whose value is 0.
    /// </summary>
    public GameMode gameMode
    {
        get
        {
            return(GameMode)PlayerPrefs.GetInt("SinglePlayer");
        }
    }

    /// <summary>
    /// Reads the PlayerController singleton rather than PlayerPrefs, so it can differ from
    /// gameMode; only RestartLevel1 uses it.
    /// </summary>
    public bool IsMultiPlayer
    {
        get
        {
            return PersistentSingleton<PlayerController>.Instance.gameMode == GameMode.MultiPlayer;
        }
    }

    /// <summary>
    /// Set by a scoring branch during a death and shown by ShowScoredImage; it stays null until a
    /// scoring branch runs.
    /// </summary>
    GameObject scoredImage;
    // Start is called before the first frame update
    void Start()
    {
        if(gameMode != GameMode.MultiPlayer)
        {
            controller = GameController.instance;
        }

        // GameObject.Find only returns active objects, so the three banners must be active when
        // Start runs; the references stay valid after they are hidden.
        player1Scored = GameObject.Find("Player1 Scored!");
        player2Scored = GameObject.Find("Player2 Scored!");
        AiScored = GameObject.Find("AI Scored!");
        photonView = GetComponentInParent<PhotonView>();

        // The banners are hidden only when all three were found; if any is missing, all of them
        // keep their current state.
        Invoke("DeactiveScored", 0.01f);
    }

    void DeactiveScored()
    {
        if(player1Scored && player2Scored && AiScored)
        {
            player1Scored.SetActive(false);
            player2Scored.SetActive(false);
            AiScored.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider collision)
    {
        if(gameMode == GameMode.MultiPlayer)
        {
            // Looked up again here because the view may not have been found when Start ran.
            if(photonView == null)
            {
                photonView = GetComponentInParent<PhotonView>();
            }

            // Only the client that owns this view handles the hit, so the RPCs below go out once
            // rather than once per client.
            if(!photonView.IsMine)
                return;

            if(collision.CompareTag("TrainDeath") || collision.CompareTag("Train") || collision.CompareTag("Death"))
            {
                if(collision.CompareTag("TrainDeath"))
                {
                    // A component can't be sent as an RPC argument; each client plays its own copy's
                    // AudioSource.
                    photonView.RPC("PlayPhotonSount", RpcTarget.All);
                    // RpcTarget.All includes the sender, so the owner also runs DeathPhoton on its
                    // own copy.
                    photonView.RPC("DeathPhoton", RpcTarget.All);
                }
                if(collision.CompareTag("Train"))
                {
                    photonView.RPC("PlayPhotonSount", RpcTarget.All);

                    photonView.RPC("DeathPhoton", RpcTarget.All);
                }

                // A Death hit in multiplayer sends no RPC and only schedules this restart.
                Invoke("RestartLevel", 2f);
            }

        }


        // These tag checks run in every mode, including after the multiplayer block above.
        if(collision.tag == "TrainDeath")
        {
            gameObject.GetComponent<AudioSource>().Play();

            gameObject.transform.parent.GetComponentInChildren<ActionMan>().enabled = false;

            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans.Length; i++)
            {
                Destroy(gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans[i]);
            }

            gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModel.SetActive(true);

            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels.Length; i++)
            {
                // Each force component is a random float from 0 to 180 times 15, so it is never
                // negative; for example (100, 20, 170) becomes (1500, 300, 2550) in the piece's
                // local axes.
                gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels[i].GetComponent<Rigidbody>().AddRelativeForce(new Vector3(UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180)) * 15);
            }

            Time.timeScale = 0.5f;

            // Invoke counts scaled time, so at half speed this 0.5 s wait lasts about 1 real
            // second; a 2 s restart Invoke scheduled at the same time then fires about 2.5 real
            // seconds later.
            Invoke("ReturnTimeScale", 0.5f);

            gameObject.transform.parent.GetComponentInChildren<ActionMan>().enabled = false;
            // Once any death has set SCORED to 1, later deaths still slow time and disable
            // movement, but they add no points and schedule no restart from here.
            if(PlayerPrefs.GetInt("SCORED")!=1)
            {
                gameObject.transform.parent.GetComponentInChildren<ActionMan>().GetComponent<AudioSource>().Play();

                if(player)
                {
                    controller.DeathBool = true;
                    controller.EnemyScore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);

                    // A missing key starts the count at 1; an existing value of 3 becomes 4.
                    if(PlayerPrefs.HasKey("EnemyScore"))
                    {
                        PlayerPrefs.SetInt("EnemyScore", PlayerPrefs.GetInt("EnemyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("EnemyScore", 1);
                    }

                    PlayerPrefs.SetInt("SCORED",1);

                    // With TwoPlayer false the opponent is the AI, so the AI banner is shown; with
                    // TwoPlayer true the player 2 banner is shown.
                    if(!PersistentSingleton<PlayerController>.Instance.TwoPlayer)
                    {
                        scoredImage = AiScored;
                    }

                    if(PersistentSingleton<PlayerController>.Instance.TwoPlayer)
                    {
                        scoredImage = player2Scored;
                    }

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    // Once the game is over, no restart is scheduled and the scene stays as it is.
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }

                if(player2)
                {
                    controller.DeathBool = true;
                    controller.MysCore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);

                    if(PlayerPrefs.HasKey("MyScore"))
                    {
                        PlayerPrefs.SetInt("MyScore", PlayerPrefs.GetInt("MyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyScore", 1);
                    }

                    scoredImage = player1Scored;

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    PlayerPrefs.SetInt("SCORED",1);
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }

                // A character with neither flag set scores for MyScore and shows the player 1
                // banner, the same as player2.
                if(!player && !player2)
                {
                    controller.DeathBool = true;
                    controller.MysCore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);

                    if(PlayerPrefs.HasKey("MyScore"))
                    {
                        PlayerPrefs.SetInt("MyScore", PlayerPrefs.GetInt("MyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyScore", 1);
                    }
                    scoredImage = player1Scored;
                    PlayerPrefs.SetInt("SCORED",1);

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }


            }
        }

        // A Train hit plays the sound and scatters the model but changes no score, time scale or
        // restart here.
        if(collision.tag == "Train")
        {
            gameObject.GetComponent<AudioSource>().Play();

            gameObject.transform.parent.GetComponentInChildren<ActionMan>().enabled = false;

            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans.Length; i++)
            {
                Destroy(gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans[i]);
            }

            gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModel.SetActive(true);
            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels.Length; i++)
            {
                gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels[i].GetComponent<Rigidbody>().AddRelativeForce(new Vector3(UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180)) * 15);
            }
        }

        // A Death hit runs the same scoring as TrainDeath but leaves the character's models in
        // place.
        if(collision.tag == "Death")
        {
            Time.timeScale = 0.5f;

            Invoke("ReturnTimeScale", 0.5f);

            gameObject.transform.parent.GetComponentInChildren<ActionMan>().enabled = false;
            if(PlayerPrefs.GetInt("SCORED")!=1)
            {
                gameObject.transform.parent.GetComponentInChildren<ActionMan>().GetComponent<AudioSource>().Play();



                if(player)
                {
                    controller.DeathBool = true;
                    controller.EnemyScore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);


                    if(PlayerPrefs.HasKey("EnemyScore"))
                    {
                        PlayerPrefs.SetInt("EnemyScore", PlayerPrefs.GetInt("EnemyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("EnemyScore", 1);
                    }

                    PlayerPrefs.SetInt("SCORED",1);



                    if(!PersistentSingleton<PlayerController>.Instance.TwoPlayer)
                    {
                        scoredImage = AiScored;
                    }

                    if(PersistentSingleton<PlayerController>.Instance.TwoPlayer)
                    {
                        scoredImage = player2Scored;
                    }

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }

                if(player2)
                {
                    controller.DeathBool = true;
                    controller.MysCore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);
                    if(PlayerPrefs.HasKey("MyScore"))
                    {
                        PlayerPrefs.SetInt("MyScore", PlayerPrefs.GetInt("MyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyScore", 1);
                    }
                    scoredImage = player1Scored;

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    PlayerPrefs.SetInt("SCORED",1);
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }

                if(!player && !player2)
                {
                    controller.DeathBool = true;
                    controller.MysCore.GetComponent<Animator>().enabled = true;
                    PersistentSingleton<PlayerController>.Instance.localControls.SetActive(false);
                    PersistentSingleton<PlayerController>.Instance.multiplayerControls.SetActive(false);
                    if(PlayerPrefs.HasKey("MyScore"))
                    {
                        PlayerPrefs.SetInt("MyScore", PlayerPrefs.GetInt("MyScore") + 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("MyScore", 1);
                    }

                    scoredImage = player1Scored;
                    PlayerPrefs.SetInt("SCORED",1);

                    PersistentSingleton<PlayerController>.Instance.enabled = false;
                    if (!controller.GameOver)
                        Invoke("RestartLevel", 2f);
                }
            }
        }
    }

    [PunRPC]

    public void PlayPhotonSount()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }

    [PunRPC]

    public void DeathPhoton()
    {
            // Repeats the local scattering steps on every client's copy of the character; it
            // changes no score, time scale or banner.
            gameObject.transform.parent.GetComponentInChildren<ActionMan>().enabled = false;

            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans.Length; i++)
            {
                Destroy(gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().allMans[i]);
            }

            gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModel.SetActive(true);

            for (int i = 0; i < gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels.Length; i++)
            {
                gameObject.transform.parent.GetComponentInChildren<ManPrefScript>().destroyModels[i].GetComponent<Rigidbody>().AddRelativeForce(new Vector3(UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180), UnityEngine.Random.Range(0, 180)) * 15);
            }
    }

    void ReturnTimeScale()
    {
        // Restores normal speed after the slow-motion set on a TrainDeath or Death hit.
        Time.timeScale = 1;
    }


    public void RestartLevel()
    {
        // Checked here and again in RestartLevel1, because the game can end between the two
        // Invokes.
        if (!controller.GameOver)
        {
            Time.timeScale = 1;
            ShowScoredImage();

            // Leaves the banner on screen for 0.75 scaled seconds before the reload.
            Invoke("RestartLevel1", 0.75f);

        }
    }

    /// <summary>
    /// The banner is not shown in multiplayer, where scoredImage is not set by the RPC path.
    /// </summary>
    void ShowScoredImage()
    {
        if (gameMode == GameMode.MultiPlayer)
        {
            return;
        }

        Time.timeScale = 1;
        // Only a scoring branch assigns scoredImage, so this depends on one of them having run
        // earlier in the same death.
        scoredImage.SetActive(true);
    }

    public void RestartLevel1()
    {
        if (!controller.GameOver)
        {
            Time.timeScale = 1;
            // Multiplayer hands the restart to GameControllerMP instead of reloading the scene on
            // this client.
            if (IsMultiPlayer)
            {
                GameControllerMP.Instance.RestartLevel();
            }
            else
            {
                // Reloading the active scene resets its objects, while the scores and the SCORED
                // flag stay in PlayerPrefs.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);

            }
        }
    }

}
