/*
 * PlaneStats bundles the values applied to a plane; PlayerPlane pushes them into its GunController
 * and flight controller and tracks hit points from Armor. Enemy bullets entering its trigger
 * subtract their damage and play a random hit effect, while any collision with an object not
 * tagged "Respawn" destroys the plane outright. Destruction reports zero armor and speed,
 * announces the loss, spawns an explosion, and in the Tutorial scene reloads it after two seconds.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PlaneStats
{
    public float Speed;
    public int Armor;
    public int Damage;
    public float FireRate;
    public Missile Missile;
    public Gun Gun;
}

public class PlayerPlane : MonoBehaviour
{
    public PlaneStats Stats;
    public ParticleSystem[] HitFX;
    public GameObject Explotion;
    [SerializeField]
    private int _currentHP;
    public AMSound HitSound;


    void Start()
    {
        
    }

    public void UpdateStats( PlaneStats stats)
    {
        Stats = stats;
        // Every call resets hit points to full armor, so applying stats mid-flight also heals.
        _currentHP = Stats.Armor;
        GunController g = GetComponent<GunController>();
        g.FireRate = Stats.FireRate;
        // SetBulletDamage reports ammo using the previous Amount, before the next line sets the
        // new one.
        g.SetBulletDamage(Stats.Damage);
        g.Amount = stats.Gun.Amount;
        UnitySampleAssets.Vehicles.Aeroplane.AeroplaneController a = GetComponent<UnitySampleAssets.Vehicles.Aeroplane.AeroplaneController>();
        a.maxEnginePower = Stats.Speed;
    }

    void ApplyDamage(int damage)
    {
        _currentHP -= damage;
        // KillPlayer runs before this method's ArmorChange, so a 5 HP plane hit for 8 reports 0
        // and then -3.
        if (_currentHP <= 0 )
        {
            KillPlayer();
        }
        GameEvents.ArmorChange(_currentHP);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "EnemyBullet")
        {
            ApplyDamage(col.GetComponent<Bullet>().Damage);
            // Integer Random.Range excludes its upper bound, so an index from 0 to Length-1 is
            // picked.
            HitFX[Random.Range(0, HitFX.Length)].Play(true);
            HitSound.PlayOneShot();
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag != "Respawn")
        {
            KillPlayer();
        }
    }

    public void KillPlayer()
    {
        GameEvents.ArmorChange(0);
        GameEvents.SpeedChange(0);
        GameEvents.PlayerDestroyed();
        F3DPool.instance.Spawn(Explotion.transform, this.transform.position, Quaternion.identity, null);
        // A destroyed plane's Invoke is dropped, so the reload two seconds later runs on the
        // event system, which outlives the plane.
        Destroy(this.gameObject);
        // Destroy takes effect at the end of the frame, so this check still runs.
        if (Application.loadedLevelName == "Tutorial")
        {
            GeneralEventSystem.Instance.StartCoroutine(ReloadTutorial());
        }
    }

    IEnumerator ReloadTutorial()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("Tutorial");
    }

    void Update()
    {
    }
}
