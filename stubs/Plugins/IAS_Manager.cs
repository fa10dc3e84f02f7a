// Stand-in for the IAS (in-app cross-promotion) plug-in's manager: its banners only log themselves.
using UnityEngine;

public class IAS_Manager : MonoBehaviour
{
	public static IAS_Manager Instance;

	void Awake ()
	{
		Instance = this;
	}

	public void ResetMainBanners ()
	{
		Debug.Log ("IAS_Manager.ResetMainBanners()");
	}
}
