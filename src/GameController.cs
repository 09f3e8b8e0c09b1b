/*
 * Runs a local match: unless the mode is MultiPlayer it spawns the fighters, reads the scores
 * stored in PlayerPrefs each frame, and ends the round once either side reaches 5. At that point
 * it pays out money and shows a victory image a second later. In multiplayer, MPInit supplies the
 * player and Update does nothing. NewGame, ExitToMenu and ShowReawrdVideo are the end-of-round
 * actions: replay, return to the menu, or watch an ad to be paid again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour 
{
    public GameObject loading;
    /// <summary>
    /// Assigned at the end of Awake, after the fighters are spawned.
    /// </summary>
    public static GameController instance;
    public GameObject player;
    public GameObject enemy;
    public GameObject player2;
    public GameObject RestartBTN;
    public GameObject MainMenuBTN;
    public Text MysCore;
    public Text EnemyScore;
    public GameObject levelOver;
    /// <summary>
    /// Indexed by victoryINT: 0 for a player 1 win, 1 for a player 2 win in two-player mode and 2
    /// for a single-player loss, so it needs at least three entries.
    /// </summary>
    public GameObject[] victoryImage;
    public bool GameOver;
 
    public bool IsMultiPlayer
    {
        get
        {
            return (PlayerController.Instance.gameMode == GameMode.MultiPlayer);
        }
    }
   
    public int victoryINT;

    public GameObject playerPrefab;
    public GameObject player2Prefab;
    public GameObject BotPrefab;
    public Transform playerPos;
    public Transform player2Pos;
   
    public Transform BotPos;

    /// <summary>
    /// Latched once a rewarded ad has paid out, so the bonus is paid at most once per scene load.
    /// </summary>
    public bool Doubled;

    public Text GameOverMoneyTXT;
    public int GameOverMoney;

    public bool DeathBool;
    

    void Awake () 
    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        // PlayerPrefs key SinglePlayer holds a GameMode value: one-player puts a bot at the second
        // spawn point and two-player puts the second human there.
        if (PlayerController.Instance.gameMode != GameMode.MultiPlayer)
        {
            if (PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.OnePlayer)
            {
                Instantiate(playerPrefab, playerPos.position, Quaternion.identity);
                Instantiate(BotPrefab, player2Pos.position, Quaternion.identity);
            }

            if (PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.TwoPlayer)
            {
                Instantiate(playerPrefab, playerPos.position, Quaternion.identity);
                Instantiate(player2Prefab, player2Pos.position, Quaternion.identity);
            }
        }
        instance = this;           
    }


    // Use this for initialization
    void Start()
    {

        if (PlayerController.Instance.gameMode != GameMode.MultiPlayer)
        {
            AdmobAd.Instance().Init("YOUR_ADMOB_AD_UNIT_ID_1", "YOUR_ADMOB_AD_UNIT_ID_2");
            ChartboostAd.Instance().Init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", false);
            
            GameOver = false;
            // The game runs at 1.25x speed; Tutorial.ResumeTime restores this same value.
            Time.timeScale = 1.25f;
            PlayerPrefs.SetInt("SCORED", 0);
            // Objects are found by tag after spawning; player is used without a check, so a
            // Player-tagged object must exist, while player2 is optional.
            player = GameObject.FindGameObjectWithTag("Player");
            player2 = GameObject.FindGameObjectWithTag("Player2");
            enemy = GameObject.FindGameObjectWithTag("Enemy");

            player.GetComponent<ActionMan>().player = true;

            if (player2)
            {
                player2.GetComponent<ActionMan>().player2 = true;
            }
        }       
    }

    /// <summary>
    /// Multiplayer counterpart of Start: the caller hands in the local player instead of it being
    /// found by tag.
    /// </summary>
    public void MPInit(GameObject Player)
    {
        GameOver = false;
        Time.timeScale = 1.25f;
        player = Player;

        player.GetComponent<ActionMan>().player = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (IsMultiPlayer)
        {
            return;
        }
        MysCore.text = "" + PlayerPrefs.GetInt("MyScore");
        EnemyScore.text = "" + PlayerPrefs.GetInt("EnemyScore");

        if (PlayerPrefs.GetInt("MyScore") >= 5 || PlayerPrefs.GetInt("EnemyScore") >= 5)
        {  
            // This branch has no GameOver guard, so ShowVictoryImage is scheduled again on each
            // frame the condition holds.
            if(PlayerController.Instance.TwoPlayer)
            {
                
                if(PlayerPrefs.GetInt("MyScore") >= 5)
                {
                    victoryINT = 0;
                    Invoke("ShowVictoryImage",1);
                }

                if (PlayerPrefs.GetInt("EnemyScore") >= 5)
                {
                    victoryINT = 1;
                    Invoke("ShowVictoryImage", 1);
                }
            }

            // GameOver makes the payout happen on one frame only. For example, a 5-3 win pays 500
            // + 5*100 = 1000, and a 2-5 loss pays 2*100 = 200 and selects image 2.
            if(!PlayerController.Instance.TwoPlayer && GameOver == false)
            {
                if (PlayerPrefs.GetInt("MyScore") >= 5)
                {
                    victoryINT = 0;
                    Invoke("ShowVictoryImage", 1);

                    PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") + 500 + PlayerPrefs.GetInt("MyScore") * 100);
                    GameOverMoney = 500 + PlayerPrefs.GetInt("MyScore") * 100;
                }


                if (PlayerPrefs.GetInt("EnemyScore") >= 5)
                {
                    victoryINT = 2;
                    Invoke("ShowVictoryImage", 1);

                    PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") + PlayerPrefs.GetInt("MyScore")*100);

                    GameOverMoney = PlayerPrefs.GetInt("MyScore") * 100;

                }
                GameOver = true;
            }
            GameOver = true;
        }
        // Rewritten every frame, so it also shows the doubled amount after ShowReawrdVideo.
        GameOverMoneyTXT.text = "EARNED MONEY " + GameOverMoney + "$";


    }

    /// <summary>
    /// Runs one second after the round ends, via Invoke, and hides the in-game buttons and fighters
    /// before showing the result panel.
    /// </summary>
    void ShowVictoryImage()
    {
        RestartBTN.SetActive(false);
        MainMenuBTN.SetActive(false);

        player.SetActive(false);

        if (player2)
        {
            player2.SetActive(false);
        }
        
        if(enemy)
        {
            enemy.SetActive(false);
        }
        

        levelOver.SetActive(true);
        victoryImage[victoryINT].SetActive(true);
    }

    /// <summary>
    /// Clearing both score keys makes the reloaded scene start at 0-0.
    /// </summary>
    public void NewGame()
    {
        AdmobAd.Instance().ShowInterstitialAd();
        PlayerPrefs.DeleteKey("MyScore");
        PlayerPrefs.DeleteKey("EnemyScore");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Hides every skin and shows the one after chosenSkin, wrapping to index 0; with 4 skins and
    /// chosenSkin 3, skin 0 appears. The loop body runs at most once because of the break, and
    /// chosenSkin is not changed, so repeated calls show the same skin.
    /// </summary>
    public void ChangeSkinP1()
    {
        // reset
        for (int index = 0; index < player.GetComponent<ManPrefScript>().allMans.Length; index++)
        {
            player.GetComponent<ManPrefScript>().allMans[index].SetActive(false);
        }

        int i = player.GetComponent<ManPrefScript>().chosenSkin;
        while (i < player.GetComponent<ManPrefScript>().allMans.Length)
        {
            if (i + 1 < player.GetComponent<ManPrefScript>().allMans.Length)
            {
                player.GetComponent<ManPrefScript>().allMans[i + 1].SetActive(true);
            }
            else
            {
                player.GetComponent<ManPrefScript>().allMans[0].SetActive(true);

            }

            break;
        }
    }

    /// <summary>
    /// Same as ChangeSkinP1, but for player2.
    /// </summary>
    public void ChangeSkinP2()
    {
        // reset
        for (int index = 0; index < player2.GetComponent<ManPrefScript>().allMans.Length; index++)
        {
            player2.GetComponent<ManPrefScript>().allMans[index].SetActive(false);
        }

        int i = player2.GetComponent<ManPrefScript>().chosenSkin;
        while (i < player2.GetComponent<ManPrefScript>().allMans.Length)
        {
            if (i + 1 < player2.GetComponent<ManPrefScript>().allMans.Length)
            {
                player2.GetComponent<ManPrefScript>().allMans[i + 1].SetActive(true);
            }
            else
            {
                player2.GetComponent<ManPrefScript>().allMans[0].SetActive(true);

            }

            break;
        }
    }


    /// <summary>
    /// Set by ShowReawrdVideo even when no ad was ready.
    /// </summary>
    bool rewardedShown;

	/// <summary>
	/// Sets ShowAdd to 1 and loads the menu after 0.1 s, or after 5 s once a rewarded video was
	/// requested.
	/// </summary>
	public void ExitToMenu()
    {
        PlayerPrefs.SetInt("ShowAdd", 1);
        loading.SetActive(true);

        if (!rewardedShown)
        {
            Invoke("LoadMenu", 0.1f);
        }

        if (rewardedShown)
        {
            Invoke("LoadMenu", 5);
        }
            
    }

    void LoadMenu()
    {
        // The scene at build index 0.
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Adds the base payout a second time, once and only when an ad is ready to show; GameOverMoney
    /// shows double, e.g. 2 * 1000 = 2000 for a 5-0 win.
    /// </summary>
    public void ShowReawrdVideo()
    {
        rewardedShown = true;
        // Doubled is OR-ed with reward, so it stays true after the first payout.
        bool reward = !Doubled && Advertisement.IsReady();
        Doubled |= reward;

        if (reward && PlayerPrefs.GetInt("MyScore") >= 5)
        {
            PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") + 500 + PlayerPrefs.GetInt("MyScore") * 100);
            GameOverMoney = 2 * (500 + PlayerPrefs.GetInt("MyScore") * 100);
        }

        // Loss case: the same MyScore*100 is added again, so a 2-5 loss adds another 200 and shows
        // 400.
        if (reward && PlayerPrefs.GetInt("EnemyScore") >= 5)
        {
            PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") + PlayerPrefs.GetInt("MyScore") * 100);
            
            GameOverMoney = 2 * (PlayerPrefs.GetInt("MyScore") * 100);
        }

        // Mutes audio for one second, but only when it was at full volume; ResumeAudio sets it
        // back to 1.
        if (AudioListener.volume == 1f)
        {
            AudioListener.volume = 0;
            Invoke("ResumeAudio", 1);
        }

        // The ad is shown whenever one is ready, even if the payout was already doubled.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    void ResumeAudio()
    {
        AudioListener.volume = 1f;
    }
   
}
