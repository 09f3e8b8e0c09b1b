/*
 * Drives the main menu: it shows the saved money, lets the player step through character models,
 * buy a character and then a second skin for it, and starts a match. Nearly all state lives in
 * PlayerPrefs: PlayerMoney, the Bought<name> and Skin<name> flags keyed by each model's GameObject
 * name, PlayerSkin (the index of the chosen model) and Skin (1 or 2, the material to use). The
 * arrow methods deactivate every model in a ManPrefScript's allMans array and activate one
 * neighbour. Update then finds the active model every frame and sets the price text and buttons
 * from its flags. The buy methods deduct money and set the flags that Update reads on the next
 * frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{


    /// <summary>
    /// Rewritten every frame by Update from the PlayerMoney preference.
    /// </summary>
    public Text MoneyTXT;
    /// <summary>
    /// Copy of PlayerMoney refreshed each Update; assigning it does not change the stored balance.
    /// </summary>
    public int money;
    /// <summary>
    /// Holds the ManPrefScript whose allMans models are shown, bought and skinned by the shop
    /// methods and by Update.
    /// </summary>
    public GameObject player;
    /// <summary>
    /// Used only by the Change2Skin methods, which save their choice as Player2Skin.
    /// </summary>
    public GameObject player2;
    /// <summary>
    /// Used only by the Change1Skin methods, which save their choice as Player1Skin.
    /// </summary>
    public GameObject player1;

    public GameObject lockedIMG;
    public GameObject unlockedIMG;
    public GameObject BuyButton;
    public GameObject BuySkinButton;

    /// <summary>
    /// Its Button is made interactable only once the shown character's second skin is owned, in
    /// Update or in BuySkin.
    /// </summary>
    public GameObject ButtonSkin2;

    public GameObject MultiplayerCanvas;

    public Text PriceTXT;

    /// <summary>
    /// Runs from the component's inspector context menu; after the key is deleted, GetInt returns
    /// 0, so the menu shows 0$.
    /// </summary>
    [ContextMenu("ClearMoney")]
    void ClearMoney()
    {
        PlayerPrefs.DeleteKey("PlayerMoney");
    }

    /// <summary>
    /// Overwrites the balance with 10000 rather than adding to it.
    /// </summary>
    [ContextMenu("AddMoney")]
    void AddMoney()
    {
        PlayerPrefs.SetInt("PlayerMoney", 10000);
    }
    private void Start()
    {
        // MultiPlayerTutor is reset to 0 on every menu load.
        PlayerPrefs.SetInt("MultiPlayerTutor", 0);
        
        AdmobAd.Instance().Init("<ADMOB_AD_UNIT_ID_1>", "<ADMOB_AD_UNIT_ID_2>");
        // The flag is cleared before the ad is requested, so one interstitial is shown for each
        // time the flag is set to 1.
        if (PlayerPrefs.GetInt("ShowAdd") == 1)
        {
            PlayerPrefs.SetInt("ShowAdd", 0);
            AdmobAd.Instance().ShowInterstitialAd();
        }
        
       // The first model is marked bought on every start, so it never needs buying.
       PlayerPrefs.SetInt("Bought" + player.GetComponent<ManPrefScript>().allMans[0].name, 1);
       

        // Every model is hidden first so that only the one activated below remains visible.
        for (int i = 0; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
           
        }


        // With no saved choice, the first model is the default.
        if (!PlayerPrefs.HasKey("PlayerSkin"))
        {
            player.GetComponent<ManPrefScript>().allMans[0].SetActive(true);
        }


        if (PlayerPrefs.HasKey("PlayerSkin"))
        {
            // The saved PlayerSkin index must lie within allMans, or indexing throws
            // IndexOutOfRangeException.
            player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].SetActive(true);

            // A Skin value other than 1 or 2 leaves the model's current material unchanged.
            if (PlayerPrefs.GetInt("Skin") == 1)
            {
                player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].GetComponent<ChangeSkin>().skin1;
            }

            if (PlayerPrefs.GetInt("Skin") == 2)
            {
                player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].GetComponent<ChangeSkin>().skin2;
            }
        }
    }

    /// <summary>
    /// Two passes run each frame over the models from chosenSkin to the end. The first sets the
    /// character purchase UI. The second runs afterwards and, for a bought character, replaces
    /// PriceTXT with skin state. For example, with a bought character priced 200 and no second
    /// skin, the text goes from "Character bought" to "SKIN PRICE 100$".
    /// </summary>
    private void Update()
    {
        money = PlayerPrefs.GetInt("PlayerMoney");
        MoneyTXT.text = "YOUR MONEY " + money + "$";

        // Models below chosenSkin are never examined; only the active one changes the UI.
        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true)
            {
                // Ownership is keyed by GameObject name, so two models with the same name share
                // one Bought flag.
                if (PlayerPrefs.GetInt("Bought" + player.GetComponent<ManPrefScript>().allMans[i].name) == 1)
                {
                    PriceTXT.text = "Character bought";
                    BuyButton.SetActive(false);
                    lockedIMG.SetActive(false);
                    unlockedIMG.SetActive(true);
                    
                }
                else
                {
                    // While an unbought model is shown, the saved choice falls back to index 0,
                    // which Start marks bought.
                    PlayerPrefs.SetInt("PlayerSkin", 0);
                    ButtonSkin2.GetComponent<Button>().interactable = false;
                    BuyButton.SetActive(true);
                    lockedIMG.SetActive(true);
                    unlockedIMG.SetActive(false);
                    PriceTXT.text = "CHAR PRICE " + player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price + "$";
                    
                }
            }
           
        }

        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (PlayerPrefs.GetInt("Bought" + player.GetComponent<ManPrefScript>().allMans[i].name) == 1 && player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true)
            {
                if (PlayerPrefs.GetInt("Skin" + player.GetComponent<ManPrefScript>().allMans[i].name) == 1)
                {
                    PriceTXT.text = " ";
                    ButtonSkin2.GetComponent<Button>().interactable = true;
                    BuySkinButton.SetActive(false);
                }

                if (PlayerPrefs.GetInt("Skin" + player.GetComponent<ManPrefScript>().allMans[i].name) == 0)
                {
                    // The skin costs half the character price with integer division: a price of
                    // 301 gives 150.
                    PriceTXT.text = "SKIN PRICE " + player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price/2 + "$";
                    ButtonSkin2.GetComponent<Button>().interactable = false;
                    BuySkinButton.SetActive(true);
                }
              
            }
        }
        
    }

    /// <summary>
    /// Checks the active model from chosenSkin onward. If the balance is at least its price (equal
    /// is enough and leaves 0), the price is deducted, the model is marked bought, and its index is
    /// saved with Skin 1. With too little money nothing changes.
    /// </summary>
    public void BuyChar()
    {
        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true && PlayerPrefs.GetInt("PlayerMoney") >= player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price)
            {
                PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") - player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price);
                PlayerPrefs.SetInt("Bought" + player.GetComponent<ManPrefScript>().allMans[i].name, 1);
                // Saving the index makes Start show this model again on the next menu load.
                PlayerPrefs.SetInt("PlayerSkin", i);

                PlayerPrefs.SetInt("Skin", 1);
                BuyButton.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works like BuyChar at half the price. It sets Skin&lt;name&gt; to 1 and enables ButtonSkin2
    /// at once instead of waiting for Update.
    /// </summary>
    public void BuySkin()
    {
        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true && PlayerPrefs.GetInt("PlayerMoney") >= player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price/2)
            {
                PlayerPrefs.SetInt("PlayerMoney", PlayerPrefs.GetInt("PlayerMoney") - player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().price/2);
                PlayerPrefs.SetInt("Skin" + player.GetComponent<ManPrefScript>().allMans[i].name, 1);
                ButtonSkin2.GetComponent<Button>().interactable = true;
                BuySkinButton.SetActive(false);
            }
               
        }
    }

    /// <summary>
    /// Clears the score keys, stores OnePlayer (1) under SinglePlayer and loads scene 1 after 0.1
    /// s. Invoke finds Loading by its name string, so renaming that method breaks the call.
    /// </summary>
    public void LoadLevelSingle()
    {
        PlayerPrefs.DeleteKey("SinglePlayer");
        PlayerPrefs.DeleteKey("SCORED");
        PlayerPrefs.DeleteKey("EnemyScore");
        PlayerPrefs.DeleteKey("MyScore");
        PlayerPrefs.SetInt("SinglePlayer", (int)GameMode.OnePlayer);
        Invoke("Loading", 0.1f);
    }

    public void LoadLevelMulti()
    {
       PlayerPrefs.DeleteKey("SinglePlayer");
        PlayerPrefs.DeleteKey("SCORED");
        PlayerPrefs.DeleteKey("EnemyScore");
        PlayerPrefs.DeleteKey("MyScore");
        // TwoPlayer stores 0, the same value GetInt returns for a missing key.
        PlayerPrefs.SetInt("SinglePlayer", (int)GameMode.TwoPlayer);
            // This path waits 1 s before loading, not 0.1 s.
            Invoke("Loading", 1f);
    }

    /// <summary>
    /// Starts an online match in scene 2, the online arena.
    /// </summary>
    public void LoadLevelOnline()
    {
        PlayerPrefs.DeleteKey("SinglePlayer");
        PlayerPrefs.DeleteKey("SCORED");
        PlayerPrefs.DeleteKey("EnemyScore");
        PlayerPrefs.DeleteKey("MyScore");
        PlayerPrefs.SetInt("SinglePlayer", (int)GameMode.MultiPlayer);
        // LoadingOnline is also found by name through Invoke.
        Invoke("LoadingOnline", 0.1f);
    }

    void Loading()
    {
        // Loads by build index 1 in the build settings.
        Application.LoadLevel(1);
    }

    void LoadingOnline()
    {
        Application.LoadLevel(2);
    }

    /// <summary>
    /// Steps to the next model, wrapping to the first. Because of the break, the loop body runs at
    /// most once, with i equal to chosenSkin. With 4 models and chosenSkin 3, model 0 is activated
    /// and saved. If chosenSkin is at or past Length, the body never runs and every model stays
    /// hidden.
    /// </summary>
    public void ChangeSkinP1Right()
    {
        BuySkinButton.SetActive(false);
        // Skin is reset to 1 and the skin-buy button hidden; Update recomputes the buttons for the
        // newly shown model on the next frame.
        PlayerPrefs.SetInt("Skin", 1);

        for (int i = 0; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i + 1 < player.GetComponent<ManPrefScript>().allMans.Length)
            {
                // The model being left is reset to its first material, so it shows skin1 when it
                // is next selected.
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin1;
                player.GetComponent<ManPrefScript>().allMans[i + 1].SetActive(true);

                PlayerPrefs.SetInt("PlayerSkin", i + 1);
            }
            else
            {
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin1;
                player.GetComponent<ManPrefScript>().allMans[0].SetActive(true);
                PlayerPrefs.SetInt("PlayerSkin", 0);
            }
            // Only one step is taken.
            break;
        }
    }

    /// <summary>
    /// Mirror of ChangeSkinP1Right: chosenSkin 0 wraps to the last index, Length − 1.
    /// </summary>
    public void ChangeSkinP1Left()
    {
        BuySkinButton.SetActive(false);
        PlayerPrefs.SetInt("Skin", 1);

        for (int i = 0; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i - 1 >= 0)
            {
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin1;
                player.GetComponent<ManPrefScript>().allMans[i - 1].SetActive(true);

                PlayerPrefs.SetInt("PlayerSkin", i - 1);
            }
            else
            {
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin1;
                player.GetComponent<ManPrefScript>().allMans[player.GetComponent<ManPrefScript>().allMans.Length - 1].SetActive(true);
                PlayerPrefs.SetInt("PlayerSkin", player.GetComponent<ManPrefScript>().allMans.Length - 1);
            }
            break;
        }
    }

    /// <summary>
    /// The same single-step wrap as ChangeSkinP1Right, but for player1 only. It saves Player1Skin
    /// and touches no materials, money or shop flags.
    /// </summary>
    public void Change1SkinP1Right()
    {
        for (int i = 0; i < player1.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player1.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player1.GetComponent<ManPrefScript>().chosenSkin; i < player1.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i + 1 < player1.GetComponent<ManPrefScript>().allMans.Length)
            {
                player1.GetComponent<ManPrefScript>().allMans[i + 1].SetActive(true);

                PlayerPrefs.SetInt("Player1Skin", i + 1);
            }
            else
            {
                player1.GetComponent<ManPrefScript>().allMans[0].SetActive(true);
                PlayerPrefs.SetInt("Player1Skin", 0);
            }
            break;
        }
    }

    /// <summary>
    /// Steps player1 back one model; index 0 wraps to the last.
    /// </summary>
    public void Change1SkinP1Left()
    {
        for (int i = 0; i < player1.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player1.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player1.GetComponent<ManPrefScript>().chosenSkin; i < player1.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i - 1 >= 0)
            {
                player1.GetComponent<ManPrefScript>().allMans[i - 1].SetActive(true);

                PlayerPrefs.SetInt("Player1Skin", i - 1);
            }
            else
            {
                player1.GetComponent<ManPrefScript>().allMans[player1.GetComponent<ManPrefScript>().allMans.Length - 1].SetActive(true);
                PlayerPrefs.SetInt("Player1Skin", player1.GetComponent<ManPrefScript>().allMans.Length - 1);
            }
            break;
        }
    }

    /// <summary>
    /// Steps player2 forward one model, wrapping to index 0, and saves Player2Skin.
    /// </summary>
    public void Change2SkinP1Right()
    {
        for (int i = 0; i < player2.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player2.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player2.GetComponent<ManPrefScript>().chosenSkin; i < player2.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i + 1 < player2.GetComponent<ManPrefScript>().allMans.Length)
            {
                player2.GetComponent<ManPrefScript>().allMans[i + 1].SetActive(true);

                PlayerPrefs.SetInt("Player2Skin", i + 1);
            }
            else
            {
                player2.GetComponent<ManPrefScript>().allMans[0].SetActive(true);
                PlayerPrefs.SetInt("Player2Skin", 0);
            }
            break;
        }
    }

    /// <summary>
    /// Steps player2 back one model; index 0 wraps to Length − 1.
    /// </summary>
    public void Change2SkinP1Left()
    {
        for (int i = 0; i < player2.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            player2.GetComponent<ManPrefScript>().allMans[i].SetActive(false);
        }

        for (int i = player2.GetComponent<ManPrefScript>().chosenSkin; i < player2.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (i - 1 >= 0)
            {
                player2.GetComponent<ManPrefScript>().allMans[i - 1].SetActive(true);

                PlayerPrefs.SetInt("Player2Skin", i - 1);
            }
            else
            {
                player2.GetComponent<ManPrefScript>().allMans[player2.GetComponent<ManPrefScript>().allMans.Length - 1].SetActive(true);
                PlayerPrefs.SetInt("Player2Skin", player2.GetComponent<ManPrefScript>().allMans.Length - 1);
            }
            break;
        }
    }

    /// <summary>
    /// Deletes both per-player choices, so none from an earlier visit remains stored.
    /// </summary>
    public void GoToMultiplayerMode()
    {
        PlayerPrefs.DeleteKey("Player1Skin");
        PlayerPrefs.DeleteKey("Player2Skin");
    }

    public void BackFromMulty()
    {
   
    }

    public void Exit()
    {
        // Application.Quit is ignored while running in the editor.
        Application.Quit();
    }

    /// <summary>
    /// Applies skin1 to the active model from chosenSkin onward and saves Skin 1 so that Start
    /// reapplies it. It does not check ownership.
    /// </summary>
    public void Skin1Choose()
    {
        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true)
            {
                PlayerPrefs.SetInt("Skin", 1);
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin1;
            }
        }
    }
    /// <summary>
    /// Same as Skin1Choose with skin2 and Skin 2. Update keeps ButtonSkin2 non-interactable until
    /// Skin&lt;name&gt; is 1.
    /// </summary>
    public void  Skin2Choose()
    {
        for (int i = player.GetComponent<ManPrefScript>().chosenSkin; i < player.GetComponent<ManPrefScript>().allMans.Length; i++)
        {
            if (player.GetComponent<ManPrefScript>().allMans[i].activeSelf == true)
            {
                PlayerPrefs.SetInt("Skin", 2);
                player.GetComponent<ManPrefScript>().allMans[i].GetComponent<Renderer>().material = player.GetComponent<ManPrefScript>().allMans[i].GetComponent<ChangeSkin>().skin2;
            }
        }
    }
    
    /// <summary>
    /// Opens the game's store page through the system URL handler.
    /// </summary>
    public void RateGame ()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.pixeluniverse");
    }

    /// <summary>
    /// Opens the studio's social page externally.
    /// </summary>
    public void VK()
    {
        Application.OpenURL("https://vk.com/examplestudio");
    }

    /// <summary>
    /// Opens the studio's Facebook page.
    /// </summary>
    public void Facebook ()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    /// <summary>
    /// Opens the studio's Instagram page.
    /// </summary>
    public void Instagram()
    {
        Application.OpenURL("https://www.instagram.com/examplestudio/");
    }
    /// <summary>
    /// Opens the channel's video list sorted by date.
    /// </summary>
    public void YouTube()
    {
        Application.OpenURL("https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/videos?view=0&sort=dd&shelf_id=0");
    }

    
}
