// Stand-in for the AdMob plug-in's manager. No ad network is here: no interstitial loads or is ready
// unless a test's own call sets these flags; each call only logs itself.
using UnityEngine;

public class AdMob_Manager : MonoBehaviour
{
	public static AdMob_Manager Instance;

	public bool isInterstitialLoading;
	public bool isInterstitialReady;

	void Awake ()
	{
		Instance = this;
	}

	public void showInterstitial (bool waitForLoad)
	{
		Debug.Log ("AdMob_Manager.showInterstitial(" + waitForLoad + ")");
	}

	public void destroyBanner ()
	{
		Debug.Log ("AdMob_Manager.destroyBanner()");
	}
}
