/*
 * Central audio controller that keeps eight AudioSource slots and turns game events into music
 * changes. Most event methods first stop every slot and then start only the clips for the new
 * state. Pausing works through the global AudioListener.pause flag instead of stopping sources, so
 * paused clips resume from where they were. Each play or stop checks its slot first and logs an
 * error when it is unassigned, so a missing clip never throws.
 */
using UnityEngine;

public enum CarClass { Easy = 1, Middle = 2, Hard = 3 };

public class SoundCtrl : MonoBehaviour
{

	public  AudioSource MusicVictory;  
	public  AudioSource MusicMenu ;    
	public  AudioSource MusicGameOver ;
	public  AudioSource MusicGamePlay;
	public  AudioSource MusicButtonClick;  
	public  AudioSource MusicAccelerate;
	public  AudioSource MusicCarengine;
	public  AudioSource MusicPoliceRadio ;
	
	
	/// <summary>
	/// Assigned in Awake; if several instances exist, the last one to wake wins.
	/// </summary>
	public static SoundCtrl Inst;
	public bool IsSoundsEnabled = true;
	
	public void MusicCarenginePlay()
	{
		if (MusicCarengine)
		{
			MusicCarengine.Play();    
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	public void MusicButtonClickPlay() 
	{
		if (MusicButtonClick)
		{
			MusicButtonClick.Play();   
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	public void MusicAcceleratePlay() 
	{
		if (MusicAccelerate)
		{
			MusicAccelerate.Play();   
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	
	
	// game events:
	public void OnGamePlay()
	{
		// Stopping first ends the previous state's clip, and re-enabling clears any pause left by
		// OnPauseGame, which would otherwise keep the new clips silent.
		StopAllMusic();
		EnableAllSoundsInGame();
		MusicPoliceRadioPlay();
		MusicGamePlayPlay();
		MusicCarenginePlay();      
	}
	
	public void OnPauseGame() 
	{
		DisableAllSoundsInGame();
	}
	
	public void OnUnpauseGame() 
	{
		EnableAllSoundsInGame();
	}
	
	public void OnMenuPlay() 
	{
		StopAllMusic();
		EnableAllSoundsInGame();
		MusicMenuPlay();
	}
	
	public void OnVictoryPlay() 
	{
		// Victory and game over leave AudioListener.pause as it is.
		StopAllMusic();
		MusicVictoryPlay();
	}
	
	public void OnGameOverPlay() 
	{
		StopAllMusic();
		MusicGameOverPlay();
	}
	/// <summary>
	/// Unlike the other events, nothing is stopped here, so the game-over clip plays over the
	/// current music; calling it again restarts that clip.
	/// </summary>
	public void OnCollisionPlay() 
	{
		MusicGameOverPlay();
	}
	
	private void MusicPoliceRadioPlay() 
	{
		if (MusicPoliceRadio)
		{
			MusicPoliceRadio.Play();      
			GameManager.Instance.Log("play MusicPoliceRadio");
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	private void MusicMenuPlay() 
	{
		if (MusicMenu)
		{
			MusicMenu.Play();      
			GameManager.Instance.Log("play MusicMenu");
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	private void MusicVictoryPlay() 
	{
		if (MusicVictory)
		{
			MusicVictory.Play();      
			GameManager.Instance.Log("play MusicVictory");
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	private void MusicGameOverPlay() 
	{
		if (MusicGameOver)
		{
			MusicGameOver.Play();        
			GameManager.Instance.Log("play MusicGameOver");
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	private void MusicGamePlayPlay() 
	{
		if (MusicGamePlay)
		{
			MusicGamePlay.Play();           
			GameManager.Instance.Log("play MusicGamePlay");
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	/// <summary>
	/// Effects such as the button click and engine are stopped too, and each unassigned slot logs
	/// its own error.
	/// </summary>
	private void StopAllMusic()
	{
		GameManager.Instance.Log("SoundCtrl StopAllMusic");
		
		if (MusicVictory)
		{
			MusicVictory.Stop();      
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicMenu)
		{
			MusicMenu.Stop();      
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicGameOver)
		{
			MusicGameOver.Stop();              
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicGamePlay)
		{
			MusicGamePlay.Stop();            
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicButtonClick)
		{
			MusicButtonClick.Stop();          
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicAccelerate)
		{
			MusicAccelerate.Stop();          
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicCarengine)
		{
			MusicCarengine.Stop();          
		}
		else
		{
			Debug.LogError("sound null");
		}
		if (MusicPoliceRadio)
		{
			MusicPoliceRadio.Stop();          
		}
		else
		{
			Debug.LogError("sound null");
		}
		
	}
	
	private void DisableAllSoundsInGame()
	{
		GameManager.Instance.Log("SoundCtrl DisableAllSoundsInGame");
		// This flag pauses every AudioSource in the scene, not only the ones held here.
		AudioListener.pause = true;
	}
	
	private void EnableAllSoundsInGame()
	{
		GameManager.Instance.Log("SoundCtrl EnableAllSounds");
		AudioListener.pause = false;
	}
	
	// singleton:
	void Awake()
	{
		
		Inst = this;
	}
}
