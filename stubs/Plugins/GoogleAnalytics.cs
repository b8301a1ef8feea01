// Stand-in for the Google Analytics plug-in (GoogleAnalytics.Client): prints each hit it would send.
using UnityEngine;

namespace GoogleAnalytics
{
	public static class Client
	{
		public static void SendEventHit(string category, string action, string label = "", long value = 0, bool nonInteraction = false)
		{
			Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value + (nonInteraction ? " (non-interaction)" : ""));
		}

		public static void SendScreenHit(string screen)
		{
			Debug.Log("Analytics screen: " + screen);
		}

		public static void SendUserTimingHit(string category, string variable, long time, string label)
		{
			Debug.Log("Analytics timing: " + category + " / " + variable + " / " + time + " / " + label);
		}
	}
}
