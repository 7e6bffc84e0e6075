/*
 * A static hub of game events. Raisers call a method such as Shoot or ArmorChange, which invokes
 * the like-named On delegate only when something is attached, so raisers need no null checks.
 * Handlers run synchronously in the order they were added, and an exception in one skips the rest
 * and reaches the raiser. The fields are static, so handlers stay attached across level loads
 * until removed with -=. Being public fields, they can also be overwritten with =, which drops
 * every other handler. Every field except the two target ones has a raise method.
 */
using System;
using UnityEngine;

/// <summary>
/// In-game events: raised by the planes, guns and level controllers, heard by the HUD and the levels.
/// A raise with no subscriber is dropped.
/// </summary>
public static class GameEvents
{
    public static Action<bool> OnBrakePressed;
    public static Action OnShoot;
    public static Action OnEnemyDestroyed;
    public static Action OnPlayerDestroyed;
    public static Action<int> OnArmorChange;
    public static Action<float> OnSpeedChange;
    public static Action<int> OnAmmoChanged;
    public static Action<int> OnCoinBalanceChange;
    /// <summary>
    /// Carries the finished mission. It is separate from GameFlowEvents.OnGameWon, which carries
    /// nothing, so raising one does not raise the other.
    /// </summary>
    public static Action<MissionDTO> OnGameWon;
    public static Action<MissionDTO> OnGameLost;
    /// <summary>
    /// The arguments arrive in SetupUI's order: speed, armor, then enemies to kill.
    /// </summary>
    public static Action<float, int, int> OnSetupUI;
    public static Action OnSprintStarted;
    public static Action OnSprintEnded;
    public static Action<float> OnSprintUsed;
    public static Action<bool> OnSprintIsOnCooldown;
    public static Action<float> OnSprintCooldownLeft;
    public static Action<float> OnMachineGunHeat;
    public static Action<bool> OnMachineGunIsOnCooldown;
    public static Action<float> OnMachineGunCooldownLeft;
    /// <summary>
    /// F3DMissileLauncher raises it with the number of missiles left, both when it is configured
    /// and after each launch. A launch with none left raises nothing.
    /// </summary>
    public static Action<int> OnRocketLaunched;
    public static Action OnTimedMission;
    public static Action<int> OnNextWaveStarted;
    public static Action<int> OnWaveWon;
    public static Action<int> OnPassedRing;
    public static Action OnTakeoff;

    // Heard by GunController; the game has no raiser for these.
    public static Action<Transform> OnTargetLocked;
    public static Action<Transform> OnTargetUnlocked;

    public static void BrakePressed(bool pressed)
    {
        if (OnBrakePressed != null)
            OnBrakePressed(pressed);
    }

    public static void Shoot()
    {
        if (OnShoot != null)
            OnShoot();
    }

    public static void EnemyDestroyed()
    {
        if (OnEnemyDestroyed != null)
            OnEnemyDestroyed();
    }

    public static void PlayerDestroyed()
    {
        if (OnPlayerDestroyed != null)
            OnPlayerDestroyed();
    }

    public static void ArmorChange(int armor)
    {
        if (OnArmorChange != null)
            OnArmorChange(armor);
    }

    public static void SpeedChange(float speed)
    {
        if (OnSpeedChange != null)
            OnSpeedChange(speed);
    }

    public static void AmmoChanged(int left)
    {
        if (OnAmmoChanged != null)
            OnAmmoChanged(left);
    }

    public static void CoinBalanceChange(int amount)
    {
        if (OnCoinBalanceChange != null)
            OnCoinBalanceChange(amount);
    }

    public static void GameWon(MissionDTO dto)
    {
        if (OnGameWon != null)
            OnGameWon(dto);
    }

    public static void GameLost(MissionDTO dto)
    {
        if (OnGameLost != null)
            OnGameLost(dto);
    }

    public static void SetupUI(float speed, int armor, int enemiesToKill)
    {
        if (OnSetupUI != null)
            OnSetupUI(speed, armor, enemiesToKill);
    }

    public static void SprintStarted()
    {
        if (OnSprintStarted != null)
            OnSprintStarted();
    }

    public static void SprintEnded()
    {
        if (OnSprintEnded != null)
            OnSprintEnded();
    }

    public static void SprintUsed(float used)
    {
        if (OnSprintUsed != null)
            OnSprintUsed(used);
    }

    public static void SprintIsOnCooldown(bool status)
    {
        if (OnSprintIsOnCooldown != null)
            OnSprintIsOnCooldown(status);
    }

    public static void SprintCooldownLeft(float time)
    {
        if (OnSprintCooldownLeft != null)
            OnSprintCooldownLeft(time);
    }

    public static void MachineGunHeat(float heat)
    {
        if (OnMachineGunHeat != null)
            OnMachineGunHeat(heat);
    }

    public static void MachineGunIsOnCooldown(bool status)
    {
        if (OnMachineGunIsOnCooldown != null)
            OnMachineGunIsOnCooldown(status);
    }

    public static void MachineGunCooldownLeft(float time)
    {
        if (OnMachineGunCooldownLeft != null)
            OnMachineGunCooldownLeft(time);
    }

    public static void RocketLaunched(int left)
    {
        if (OnRocketLaunched != null)
            OnRocketLaunched(left);
    }

    public static void TimedMission()
    {
        if (OnTimedMission != null)
            OnTimedMission();
    }

    public static void NextWaveStarted(int wave)
    {
        if (OnNextWaveStarted != null)
            OnNextWaveStarted(wave);
    }

    public static void WaveWon(int wave)
    {
        if (OnWaveWon != null)
            OnWaveWon(wave);
    }

    public static void PassedRing(int value)
    {
        if (OnPassedRing != null)
            OnPassedRing(value);
    }

    public static void Takeoff()
    {
        if (OnTakeoff != null)
            OnTakeoff();
    }
}
