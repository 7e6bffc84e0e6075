/*
 * Pushes a pooled projectile forward and returns it to F3DPool after AutoDestroyTime seconds or on
 * touching a Player- or Enemy-tagged collider, in both cases only when ShouldDestroy is true.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public int Damage;
	public float Speed;
	public float AutoDestroyTime;
	public bool ShouldDestroy = true;

	void OnEnable()
	{
		if (Speed != 0)
		{
			// Zeroing velocity first stops speed left over from an earlier use of the pooled
			// object from adding to the new push.
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * Speed, ForceMode.Force);
		}

		if (ShouldDestroy)
		{
			StartCoroutine(DestroyAfterSeconds());
		}
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player" || col.tag == "Enemy")
		{
			if (ShouldDestroy)
			{
				F3DPool.instance.Despawn(transform);
			}
		}
	}

	IEnumerator DestroyAfterSeconds()
	{
		yield return new WaitForSeconds(AutoDestroyTime);
		F3DPool.instance.Despawn(transform);
	}
}
