/*
 * Turns two input axes and touch buttons into flight commands for the attached
 * AeroplaneController, with a timed sprint that doubles engine power. Start schedules the end of a
 * takeoff phase, during which player input is ignored and the plane gets a fixed pitch of -0.4 at
 * full throttle. Each physics step drains or refills a sprint budget, reports sprint and speed
 * through GameEvents, then turns raw input into corrections toward target angles and throttle
 * before calling Move. Touch and brake events only set flags, which FixedUpdate reads on the next
 * step.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using UnitySampleAssets.Vehicles.Aeroplane;
using Midelio;
using System.Collections.Generic;
using System.Collections;

namespace UnitySampleAssets.Vehicles.Aeroplane
{
    [RequireComponent(typeof (AeroplaneController))]
    public class AeroplaneUserControl2Axis : MonoBehaviour
    {
        /// <summary>
        /// Seconds of sprint left, normally between 0 and SprintTime; draining can overshoot below
        /// zero by one step before the cooldown starts.
        /// </summary>
        float currentSprintTimeLeft;
        float SprintEnginePower;
        float baseSprintPower;
        bool _isSprinting;
        bool _isBreaking;
        float bulletTime;
        public float maxRollAngle = 0.8f;
        public float maxPitchAngle = 0.8f;
        public bool IsTakingOff = true;
        public float SprintTime = 4f;
        public float TakeoffTime = 3f;
        public float SprintRecoveryMultiplier = 1f;
        bool _canSprint = true;
        AeroplaneController aeroplane;
        private void Awake()
        {
            aeroplane = GetComponent<AeroplaneController>();
        }

        private void Start()
        {
            currentSprintTimeLeft = SprintTime;
            baseSprintPower = aeroplane.maxEnginePower;
            // Sprint power is twice the maxEnginePower read here, and baseSprintPower restores the
            // original value when sprinting stops.
            SprintEnginePower = aeroplane.maxEnginePower * 2f;
            Invoke("EndTakeoff", TakeoffTime);
        }

        void EndTakeoff()
        {
            IsTakingOff = false;
            GameEvents.Takeoff();
        }

        private void FixedUpdate()
        {
            float roll = CrossPlatformInputManager.GetAxis ("Horizontal");
            float pitch = CrossPlatformInputManager.GetAxis ("Vertical");
            bool brake =  _isBreaking;
            if (_isSprinting && _canSprint)
            {
                currentSprintTimeLeft -= Time.fixedDeltaTime;
                aeroplane.maxEnginePower = SprintEnginePower;
                GameEvents.SprintStarted();
                // StartCoroutine runs CooldownSprint up to its first yield, so _canSprint is
                // already false on return and only one cooldown starts.
                if (currentSprintTimeLeft < 0)
                {
                    StartCoroutine(CooldownSprint());
                }
            }
            else if(_canSprint)
            {
                GameEvents.SprintEnded();
                aeroplane.maxEnginePower = baseSprintPower;
                // Recovery adds one second per second spent not sprinting, capped at SprintTime.
                currentSprintTimeLeft = Mathf.Min(SprintTime, currentSprintTimeLeft + Time.fixedDeltaTime);
            }
            GameEvents.SprintUsed(SprintTime - currentSprintTimeLeft);
            GameEvents.SpeedChange(aeroplane.ForwardSpeed);
            float throttle = _isBreaking ? -1 : 1; 

            AdjustInputForMobileControls (ref roll, ref pitch, ref throttle);

            // The adjusted input is still computed during takeoff but discarded.
            if (IsTakingOff)
            {
                aeroplane.Move(0, -.4f, 0, 1f, brake);
            }
            else
            {
                aeroplane.Move(roll, pitch, 0, throttle, brake);
            }
        }

        IEnumerator CooldownSprint()
        {
            GameEvents.SprintIsOnCooldown(true);
            GameEvents.SprintEnded();
            aeroplane.maxEnginePower = baseSprintPower;
            _isSprinting = false;
            _canSprint = false;
            // The refill advances by frame time, not fixed steps; while _canSprint is false,
            // neither branch in FixedUpdate touches the budget or the engine power.
            while (currentSprintTimeLeft < SprintTime)
            {
                currentSprintTimeLeft += Time.deltaTime;
                GameEvents.SprintCooldownLeft(SprintTime - currentSprintTimeLeft);
                yield return new WaitForEndOfFrame();
            }
            GameEvents.SprintIsOnCooldown(false);
            currentSprintTimeLeft = SprintTime;
            _canSprint = true;
        }

        private void AdjustInputForMobileControls(ref float roll, ref float pitch, ref float throttle)
        {
            // because mobile tilt is used for roll and pitch, we help out by 
            // assuming that a centered level device means the user
            // wants to fly straight and level!

            // this means on mobile, pitch and roll are a bit more instable (th user needs to return the control to center!)
            // but feels more immersive.
            float intendedRollAngle = roll * maxRollAngle * 100f * Mathf.Deg2Rad;
            float intendedPitchAngle = pitch * maxPitchAngle * 100f * Mathf.Deg2Rad;
            // Input becomes a target angle, so roll 1 with maxRollAngle 0.8 means 80 degrees,
            // about 1.40 radians. The command is the clamped gap from the current angle, so a
            // centred axis steers back to level.
            roll = Mathf.Clamp (intendedRollAngle - aeroplane.RollAngle, -1, 1);
            pitch = Mathf.Clamp (intendedPitchAngle - aeroplane.PitchAngle, -1, 1);

            // similarly, throttle is nonzero only when accelerating/decelerating. we want it to match
            // the throttle exactly, so adjust for that here:
            float intendedThrottle = throttle * .5f + .5f;
            // Throttle 1 targets full throttle and braking (-1) targets 0, so braking at a current
            // throttle of 0.6 gives -0.6.
            throttle = Mathf.Clamp(intendedThrottle - aeroplane.Throttle, -1, 1);
        }

        private void OnEnable()
        {

            // Every subscription here is removed in OnDisable, so a disabled plane stops reacting
            // to input.
            BFEventsTouchInput.OnPress += ButtonPressed;
            BFEventsTouchInput.OnRelease += ButtonReleased;
            GameEvents.OnBrakePressed += BrakePressed;

        }
        private void OnDisable()
        {

            BFEventsTouchInput.OnPress -= ButtonPressed;
            BFEventsTouchInput.OnRelease -= ButtonReleased;
            GameEvents.OnBrakePressed -= BrakePressed;
        }



        private void ButtonReleased(TouchInput ti)
        {

            switch (ti.Key)
            {

                // Braking goes through BrakePressed so that touch input and GameEvents brake input
                // share one flag.
                case BFKInputKey.BREAK:
                    BrakePressed(false);
                    break;

                case BFKInputKey.SPRINT:
                    _isSprinting = false;
                    break;

                default:
                    break;

            }
        }

        private void ButtonPressed(TouchInput ti)
        {

            switch (ti.Key)
            {

                case BFKInputKey.BREAK:
                    BrakePressed(true);
                    break;

                case BFKInputKey.SPRINT:
                    _isSprinting = true;
                    break;

                default:
                    break;

            }

        }

        private void BrakePressed(bool isBreaking)
        {
            _isBreaking = isBreaking;
        }
    }
}
