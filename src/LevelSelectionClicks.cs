/*
 * Button handlers for the car and level selection screens. The arrows step CarSelectCtrl through
 * cars, confirming a car swaps the car window for the level window, rebuilds the level grid and
 * requests an interstitial, and Back swaps the windows again. LevelSelected receives the level
 * number string from a tile's ButtonMessage, parses it and asks LevelManager to load that level.
 * Start opens with only the car window visible.
 */
using UnityEngine;

public class LevelSelectionClicks : MonoBehaviour
{
	public GameObject SelectCar_WND;
	public GameObject SelectLevel_WND;
	
	private void SelectCarWndShow (bool isShow)
	{
		if (SelectCar_WND) {
			SelectCar_WND.SetActive (isShow);			
		} else {
			Debug.LogError ("SelectCar_WND null");		
		}
	}
	
	private void SelectLevelWndShow (bool isShow)
	{
		if (SelectLevel_WND) {
			SelectLevel_WND.SetActive (isShow);			
		} else {
			Debug.LogError ("SelectCar_WND null");		
		}
	}
	
	public void PressedLeftCar ()
	{
		if (CarSelectCtrl.Instance) {
			CarSelectCtrl.Instance.CarPrev ();
		}
		
		if (SoundCtrl.Inst) {
			SoundCtrl.Inst.MusicButtonClickPlay ();
		}
	}
	
	public void PressedRightCar ()
	{
		if (CarSelectCtrl.Instance) {
			CarSelectCtrl.Instance.CarNext ();
		}
		
		if (SoundCtrl.Inst) {
			SoundCtrl.Inst.MusicButtonClickPlay ();
		}
	}
	
	public void PressedSelectedCar ()
	{
		if (CarSelectCtrl.Instance) {
			CarSelectCtrl.Instance.CarSelected ();
		}
		
		if (SoundCtrl.Inst) {
			SoundCtrl.Inst.MusicButtonClickPlay ();
		}
		
		SelectLevelWndShow (true);
		SelectCarWndShow (false);
		
		// The grid is rebuilt on every confirm, so each tile's lock reflects the car class current
		// at that moment.
		DrawLevelsScroll ();
		
		AdHandler.showInterstitial (false);
	}
	
	public void PressedBackLevelSelect ()
	{
		if (SoundCtrl.Inst) {
			SoundCtrl.Inst.MusicButtonClickPlay ();
		}
		
		SelectCarWndShow (true);
		SelectLevelWndShow (false);
	}
	
	private void DrawLevelsScroll ()
	{
		if (LevelSelectDrawScrollGrid.Instance) {
			LevelSelectDrawScrollGrid.Instance.DrawGrid ();
		} else {
			Debug.LogError ("LevelSelectDrawScrollGrid.Instance == null");
		}
	}
	
	public void LevelSelected (string levelNumber)
	{
		int temp;
		// A non-numeric string leaves temp at 0, and that 0 is still passed to LoadLevel.
		int.TryParse (levelNumber, out temp);
		
		if (GameManager.Instance) {
			GameManager.Instance.Log ("Level Select: selected level:" + temp);
		} else {
			Debug.LogError ("GameManager.Instance == null");
		}
		
		if (GoogleAnalytics.Instance) {
			GoogleAnalytics.Instance.LogEvent ("Level Select", "selected level:" + temp);
		}
		
		LevelManager.instance.LoadLevel (temp);
	}
	
	// Use this for initialization
	void Start ()
	{
		SelectCarWndShow (true);
		SelectLevelWndShow (false);
	}
}
