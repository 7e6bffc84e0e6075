/*
 * Serializable record of a dated mission, its map and played flag.
 */
using System;

[Serializable]
public class TimedMissions
{
    public DateTime Date;
    public int MissionNumber;
    public int MapIndex;
    public bool WasPlayed;
}
