// Stand-in for the Chartboost SDK (ChartboostSDK, ads): caching an interstitial succeeds at once,
// and showing one prints that it showed.
using System;

namespace ChartboostSDK
{
	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

		public static void cacheInterstitial(CBLocation location)
		{
			Action<CBLocation> handler = didCacheInterstitial;
			if (handler != null)
			{
				handler(location);
			}
		}

		public static void showInterstitial(CBLocation location)
		{
			UnityEngine.Debug.Log("Chartboost: interstitial shown at " + location);
		}
	}

	public class CBLocation
	{
		public static readonly CBLocation GameScreen = new CBLocation("GameScreen");

		private readonly string _name;

		private CBLocation(string name)
		{
			_name = name;
		}

		public override string ToString()
		{
			return _name;
		}
	}

	// Never raised here: caching always succeeds.
	public enum CBImpressionError
	{
	}
}
