// The editor's part: builds in code what each scene and prefab of the game holds, only the objects and
// inspector settings that the scripts look up or bind. Art and sound are blank placeholders: sprites
// are names, an AudioSource has no clip.
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	// Prefabs are kept under this inactive object, so that like assets they never run.
	static GameObject prefabs;

	// The first scene, with the managers and the plug-ins, kept across scenes; the other scenes load by name.
	public static void Build ()
	{
		// These two scenes build nothing: loading one only clears the roots that are not kept.
		Engine.scenes ["Menu"] = () => { };
		Engine.scenes ["MainGame"] = () => { };
		// A scene must be registered here before Application.LoadLevelAsync can load it; any other
		// name only logs an error and gives null.
		Engine.scenes ["SelectCar_Scene"] = SelectCarScene;
		Engine.scenes ["SceneWorld"] = SceneWorld;

		// Inactive, so Engine.Wake skips everything under it and no prefab script gets Awake or
		// Start; kept on load so that a scene change does not destroy the prefabs.
		prefabs = new GameObject ("Prefabs");
		prefabs.SetActive (false);
		Object.DontDestroyOnLoad (prefabs);

		GameObject managers = new GameObject ("GameManager");
		// The fields below are all set before any frame has run, so they are in place when the
		// scripts' Start methods run in the first frame.
		GameManager game = managers.AddComponent<GameManager> ();
		game.RootUI = RootUI ();
		game.Loading_Prefab = Prefab ("Loading");
		game.Loading_Prefab.AddComponent<UILabel> ().text = "Loading...";
		game.MainMenu_Prefab = MainMenu ();
		game.Ingame_Prefab = Prefab ("IngameUI");
		New ("MenuButton", game.Ingame_Prefab).AddComponent<MenuButton> ();
		game.SelectCarLevel_Prefab = SelectCarLevelUI ();
		// The managers object is handed in so that the end windows' retry buttons can target the
		// LevelManager on it.
		game.GamePlayUI_Prefab = GameplayUI (managers);

		managers.AddComponent<LevelManager> ().levelData = Levels ();

		// Each sound is its own child AudioSource of the managers object, with no clip, so show
		// reports each one as playing or stopped.
		SoundCtrl sound = managers.AddComponent<SoundCtrl> ();
		sound.MusicVictory = Audio ("MusicVictory", managers);
		sound.MusicMenu = Audio ("MusicMenu", managers);
		sound.MusicGameOver = Audio ("MusicGameOver", managers);
		sound.MusicGamePlay = Audio ("MusicGamePlay", managers);
		sound.MusicButtonClick = Audio ("MusicButtonClick", managers);
		sound.MusicAccelerate = Audio ("MusicAccelerate", managers);
		sound.MusicCarengine = Audio ("MusicCarengine", managers);
		sound.MusicPoliceRadio = Audio ("MusicPoliceRadio", managers);

		managers.AddComponent<AdMob_Manager> ();
		managers.AddComponent<IAS_Manager> ();
		managers.AddComponent<GoogleAnalytics> ();
		managers.AddComponent<DontDestroyOnLoad> ();
	}

	/// <summary>
	/// A null parent leaves a root; the position is set after parenting, so x, y and z are relative
	/// to the parent.
	/// </summary>
	static GameObject New (string name, GameObject parent, float x = 0, float y = 0, float z = 0)
	{
		GameObject g = new GameObject (name);
		if (parent != null)
			g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		return g;
	}

	static GameObject Prefab (string name)
	{
		return New (name, prefabs);
	}

	/// <summary>
	/// The ButtonMessage gets the target object and the method name; each button below names a
	/// method on its own UI prefab or, for retry, on the managers object.
	/// </summary>
	static GameObject Button (string name, GameObject parent, GameObject target, string method)
	{
		ButtonMessage message = New (name, parent).AddComponent<ButtonMessage> ();
		message.target = target;
		message.methodName = method;
		return message.gameObject;
	}

	static UISprite Sprite (string name, GameObject parent, string spriteName, float x = 0, float y = 0)
	{
		UISprite sprite = New (name, parent, x, y).AddComponent<UISprite> ();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UILabel Label (string name, GameObject parent, string text)
	{
		UILabel label = New (name, parent).AddComponent<UILabel> ();
		label.text = text;
		return label;
	}

	static AudioSource Audio (string name, GameObject parent)
	{
		return New (name, parent).AddComponent<AudioSource> ();
	}

	static GameObject NewCamera (string name, GameObject parent, float x, float y, float z)
	{
		GameObject camera = New (name, parent, x, y, z);
		camera.AddComponent<Camera> ();
		return camera;
	}

	static GameObject RootUI ()
	{
		GameObject root = Prefab ("UIRoot");
		root.AddComponent<DontDestroyOnLoad> ();
		// With orthographicSize 360 on the 720-high screen, ScreenToWorldPoint maps pixel (640,
		// 360) to this camera's position and pixel (940, 360) to 300 units right of it.
		// Screen.height is read once here, so changing it later no longer gives one unit a pixel.
		GameObject camera = NewCamera ("UICamera", root, 0, 0, 0);
		camera.tag = "UICamera";
		// One world unit a pixel, with the screen's centre at the origin.
		camera.GetComponent<Camera> ().orthographicSize = Screen.height / 2f;
		return root;
	}

	static GameObject MainMenu ()
	{
		GameObject menu = Prefab ("MainMenu");
		New ("StartButton", menu).AddComponent<ExampleInteractionScript> ();
		// The two gravity buttons differ only in the direction they select.
		New ("GravityNormal", menu).AddComponent<GravityModifier> ().selectedDirection = GravityModifier.gravityDirections.normal;
		New ("GravityReversed", menu).AddComponent<GravityModifier> ().selectedDirection = GravityModifier.gravityDirections.reversed;
		return menu;
	}

	static GameObject SelectCarLevelUI ()
	{
		GameObject ui = Prefab ("SelectCarLevelUI");
		// All three scripts sit on the prefab's root, which is the target that every button of
		// this UI names.
		LevelSelectionClicks clicks = ui.AddComponent<LevelSelectionClicks> ();
		CarHardGUIupdater bars = ui.AddComponent<CarHardGUIupdater> ();
		LevelSelectDrawScrollGrid grid = ui.AddComponent<LevelSelectDrawScrollGrid> ();

		clicks.SelectCar_WND = New ("CarWindow", ui);
		Button ("LeftButton", clicks.SelectCar_WND, ui, "PressedLeftCar");
		Button ("RightButton", clicks.SelectCar_WND, ui, "PressedRightCar");
		Button ("SelectButton", clicks.SelectCar_WND, ui, "PressedSelectedCar");
		bars.FillSpriteHard = Sprite ("HardBar", clicks.SelectCar_WND, "bar");
		bars.FillSpriteMass = Sprite ("MassBar", clicks.SelectCar_WND, "bar");
		bars.FillSpriteSpeed = Sprite ("SpeedBar", clicks.SelectCar_WND, "bar");
		// UISprite starts with a fill of 1, so all three bars are emptied until a car's values are
		// shown.
		bars.FillSpriteHard.fillAmount = bars.FillSpriteMass.fillAmount = bars.FillSpriteSpeed.fillAmount = 0;

		clicks.SelectLevel_WND = New ("LevelWindow", ui);
		// With 120-unit cells and 5 a row, UIGrid.Reposition puts the sixth item at (0, -120) in
		// the grid, which is (-240, -20) in the level window; the five columns run from -240 to
		// 240, centred.
		grid.uiGrid = New ("Grid", clicks.SelectLevel_WND, -240, 100).AddComponent<UIGrid> ();
		grid.uiGrid.cellWidth = grid.uiGrid.cellHeight = 120;
		grid.uiGrid.maxPerLine = 5;
		// The level item is built once, beside the grid rather than under it, and held by
		// scrollItem; like the other buttons it names a method on the UI root.
		GameObject item = Button ("LevelItem", clicks.SelectLevel_WND, ui, "LevelSelected");
		grid.scrollItem = item.AddComponent<LevelScrollItem> ();
		grid.scrollItem.message = item.GetComponent<ButtonMessage> ();
		grid.scrollItem.lvlNumber = Label ("Number", item, "0");
		// Three stars 30 apart under the number: x -30, 0 and 30, all at y -40.
		grid.scrollItem.stars = new[] { Sprite ("Star1", item, "star", -30, -40), Sprite ("Star2", item, "star", 0, -40), Sprite ("Star3", item, "star", 30, -40) };
		grid.scrollItem.LockSprite = Sprite ("Lock", item, "lock");
		// The two sprite names that a level's stars switch between.
		grid.scrollItem.activeSpriteName = "star_active";
		grid.scrollItem.passiveSpriteName = "star_passive";
		Button ("BackButton", clicks.SelectLevel_WND, ui, "PressedBackLevelSelect");
		return ui;
	}

	static GameObject GameplayUI (GameObject levelManager)
	{
		GameObject ui = Prefab ("GameplayUI");
		GameplayGUI gui = ui.AddComponent<GameplayGUI> ();
		gui.wheelRadiusMin = 20;
		gui.wheelRadiusMax = 150;
		gui.wheelMaxAngle = 90;

		gui.HUD = New ("HUD", ui);
		// The wheel's centre is at screen pixel (340, 210) on the 1280 x 720 screen.
		gui.wheelSprite = Sprite ("SteeringWheel", New ("WheelHolder", gui.HUD, -300, -150), "wheel");
		// Both gear sprites share one spot, screen pixel (940, 210).
		gui.gearForwardSprite = Sprite ("GearForward", gui.HUD, "gear_forward", 300, -150);
		gui.gearBackwardSprite = Sprite ("GearBackward", gui.HUD, "gear_backward", 300, -150);
		gui.mirror = New ("Mirror", gui.HUD, 0, 300);
		gui.timer = Label ("Timer", gui.HUD, "");
		// Crash markers sit 40 units apart at the top left: x -500, -460 and -420 are screen
		// pixels 140, 180 and 220, at height 660.
		gui.CurCrush_1 = New ("Crash1", gui.HUD, -500, 300);
		gui.CurCrush_2 = New ("Crash2", gui.HUD, -460, 300);
		gui.CurCrush_3 = New ("Crash3", gui.HUD, -420, 300);
		Button ("PauseButton", gui.HUD, ui, "PauseButtonPressed");
		Button ("CameraButton", gui.HUD, ui, "SwitchCamera");
		Button ("GearButton", gui.HUD, ui, "SwitchGear");
		// Held buttons: their press and release events send AcceleratePressed, AccelerateReleased,
		// BrakePressed and BrakeReleased to GameplayUI.
		New ("AccelerateButton", gui.HUD, 500, -150);
		New ("BrakeButton", gui.HUD, 400, -150);

		gui.PauseWnd = New ("PauseWindow", ui);
		Button ("ContinueButton", gui.PauseWnd, ui, "ContinueButtonPressed");
		// The three end windows are built alike; only the game-win one starts inactive.
		gui.GameOverWnd = EndWindow ("GameOverWindow", ui, levelManager);
		gui.VictoryLevelWnd = EndWindow ("VictoryWindow", ui, levelManager);
		gui.GameWinWnd = EndWindow ("GameWinWindow", ui, levelManager);
		gui.GameWinWnd.SetActive (false);

		// The stars sit over whichever end window is up, hidden at scale 0 until played.
		GameObject stars = New ("Stars", ui, 0, 100);
		gui.ActiveStarsTweeners = new TweenScale[3];
		for (int i = 0; i < 3; i++) {
			// (i - 1) * 100 spaces the stars at x -100, 0 and 100.
			TweenScale star = Sprite ("Star" + (i + 1), stars, "star_active", (i - 1) * 100, 0).gameObject.AddComponent<TweenScale> ();
			// The scale starts at zero while to keeps TweenScale's default of one. Playing
			// therefore grows a star to full size in 0.5 s, which is 25 frames of 0.02 s at time
			// scale 1.
			star.from = star.transform.localScale = Vector3.zero;
			star.duration = 0.5f;
			gui.ActiveStarsTweeners [i] = star;
		}

		New ("NavigationArrow", ui, 0, 250).AddComponent<NGUINavigation> ();
		return ui;
	}

	static GameObject EndWindow (string name, GameObject ui, GameObject levelManager)
	{
		GameObject window = New (name, ui);
		// Retry names ReloadLevel on the managers object, where the LevelManager is.
		Button ("RetryButton", window, levelManager, "ReloadLevel");
		New ("MenuButton", window).AddComponent<MenuButton> ();
		return window;
	}

	// Level 0 is a placeholder; level 1 is open for every car class, the others are locked.
	static LevelData[] Levels ()
	{
		// One transport car prefab is shared by all three cars.
		GameObject transportCar = Prefab ("TransportCar");
		// The car classes weigh 1000, 1500 and 2000, and each car's forces below scale with its
		// mass.
		GameObject[] cars = { Car (1, 1000, transportCar), Car (2, 1500, transportCar), Car (3, 2000, transportCar) };
		GameObject waypoint = Prefab ("Waypoint");
		waypoint.AddComponent<Collider> ();
		waypoint.AddComponent<WayPointTriggerListener> ();
		// The waypoint's setup script is given the waypoint's own LookAtTarget.
		waypoint.AddComponent<WayPointLookAtSetup> ().lookAtComponent = waypoint.AddComponent<LookAtTarget> ();
		GameObject finish = Prefab ("Finish");
		finish.AddComponent<Collider> ();
		finish.AddComponent<ZoneDetector> ();

		LevelData[] levels = new LevelData[4];
		// Level times are 30 s times number + 1, so level 3 gets 120 s; isCarOnCar holds for level
		// 2 only.
		for (int number = 0; number < levels.Length; number++) {
			// Star thresholds: with car class k, 3 stars below number + k - 1 earlier attempts, then 2 and 1.
			levels [number] = new LevelData {
				levelNumber = number, sceneName = "SceneWorld", levelTime = 30 * (number + 1), isCarOnCar = number == 2,
				isLoked_1 = number != 1, isLoked_2 = number != 1, isLoked_3 = number != 1,
				CAR_1_StarAttempts_3 = number, CAR_1_StarAttempts_2 = number + 1, CAR_1_StarAttempts_1 = number + 2,
				CAR_2_StarAttempts_3 = number + 1, CAR_2_StarAttempts_2 = number + 2, CAR_2_StarAttempts_1 = number + 3,
				CAR_3_StarAttempts_3 = number + 2, CAR_3_StarAttempts_2 = number + 3, CAR_3_StarAttempts_1 = number + 4,
			};
			// Level 0 gets no spawn prefab, so its LevelPosPrefab stays null.
			if (number > 0)
				levels [number].LevelPosPrefab = LevelSpawn (number, cars, waypoint, finish);
		}
		return levels;
	}

	// Level N: the start at the origin, N + 1 waypoints 10 apart along z, then the finish.
	static Transform LevelSpawn (int number, GameObject[] cars, GameObject waypoint, GameObject finish)
	{
		GameObject level = Prefab ("Level" + number);
		level.AddComponent<LevelController> ();
		LevelObjectInstancer spawner = level.AddComponent<LevelObjectInstancer> ();
		spawner.Car_1 = cars [0];
		spawner.Car_2 = cars [1];
		spawner.Car_3 = cars [2];
		spawner.WayPointPrefab = waypoint;
		spawner.CarFinishPrefab = finish;
		spawner.Car_Start = New ("Start", level).transform;
		spawner.WayPointList = new List<Transform> ();
		// For level 2 the waypoints sit at z 10, 20 and 30, and the finish at 40.
		for (int i = 1; i <= number + 1; i++) {
			spawner.WayPointList.Add (New ("WayPoint" + i, level, 0, 0, 10 * i).transform);
		}
		spawner.Car_Finish = New ("FinishPoint", level, 0, 0, 10 * (number + 2)).transform;
		return level.transform;
	}

	static GameObject Car (int number, float mass, GameObject transportCar)
	{
		GameObject car = Prefab ("Car" + number);
		// The Car tag goes on the body that also holds the Collider and Rigidbody.
		car.tag = "Car";
		car.AddComponent<Collider> ();
		Rigidbody body = car.AddComponent<Rigidbody> ();
		body.mass = mass;
		CarController controller = car.AddComponent<CarController> ();
		controller.carRigidbody = body;
		// The force pivot and both front wheels sit 1.5 ahead of the body's origin, and the centre
		// of mass sits 0.5 below it.
		controller.forcePivot = New ("ForcePivot", car, 0, 0, 1.5f).transform;
		controller.CenterOfMass = New ("CenterOfMass", car, 0, -0.5f, 0).transform;
		controller.FrontLeftWheel = Wheel ("FrontLeftWheel", car, -1);
		controller.FrontRightWheel = Wheel ("FrontRightWheel", car, 1);
		// About 0.1 m/s gained a frame when accelerating; braking takes a fifth of the speed a frame.
		controller.accelerateForce = 250 * mass;
		controller.BrakeForce = 500 * mass;
		controller.wheelRotationMaxAngle = 30;
		controller.StopLights = New ("StopLights", car, 0, 0.5f, -2);

		AfterCarInstance after = car.AddComponent<AfterCarInstance> ();
		// Every car lists the one shared transport car prefab, with its mount 1.5 above the body.
		after.ForTransortCarsList = new List<GameObject> { transportCar };
		after.PositionOnRootCar = New ("TransportMount", car, 0, 1.5f, 0).transform;
		car.AddComponent<CollisionDetector> ();

		// Two car cameras, one behind and one inside; only the inside one has the mirror.
		NewCamera ("CarCameraBehind", car, 0, 3, -8).AddComponent<CameraView> ();
		NewCamera ("CarCameraInside", car, 0, 1, 0).AddComponent<CameraView> ().haveMirror = true;
		foreach (string side in new[] { "ForwardCar", "BackCar", "LeftCar", "RightCar" }) {
			// Four plain colliders named by side, all at the body's origin.
			New (side, car).AddComponent<Collider> ();
		}
		return car;
	}

	static Transform Wheel (string name, GameObject car, float x)
	{
		// Each wheel holds its WheelCollider and a child mesh whose WheelAlign is given that
		// collider.
		GameObject wheel = New (name, car, x, 0, 1.5f);
		WheelCollider collider = wheel.AddComponent<WheelCollider> ();
		New (name + "Mesh", wheel).AddComponent<WheelAlign> ().CorrespondingCollider = collider;
		return wheel.transform;
	}

	static void SelectCarScene ()
	{
		// Two up and six back from the car models, which all stand at the origin.
		GameObject camera = NewCamera ("MainCamera", null, 0, 2, -6);
		camera.tag = "MainCamera";
		CarSelectCtrl select = new GameObject ("CarSelectCtrl").AddComponent<CarSelectCtrl> ();
		select.cameraRotate = camera.AddComponent<CameraRotateAround> ();
		// The models are roots of the scene; CarSelectCtrl starts at car 1 and shows only
		// CarModel1 once its Start runs.
		select.CarModels = new[] { New ("CarModel1", null), New ("CarModel2", null), New ("CarModel3", null) };
	}

	static void SceneWorld ()
	{
		// The scene camera is made before CameraController, whose Awake gathers the CameraViews,
		// so that list already holds this camera and is not empty.
		GameObject camera = NewCamera ("MainCamera", null, 0, 10, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<CameraView> ();
		// A World-tagged wall with a collider at (5, 0, 15); host/ can report a hit on it with
		// collide, giving the car's name and then Wall.
		GameObject wall = New ("Wall", null, 5, 0, 15);
		wall.tag = "World";
		wall.AddComponent<Collider> ();
		new GameObject ("CameraController").AddComponent<CameraController> ();
	}
}
