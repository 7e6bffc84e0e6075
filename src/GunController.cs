/*
 * Fires paired bullets from two muzzles at a capped rate and, for the player's gun, tracks ammo
 * and heat. Update drives firing each frame from either a held SHOOT key or a one-frame shoot
 * event. Sustained fire drains a heat budget, and once it drops below zero a coroutine blocks
 * firing until the budget refills. When player ammo runs out, Shoot reverts to a default gun with
 * effectively unlimited rounds. Handlers subscribed in OnEnable and removed in OnDisable set the
 * firing flags and the locked target used when a missile is clicked.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class GunController : MonoBehaviour
{

    /// <summary>
    /// Template bullet whose Damage is copied onto every spawned bullet, so SetBulletDamage affects
    /// every shot fired after the call.
    /// </summary>
    public GameObject Bullet;
    public float FireRate = 0.2f;
    [HideInInspector]
    public int Amount = 0;
    public Transform LeftGun;
    public Transform RightGun;
    public bool IsUser = true;
    /// <summary>
    /// Seconds of continuous fire before overheating; _currentHeatTime counts down from this while
    /// firing and back up toward it while idle, so with 4, about 4 s of held fire from full
    /// triggers a cooldown.
    /// </summary>
    public float GunHeatTime = 4;
    private float _currentHeatTime;
    public float GunCooldownTime = 4;
    private bool _canShoot = true;
    /// <summary>
    /// Time.time of the last shot; it is set in Start, so the first shot waits FireRate seconds.
    /// </summary>
    float rateTime;

    public F3DMissileLauncher _launcher;
    private bool _shooting;
    private bool _shootEvent;
    private Transform _target;

    void Start()
    {
        rateTime = Time.time;
        if (IsUser)
        {
            _currentHeatTime = GunHeatTime;
            if (_launcher == null) _launcher = this.GetComponentInChildren<F3DMissileLauncher>();
            GameEvents.AmmoChanged(Amount);
        }
    }

    void Update()
    {
        if (IsUser)
        {
            if ((_shooting || _shootEvent) && _canShoot)
            {
                // Heat drains on every frame a firing flag is set, even on frames where FireRate
                // blocks the actual shot.
                _currentHeatTime -= Time.deltaTime;
                Shoot();
                // StartCoroutine runs CooldownGun up to its first yield at once, clearing
                // _canShoot, so this branch is not re-entered and only one cooldown starts.
                if (_currentHeatTime < 0)
                {
                    //call for a cooldown
                    StartCoroutine(CooldownGun());
                }
            }
            else if (_canShoot)
            {
                // Idle refill is clamped at GunHeatTime; during cooldown neither branch runs
                // because _canShoot is false, leaving the coroutine as the only writer.
                _currentHeatTime = Mathf.Min(GunHeatTime, _currentHeatTime + Time.deltaTime);
            }
            GameEvents.MachineGunHeat(GunHeatTime - _currentHeatTime);
            // Clearing this every frame makes a shoot event count for exactly one frame.
            _shootEvent = false;
        }
        else
        {
            if (_shooting)
            {
                Shoot();
            }
        }
    }

    IEnumerator CooldownGun()
    {
        GameEvents.MachineGunIsOnCooldown(true);
        // Clearing _shooting means the player must press SHOOT again after the cooldown ends.
        _shooting = false;
        _canShoot = false;
        while (_currentHeatTime < GunHeatTime)
        {
            _currentHeatTime += Time.deltaTime;

            GameEvents.MachineGunCooldownLeft(GunHeatTime - _currentHeatTime);
            yield return new WaitForEndOfFrame();
        }
        GameEvents.MachineGunIsOnCooldown(false);
        _currentHeatTime = GunHeatTime;
        _canShoot = true;
    }

    public void SetBulletDamage(int damage)
    {
        Bullet.GetComponent<Bullet>().Damage = damage;
        if (IsUser) GameEvents.AmmoChanged(Amount);
    }

    public void Shoot()
    {
        // Strict comparison: with FireRate 0.2, after a shot at t=1.0 the next is allowed only
        // once t exceeds 1.2.
        if (Time.time - rateTime > FireRate)
        {
            if (Amount > 0 || !IsUser)
            {
                Amount--;
                rateTime = Time.time;
                F3DPool.instance.Spawn(Bullet.transform, LeftGun.transform.position, LeftGun.transform.rotation, transform).GetComponent<Bullet>().Damage = Bullet.GetComponent<Bullet>().Damage;
                F3DPool.instance.Spawn(Bullet.transform, RightGun.transform.position, RightGun.transform.rotation, transform).GetComponent<Bullet>().Damage = Bullet.GetComponent<Bullet>().Damage;
                if (IsUser) GameEvents.AmmoChanged(Amount);
            }
        }
        // This check runs on every call, even when the rate check blocked the shot; it posts a
        // SHOOT release, stores gun 0 and resets damage and fire rate.
        if (IsUser && Amount <= 0)
        {
            Midelio.BFEventsTouchInput.Release(new Midelio.TouchInput() { Key = Midelio.BFKInputKey.SHOOT });
            PlayerPrefs.SetInt("currentGun", 0);
            this.SetBulletDamage(10);
            FireRate = 0.16f;
            // int.MaxValue rounds keep this reset from triggering again in any realistic session.
            Amount = int.MaxValue;
        }
    }

    void OnEnable()
    {
        if (IsUser)
        {
            Midelio.BFEventsTouchInput.OnPress += ButtonPressed;
            Midelio.BFEventsTouchInput.OnRelease += ButtonReleased;
            Midelio.BFEventsTouchInput.OnClick += ButtonClicked;
            GameEvents.OnTargetLocked += TargetLocked;
            GameEvents.OnTargetUnlocked += TargetUnlocked;
            GameEvents.OnShoot += ShootEvent;
        }
    }

    // The shoot event fires on the next Update, through the same heat and cooldown as a held SHOOT key.
    void ShootEvent()
    {
        _shootEvent = true;
    }

    void ButtonReleased(Midelio.TouchInput ti)
    {
        switch (ti.Key)
        {
            case Midelio.BFKInputKey.SHOOT:
                _shooting = false;
                break;
        }
    }

    void ButtonPressed(Midelio.TouchInput ti)
    {
        switch (ti.Key)
        {
            case Midelio.BFKInputKey.SHOOT:
                _shooting = true;
                break;
        }
    }

    void OnDisable()
    {
        if (IsUser)
        {
            Midelio.BFEventsTouchInput.OnPress -= ButtonPressed;
            Midelio.BFEventsTouchInput.OnRelease -= ButtonReleased;
            Midelio.BFEventsTouchInput.OnClick -= ButtonClicked;
            GameEvents.OnTargetLocked -= TargetLocked;
            GameEvents.OnTargetUnlocked -= TargetUnlocked;
            GameEvents.OnShoot -= ShootEvent;
        }
    }

    void TargetUnlocked(Transform t)
    {
        // Any unlock clears the target, whichever transform was passed.
        _target = null;
    }

    void TargetLocked(Transform t)
    {
        _target = t;
    }

    void ButtonClicked(Midelio.TouchInput ti)
    {
        if (ti.Key == Midelio.BFKInputKey.MISSILE)
        {
            // _target is passed as is, which is null when nothing is locked.
            LaunchRocket(_target);
        }
    }

    void LaunchRocket(Transform target)
    {
        _launcher.LaunchMissile(target);
    }
}
