// Stand-in for the OneSignal push plug-in: init, the device's ids and scheduling a push to players.
using System;
using System.Collections.Generic;

public static class OneSignal
{
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public delegate void IdsAvailable(string playerID, string pushToken);
	public delegate void OnPostNotificationSuccess(Dictionary<string, object> response);
	public delegate void OnPostNotificationFailure(Dictionary<string, object> response);

	// This device's registration, made on the first request.
	static string _playerId;
	static string _pushToken;

	public static void Init(string appId, string googleProjectNumber, NotificationReceived inNotificationDelegate)
	{
		Console.WriteLine("[push] init app " + appId + " (project " + googleProjectNumber + ")");
	}

	public static void GetIdsAvailable(IdsAvailable inIdsAvailableDelegate)
	{
		if (_playerId == null)
		{
			// The ids are made up locally, whereas OneSignal gets them from its servers.
			_playerId = Guid.NewGuid().ToString();
			_pushToken = Guid.NewGuid().ToString("N");
		}
		inIdsAvailableDelegate(_playerId, _pushToken);
	}

	public static void PostNotification(Dictionary<string, object> data, OnPostNotificationSuccess inOnPostNotificationSuccess, OnPostNotificationFailure inOnPostNotificationFailure)
	{
		IEnumerable<string> ids = (IEnumerable<string>)data["include_player_ids"];
		IDictionary<string, string> headings = (IDictionary<string, string>)data["headings"];
		Console.WriteLine("[push] \"" + headings["en"] + "\" to " + string.Join(",", ids) + " at " + data["send_after"]);

		// Nothing is sent and success is always reported, so the failure callback never runs.
		Dictionary<string, object> response = new Dictionary<string, object>();
		response["id"] = Guid.NewGuid().ToString();
		inOnPostNotificationSuccess(response);
	}
}
