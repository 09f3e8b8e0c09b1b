using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs an online round: spawns the local player over the network at its spawn point and hands it
/// to PlayerController and GameController.
/// </summary>
public class GameControllerMP : MonoBehaviour
{
    public static GameControllerMP Instance;

    // The local player's place in the room, 0 for the first.
    public int PlayerId;
    public GameObject playerPrefab;
    public Transform[] spawnPoints;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameObject player = PhotonNetwork.Instantiate(playerPrefab.name, spawnPoints[PlayerId].position, spawnPoints[PlayerId].rotation, 0);

        // The menu's chosen character and skin, shown on every client.
        player.GetComponent<ManPrefScript>().allMans[PlayerPrefs.GetInt("PlayerSkin")].GetComponent<ChangeSkin>().SetSkinMP(PlayerPrefs.GetInt("Skin"));

        // DetectDeath.Start leaves its controller unset online.
        player.GetComponentInChildren<DetectDeath>().controller = GameController.instance;
        PlayerController.Instance.ActivateMultiPlayerMode(player);
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
