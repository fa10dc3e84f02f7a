/*
 * Checks game rules end to end on top of HostTest. Each test drives the game with Play command
 * strings (clicks, keys, touches, collisions, trigger enters and exits, frame counts). It then
 * asserts on which objects are shown, on component fields, or on text gathered in log. Some tests
 * write manager fields directly (GameManager settings, AdMob_Manager flags, LevelManager's current
 * level and car), and those writes must come before the Play call that lets the game react to
 * them.
 */
using UnityEngine;
using Xunit;

// The rules that the jobs rest on.
public class RuleTests : HostTest
{
	[Fact]
	public void WarningShowsWhileAnySettingKeepsItsDefault ()
	{
		GameHost.Start ();
		GameManager settings = Get<GameManager> ("GameManager");
		// Every setting except AdMob_InterstitialID is set, so that one remaining default must
		// still bring up WarnObject after a frame.
		settings.Analytics_PropertyID = settings.Analytics_BundleID = settings.Analytics_AppName = "set";
		settings.AdMob_AccountID = settings.AdMob_BannerID = "set";
		Play ("frames 1");
		Assert.True (Shown ("WarnObject"));

		// After the restart, settings is fetched again and all six fields are set, so the main
		// menu shows in place of WarnObject.
		GameHost.Start ();
		settings = Get<GameManager> ("GameManager");
		settings.Analytics_PropertyID = settings.Analytics_BundleID = settings.Analytics_AppName = "set";
		settings.AdMob_AccountID = settings.AdMob_BannerID = settings.AdMob_InterstitialID = "set";
		Play ("frames 1");
		Assert.True (Shown ("MainMenu(Clone)"));
		Assert.False (Shown ("WarnObject"));
	}

	[Fact]
	public void UIStackRemovesTheTopmostAndEmptySceneNamesLoadNothing ()
	{
		GameManager.Instance.displayPrefab (GameManager.Instance.Loading_Prefab);
		Play ("send GameManager removeLastPrefab");
		Assert.False (Shown ("Loading(Clone)"));
		Assert.True (Shown ("MainMenu(Clone)"));

		// Two more removals go past the last UI prefab, which must log the message asserted below.
		Play ("send GameManager removeLastPrefab", "send GameManager removeLastPrefab");
		Assert.Contains ("Attempted to remove last prefab but no UI prefabs were in the scene!", log.ToString ());

		// loadScene is sent with no name; the empty brackets in the logged text show the refusal,
		// and neither Loading nor the car select screen appears.
		Play ("send GameManager loadScene", "frames 5");
		Assert.Contains ("Attempted to load invalid scene! ()", log.ToString ());
		Assert.False (Shown ("Loading(Clone)") || Shown ("CarSelectCtrl"));
	}

	[Fact]
	public void LoadingWaitsForALoadingInterstitialAtMostAdWaitTime ()
	{
		AdMob_Manager.Instance.isInterstitialLoading = true;
		// While an interstitial is loading, the wait is not over at 95 frames but is over by 105.
		Play ("click StartButton", "frames 95");
		Assert.False (Shown ("CarSelectCtrl"));
		Play ("frames 10");
		Assert.True (Shown ("SelectCarLevelUI(Clone)"));
	}

	[Fact]
	public void LoadingGoesOnOnceTheInterstitialIsShown ()
	{
		AdMob_Manager.Instance.isInterstitialLoading = true;
		AdMob_Manager.Instance.isInterstitialReady = true;
		// A ready ad is shown, logged with False, yet the screen holds until isInterstitialLoading
		// turns false; three frames then suffice.
		Play ("click StartButton", "frames 10");
		Assert.Contains ("AdMob_Manager.showInterstitial(False)", log.ToString ());
		Assert.False (Shown ("CarSelectCtrl"));

		AdMob_Manager.Instance.isInterstitialLoading = false;
		Play ("frames 3");
		Assert.True (Shown ("SelectCarLevelUI(Clone)"));
	}

	[Fact]
	public void StarsFallWithAttemptsByCarClass ()
	{
		LevelManager levels = LevelManager.instance;
		levels.currentLevel = levels.GetLevelData (1);
		// Rows are car classes 1 to 3 and columns are attempts 0 to 5, one attempt per
		// ReloadLevel. For example, class 2 after three reloads expects stars[1][3] = 1.
		int[][] stars = { new[] { 3, 2, 1, 0, 0, 0 }, new[] { 3, 3, 2, 1, 0, 0 }, new[] { 3, 3, 3, 2, 1, 0 } };
		for (int attempts = 0; attempts < 6; attempts++) {
			for (int car = 1; car <= 3; car++) {
				levels.CurrentCar = (CarClass)car;
				Assert.Equal (stars [car - 1] [attempts], levels.CalculateStars ());
			}
			levels.ReloadLevel ();
		}
	}

	[Fact]
	public void OnlyALevelWithANextLevelUnlocksIt ()
	{
		LevelManager levels = LevelManager.instance;
		levels.CurrentCar = CarClass.Middle;
		levels.currentLevel = levels.GetLevelData (0);
		// Level 1 is locked first, so the assert below proves UnlockNextLevel changed nothing for
		// level 0, which has no next level.
		levels.GetLevelData (1).isLoked_2 = true;
		levels.UnlockNextLevel ();
		Assert.False (levels.HaveNextLevel ());
		Assert.True (levels.GetLevelData (1).isLoked_2);

		levels.currentLevel = levels.GetLevelData (2);
		Assert.True (levels.HaveNextLevel ());
		levels.UnlockNextLevel ();
		// With CurrentCar Middle, only isLoked_2 of level 3 is cleared; the other two locks stay
		// set.
		Assert.False (levels.GetLevelData (3).isLoked_2);
		Assert.True (levels.GetLevelData (3).isLoked_1 && levels.GetLevelData (3).isLoked_3);

		levels.currentLevel = levels.GetLevelData (3);
		Assert.False (levels.HaveNextLevel ());
	}

	[Fact]
	public void LastLevelEndsInTheGameWinWindow ()
	{
		// Parking on level 3 shows GameWinWindow instead of VictoryWindow, and losing focus
		// afterwards opens no PauseWindow.
		StartLevel (3);
		Park ();
		Assert.True (Shown ("GameWinWindow"));
		Assert.False (Shown ("VictoryWindow"));
		Play ("focus false");
		Assert.False (Shown ("PauseWindow"));
	}

	[Fact]
	public void EachCarClassGetsItsUnlockBackAtLaunch ()
	{
		// Level 02 is unlocked for one car class only: SelectCar(1) shows it open, and moving left
		// to another class shows its lock.
		StartLevel (1, 1);
		Park ("Car2(Clone)");

		Launch ();
		SelectCar (1);
		Assert.False (Get<LevelScrollItem> ("02").LockSprite.gameObject.activeSelf);
		Play ("click BackButton", "click LeftButton", "click SelectButton");
		Assert.True (Get<LevelScrollItem> ("02").LockSprite.gameObject.activeSelf);
	}

	[Fact]
	public void OnlyWorldHitsCountAndTheLevelEndsOnce ()
	{
		StartLevel (1);
		// Touching a Waypoint is not a world hit, so it shows no Crash1.
		Play ("collide Car1(Clone) Waypoint(Clone)");
		Assert.False (Shown ("Crash1"));

		// The game-over message must be logged once however many crashes follow. In the second run
		// the car parks first, so later crashes leave VictoryWindow up.
		Crash (4);
		Play ("frames 30");
		Assert.Equal (1, Count ("showing gameOver wnd"));

		Launch ();
		StartLevel (1);
		Park ();
		Crash (3);
		Play ("frames 30");
		Assert.False (Shown ("GameOverWindow"));
		Assert.True (Shown ("VictoryWindow"));
	}

	[Fact]
	public void ParkingNeedsAllFourSidesInAndTheCarStopped ()
	{
		StartLevel (1);
		Play ("enter Waypoint(Clone) Car1(Clone)", "enter Waypoint(Clone) Car1(Clone)");
		// Three of the four side triggers are inside, so there is no victory yet.
		Play ("enter Finish(Clone) ForwardCar", "enter Finish(Clone) BackCar", "enter Finish(Clone) LeftCar", "frames 5");
		Assert.False (Shown ("VictoryWindow"));

		// RightCar enters but LeftCar leaves, so still only three sides are in.
		Play ("enter Finish(Clone) RightCar", "exit Finish(Clone) LeftCar", "frames 5");
		Assert.False (Shown ("VictoryWindow"));

		// All four sides are in while UpArrow keeps driving, so there is still no victory.
		Play ("key UpArrow down", "frames 3", "enter Finish(Clone) LeftCar", "frames 5");
		Assert.False (Shown ("VictoryWindow"));

		// Only with UpArrow released and DownArrow held for 40 frames does the window show.
		Play ("key UpArrow up", "key DownArrow down", "frames 40");
		Assert.True (Shown ("VictoryWindow"));
	}

	[Fact]
	public void WheelStaysWithinItsMaximumAndSpringsBack ()
	{
		StartLevel (1);
		Transform wheel = GameHost.Find ("FrontLeftWheel").transform;
		Play ("key RightArrow down", "frames 20");
		// Steps of 10 degrees stop short of the 90 degree maximum: -80 is 88% of the front wheels' 30.
		Assert.Equal (280, GameHost.Find ("SteeringWheel").transform.localEulerAngles.z, 1);
		Assert.Equal (26.4f, wheel.localEulerAngles.y, 1);

		// Back by 4.5 degrees a frame: -35 after 10 frames.
		Play ("key RightArrow up", "frames 10");
		Assert.Equal (11.4f, wheel.localEulerAngles.y, 1);
		Play ("frames 10");
		Assert.Equal (0, wheel.localEulerAngles.y, 1);

		// A drag from the top of the wheel to its left side turns it 90 degrees left; a further drag
		// past the maximum is dropped.
		Play ("touch 0 340 310 Began", "frames 1", "touch 0 240 210 Moved", "frames 1");
		Assert.Equal (330, wheel.localEulerAngles.y, 1);
		Play ("touch 0 340 110 Moved", "frames 1");
		Assert.Equal (330, wheel.localEulerAngles.y, 1);
		// ForcePivot follows the front wheel to the same 330.
		Assert.Equal (330, GameHost.Find ("ForcePivot").transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void EveryFifthLossAsksForAnInterstitial ()
	{
		StartLevel (1);
		// Each loss is three crashes then a retry; the modulo message count is 0 for losses 1 to 4
		// and 1 at loss 5.
		for (int loss = 1; loss <= 5; loss++) {
			Crash (3);
			Play ("frames 26");
			Assert.Equal (loss == 5 ? 1 : 0, Count ("modulo=0 show Interstitial"));
			Play ("click RetryButton", "frames 4");
		}
	}
}
