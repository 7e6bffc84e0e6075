using System;
using UnityEngine;

/// <summary>
/// Both events pass the energy amount first and the bar id second; with no listener, calls do
/// nothing.
/// </summary>
public class EnergySystemEvents
{
    public static Action<int, int> OnEnergyWon;
    public static Action<int, int> OnEnergyLost;

    public static void EnergyWon(int amountEnergy, int barId)
    {
        //Level Goal calls this when a goal is hit, amount of energy to add
        if (OnEnergyWon != null)
            OnEnergyWon(amountEnergy, barId);
    }

    public static void EnergyLost(int amountEnergy, int barId)
    {
        //Called when energy is to be removed from a bar
        if (OnEnergyLost != null)
            OnEnergyLost(amountEnergy, barId);
    }
}
