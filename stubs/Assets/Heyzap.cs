// Stand-in for the Heyzap ads plug-in: interstitial ads, shown with or without a tag.
using System;

namespace Heyzap
{
	public static class HZInterstitialAd
	{
		// Ads are fetched for any tag in this stand-in.
		public static bool IsAvailable(string tag)
		{
			return true;
		}

		public static void Show()
		{
			Console.WriteLine("[ads] interstitial shown");
		}

		public static void ShowWithOptions(HZShowOptions options)
		{
			Console.WriteLine("[ads] interstitial shown (tag " + options.Tag + ")");
		}
	}

	public class HZShowOptions
	{
		public string Tag;
	}
}
