/*
 * Fills one level-select tile from LevelManager's data for a level: star sprites, the number
 * label, and a lock that depends on the current car class. Unlocked tiles put the level number
 * into their ButtonMessage, while locked ones clear its target so clicks do nothing.
 */
using UnityEngine;

public class LevelScrollItem : MonoBehaviour
{
	public ButtonMessage message;		// Pass the level index to notify the menu when clicked
	public UILabel lvlNumber;			// Number of the level		
	public UISprite[] stars;
	
	public UISprite LockSprite;
	public string activeSpriteName;
	public string passiveSpriteName;
	
	
	// Updates the level data
	public void Setup (int numLevel)
	{
		// get level structure
		LevelData _level = LevelManager.instance.GetLevelData (numLevel);
		
		for (int i = 0; i < stars.Length; i++) {
			// Stars below starsCount are active: with 2 earned and 3 sprites, indices 0 and 1 get
			// activeSpriteName and index 2 gets passiveSpriteName.
			if (i < _level.starsCount) {
				stars [i].spriteName = activeSpriteName;
			} else {
				stars [i].spriteName = passiveSpriteName;
			}
		}
		
		lvlNumber.text = _level.levelNumber.ToString ();
		
		bool isLocked = false;
		
		if (LevelManager.instance) {
			CarClass _curCarClass = LevelManager.instance.CurrentCar;
			
			switch (_curCarClass) {
			case CarClass.Easy:
				isLocked = _level.isLoked_1;
				break;
			
			case CarClass.Middle:
				isLocked = _level.isLoked_2;
				break;
			
			case CarClass.Hard:
				isLocked = _level.isLoked_3;
				break;
			}
		} else {
			Debug.LogError ("LevelManager.instance");
		}
		
		if (!isLocked) {
			LockSprite.gameObject.SetActive (false);
			message.message = _level.levelNumber.ToString ();
		} else {
			LockSprite.gameObject.SetActive (true);
			message.target = null;
		}
	}
}
