/*
 * Keeps an enemy's hit points and passes its stats to the gun and engine. Bullet triggers subtract
 * damage, and a collision or zero HP destroys the enemy once and spawns its explosion.
 */
using UnityEngine;
using UnitySampleAssets.Vehicles.Aeroplane;
using UnitySampleAssets.Utility;

public class EnemyPlane : MonoBehaviour
{
	public PlaneStats Stats;
	public GameObject ExplotionFX;
	public GameObject FireTrail;
	
	private float _currentHP;
	private bool isDead;

	public void Start()
	{
		Init();
	}

	private void Init()
	{
		GetComponent<WaypointProgressTracker>().circuit = GameObject.FindGameObjectWithTag("Circuit").GetComponent<WaypointCircuit>();
	}
	
	public void UpdateStats(PlaneStats stats)
	{
		Stats = stats;
		_currentHP = Stats.Armor;
		GunController gc = GetComponent<GunController>();
		gc.FireRate = Stats.FireRate;
		gc.SetBulletDamage(Stats.Damage);
		GetComponent<AeroplaneController>().maxEnginePower = Stats.Speed;
	}
	
	void OnCollisionEnter(Collision col)
	{
		KillEnemy();
	}
	
	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Bullet")
		{
			ApplyDamage(col.GetComponent<Bullet>().Damage);
		}
	}
	
	void ApplyDamage(int damage)
	{
		// Before UpdateStats runs, HP is 0, so the first hit kills. With Armor 30, two hits of 15
		// reach 0 and kill.
		_currentHP -= damage;
		
		if (_currentHP <= 0)
		{
			KillEnemy();
		}
	}
	
	public void KillEnemy()
	{
		// A collision and a fatal hit can both arrive before Destroy takes effect at the end of
		// the frame, so this guard counts one kill, not two.
		if (!isDead)
		{
			isDead = true;
			Destroy(gameObject);
			GameEvents.EnemyDestroyed();
			F3DPool.instance.Spawn(ExplotionFX.transform, transform.position, Quaternion.identity);
		}
	}
}
