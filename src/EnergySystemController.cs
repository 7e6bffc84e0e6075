using BansheeGz.BGDatabase;
using UnityEngine;

/// <summary>
/// Only exposes the EnergyBar array for assignment in the inspector.
/// </summary>
public class EnergySystemController : MonoBehaviour {

    public EnergyBar[] Bars;
}
