/*
 * When any collider enters, it shows the StepNumber tutorial step and then deactivates itself.
 */
using UnityEngine;

public class TriggerTutorial : MonoBehaviour {

	public int StepNumber;

	void OnTriggerEnter (Collider other)
	{
		TutorialEvents.ShowStep(StepNumber);
		gameObject.SetActive(false);
	}


}
