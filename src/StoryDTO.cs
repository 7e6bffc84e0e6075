/*
 * Story mission settings: enemy count, prefab and stats, survival flag, and enemy chase timing
 * defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryDTO : MissionDTO {

    public int AmountOfEnemies;
    public GameObject EnemyPrefab;
    public PlaneStats EnemyStats;
    public bool IsSurvivalMode;
    public float EnemyChasingTime = 10.0f;
    public float EnemyChasingProbability = 0.2f;

}
