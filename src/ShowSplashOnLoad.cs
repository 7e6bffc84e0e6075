/*
 * Shows the Splash object when a level starts loading and hides it when either finished-loading
 * event fires.
 */
using UnityEngine;

public class ShowSplashOnLoad : MonoBehaviour
{
    public GameObject Splash;

    private void OnEnable()
    {
        // Handlers are added on enable and removed on disable, so a disabled object receives no
        // calls.
        GeneralEventSystem.OnLevelStartLoadingEvent += ShowSplash;

        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent += HideSplash;
        GeneralEventSystem.OnLevelFinishedLoadingEvent += Hide;

    }

    private void OnDisable()
    {
        GeneralEventSystem.OnLevelStartLoadingEvent -= ShowSplash;

        GeneralEventSystem.OnLevelFinishedLoadingWithConfigEvent -= HideSplash;
        GeneralEventSystem.OnLevelFinishedLoadingEvent -= Hide;
    }

    private void ShowSplash(string levelName)
    {
        Splash.SetActive(true);
    }

    private void HideSplash(ISceneDTO dto)
    {
        Splash.SetActive(false);
    }

    private void Hide()
    {
        Splash.SetActive(false);
    }
}
