using UnityEngine;

/// <summary>
/// Shows and hides a group of social buttons with an animation on the parent Animator.
/// </summary>
public class RoflanSocialKostul : MonoBehaviour
{

    public GameObject HideButtons;
    public GameObject[] Buttons;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Hide()
    {
        DisableButtonsAtOnce();
    }

    /// <summary>
    /// The Start and End integers form a small state: both 0 means hidden, Start 1 means shown. A
    /// press during the closing animation (End 1) does nothing.
    /// </summary>
    public void StartAnim()
    {
        if (gameObject.GetComponentInParent<Animator>().GetInteger("End") == 0 && gameObject.GetComponentInParent<Animator>().GetInteger("Start") == 0)
        {
            foreach (GameObject i in Buttons)
            {
                i.SetActive(true);
            }

            gameObject.GetComponentInParent<Animator>().SetInteger("Start", 1);
            return;
        }

        if (gameObject.GetComponentInParent<Animator>().GetInteger("Start") == 1)
        {
            // The buttons are turned off one second later so the closing animation can play first.
            Invoke("DisableButtons", 1f);
            gameObject.GetComponentInParent<Animator>().SetInteger("End", 1);
            gameObject.GetComponentInParent<Animator>().SetInteger("Start", 0);
            return;
        }
    }
    void DisableButtons()
    {
        gameObject.GetComponentInParent<Animator>().SetInteger("End", 0);
        foreach (GameObject i in Buttons)
        {
            i.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the buttons at once, resets Start on the parent and End on the HideButtons animator.
    /// </summary>
    void DisableButtonsAtOnce()
    {
        gameObject.GetComponentInParent<Animator>().SetInteger("Start", 0);
        HideButtons.GetComponent<Animator>().SetInteger("End", 0);
        foreach (GameObject i in Buttons)
        {
            i.SetActive(false);
        }
    }
}
