// Stand-in for the Chartboost ads SDK (ChartboostSDK): interstitials are cached at once and shown as a log line; no network.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public class CBLocation
	{
		public static readonly CBLocation Startup = new CBLocation("Startup");
		public static readonly CBLocation GameOver = new CBLocation("GameOver");

		string mName;

		CBLocation(string name)
		{
			mName = name;
		}

		public override string ToString()
		{
			return mName;
		}
	}

	public static class Chartboost
	{
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation> didFailToLoadInterstitial;

		static HashSet<CBLocation> sCached = new HashSet<CBLocation>();

		public static bool hasInterstitial(CBLocation location)
		{
			return sCached.Contains(location);
		}

		public static void cacheInterstitial(CBLocation location)
		{
			sCached.Add(location);
		}

		public static void showInterstitial(CBLocation location)
		{
			if (!sCached.Remove(location))
			{
				if (didFailToLoadInterstitial != null)
					didFailToLoadInterstitial(location);
				return;
			}

			UnityEngine.Debug.Log("interstitial: " + location);
			// Both dismiss and close fire synchronously inside this call, whereas the real SDK
			// raises them only after the user closes the ad.
			if (didDismissInterstitial != null)
				didDismissInterstitial(location);
			if (didCloseInterstitial != null)
				didCloseInterstitial(location);
		}
	}
}
