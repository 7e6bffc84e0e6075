/*
 * Each click spends one energy unit from the bar given by BarId.
 */
using UnityEngine;
public class DecreaseEnergyOnClick : MonoBehaviour {

    public int BarId = 0;
	
	void OnClick () {
        EnergySystemEvents.EnergyLost(1, BarId);
	}	
}
