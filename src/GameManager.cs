/*
 * Central manager reached through the static Instance: it counts plays in PlayerPrefs, keeps a
 * stack of UI prefabs under one shared root, and drives scene changes. loadScene clears the UI,
 * then loadSceneRoutine shows the loading prefab, waits up to adWaitTime for a queued
 * interstitial, and loads the scene asynchronously. It then calls loadingCompleteDialogs, which
 * picks the UI prefab and analytics screen for the scene name. allowInterstitials is switched on
 * during loading and by some scene cases, and Update shows a ready interstitial only while the
 * flag is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
/**

The GameManager manages scene asset loading, global game preferences
, and keeps track of temporary game variables between scenes.

**/

public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	
	[Header ("Loading asset prefabs")]
	public GameObject RootUI;
	public GameObject Loading_Prefab;
	public GameObject MainMenu_Prefab;
	public GameObject Ingame_Prefab;
	
	public GameObject BackScreen_Prefab;
	
	public GameObject SelectCarLevel_Prefab;
	public GameObject GamePlayUI_Prefab;
	
	public string MoreGames_URL = "https://play.google.com/store/apps/developer?id=i6+Games";
	
	[Header ("Analytics")]
	public string Analytics_PropertyID = "UA-000000000";
	public string Analytics_BundleID = "com.i6.AppNameHere";
	public string Analytics_AppName = "App Name Here";
	public string Analytics_AppVersion = "1.00";
	
	[Header ("AdMob Connection")]
	public string AdMob_AccountID = "0000000000000000";
	public string AdMob_BannerID = "ca-app-pub-0000000000000000/0000000000";
	public string AdMob_InterstitialID = "ca-app-pub-0000000000000000/0000000000";
	
	private GameObject _UIContain;
	
	public GameObject UIContain { get { return _UIContain; } private set { _UIContain = value; } }
	
	public Font defaultWarningFont;
	
	[Header ("Ads")]
	public bool waitForInterstitialsInEditor = false;
	
	bool _allowInterstitials = false;
	public bool allowInterstitials { get { return _allowInterstitials; } set { _allowInterstitials = value; } }
	
	public float adWaitTime = 2.0f;
	
	List<GameObject> activeUIPrefabs = new List<GameObject> ();
	
	void Awake ()
	{
		// The first instance wins; a later duplicate destroys its whole object immediately, so it
		// never reaches Start or Update.
		if (!Instance) {
			Instance = this;
		} else {
			Log ("You have multiple GameManagers in your scene!");
			DestroyImmediate (this.gameObject);
		}		
	}
	
	// Use this for initialization
	void Start ()
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// A missing key reads as 0, so the first launch stores 1, and the count is flushed to
		// storage right away.
		int totalplays = getIntData ("totalplays") + 1;
		setIntData ("totalplays", totalplays);
		saveData ();
				
		AdHandler.init (false);
		
		// Every later displayPrefab call parents its view under this root, so the root must exist
		// before the initial menu is shown below.
		UIContain = Instantiate (RootUI) as GameObject;
		
		loadingCompleteDialogs ("Initial");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// About to initially load, we should show interstitial ad first...
		if (allowInterstitials && AdMob_Manager.Instance.isInterstitialLoading && AdMob_Manager.Instance.isInterstitialReady) {
			// Polled every frame: the ad is shown once it is both loading-flagged and ready, and
			// only while interstitials are allowed.
			AdMob_Manager.Instance.showInterstitial (false);
		}
	}
	
	
    

    public void Log(string output) {
        Debug.Log(output);
    }
    

    
	public void setStringData (string prefString, string data)
	{
		// Print if we are overwriting previous data!
		if (PlayerPrefs.HasKey (prefString)) {
			Instance.Log ("Overwriting save data for " + prefString + "..");
		}

		// The write happens whether or not the key existed; the check above only logs.
		PlayerPrefs.SetString (prefString, data);
	}
	
	public void setIntData (string prefString, int data)
	{
		// Print if we are overwriting previous data!
		if (PlayerPrefs.HasKey (prefString)) {
			Instance.Log ("Overwriting save data for " + prefString + "..");
		}

		PlayerPrefs.SetInt (prefString, data);
	}
	
	public void saveData ()
	{
		Instance.Log ("Saving data!");

		// The Set calls only change prefs in memory; this writes them to storage.
		PlayerPrefs.Save ();
	}
	
	public string getStringData (string prefString)
	{
		if (PlayerPrefs.HasKey (prefString)) {
			return PlayerPrefs.GetString (prefString);
		} else {
			return string.Empty;
		}
	}
	
	public int getIntData (string prefString)
	{
		if (PlayerPrefs.HasKey (prefString)) {
			return PlayerPrefs.GetInt (prefString);
		} else {
			// An absent key returns 0, which the play counter in Start treats as no previous
			// launches.
			return 0;
		}
	}
	
	public GameObject displayPrefab (GameObject prefab)
	{
		GameObject tempPrefab = Instantiate (prefab) as GameObject;
		// Assigning transform.parent keeps the world transform, which can leave a non-unit local
		// scale; the next line resets it.
		tempPrefab.transform.parent = UIContain.transform;
		// View handles its own scaling now...
		tempPrefab.transform.localScale = new Vector3 (1, 1, 1);
		
		// The list acts as a stack in display order: removeLastPrefab takes the newest entry and
		// removeAllPrefabs clears them all.
		activeUIPrefabs.Add (tempPrefab);
		
		return tempPrefab;
	}
	
	/// <summary>
	/// Remove the uppermost View controller
	/// </summary>
	public void removeLastPrefab ()
	{
		// Count - 1 is the most recently displayed view; on an empty list this is -1, and only a
		// log follows.
		int lastPrefabID = activeUIPrefabs.Count - 1;

		if (lastPrefabID >= 0) {
			DestroyImmediate (activeUIPrefabs [lastPrefabID]);
			activeUIPrefabs.RemoveAt (lastPrefabID);
		} else {
			Instance.Log ("Attempted to remove last prefab but no UI prefabs were in the scene!");
		}
	}
	
	public void removeAllPrefabs ()
	{
		// Destroys every tracked view first and empties the list afterwards, so the collection is
		// not modified while it is being enumerated.
		foreach (GameObject tempPrefab in activeUIPrefabs) {
			DestroyImmediate (tempPrefab);
		}
		
		activeUIPrefabs.Clear ();
	}
	
	public void loadScene (string levelName)
	{
		// Clearing happens before the name is validated, so it also runs for a null or empty name.
		removeAllPrefabs ();

		if (!string.IsNullOrEmpty (levelName)) {
			StartCoroutine (loadSceneRoutine (levelName));
		} else {
			Instance.Log ("Attempted to load invalid scene! (" + levelName + ")");
		}
	}
	
	IEnumerator loadSceneRoutine (string levelName)
	{
		// Interstitials stay allowed for the whole load; loadingCompleteDialogs sets the flag
		// again for the arriving scene.
		allowInterstitials = true;

		AdMob_Manager.Instance.destroyBanner ();
		
		displayPrefab (Loading_Prefab);
		
		// Wait for ad to play if its queued up...
		float totalLoadTime = 0.0f;
		bool adExpected = false;
		if (AdMob_Manager.Instance.isInterstitialLoading) {
			adExpected = true;
			// Waits frame by frame while an interstitial is loading, for at most adWaitTime
			// seconds. With the default of 2 s at 60 fps, that is about 120 frames.
			do {
				totalLoadTime += Time.deltaTime;
				yield return null;
			} while (totalLoadTime < adWaitTime && AdMob_Manager.Instance.isInterstitialLoading);
		}
		
		// loading scene and wait for it to complete
		AsyncOperation asyncOperation = Application.LoadLevelAsync (levelName);
		// Polls the async load once per frame until it reports done.
		do {
			totalLoadTime += Time.deltaTime;
			yield return null;
		} while(!asyncOperation.isDone);

		yield return null;
		// Removes the loading prefab shown at the start of the routine, along with any other view
		// displayed meanwhile.
		removeAllPrefabs ();
		loadingCompleteDialogs (levelName);
	}
	
	/// <summary>
	/// Maps a scene name to its UI. Named scene cases set allowInterstitials, log the screen to
	/// analytics and display that scene's prefab. Initial redirects to Menu, and unknown names are
	/// only logged.
	/// </summary>
	public void loadingCompleteDialogs (string levelName)
	{
		// On completion, attach buttons like MainMenu/Pause, Play again, Next Level, etc.
		switch (levelName) {
		case "SelectCar_Scene":
			allowInterstitials = false;
			
			GoogleAnalytics.Instance.LogScreen ("SelectCar_Scene");
			
			// Инстанцируем стартовое меню
			if (SelectCarLevel_Prefab) {
				displayPrefab (SelectCarLevel_Prefab);
			} else {
				Debug.LogError ("Game Manager: SelectCarLevel_Prefab == null");
			}
			break;
			
		case "SceneWorld" :
			allowInterstitials = false;
		
			GoogleAnalytics.Instance.LogScreen ("SceneWorld");
		
			// Инситируем UI игровых элементов
			if (GamePlayUI_Prefab) {
				displayPrefab (GamePlayUI_Prefab);
			} else {
				Debug.LogError ("Game Manager: GamePlayUI_Prefab == null");
			}
			
			// Спанувем машинку для контрола и нужные компоненты
			if (LevelManager.instance) {
				// SceneWorld also asks LevelManager to spawn the player car and its points, after
				// the gameplay UI exists.
				LevelManager.instance.SpawnCarAndPoints ();
			}
			break;
			
		case "MainGame":
			allowInterstitials = false;
			
			GoogleAnalytics.Instance.LogScreen ("Main Game");
			displayPrefab (Ingame_Prefab);
			break;
			
		case "Menu":
			allowInterstitials = true;
			
			GoogleAnalytics.Instance.LogScreen ("Menu");
			
			if (SoundCtrl.Inst) {
				SoundCtrl.Inst.OnMenuPlay ();
			}
			
			GameObject tempMenu = displayPrefab (MainMenu_Prefab);
			
			// Compares the analytics and ad identifiers with their preset inspector defaults; if
			// any one still matches, a warning label is attached to the menu.
			if (GoogleAnalytics.Instance.PropertyID == "UA-000000000" || GoogleAnalytics.Instance.BundleID == "com.i6.AppNameHere" || GoogleAnalytics.Instance.AppName == "App Name Here" || AdMob_AccountID == "0000000000000000" || AdMob_BannerID == "ca-app-pub-0000000000000000/0000000000" || AdMob_InterstitialID == "ca-app-pub-0000000000000000/0000000000") {
				// Put up warning message for default project names!
				GameObject warnObject = new GameObject ("WarnObject");
				warnObject.transform.parent = tempMenu.transform;
				warnObject.transform.localScale = Vector3.one;
				warnObject.transform.localPosition = Vector3.zero;
				
				UILabel warnLabel = warnObject.AddComponent<UILabel> ();
				warnLabel.text = "You have not changed the default project settings!\nPlease set the Analytics and Admob information in the inspector of the Game Manager game object!";
				warnLabel.trueTypeFont = defaultWarningFont;
				// The maximum depth draws the label above every other widget.
				warnLabel.depth = int.MaxValue;
				warnLabel.fontSize = 32;
				// The anchor target is the menu's parent, which is the UIContain root that
				// displayPrefab attached it to.
				warnLabel.SetAnchor (tempMenu.transform.parent.gameObject, 0, Screen.height - 30, 0, 0);
				warnLabel.effectStyle = UILabel.Effect.Outline;
				warnLabel.effectColor = Color.black;
				warnLabel.effectDistance = new Vector2 (-1, -1);
			}
			break;
			
		case "Initial":
			allowInterstitials = true;
			// Start enters through this case, which delegates to the Menu case; Menu sets the flag
			// to true again and shows the main menu.
			loadingCompleteDialogs ("Menu");

			break;
			
		default:
			Log ("The scene named " + levelName + " does not have an associated loadingCompleteDialogs switch case!");
			break;
		}
	}
	
	/// <summary>
	/// Computes the diagonal in inches from pixel size over dpi, floors it to two decimals, and
	/// buckets it: above 6.5 gives 2, above 5 gives 1, otherwise 0. Example: 1080x1920 at 440 dpi
	/// gives 2.45 by 4.36 inches and a 5.00 diagonal, which is not above 5, so the result is 0.
	/// </summary>
	private int getScreenSize ()
	{
		float dpi = Screen.dpi;
		float screenInches = Mathf.Floor (
			Mathf.Sqrt ((Mathf.Pow (Screen.currentResolution.width / dpi, 2) +
			            Mathf.Pow (Screen.currentResolution.height / dpi, 2))) * 100) / 100.0f;

		if (screenInches > 6.5f) {
			return 2;
		} else if (screenInches > 5) {
			return 1;
		} else {
			return 0;
		}
	}
}
