/*
 * Serializable Buyable item that holds a gun's damage, fire rate and amount.
 */
using System;
using UnityEngine;

[Serializable]
public class Gun: Buyable {

	public int Damage;

	public float FireRate;

	public int Amount;
}
