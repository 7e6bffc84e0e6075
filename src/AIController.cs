/*
 * Steers an enemy plane between two targets. One second after Start it finds the Player-tagged
 * object and its own AeroplaneAiControl. Every SwitchTargetTimer seconds it then picks the player
 * with probability ProbabiltyOfChasingPlayer, or else the circuit. Each frame it shoots while the
 * player is the target.
 */
using System.Collections;
using UnityEngine;
using UnitySampleAssets.Vehicles.Aeroplane;

public class AIController : MonoBehaviour
{
	public Transform CircuitTransform;
	private Transform PlayerTransform;
	private AeroplaneAiControl AIControl;

	public float SwitchTargetTimer = 10f;
	public float ProbabiltyOfChasingPlayer = 0.5f;

	void Start ()
	{
		Invoke("Init", 1f);
	}

	void Init()
	{
		PlayerTransform = GameObject.FindGameObjectWithTag("Player").transform;
		AIControl = GetComponent<AeroplaneAiControl>();
		StartCoroutine(SwitchTargetEverySeconds());
	}

	void Update ()
	{
		// Fires at the player while chasing it.
		if (PlayerTransform != null && AIControl.Target == PlayerTransform)
		{
			GetComponent<GunController>().Shoot();
		}
	}

	IEnumerator SwitchTargetEverySeconds()
	{
		while (true)
		{
			float t = Time.time;

			while (Time.time - t < SwitchTargetTimer)
			{
				yield return new WaitForEndOfFrame();
			}

			// With a probability of 0.3, a draw of 0.25 targets the player and a draw of 0.6
			// targets the circuit.
			float r = Random.Range(0f, 1f);

			if (r < ProbabiltyOfChasingPlayer)
			{
				AIControl.SetTarget(PlayerTransform);
			}
			else
			{
				AIControl.SetTarget(CircuitTransform);
			}
		}
	}
}
