using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads levels and tells the game when a load starts and when the new level is in.
/// Survives level loads.
/// </summary>
public class GeneralEventSystem : Midelio.Singleton<GeneralEventSystem>
{
    public static Action<string> OnLevelStartLoadingEvent;
    public static Action<ISceneDTO> OnLevelFinishedLoadingWithConfigEvent;
    public static Action OnLevelFinishedLoadingEvent;

    public override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
    }

    public void LoadLevel(string name)
    {
        StartCoroutine(Load(name, null));
    }

    public void LoadLevelWithConfig(string name, ISceneDTO dto)
    {
        StartCoroutine(Load(name, dto));
    }

    private IEnumerator Load(string name, ISceneDTO dto)
    {
        if (OnLevelStartLoadingEvent != null)
            OnLevelStartLoadingEvent(name);

        // Resumes once the new level's objects have woken up and started.
        yield return Application.LoadLevelAsync(name);

        if (dto != null)
        {
            if (OnLevelFinishedLoadingWithConfigEvent != null)
                OnLevelFinishedLoadingWithConfigEvent(dto);
        }
        else if (OnLevelFinishedLoadingEvent != null)
        {
            OnLevelFinishedLoadingEvent();
        }
    }
}
