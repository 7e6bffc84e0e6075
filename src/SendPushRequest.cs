/*
 * Schedules a OneSignal push to the player id saved under PushId, to arrive a given number of
 * hours from now.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class SendPushRequest {

	private static OneSignal.OnPostNotificationSuccess _OnPostNotificationSuccess;
	private static OneSignal.OnPostNotificationFailure _OnPostNotificationFailure;

	public static void SendPush(string title, string message, int hours)
	{
		string pushId = PlayerPrefs.GetString("PushId");

		// If no PushId is stored, nothing is sent.
		if(!string.IsNullOrEmpty(pushId))
		{
			var param = new Dictionary<string, object>();

			param["include_player_ids"] = new List<string>() { pushId };
			param["headings"] = new Dictionary<string, string>() { {"en", title} };
			param["contents"] = new Dictionary<string, string>() { {"en", message} };
			// Hours are turned into seconds, so 3 hours gives 10800 seconds after the current UTC
			// time.
			param["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(hours * 60 * 60).ToString("U");
			
			// Both callbacks are empty, so the code does nothing on success or failure.
			OneSignal.PostNotification(param, (Dictionary<string, object> responseSuccess) => {
			}, (Dictionary<string, object> responseFailure) => {
			});
		}

	}

}
