/*
 * Forwards the brake control's press and release to GameEvents as true or false.
 */
using UnityEngine;

public class Brake : MonoBehaviour {

	public void Press()
	{
		GameEvents.BrakePressed(true);
	}

	public void Release()
	{
		GameEvents.BrakePressed(false);
	}

}
