using UnityEngine;
using UnityEngine.UI;

public class AudioOpt : MonoBehaviour
{
	// Use this for initialization
	void Start () 
	{
    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

    /// <summary>
    /// AudioListener.volume is global, so these toggles mute or unmute every audio source in every
    /// scene at once.
    /// </summary>
    public void EnableSound()
    {
        AudioListener.volume = 1;
    }
    public void DisableSound()
    {
        AudioListener.volume = 0;
    }
    void SetParent()
    {
       
    }
}
