/*
 * On click, asks the event system to load the set scene with the training mission data.
 */
using UnityEngine;
using Midelio;

public class TrainingLevelButton : MonoBehaviour {

    public string SceneToLoad;
    public TrainingLevelDTO TrainingDto;

    private void OnClick()
    {
        GeneralEventSystem.Instance.LoadLevelWithConfig(SceneToLoad, TrainingDto);
    }

}
