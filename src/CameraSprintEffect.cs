/*
 * Eases the attached camera's field of view toward SprintFOV during a sprint and back to BaseFOV
 * afterward, switching the target on sprint events and smoothing toward it every frame.
 */
using UnityEngine;

public class CameraSprintEffect : MonoBehaviour
{
	Camera Cam;
	public float BaseFOV;
	public float SprintFOV;

	public float FovSmoothSpeed;
	float nextFov, dampFOV;

	// Use this for initialization
	void Start ()
	{
		Cam = GetComponent<Camera>();
		nextFov = BaseFOV;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// dampFOV carries SmoothDamp's velocity between frames, and FovSmoothSpeed is used as a
		// smoothing time, so larger values ease more slowly.
		Cam.fieldOfView = Mathf.SmoothDamp(Cam.fieldOfView, nextFov, ref dampFOV, FovSmoothSpeed, Mathf.Infinity, Time.deltaTime);
	}

	void OnEnable()
	{
		GameEvents.OnSprintStarted += SprintStarted;
		GameEvents.OnSprintEnded += SprintEnded;
	}

	void OnDisable()
	{
		GameEvents.OnSprintStarted -= SprintStarted;
		GameEvents.OnSprintEnded -= SprintEnded;
	}

	void SprintEnded()
	{
		nextFov = BaseFOV;
	}

	void SprintStarted()
	{
		nextFov = SprintFOV;
	}
}
