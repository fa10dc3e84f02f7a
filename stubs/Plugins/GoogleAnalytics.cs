// Stand-in for the Google Analytics plug-in: nothing is sent, each call only logs itself. Its settings
// are the ones set in the Game Manager's inspector.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics Instance;

	public string PropertyID { get { return GameManager.Instance.Analytics_PropertyID; } }
	public string BundleID { get { return GameManager.Instance.Analytics_BundleID; } }
	public string AppName { get { return GameManager.Instance.Analytics_AppName; } }

	void Awake ()
	{
		Instance = this;
	}

	public void LogScreen (string title)
	{
		Debug.Log ("GoogleAnalytics.LogScreen(" + title + ")");
	}

	public void LogEvent (string category, string action)
	{
		Debug.Log ("GoogleAnalytics.LogEvent(" + category + ", " + action + ")");
	}
}
