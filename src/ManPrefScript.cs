using System;
using UnityEngine;

public class ManPrefScript : MonoBehaviour
{
    public GameObject[] allMans;

    public int chosenSkin;

    public bool BOT;

    public GameObject destroyModel;

    public GameObject[] destroyModels;

    public bool menu;
    MPMan mPMan;

    public Transform ShootPoint;

    void Start()
    {
        // Menu figures keep the shattered model as set up in the scene; in play it stays hidden
        // until death.
        if(!menu)
        {
            destroyModel.SetActive(false);
        }
        

        // A bot picks one random model and one of its two skins; Range with int bounds excludes
        // the maximum, so skin is 0 or 1.
        if(BOT)
        {
            int skin = UnityEngine.Random.Range(0, 2);

            int man = UnityEngine.Random.Range(0, allMans.Length);

            allMans[man].SetActive(true);

            if(skin == 0)
            {
                allMans[man].GetComponent<Renderer>().material = allMans[man].GetComponent<ChangeSkin>().skin1;
            }
            if(skin == 1)
            {
                allMans[man].GetComponent<Renderer>().material = allMans[man].GetComponent<ChangeSkin>().skin2;
            }
        }

        
    }

    // Update is called once per frame
    void Update()
    {
        // For a player, chosenSkin follows the last active entry each frame; nothing runs once
        // allMans[0] has been destroyed on death.
        if(!BOT && allMans[0])
        {
            for (int i = 0; i < allMans.Length; i++)
            {
                if(allMans[i].activeSelf)
                {
                    chosenSkin = i;
                }
            }
        }

    }
}
