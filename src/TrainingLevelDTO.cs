/*
 * Training mission data that adds a duration in seconds and a winning score.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainingLevelDTO : MissionDTO {
    public int DurationInSecs;
    public int ScoreToWin;
}
