/*
 * Activates the ToShow object each time this component becomes enabled.
 */
using UnityEngine;

public class EnableOtherObject : MonoBehaviour 
{
	public GameObject ToShow;
	
	void OnEnable () 
	{
		ToShow.SetActive(true);
	}
}
