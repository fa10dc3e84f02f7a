// Stand-in for the ad plug-in's AdHandler. No ad network is here: each call only logs itself.
using UnityEngine;

public static class AdHandler
{
	public static void init (bool debug)
	{
		Debug.Log ("AdHandler.init(" + debug + ")");
	}

	public static void showAdvert (bool show, bool top)
	{
		Debug.Log ("AdHandler.showAdvert(" + show + ", " + top + ")");
	}

	public static void showInterstitial (bool waitForLoad)
	{
		Debug.Log ("AdHandler.showInterstitial(" + waitForLoad + ")");
	}
}
