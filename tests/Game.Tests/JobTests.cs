/*
 * Plays the game end to end through GameHost commands and checks the scene by object name. xUnit
 * builds a new instance for each test, so each test starts from a fresh launch with its own
 * PlayerPrefs file. The counts given to "frames" set how far the game runs between steps, which
 * lets a test pin both when something has not happened yet and when it has. Shared state such as
 * LevelManager.instance, Time.timeScale, AudioListener.pause and Physics.gravity is read directly
 * after the commands.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One test a job of shared/JOBS.md, played through host/.
public class JobTests : HostTest
{
	[Fact]
	public void LaunchCountsThePlayAndShowsTheMenuWithTheWarning ()
	{
		// The base constructor has already launched once, so the count starts at 1; the relaunch
		// below must raise it to 2.
		Assert.Equal (1, PlayerPrefs.GetInt ("totalplays"));
		Assert.Equal ("UIRoot(Clone)", GameHost.Find ("MainMenu(Clone)").transform.parent.name);
		UILabel warning = Get<UILabel> ("WarnObject");
		Assert.Equal (int.MaxValue, warning.depth);
		Assert.Equal (32, warning.fontSize);
		Assert.Equal (UILabel.Effect.Outline, warning.effectStyle);

		// Relaunching in the same test keeps the same PlayerPrefs file, so the stored count
		// carries over.
		Launch ();
		Assert.Equal (2, PlayerPrefs.GetInt ("totalplays"));
	}

	[Fact]
	public void StartButtonLoadsTheCarSelection ()
	{
		Play ("send StartButton OnHover true", "send StartButton OnHover false", "click StartButton");
		Assert.Contains ("The start button has been hovered over!", log.ToString ());
		Assert.Contains ("The start button has been hovered out!", log.ToString ());
		// Right after the click the loading screen is up and the menu is gone; three frames later
		// the car window has replaced it.
		Assert.True (Shown ("Loading(Clone)"));
		Assert.False (Shown ("MainMenu(Clone)"));

		Play ("frames 3");
		Assert.False (Shown ("Loading(Clone)"));
		Assert.True (Shown ("CarWindow"));
		Assert.False (Shown ("LevelWindow"));
	}

	[Fact]
	public void CarButtonsStepThroughTheCars ()
	{
		Play ("click StartButton", "frames 3", "click RightButton", "frames 50");
		Assert.True (Shown ("CarModel2"));
		Assert.False (Shown ("CarModel1") || Shown ("CarModel3"));
		Assert.Same (GameHost.Find ("CarModel2"), Get<CameraRotateAround> ("MainCamera").targetObj);
		// Precision 1 makes xUnit round both values to one decimal, so any yaw from 20.35 to 20.45
		// degrees passes after 50 frames of camera movement.
		Assert.Equal (20.4f, Get<Transform> ("MainCamera").rotation.eulerAngles.y, 1);
		Assert.InRange (Get<UISprite> ("HardBar").fillAmount, 0.3f, 0.6f);
		Assert.True (Playing ("MusicButtonClick"));

		// From the second car, two right clicks must wrap round to the first, and one left click
		// from the first must wrap back to the third.
		Play ("click RightButton", "click RightButton");
		Assert.True (Shown ("CarModel1"));
		Play ("click LeftButton");
		Assert.True (Shown ("CarModel3"));
	}

	[Fact]
	public void SelectButtonStoresTheCarAndListsTheLevels ()
	{
		// Two right clicks reach the third model, which must be stored as CarClass.Hard.
		SelectCar (2);
		Assert.Equal (CarClass.Hard, LevelManager.instance.CurrentCar);
		Assert.False (Shown ("CarWindow"));
		// Items named 01 to 03 must show their numbers without the leading zero.
		Assert.Equal (new[] { "1", "2", "3" }, new[] { "01", "02", "03" }.Select (item => Get<LevelScrollItem> (item).lvlNumber.text));
		Assert.Contains ("AdHandler.showInterstitial", log.ToString ());

		Play ("click 02", "frames 4");
		Assert.True (Shown ("LevelWindow"));

		Play ("click BackButton");
		Assert.True (Shown ("CarWindow"));
		Assert.False (Shown ("LevelWindow"));
	}

	[Fact]
	public void LevelItemStartsTheLevel ()
	{
		SelectCar ();
		// Level 9 does not exist: the game must log the message and must not show a loading
		// screen.
		Play ("send SelectCarLevelUI(Clone) LevelSelected 9");
		Assert.Contains ("there is no level with number: 9", log.ToString ());
		Assert.False (Shown ("Loading(Clone)"));

		Play ("click 01", "frames 4");
		Assert.True (Shown ("Level1(Clone)"));
		// Compares the ToString forms, which keep two decimals, so float noise below 0.005 does
		// not fail the check.
		Assert.Equal (Vector3.zero.ToString (), GameHost.Find ("Car1(Clone)").transform.position.ToString ());
		GameObject waypoint = GameHost.Find ("Waypoint(Clone)");
		Assert.Equal (10, waypoint.transform.position.z);
		Assert.False (Shown ("Finish(Clone)"));
		NGUINavigation arrow = Get<NGUINavigation> ("NavigationArrow");
		Assert.Same (waypoint, arrow.TargetTo);
		Assert.Same (GameHost.Find ("TransportMount"), arrow.TargetFrom);
		Assert.Equal ("time: 60s.", Get<UILabel> ("Timer").text);
		Assert.False (Shown ("TransportCar(Clone)"));
	}

	[Fact]
	public void CarOnCarLevelMountsATransportCar ()
	{
		StartLevel (2);
		// Level 2 must parent a transport car under TransportMount; level 1, above, shows none.
		Assert.Equal ("TransportMount", GameHost.Find ("TransportCar(Clone)").transform.parent.name);
	}

	[Fact]
	public void PedalsAndGearDriveTheCar ()
	{
		StartLevel (1);
		Rigidbody car = Get<Rigidbody> ("Car1(Clone)");
		Play ("key UpArrow down", "frames 10", "key UpArrow up");
		float speed = car.velocity.z;
		Assert.True (speed > 0.5f);

		Play ("send GameplayUI(Clone) BrakePressed", "frames 2");
		Assert.True (Shown ("StopLights"));
		Assert.True (car.velocity.z < speed);
		Play ("send GameplayUI(Clone) BrakeReleased", "frames 50");

		// One frame with Shift down switches the gear to backward, so accelerating afterwards must
		// drive the car towards negative z.
		Play ("key LeftShift down", "frames 1", "key LeftShift up", "send GameplayUI(Clone) AcceleratePressed", "frames 30");
		Assert.True (Shown ("GearBackward"));
		Assert.False (Shown ("GearForward"));
		Assert.True (car.velocity.z < 0);
	}

	[Fact]
	public void WaypointsLeadToTheFinish ()
	{
		StartLevel (1);
		GameObject first = GameHost.Find ("Waypoint(Clone)");
		Play ("enter Waypoint(Clone) Car1(Clone)");
		GameObject second = GameHost.Find ("Waypoint(Clone)");
		Assert.NotSame (first, second);
		// The passed waypoint remains an object but inactive, and the arrow moves on to the next
		// one.
		Assert.False (first.activeSelf);
		Assert.Same (second, Get<NGUINavigation> ("NavigationArrow").TargetTo);

		Play ("enter Waypoint(Clone) Car1(Clone)");
		Assert.False (Shown ("Waypoint(Clone)"));
		Assert.Same (GameHost.Find ("Finish(Clone)"), Get<NGUINavigation> ("NavigationArrow").TargetTo);
	}

	[Fact]
	public void ParkingWinsTheLevelAndSavesTheProgress ()
	{
		StartLevel (1);
		Park ();
		Play ("frames 30");
		Assert.True (Shown ("VictoryWindow"));
		// After 30 more frames every TweenScale must have reached a scale of 1.
		Assert.All (Object.FindObjectsOfType<TweenScale> (), star => Assert.Equal (1, star.transform.localScale.x));
		Assert.True (Playing ("MusicVictory"));
		// All four sides enter the finish, yet the stop message must be logged exactly once.
		Assert.Equal (1, Count ("car stoped!"));

		// The relaunch reads the progress saved in this test's PlayerPrefs: level 1 shows its
		// third star active and level 2 is unlocked.
		Launch ();
		SelectCar ();
		Assert.Equal ("star_active", GameHost.Find ("01").GetComponent<LevelScrollItem> ().stars [2].spriteName);
		Assert.False (GameHost.Find ("02").GetComponent<LevelScrollItem> ().LockSprite.gameObject.activeSelf);
	}

	[Fact]
	public void ThirdCrashEndsTheLevel ()
	{
		StartLevel (1);
		Crash (1);
		Assert.True (Shown ("Crash1"));
		Assert.False (Shown ("Crash2"));
		Assert.True (Playing ("MusicGameOver"));
		Crash (2);
		Assert.True (Shown ("Crash3"));
		// The game-over window must not appear within 24 frames of the third crash, but must
		// appear by the 26th.
		Play ("frames 24");
		Assert.False (Shown ("GameOverWindow"));
		Play ("frames 2");
		Assert.True (Shown ("GameOverWindow"));
	}

	[Fact]
	public void TimerCountsDownToGameOver ()
	{
		Play ("click StartButton", "frames 3", "click SelectButton");
		// Set before the level is clicked so that the shortened two-second limit is the one the
		// level starts with, as the next assertion checks.
		LevelManager.instance.GetLevelData (1).levelTime = 2;
		Play ("click 01", "frames 4");
		Assert.Equal ("time: 2s.", Get<UILabel> ("Timer").text);
		Play ("frames 25");
		Assert.Equal ("time: 1s.", Get<UILabel> ("Timer").text);
		Play ("frames 75");
		Assert.True (Shown ("GameOverWindow"));
	}

	[Fact]
	public void PauseStopsTimeUntilContinue ()
	{
		StartLevel (1);
		Play ("click PauseButton");
		Assert.Equal (0, Time.timeScale);
		Assert.True (AudioListener.pause);
		Assert.True (Shown ("PauseWindow"));
		Assert.False (Shown ("HUD"));

		Play ("click ContinueButton");
		Assert.Equal (1, Time.timeScale);
		Assert.False (AudioListener.pause || Shown ("PauseWindow"));
		Assert.True (Shown ("HUD"));

		// Losing focus must also bring up the pause window, without any click.
		Play ("focus false");
		Assert.True (Shown ("PauseWindow"));
	}

	[Fact]
	public void CameraButtonSwitchesCamerasInTurn ()
	{
		StartLevel (1);
		string[] order = { "CarCameraBehind", "CarCameraInside", "MainCamera", "CarCameraBehind" };
		// Each click moves to the next camera in turn, wrapping back to the first. Only that
		// camera may be enabled, apart from UICamera, and the mirror shows only for the inside
		// view.
		foreach (string camera in order) {
			Play ("click CameraButton");
			Assert.Equal (camera, CameraController.instance.CurrentCamera.name);
			Assert.Equal (new[] { camera }, Object.FindObjectsOfType<Camera> ().Where (c => c.enabled && c.name != "UICamera").Select (c => c.name));
			Assert.Equal (camera == "CarCameraInside", Shown ("Mirror"));
		}
	}

	[Fact]
	public void RetryCountsAnAttempt ()
	{
		StartLevel (1);
		Crash (3);
		// The 26 frames cover the delay before the game-over window, so RetryButton exists when it
		// is clicked.
		Play ("frames 26", "click RetryButton", "frames 4");
		Assert.Equal (1, LevelManager.instance.GetAttemptsCount ());
		Park ();
		// After one retry, parking must save two stars for level 1.
		Assert.Equal (2, LevelManager.instance.GetLevelData (1).starsCount);
	}

	[Fact]
	public void MenuButtonsGoBackToTheMenu ()
	{
		StartLevel (1);
		Park ();
		Play ("click MenuButton", "frames 3");
		Assert.True (Shown ("MainMenu(Clone)"));
		Assert.False (Shown ("Level1(Clone)"));
		Assert.Contains ("IAS_Manager.ResetMainBanners()", log.ToString ());

		// The menu button must also lead back to the main menu from a scene loaded by message.
		Play ("send GameManager loadScene MainGame", "frames 3", "click MenuButton", "frames 3");
		Assert.True (Shown ("StartButton"));
	}

	[Fact]
	public void GravityButtonsSetGravity ()
	{
		// Clicking Reversed twice still gives positive gravity, so the button sets gravity rather
		// than toggling it.
		Play ("click GravityReversed", "click GravityReversed");
		Assert.Equal (9.81f, Physics.gravity.y);
		Play ("click GravityNormal");
		Assert.Equal (-9.81f, Physics.gravity.y);
	}

	[Fact]
	public void SoundFollowsTheGame ()
	{
		Assert.True (Playing ("MusicMenu"));
		StartLevel (1);
		Assert.False (Playing ("MusicMenu"));
		Assert.True (Playing ("MusicGamePlay") && Playing ("MusicCarengine") && Playing ("MusicPoliceRadio"));

		Play ("send GameplayUI(Clone) AcceleratePressed");
		Assert.True (Playing ("MusicAccelerate"));
		Crash (1);
		// The crash sound plays on top of the gameplay music; parking then stops both and plays
		// the victory music.
		Assert.True (Playing ("MusicGameOver") && Playing ("MusicGamePlay"));

		Park ();
		Assert.True (Playing ("MusicVictory"));
		Assert.False (Playing ("MusicGamePlay") || Playing ("MusicGameOver"));

		Play ("click MenuButton", "frames 3");
		Assert.True (Playing ("MusicMenu"));
		Assert.False (Playing ("MusicVictory"));
	}
}
