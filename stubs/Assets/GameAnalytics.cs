// Stand-in for the GameAnalytics plug-in: design and business events, sent as GA.API.Design / GA.API.Business.
using System;
using System.Globalization;

public static class GA
{
	public static GA_API API = new GA_API();
}

public class GA_API
{
	public GA_Design Design = new GA_Design();
	public GA_Business Business = new GA_Business();
}

public class GA_Design
{
	/// <summary>
	/// Only prints the event; nothing reaches GameAnalytics.
	/// </summary>
	public void NewEvent(string eventName)
	{
		Console.WriteLine("[analytics] design " + eventName);
	}

	public void NewEvent(string eventName, float eventValue)
	{
		Console.WriteLine("[analytics] design " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Console.WriteLine("[analytics] business " + eventName + " " + currency + " " + amount);
	}
}
