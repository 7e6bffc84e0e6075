/*
 * Serializable scene data that carries a mission's map, level, result, plane and rewards.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionDTO: ISceneDTO {

	public int MapNumber;

	public int LevelNumber;

	public bool IsWon;

	[HideInInspector]
	public PlaneStats Stats;

	[HideInInspector]
	public GameObject Plane;

	public int XP;

	public int Coins;

	/// <summary>
	/// LostPanel divides this by 100.
	/// </summary>
	public int PercentageWonIfLost;

}
