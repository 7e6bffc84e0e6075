using UnityEngine;

public class ControlsUI : MonoBehaviour {

	public TouchScreenVal BrakeButton;
	public TouchScreenVal ShootButton;
	private bool _braking;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Brake state is sent when it changes: true when touched, false when let go.
		if (BrakeButton.OnTouchPress() != _braking) {
			_braking = !_braking;
			GameEvents.BrakePressed(_braking);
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
