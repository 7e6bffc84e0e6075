/*
 * Serializable Buyable item that holds a missile's damage, F3DMissile type and amount.
 */
using System;
using UnityEngine;

[Serializable]
public class Missile : Buyable {

	public int Damage;

	public F3DMissile.MissileType Type;

	public int Amount;
}
