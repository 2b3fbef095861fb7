// Stand-ins for the ad and analytics services, which are not rebuilt: each call prints what it
// was given.
using UnityEngine;

public static class AdsManager
{
	public static void ShowIncentiviced(string placement)
	{
		Debug.Log("[Ads] ShowIncentiviced " + placement);
	}
}

namespace AlleTro
{
	public static class Bridge
	{
		public static void logEventGoogleAnalytics(string category, string action, string label)
		{
			Debug.Log("[Analytics] event " + category + "/" + action + "/" + label);
		}

		public static void logScreenGoogleAnalytics(string screen)
		{
			Debug.Log("[Analytics] screen " + screen);
		}
	}
}
