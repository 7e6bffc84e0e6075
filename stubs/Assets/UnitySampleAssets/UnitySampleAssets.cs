// Stand-in for Unity's Sample Assets: the aeroplane and its AI, the waypoint circuit, cross-platform input and the car's brake.
using System.Collections.Generic;
using UnityEngine;

namespace UnitySampleAssets.Vehicles.Aeroplane
{
	public class AeroplaneController : MonoBehaviour
	{
		public float maxEnginePower = 40f;

		// Radians per second at full input, the largest bank or pitch in radians, and how fast the speed follows the engine (per second).
		const float TurnRate = 1.5f;
		const float MaxAngle = 1.4f;
		const float SpeedFollow = 1f;

		float mHeading;
		bool mHeadingKnown;

		public float Throttle { get; private set; }
		public float RollAngle { get; private set; }
		public float PitchAngle { get; private set; }
		public float ForwardSpeed { get; private set; }
		public bool AirBrakes { get; private set; }
		public bool Immobilized { get; private set; }

		// One physics step. RollAngle is positive banked right, PitchAngle positive nose down; the bank turns the heading.
		public void Move(float roll, float pitch, float yaw, float throttle, bool airBrakes)
		{
			if (Immobilized)
				return;

			float dt = Time.fixedDeltaTime;
			if (!mHeadingKnown)
			{
				Vector3 forward = transform.forward;
				mHeading = (float)System.Math.Atan2(forward.x, forward.z);
				mHeadingKnown = true;
			}

			AirBrakes = airBrakes;
			Throttle = Mathf.Clamp01(Throttle + throttle * dt);

			float wantedSpeed = Throttle * maxEnginePower;
			if (AirBrakes)
				wantedSpeed *= 0.5f;
			ForwardSpeed = Mathf.Lerp(ForwardSpeed, wantedSpeed, Mathf.Clamp01(SpeedFollow * dt));

			RollAngle = Mathf.Clamp(RollAngle + roll * TurnRate * dt, -MaxAngle, MaxAngle);
			PitchAngle = Mathf.Clamp(PitchAngle + pitch * TurnRate * dt, -MaxAngle, MaxAngle);
			mHeading += (yaw + RollAngle) * TurnRate * dt;

			transform.rotation = Quaternion.Euler(PitchAngle / Mathf.Deg2Rad, mHeading / Mathf.Deg2Rad, -RollAngle / Mathf.Deg2Rad);
			transform.position = transform.position + transform.forward * (ForwardSpeed * dt);
		}

		public void Immobilize()
		{
			Immobilized = true;
			ForwardSpeed = 0f;
			Throttle = 0f;
		}
	}

	public class AeroplaneAiControl : MonoBehaviour
	{
		AeroplaneController mAeroplane;
		Transform mTarget;

		public Transform Target
		{
			get { return mTarget; }
		}

		void Awake()
		{
			mAeroplane = GetComponent<AeroplaneController>();
		}

		public void SetTarget(Transform target)
		{
			mTarget = target;
		}

		// Banks toward the target's side and pitches toward its height, at full throttle; with no target it levels out.
		void FixedUpdate()
		{
			float wantedRoll = 0f;
			float wantedPitch = 0f;
			if (mTarget != null)
			{
				Vector3 toTarget = mTarget.position - transform.position;
				Vector3 forward = transform.forward;
				double turn = System.Math.Atan2(toTarget.x, toTarget.z) - System.Math.Atan2(forward.x, forward.z);
				if (turn > System.Math.PI)
					turn -= 2 * System.Math.PI;
				if (turn < -System.Math.PI)
					turn += 2 * System.Math.PI;
				double flat = System.Math.Sqrt(toTarget.x * toTarget.x + toTarget.z * toTarget.z);
				wantedRoll = Mathf.Clamp((float)turn, -1f, 1f);
				wantedPitch = Mathf.Clamp((float)-System.Math.Atan2(toTarget.y, flat), -1f, 1f);
			}

			float roll = Mathf.Clamp(wantedRoll - mAeroplane.RollAngle, -1f, 1f);
			float pitch = Mathf.Clamp(wantedPitch - mAeroplane.PitchAngle, -1f, 1f);
			mAeroplane.Move(roll, pitch, 0f, 1f, false);
		}
	}
}

namespace UnitySampleAssets.Utility
{
	public class WaypointCircuit : MonoBehaviour
	{
		public Transform[] Waypoints;
	}

	public class WaypointProgressTracker : MonoBehaviour
	{
		public WaypointCircuit circuit;
		public Transform target;

		// How near the object must come to a waypoint before the target moves on to the next.
		const float ReachDistance = 10f;

		int mProgress;

		void Update()
		{
			if (circuit == null || target == null || circuit.Waypoints.Length == 0)
				return;

			if (Vector3.Distance(transform.position, circuit.Waypoints[mProgress].position) < ReachDistance)
				mProgress = (mProgress + 1) % circuit.Waypoints.Length;
			target.position = circuit.Waypoints[mProgress].position;
		}
	}
}

namespace UnitySampleAssets.CrossPlatformInput
{
	public static class CrossPlatformInputManager
	{
		static Dictionary<string, float> mAxes = new Dictionary<string, float>();

		public static float GetAxis(string name)
		{
			float value;
			mAxes.TryGetValue(name, out value);
			return value;
		}

		public static void SetAxis(string name, float value)
		{
			mAxes[name] = value;
		}
	}
}

namespace UnitySampleAssets.Vehicles.Car
{
	public class CarController : MonoBehaviour
	{
		public float BrakeInput { get; set; }
	}
}
