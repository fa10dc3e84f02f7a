/*
 * Runs one level's rules: it counts crashes, counts down the level time, pauses through
 * Time.timeScale and tells GameplayGUI which end panel to show. The shared levelFinished flag
 * ensures the level ends only once, whichever of crash, collision, timeout or stop-in-zone comes
 * first. Awake publishes Instance, and Start reads the time limit from LevelManager.currentLevel
 * and starts the countdown coroutine. The coroutine-based end paths and CarStoppedInZone call
 * StopAllCoroutines, which also stops the countdown.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Gathers player score and death data during the level. Responsible for
/// handling level end conditions and game over states.
/// </summary>
public class LevelController : MonoBehaviour {

	public static LevelController Instance = null;
	private float secondsLeft = 0f;
	
	private bool levelFinished = false;
	private int carCrashCounter = 0;
	/// <summary>
	/// Tick length in seconds. It is both the amount subtracted from secondsLeft and the wait
	/// between ticks.
	/// </summary>
	private float deltatime = 0.5f;
	
	
	void Awake()
	{
		Instance = this;
	}
	
	/// <summary>
	/// From the third crash on, each crash schedules a game over after 0.5 s. Extra schedules do
	/// nothing, because the first one to finish sets levelFinished.
	/// </summary>
	public void AddCrush()
	{
		carCrashCounter++;
	    if (GameplayGUI.Instance)
	    {
	        GameplayGUI.Instance.RefreshCurCrushes(carCrashCounter);
	    }
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnCollisionPlay();
        }
        
		if (carCrashCounter >= 3)
		{	     
				StartCoroutine(PlayerGameOverTimed (0.5f));	    
		}
	}
    
    public void ResetCrushes()
    {
        carCrashCounter = 0;
	    if (GameplayGUI.Instance)
	    {
	        GameplayGUI.Instance.RefreshCurCrushes(carCrashCounter);
	    }else{
	        Debug.LogError ("LevelController : ResetCrushes()  GameplayGUI.Instance == null");
	    }
    }
	// Use this for initialization
	void Start () 
	{
        if (LevelManager.instance)
        {
            // If LevelManager is missing, secondsLeft stays 0, so the countdown loop is skipped
            // and the game-over panel appears at once.
            secondsLeft = LevelManager.instance.currentLevel.levelTime;
        }else{
            Debug.LogError ("LevelManager.instance == null");
        }
        
		StartCoroutine(levelTimer());
        
        
    }
	
	public void PauseLevel()
	{
		if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnPauseGame();
        }
        // WaitForSeconds runs on scaled time, so a time scale of 0 also holds the countdown and
        // any pending delayed game over.
        Time.timeScale = 0;
	}
	
	public void UnPauseLevel()
	{
		Time.timeScale = 1f;
        if(SoundCtrl.Inst)
        {
            SoundCtrl.Inst.OnUnpauseGame();
        }
	}
	
	/// <summary>
	/// Called by player when the die.
	/// </summary>
	private void PlayerGameOver()
	{
		
		if (levelFinished)
			return;
		
		levelFinished = true;
					
		// Stop all coroutines
		StopAllCoroutines();
		
	
	    if (GameplayGUI.Instance)
	    {
	        GameplayGUI.Instance.ShowGameOverWnd ();
	    } else {
	        Debug.LogError ("GameplayGUI.Instance == null");
	    }
	}
	
	/// <summary>
	/// The levelFinished check comes after the wait, so a win or other ending reached during the
	/// delay takes priority.
	/// </summary>
	IEnumerator PlayerGameOverTimed(float waitSec)
	{
		yield return new WaitForSeconds(waitSec);
		
		if (levelFinished)
			yield break;
		
		levelFinished = true;
					
		// Stop all coroutines
		StopAllCoroutines();
		
	
	    if (GameplayGUI.Instance)
	    {
	        GameplayGUI.Instance.ShowGameOverWnd ();
	    } else {
	        Debug.LogError ("GameplayGUI.Instance == null");
	    }
	}
	
	public void CarCollidedWithWorldObject()
	{
		GameManager.Instance.Log("CarCollidedWithWorldObject...");	
		PlayerGameOver();
	}
	
	/// <summary>
	/// Stars are computed before saving. The win panel chosen by HaveNextLevel computes them again
	/// from the same attempt count.
	/// </summary>
	public void CarStoppedInZone()
	{
        if (levelFinished)
			return;
        
        if (GameManager.Instance)
		{
		    GameManager.Instance.Log("LevelController: car stoped! ");
		}
		
		
		levelFinished = true;
				
		// Stop all coroutines
		StopAllCoroutines();
		
		int stars =  LevelManager.instance.CalculateStars();
        if (LevelManager.instance.HaveNextLevel())
		{
		    GameplayGUI.Instance.ShowVictoryLevelWnd ();
		} else {
		    GameplayGUI.Instance.ShowGameWinWnd ();
		}
		
		LevelManager.instance.SetupLevelStars(stars);
		LevelManager.instance.UnlockNextLevel ();
		
	}
	

	/// <summary>
	/// Subtracts 0.5 every 0.5 s, so a 60 s level takes 120 ticks. The shown value rounds halves to
	/// even, so 59.5 shows 60 and 58.5 shows 58.
	/// </summary>
	IEnumerator levelTimer()
	{
		while (secondsLeft > 0)
		{
			secondsLeft -= deltatime;
			if (GameplayGUI.Instance)
			{
			    GameplayGUI.Instance.UpdateTimer (Mathf.RoundToInt (secondsLeft));
			} else {
			    Debug.LogError ("GameplayGUI.Instance == null");
			}

			yield return new WaitForSeconds(deltatime);
		}
		if (!levelFinished)
		{
			levelFinished = true;
			if (GameplayGUI.Instance)
			{
			    GameplayGUI.Instance.ShowGameOverWnd ();
			} else {
			    Debug.LogError ("GameplayGUI.Instance == null");
			}
		
		}
	}
}
