// Stand-in for Forge3D's object pool, missile and missile launcher, as the game's scripts use them.
using System.Collections.Generic;
using UnityEngine;

public class F3DPool : MonoBehaviour
{
	static F3DPool mInstance;

	// Which prefab each spawned copy came from, and the despawned copies kept per prefab.
	Dictionary<Transform, Transform> mPrefabOf = new Dictionary<Transform, Transform>();
	Dictionary<Transform, List<Transform>> mDespawned = new Dictionary<Transform, List<Transform>>();

	public static F3DPool instance
	{
		get
		{
			if (mInstance == null)
				mInstance = FindObjectOfType<F3DPool>();
			if (mInstance == null)
				mInstance = new GameObject("F3DPool").AddComponent<F3DPool>();
			return mInstance;
		}
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
	{
		return Spawn(prefab, pos, rot, null);
	}

	public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
	{
		Transform copy = null;
		List<Transform> free;
		if (mDespawned.TryGetValue(prefab, out free))
		{
			// Copies destroyed since they were despawned (a level load, for one) are dropped.
			while (copy == null && free.Count > 0)
			{
				copy = free[free.Count - 1];
				free.RemoveAt(free.Count - 1);
			}
		}

		if (copy == null)
		{
			GameObject go = (GameObject)Instantiate(prefab.gameObject, pos, rot);
			copy = go.transform;
			mPrefabOf[copy] = prefab;
		}

		copy.parent = parent;
		copy.position = pos;
		copy.rotation = rot;
		copy.gameObject.SetActive(true);
		return copy;
	}

	public void Despawn(Transform t)
	{
		t.gameObject.SetActive(false);

		Transform prefab;
		if (!mPrefabOf.TryGetValue(t, out prefab))
			return;

		List<Transform> free;
		if (!mDespawned.TryGetValue(prefab, out free))
		{
			free = new List<Transform>();
			mDespawned[prefab] = free;
		}
		if (!free.Contains(t))
			free.Add(t);
	}
}

public class F3DMissile : MonoBehaviour
{
	public enum MissileType
	{
		Unguided,
		Guided,
		Predictive
	}

	public MissileType missileType;
	public Transform target;
	public float speed = 60f;

	/// <summary>
	/// Only moves the missile; unlike Forge3D's missile, it never detonates, expires or goes back
	/// to the pool.
	/// </summary>
	void Update()
	{
		float step = speed * Time.deltaTime;
		// The missile type is not consulted here: any missile with a target homes on it, whereas
		// Forge3D flies unguided missiles straight.
		if (target != null)
		{
			Vector3 toTarget = target.position - transform.position;
			if (toTarget.magnitude > 0f)
				transform.rotation = Quaternion.LookRotation(toTarget);
			transform.position = Vector3.MoveTowards(transform.position, target.position, step);
		}
		else
		{
			transform.position = transform.position + transform.forward * step;
		}
	}
}

public class F3DMissileLauncher : MonoBehaviour
{
	public Transform missilePrefab;

	public F3DMissile.MissileType missileType;
	public int damage;
	public int amount;

	public void ConfigMissileLauncher(F3DMissile.MissileType type, int damage, int amount)
	{
		missileType = type;
		this.damage = damage;
		this.amount = amount;
		GameEvents.RocketLaunched(amount);
	}

	public void LaunchMissile(Transform target)
	{
		if (amount <= 0)
			return;

		amount--;
		missilePrefab.GetComponent<Bullet>().Damage = damage;

		Transform copy = F3DPool.instance.Spawn(missilePrefab, transform.position, transform.rotation);
		// A reused copy keeps the damage it was made with, so it gets the current one too.
		copy.GetComponent<Bullet>().Damage = damage;
		F3DMissile missile = copy.GetComponent<F3DMissile>();
		missile.missileType = missileType;
		missile.target = target;

		GameEvents.RocketLaunched(amount);
	}
}
