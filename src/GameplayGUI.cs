/*
 * Runs the in-level UI. It shows and hides the HUD, pause, game-over, level-victory and game-win
 * panels, and turns touch drags on the steering-wheel sprite and arrow keys into a steering value
 * for CarController. Awake publishes the component through the static Instance so LevelController
 * can call it. Start then shows the HUD, hides the other panels, finds the UI camera and syncs the
 * gear and mirror icons. Button callbacks only set the isAccelerate and isBrake flags, and Update
 * reads them every frame, so holding a button keeps calling Accelerate or Brake. The end-of-level
 * panels also play sounds, call AdHandler and animate the earned stars.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameplayGUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it stays null until this component wakes, and a later-waking copy replaces
	/// it.
	/// </summary>
	public static GameplayGUI Instance = null;
	public GameObject GameOverWnd = null;
	public GameObject VictoryLevelWnd = null;
	public GameObject GameWinWnd = null;
	public GameObject PauseWnd = null;
	public GameObject HUD = null;
	/// <summary>
	/// One tween per star slot, played by ShowStars in array order.
	/// </summary>
	public TweenScale[] ActiveStarsTweeners = null;
	
	/// <summary>
	/// The ring between wheelRadiusMin and wheelRadiusMax is measured in the local space of
	/// wheelSprite's parent. Only touches inside the ring turn the wheel.
	/// </summary>
	public float wheelRadiusMax;
	public float wheelRadiusMin;
	/// <summary>
	/// Bound in degrees on wheelActualAngle in both directions, and the divisor that turns the
	/// angle into the steering percentage.
	/// </summary>
	public float wheelMaxAngle;
	/// <summary>
	/// Overwritten by FindUICamera in Start when a tagged camera is found. UpdateWheel uses it to
	/// map touches into wheel space.
	/// </summary>
	public Camera uiCamera = null;
	public UISprite wheelSprite = null;	
	
	public UISprite gearForwardSprite = null;
	public UISprite gearBackwardSprite = null;
	
	public GameObject mirror = null;
	public UILabel timer = null;

	/// <summary>
	/// Crash markers lit in order by RefreshCurCrushes.
	/// </summary>
	public GameObject CurCrush_1 = null;
	public GameObject CurCrush_2 = null;
	public GameObject CurCrush_3 = null;

	/// <summary>
	/// Copied from the current camera's haveMirror by UpdateGUI and ResetGUI, then applied to the
	/// mirror object.
	/// </summary>
	public bool showMirror = false ;
	/// <summary>
	/// Local copy of the gear, used to choose which of the two gear sprites is visible.
	/// </summary>
	private bool isForward = true;
	
	/// <summary>
	/// Set by the button callbacks and read every frame in Update. Pressing one of them clears the
	/// other.
	/// </summary>
	private bool isAccelerate = false;
	private bool isBrake = false;
	
	/// <summary>
	/// -1 means no finger owns the wheel. Otherwise it holds the fingerId of the touch that began
	/// inside the ring.
	/// </summary>
	private int wheel_finger = -1;
	/// <summary>
	/// Total rotation in degrees already applied to wheelSprite. It is kept inside ±wheelMaxAngle
	/// by the drag and key code.
	/// </summary>
	private float wheelActualAngle = 0f;
	/// <summary>
	/// Touch angle from the previous frame. Each drag step is measured against it.
	/// </summary>
	private float lastAngle = 0f;
	
	/// <summary>
	/// Whole seconds pushed in by UpdateTimer and shown by UpdateGUI.
	/// </summary>
	public int secondsLeft = 0;
	
	
	
	/// <summary>
	/// Leaves uiCamera unchanged and logs an error when no object has the UICamera tag or the
	/// tagged object has no Camera.
	/// </summary>
	private void FindUICamera ()
	{
		if (GameObject.FindGameObjectWithTag ("UICamera")) 
		{
			GameObject uiCamGameObject = GameObject.FindGameObjectWithTag ("UICamera");
			
			if (uiCamGameObject.GetComponent<Camera> ()) 
			{
				uiCamera = uiCamGameObject.GetComponent<Camera> ();
			} else {
				Debug.LogError ("GamePlayGUI: FindUICamera() -cant get camera component in gameeobject " + uiCamGameObject.name + " with tag UICamera");
			}
	
		} else {
			Debug.LogError ("GameObject.FindGameObjectWithTag(\"UICamera\") CANT FIND");
		}
	}
	
    /// <summary>
    /// Lights the first N markers for N from 0 to 3. Any other count, or a missing marker, leaves
    /// the markers as they are.
    /// </summary>
    public void RefreshCurCrushes(int countCrushes)
    {
        if (CurCrush_1 && CurCrush_2 && CurCrush_3)
        {
            if (countCrushes == 0)
            {
                CurCrush_1.SetActive(false);
                CurCrush_2.SetActive(false);
                CurCrush_3.SetActive(false);
            }
            if (countCrushes == 1)
            {
                CurCrush_1.SetActive(true);
                CurCrush_2.SetActive(false);
                CurCrush_3.SetActive(false);
            }
            if (countCrushes == 2)
            {
                CurCrush_1.SetActive(true);
                CurCrush_2.SetActive(true);
                CurCrush_3.SetActive(false);
            }
            if (countCrushes == 3)
            {
                CurCrush_1.SetActive(true);
                CurCrush_2.SetActive(true);
                CurCrush_3.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Hides the HUD, plays the victory sound, opens the panel and animates stars from
	/// LevelManager's attempt count. LevelManager.instance is used without a null check.
	/// </summary>
	public void ShowVictoryLevelWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("showing VictoryLevelWnd wnd");
		}
		
		HideGamePlayHUD();
        
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnVictoryPlay();
        }

		if (VictoryLevelWnd) 
		{
		    VictoryLevelWnd.SetActive(true);
		} else {
		    Debug.LogError ("VictoryLevelWnd == null");
		}

		int stars =  LevelManager.instance.CalculateStars ();
        ShowStars(stars);
        AdHandler.showAdvert(true, true);
	}

	/// <summary>
	/// Same steps as ShowVictoryLevelWnd, but for the panel used when there is no next level. Here
	/// the advert call comes first.
	/// </summary>
	public void ShowGameWinWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("showing ShowGameWinWnd wnd");
		}
        AdHandler.showAdvert(true, true);
		
		HideGamePlayHUD();
        
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnVictoryPlay();
        }
        
		if (GameWinWnd) 
		{
		    GameWinWnd.SetActive(true);
		} else {
		    Debug.LogError ("GameWinWnd == null");
		}
          
        int stars =  LevelManager.instance.CalculateStars ();
        ShowStars(stars);
	}
    
	public void HideVictoryLevelWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("hiding gameOver wnd");
		}
		
		if (VictoryLevelWnd) 
		{
		    VictoryLevelWnd.SetActive(false);
		} else {
		    Debug.LogError ("VictoryLevelWnd == null");
		}
	}

	/// <summary>
	/// Besides opening the panel, this may show an interstitial based on how many times the level
	/// has been retried.
	/// </summary>
	public void ShowGameOverWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("showing gameOver wnd");
		}
        AdHandler.showAdvert(true, true);
        if(LevelManager.instance)
        {          
            // The stored count only grows on ReloadLevel, so adding 1 counts the run that just
            // failed. For example, a count of 4 gives attempts 5, 5 % 5 is 0 and the interstitial
            // shows; counts 0 to 3 show none, and a count of 9 shows it again.
            int attempts = LevelManager.instance.GetAttemptsCount() + 1;
            
            if (attempts > 0)
            {
                    int  interstitialDivider = 5;
                    float modto = attempts % interstitialDivider;
                    GameManager.Instance.Log("calculating play attepts for show Interstitial every " + interstitialDivider + "with total plays=" + attempts + "playTimes" );
                        
                    if (modto == 0 )
                    {
                        if (GameManager.Instance)
                        {
                            GameManager.Instance.Log("modulo=" + modto + " show Interstitial" );
                        }
                        AdHandler.showInterstitial(false);
                    }
            }
                
                
        }else
        {
            Debug.LogError("LevelManager.instance == null ");
        }
		
		HideGamePlayHUD();
        
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnGameOverPlay();
        }
        
		if (GameOverWnd) 
		{
		    GameOverWnd.SetActive(true);
		} else {
		    Debug.LogError ("GameOverWnd == null");
		}
	}
	
	public void HideGameOverWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("hiding gameOver wnd");
		}
		
		if (GameOverWnd) 
		{
		    GameOverWnd.SetActive(false);
		} else {
		    Debug.LogError ("GameOverWnd == null");
		}
	}


	/// <summary>
	/// Only toggles the panel. PauseButtonPressed and ContinueButtonPressed are the ones that
	/// change the time scale.
	/// </summary>
	public void ShowPauseWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("showing pause wnd");
		}
		
		if (PauseWnd) 
		{
		    PauseWnd.SetActive(true);
		} else {
		    Debug.LogError ("pause == null");
		}
	}
	
	public void HidePauseWnd()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("hiding pause wnd");
		}
		
		if (PauseWnd) 
		{
		    PauseWnd.SetActive(false);
		} else {
		    Debug.LogError ("pause == null");
		}
	}
	
	/// <summary>
	/// Also restarts the accelerate music, so returning from pause resumes it.
	/// </summary>
	public void ShowGamePlayHUD()
	{
		AdHandler.showAdvert(true, false);
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("showing GamePlayHUD wnd");
		}
		
		if (HUD) 
		{
		    HUD.SetActive (true);
		} else {
		    Debug.LogError ("HUD == null");
		}
        
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.MusicAcceleratePlay();
        }
	}
	
	public void HideGamePlayHUD()
	{
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log("hiding pause wnd");
		}
		
		if (HUD) 
		{
		    HUD.SetActive (false);
		} else {
		    Debug.LogError ("HUD == null");
		}
	}
	
	/// <summary>
	/// LevelController's countdown calls this every half second with the rounded remaining time. It
	/// redraws the whole GUI, not just the timer.
	/// </summary>
	public void UpdateTimer (int sec)
	{
		
		secondsLeft = sec;
		UpdateGUI ();
	}
	

	/// <summary>
	/// Uses CameraController.instance, timer, mirror and both gear sprites without null checks,
	/// unlike ResetGUI.
	/// </summary>
	public void UpdateGUI()
	{
		showMirror = CameraController.instance.CurrentCamera.haveMirror;
		timer.text = "time: " + secondsLeft + "s.";
		mirror.SetActive (showMirror);
		
		gearForwardSprite.gameObject.SetActive (isForward);		
		gearBackwardSprite.gameObject.SetActive (!isForward);
	}
	
	/// <summary>
	/// Shows the forward icon without telling CarController about the gear.
	/// </summary>
	public void Init()
	{

		isForward = true;
		gearForwardSprite.gameObject.SetActive (isForward);
		gearBackwardSprite.gameObject.SetActive (!isForward);
		
	}
	
	/// <summary>
	/// Refreshes the GUI after the switch so the mirror follows the new camera's haveMirror.
	/// </summary>
	public void SwitchCamera()
	{
		CameraController.instance.SwitchCamera ();
		UpdateGUI ();
	}

	/// <summary>
	/// Flips the local flag first, then passes it to the car, so the icons and the car get the same
	/// value.
	/// </summary>
	public void SwitchGear()
	{
		isForward = !isForward;
		CarController.Instance.SwitchGear(isForward);
		
		gearForwardSprite.gameObject.SetActive(isForward);
		gearBackwardSprite.gameObject.SetActive(!isForward);			
	}
	
	/// <summary>
	/// Receives the percentage computed at the end of UpdateWheel.
	/// </summary>
	public void SteeringWheels(int val)
	{
		CarController.Instance.SteeringWheels(val);		
	}
		
	/// <summary>
	/// Called every frame while braking is held, from Update.
	/// </summary>
	public void Brake()
	{
		if (CarController.Instance)
		{
		    CarController.Instance.Brake();
		} else {
		    Debug.LogError ("CarController.Instance null"); 
		}
	}
	
	private void Accelerate()
	{
		if (CarController.Instance)
		{
		    CarController.Instance.Accelerate();
		}else{
		    Debug.LogError ("CarController.Instance null"); 
		}
	}
    
	/// <summary>
	/// PauseLevel sets the time scale to 0. This is also the path taken when the application loses
	/// focus.
	/// </summary>
	public void PauseButtonPressed()
	{
		if (LevelController.Instance)
		{	
			LevelController.Instance.PauseLevel();
		} else {
		    Debug.LogError ("LevelController.Instance == null");
		}
        
		ShowPauseWnd();
		HideGamePlayHUD();		
	}
	
	/// <summary>
	/// Clearing isBrake keeps accelerate and brake from both being sent in the same frame from the
	/// buttons.
	/// </summary>
	public void AcceleratePressed()
	{
		isAccelerate = true;
		isBrake = false;
		Debug.Log ("AcceleratePressed");
        if (SoundCtrl.Inst)
        {
            SoundCtrl.Inst.MusicAcceleratePlay();
        }else
        {
            Debug.LogError("SoundCtrl.Inst == null");
        }
        
	}

	/// <summary>
	/// Clears only its own flag, so a brake pressed in the meantime stays active.
	/// </summary>
	public void AccelerateReleased()
	{
		isAccelerate = false;
		Debug.Log ("AccelerateReleased");	
	}

	public void BrakePressed()
	{
		isBrake = true;
		isAccelerate = false;
		Debug.Log ("BrakePressed");	
	}

	public void BrakeReleased()
	{
		isBrake = false;
		Debug.Log ("BrakeReleased");	
	}

	/// <summary>
	/// ShowGamePlayHUD also restarts the accelerate music and calls AdHandler.
	/// LevelController.Instance is used without a null check.
	/// </summary>
	public void ContinueButtonPressed()
	{
		LevelController.Instance.UnPauseLevel();
		ShowGamePlayHUD();
		HidePauseWnd();
	}
    	
	/// <summary>
	/// Runs before any Start, so LevelController can reach this object from its own Start.
	/// </summary>
	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// The panels are set first, the camera is found before UpdateWheel needs it, and ResetGUI
	/// takes the gear from CarController. Crash markers start cleared.
	/// </summary>
	void Start () {
         if (SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnGamePlay();
        }

		ShowGamePlayHUD();
		HideGameOverWnd();
		HidePauseWnd();
		HideVictoryLevelWnd();
		FindUICamera ();
		ResetGUI();
        RefreshCurCrushes(0);
	}
	
	/// <summary>
	/// Button flags and arrow keys are ORed together. Holding both arrows sends accelerate and
	/// brake in the same frame.
	/// </summary>
	void Update () {
		
		if (isAccelerate || Input.GetKey (KeyCode.UpArrow))
		{
			Accelerate();
		}
		
		if (isBrake || Input.GetKey (KeyCode.DownArrow))
		{
			Brake();
		}

		UpdateWheel();
	}
	
	/// <summary>
	/// Turns a touch drag or arrow keys into wheel rotation and, with no input, springs the wheel
	/// back toward centre. It always finishes by sending the steering percentage.
	/// </summary>
	void UpdateWheel()
	{
		
		// Copies the touches first so the loop can skip or stop early.
		List<Touch> touches = new List<Touch> ();
		
		for (int i=0; i < Input.touchCount; i++)
		{
			touches.Add (Input.GetTouch (i));
		}
				
		bool wasTouch = false;
		
		foreach (Touch touch in touches)
		{
			 
			// Once a finger owns the wheel, other fingers are ignored. While none owns it, any
			// touch may claim it.
			if (wheel_finger != -1 && wheel_finger != touch.fingerId )
					continue;
			
			// Maps the screen position through uiCamera into the local space of the wheel sprite's
			// parent, so angle and radius are measured from that parent's origin.
			Vector3 touchPosInWheel = wheelSprite.transform.parent.InverseTransformPoint (uiCamera.ScreenToWorldPoint (touch.position));
			
			// Atan2(x, y) gives degrees from the local +y axis in -180..180, for example 90 at
			// (1,0) and -90 at (-1,0).
			float angle = Mathf.Atan2 (touchPosInWheel.x, touchPosInWheel.y) * 180 / Mathf.PI;
			// The plain distance from the centre, compared against the radius limits directly.
			float radius = Mathf.Sqrt (touchPosInWheel.x * touchPosInWheel.x + touchPosInWheel.y * touchPosInWheel.y);
			
			// A touch outside the ring is skipped for this frame. It keeps ownership of the wheel,
			// but sets no wasTouch.
			if (radius < wheelRadiusMin || radius > wheelRadiusMax)
				continue;
			
			// The first frame only records the finger and its angle. Rotation starts on the next
			// frame.
			if (touch.phase == TouchPhase.Began)
			{
				wheel_finger = touch.fingerId;
				lastAngle = angle;
				wasTouch = true;
			}
			else 
			{
				wasTouch = true;
				// The step's sign is opposite to the change in the Atan2 angle.
				float deltaAngle = lastAngle - angle;
			
				// Corrects the jump where Atan2 wraps between +180 and -180. For example, last 170
				// and new -175 give 345, which becomes -15.
				if (deltaAngle >= 300 || deltaAngle <= -300)
						deltaAngle -= Mathf.Sign (deltaAngle) * 360f;
		
				// When the step would carry the total past ±wheelMaxAngle, the step is dropped.
				// lastAngle still moves on, so the excess drag is not applied later.
				if (wheelActualAngle + deltaAngle > wheelMaxAngle)
				{
					deltaAngle = 0;				
					wheelSprite.transform.Rotate (0f, 0f, deltaAngle);	
					wheelActualAngle += deltaAngle;
					lastAngle = angle;
				}
				else if (wheelActualAngle + deltaAngle < -wheelMaxAngle)
				{
					deltaAngle = 0;				
					wheelSprite.transform.Rotate (0f, 0f, deltaAngle);	
					wheelActualAngle += deltaAngle;
					lastAngle = angle;
				}
				else
				{
					wheelSprite.transform.Rotate (0f, 0f, deltaAngle);	
					wheelActualAngle += deltaAngle;
					lastAngle = angle;
				}
				
				// Only the first moving touch that qualifies is applied each frame.
				break;
			}		
		}
		
		
		// GetKeyDown fires once per press, so holding Shift does not keep toggling the gear.
		if (Input.GetKeyDown (KeyCode.LeftShift))
			SwitchGear ();	
		
		// With lastAngle at 0, each held frame steps by clock * (0 - 10), giving -10 degrees for
		// right and +10 for left. The first frame uses whatever lastAngle a touch left behind.
		if (Input.GetKey (KeyCode.RightArrow))
		{
			wasTouch = true;
			float touchAngle = 10f;
			int clock = 1;
			
			// The step is applied only if the total stays strictly inside the bounds. Otherwise
			// this frame does not move the wheel.
			if (wheelActualAngle + 1f * clock * (lastAngle - touchAngle) < wheelMaxAngle && wheelActualAngle + 1f * clock * (lastAngle - touchAngle) > -wheelMaxAngle)
			{
				wheelSprite.transform.Rotate (0f, 0f, 1f * clock * (lastAngle - touchAngle));
				wheelActualAngle += 1f * clock * (lastAngle - touchAngle);
				lastAngle = 0;
			}
			else{
				lastAngle = 0;
			}
		}
		else if (Input.GetKey (KeyCode.LeftArrow))
		{
			wasTouch = true;
			float touchAngle = 10f;
			int clock = - 1;
			
			if (wheelActualAngle + 1f * clock * (lastAngle - touchAngle) < wheelMaxAngle && wheelActualAngle + 1f * clock * (lastAngle - touchAngle) > -wheelMaxAngle)
			{
				wheelSprite.transform.Rotate (0f, 0f, 1f * clock * (lastAngle - touchAngle));
				wheelActualAngle += 1f * clock * (lastAngle - touchAngle);
				lastAngle = 0;
			}
			else{
				lastAngle = 0;
			}
		}
		
		// With no input, ownership is released and the wheel moves back toward 0 by at most 5% of
		// wheelMaxAngle per frame. With a max of 90 and an angle of 30, it steps by 4.5 and
		// reaches exactly 0 on the smaller final step.
		if (!wasTouch)
		{
			lastAngle = 0;
			wheel_finger = -1;

			float sign = Mathf.Sign (wheelActualAngle);
			float angle = (Mathf.Abs (wheelActualAngle) > wheelMaxAngle * 0.05f ? wheelMaxAngle * 0.05f : Mathf.Abs (wheelActualAngle));
			
			wheelSprite.transform.Rotate (0f, 0f, -sign * angle);	
			
			wheelActualAngle -=  sign * angle;
		}
		
        // Negated and scaled to a percentage, then floored. With a max of 90, an angle of 45 gives
        // -50, -45 gives 50, and 1 gives -2.
        SteeringWheels(Mathf.FloorToInt(-wheelActualAngle / wheelMaxAngle * 100));
	}

	/// <summary>
	/// Losing focus pauses the level unless an end-of-level panel is open. Regaining focus does
	/// nothing, so the player resumes with the continue button. All three panels must be assigned.
	/// </summary>
	void OnApplicationFocus(bool focusStatus) {
		if (GameOverWnd.activeSelf == true || VictoryLevelWnd.activeSelf == true || GameWinWnd.activeSelf == true)
			return;
		
		if (!focusStatus)
		{
			PauseButtonPressed ();
		}
	}




	/// <summary>
	/// Reads the mirror and gear from their controllers and clears the held-input flags, so a
	/// button held through a reset does not keep driving.
	/// </summary>
	public void ResetGUI()
	{
		if (CameraController.instance)
		{
		    showMirror = CameraController.instance.CurrentCamera.haveMirror;
		}else{
		    Debug.LogError ("CameraController.instance == null");
		}

		if (CarController.Instance)
		{
		    isForward = CarController.Instance.IsForward ();
		}else{
		    Debug.LogError ("CarCotroller.Instance == null");
		}
		
		mirror.SetActive (showMirror);
		gearForwardSprite.gameObject.SetActive (isForward);		
		gearBackwardSprite.gameObject.SetActive (!isForward);
		
		isAccelerate = false;
		isBrake = false;
	}
	
	/// <summary>
	/// Rewinds every star tween, then plays the first starsCount of them. Counts past the array
	/// length are capped, and 0 or negative plays none.
	/// </summary>
	public void ShowStars(int starsCount)
	{
		if (ActiveStarsTweeners == null)
		{
		    Debug.LogError ("ShowStars ActiveStarsTweeners == null");
		    return;
		}
		
		foreach (TweenScale tween in ActiveStarsTweeners)
		{
			tween.ResetToBeginning ();
		}
		
		for (int i = 0; i < starsCount; i++) 
		{
			if (i >= ActiveStarsTweeners.Length)
				continue;
		
			ActiveStarsTweeners [i].PlayForward();
		}
		
	}
}
