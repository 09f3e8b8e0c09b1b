/*
 * Shows the three hint objects the first time a one-player or two-player game starts, and marks
 * that mode's tutorial as seen in PlayerPrefs so it appears once per mode. STOP stays true until
 * ResumeTime clears it.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour {

    public GameObject b1;
    public GameObject b2;
    public GameObject b3;

    public bool STOP;


    void Start()
    {
        // A missing key reads as 0, so the hints show on the first run and the key is then set to
        // 1.
        if (PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.OnePlayer && PlayerPrefs.GetInt("SinglePlayerTutor") == 0)
        {
            STOP = true;
            b1.SetActive(true);
            b2.SetActive(true);
            b3.SetActive(true);
            PlayerPrefs.SetInt("SinglePlayerTutor", 1);
        }
        if (PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.TwoPlayer && PlayerPrefs.GetInt("MultiPlayerTutor") == 0)
        {
            STOP = true;
            b1.SetActive(true);
            b2.SetActive(true);
            b3.SetActive(true);
            PlayerPrefs.SetInt("MultiPlayerTutor", 1);
        }
    }
    void Update()
    {
    }

	/// <summary>
	/// Restores the 1.25 game speed used by GameController.
	/// </summary>
	public void ResumeTime ()
    {
        STOP = false;
        Time.timeScale = 1.25f;
    }
}
