/*
 * When a Player-tagged collider enters, it reports Value to GameEvents and deactivates itself.
 */
using UnityEngine;

public class Ring : MonoBehaviour {

	public int Value = 1;

	void OnTriggerEnter (Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			GameEvents.PassedRing(Value);
			gameObject.SetActive(false);
		}
	}
}
