/*
 * Shows the inherited touch controls only after the tutorial announces step StepToShowControls;
 * once shown they stay visible, and the step subscription holds only while enabled.
 */
using UnityEngine;

public class ControlsUITutorial : ControlsUI {

	private bool _shouldShowControls = false;

	public int StepToShowControls = 1;
	
	public override void OnGUI () 
	{
		if (_shouldShowControls) {
			base.OnGUI();
		}
	}
	
	void OnEnable () 
	{
		TutorialEvents.OnShowStep += ShowControls;	
	}
	
	void OnDisable () 
	{
		TutorialEvents.OnShowStep -= ShowControls;	
	}
	
	void ShowControls (int step) 
	{
		if (step == StepToShowControls) {
			_shouldShowControls = true;
		}
	}
}
