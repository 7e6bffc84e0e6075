/*
 * Caps the frame rate at 60 and fades the splash out a third of the way through TimeToWait. At
 * TimeToWait it loads Tutorial while "TutorialShow" is 0, otherwise Menu.
 */
using UnityEngine;

public class SplashController : MonoBehaviour
{
    public GameObject CompanySplash;
    public float TimeToWait;
    public float DelayTime;


    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        ConsumeDelay();
    }

    void ConsumeDelay()
    {
        // For example, a TimeToWait of 6 fades at 2 s and switches scenes at 6 s.
        Invoke("HideCompanySplash", TimeToWait / 3);
        Invoke("ChangeScene", TimeToWait);
    }

    void HideCompanySplash()
    {
        TweenAlpha.Begin(CompanySplash, 0.5f, 0);
    }

    void ChangeScene()
    {
        if (PlayerPrefs.GetInt("TutorialShow", 0) == 0)
        {
            GeneralEventSystem.Instance.LoadLevel("Tutorial");
        }
        else
        {
            GeneralEventSystem.Instance.LoadLevel("Menu");
        }
    }
}
