/*
 * Opens the Supersonic offerwall on click and logs an analytics event.
 */
using UnityEngine;

public class ShowOfferwall : MonoBehaviour {

	void OnClick () 
	{
        Supersonic.Agent.showOfferwall();
        GA.API.Design.NewEvent("FreeCoins:OfferwallOpen");
	}
}
