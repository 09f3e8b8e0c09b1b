/*
 * Keeps one audio options object across scene loads and removes any extra copy that finds others
 * tagged audioOpt.
 */
using UnityEngine;

public class DontDestroyAudio : MonoBehaviour {

    private void Awake()
    {
        GameObject[] audioOpt = GameObject.FindGameObjectsWithTag("audioOpt");
        if (audioOpt.Length > 1)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }
}
