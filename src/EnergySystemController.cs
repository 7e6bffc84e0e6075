using UnityEngine;

/// <summary>
/// Holds the EnergyBar array assigned in the inspector and changes Bars[barId] when energy is won or lost.
/// </summary>
public class EnergySystemController : MonoBehaviour {

    public EnergyBar[] Bars;

    void OnEnable()
    {
        EnergySystemEvents.OnEnergyLost += EnergyLost;
        EnergySystemEvents.OnEnergyWon += EnergyWon;
    }

    void OnDisable()
    {
        EnergySystemEvents.OnEnergyLost -= EnergyLost;
        EnergySystemEvents.OnEnergyWon -= EnergyWon;
    }

    void EnergyLost(int amount, int barId)
    {
        Bars[barId].valueCurrent -= amount;
    }

    void EnergyWon(int amount, int barId)
    {
        Bars[barId].valueCurrent += amount;
    }
}
