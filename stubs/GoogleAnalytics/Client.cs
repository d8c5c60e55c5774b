// Stand-in for the Google Analytics client (GoogleAnalytics.Client): each hit is printed instead of sent.
using UnityEngine;

namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action)
		{
			Debug.Log("Analytics event: " + category + " / " + action);
		}

		public static void SendEventHit(string category, string action, string label, int value, bool nonInteraction)
		{
			Debug.Log("Analytics event: " + category + " / " + action + " / label '" + label + "' / value " + value + (nonInteraction ? " / non-interaction" : string.Empty));
		}

		public static void SendScreenHit(string screenName)
		{
			Debug.Log("Analytics screen: " + screenName);
		}
	}
}
