/*
 * On click, raises the Shoot event through GameEvents.
 */
using UnityEngine;

public class Shoot : MonoBehaviour {

	#region Events

	void OnClick()
	{
		GameEvents.Shoot();
	}


	#endregion
}
