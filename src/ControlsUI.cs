using UnityEngine;

public class ControlsUI : MonoBehaviour {

	public TouchScreenVal BrakeButton;
	public TouchScreenVal ShootButton;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Brake state is sent every frame, so letting go sends false on the next frame.
		if (BrakeButton.OnTouchPress()) {
			GameEvents.BrakePressed(true);
		}
		else {
			GameEvents.BrakePressed(false);
		}
		
		if (ShootButton.OnTouchPress()) {
			GameEvents.Shoot();
		}
	}
	
	public virtual void OnGUI() {
		BrakeButton.Draw();
		ShootButton.Draw();
	}
}
