/*
 * Buyable is a serializable record of price, amount, name and icon. On Start, Shop initializes
 * in-app purchases and analytics, registers for push notifications and stores the returned player
 * ID under PushId.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Buyable
{
	public int Price;
	public int AmountForPrice;
	public string Name;
	public string IconName;
}

public class Shop : MonoBehaviour {

	// Use this for initialization
	void Start () {
		//enabling databases and services for apple
		UM_InAppPurchaseManager.instance.Init();
		AN_SoomlaGrow.Init();

		OneSignal.Init("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
		OneSignal.GetIdsAvailable(IdsAvailable);
	}

	void IdsAvailable(string playerID, string pushToken) {
		PlayerPrefs.SetString("PushId", playerID);
	}
	
	private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) {
	}
}
