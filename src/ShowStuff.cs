/*
 * On click, rewinds the assigned tween to its start and plays it forward again.
 */
using UnityEngine;

public class ShowStuff : MonoBehaviour {

	public GameObject[] ToHide;
	public GameObject[] ToShow;

	public UITweener Tween;

    bool forward = true;

    void OnClick()
    {
        Tween.ResetToBeginning();
        Tween.PlayForward();
    }
}
