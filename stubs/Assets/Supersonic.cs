// Stand-in for the Supersonic plug-in: its agent and the offerwall.
using System;

public class Supersonic
{
	static Supersonic _agent;

	public static Supersonic Agent
	{
		get
		{
			if (_agent == null)
				_agent = new Supersonic();
			return _agent;
		}
	}

	public void showOfferwall()
	{
		Console.WriteLine("[offerwall] shown");
	}
}
