/*
 * Hides its GameObject at start in two-player mode or without internet, and later whenever the
 * connection drops.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableIfMulti : MonoBehaviour
{ 
  public bool money;
 
    void Start()
    {
        // && binds before ||, so lost internet hides the object whatever money is.
        if(money==false && PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.TwoPlayer || Application.internetReachability == NetworkReachability.NotReachable)
        gameObject.SetActive(false);

        if (money == true && PlayerPrefs.GetInt("SinglePlayer") == (int)GameMode.TwoPlayer)
            gameObject.SetActive(false);
    }

    void Update()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
            gameObject.SetActive(false);
    }
}
