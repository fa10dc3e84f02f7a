/*
 * Holds the level table and the progress that lasts between scenes. LevelData records come from
 * the inspector, are indexed by levelNumber, and get saved stars and per-car lock flags merged in
 * from GameManager's string store as XML. Start publishes the static instance, keeps the object
 * across scene loads and loads the data, so other classes cannot use instance before then.
 * LoadLevel picks currentLevel and resets the attempt counter, ReloadLevel increments it, and
 * CalculateStars turns that count into 0 to 3 stars using the current car class's thresholds.
 * SetupLevelStars and UnlockNextLevel write changes back through SaveData.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

/// <summary>
/// One level's settings and progress. The lock flags and the CAR_n threshold fields map to the
/// Easy, Middle and Hard car classes. A level earns the stars of the first threshold, checked from
/// 3 down, that the attempt count is strictly below. LevelPosPrefab is left out of the XML.
/// </summary>
[Serializable]
public class LevelData
{
    public int levelNumber;
    
    public string sceneName;
    
   [XmlIgnore]
    public Transform LevelPosPrefab;
	public bool isCarOnCar = false;
	
	public bool isLoked_1;
	public bool isLoked_2;
	public bool isLoked_3;
	
	/// <summary>
	/// Countdown length in seconds, read by LevelController.Start.
	/// </summary>
	public int levelTime;
	/// <summary>
	/// Best star count reached. It only rises, through SetupLevelStars.
	/// </summary>
	[HideInInspector] public int starsCount = 0;

	
	// CAR_1
    public int CAR_1_StarAttempts_3;
    public int CAR_1_StarAttempts_2;
    public int CAR_1_StarAttempts_1;
	
	// CAR_2
    public int CAR_2_StarAttempts_3;
    public int CAR_2_StarAttempts_2;
    public int CAR_2_StarAttempts_1;
	
	// CAR_3
    public int CAR_3_StarAttempts_3;
    public int CAR_3_StarAttempts_2;
    public int CAR_3_StarAttempts_1;
}

public class LevelManager : MonoBehaviour
{
	/// <summary>
	/// Chooses which lock flag UnlockNextLevel clears and which thresholds CalculateStars uses.
	/// </summary>
	public CarClass CurrentCar;
    public static LevelManager instance;
    [HideInInspector] public LevelData currentLevel;
    
    public LevelData[] levelData;
    private Dictionary<int, LevelData> levels;
    private int attemptsCount; // how many times user tryed to pass level   (uses like play times)
    private GameObject currentLevelPosPrefab = null;
	private string playerDataPath = "/PlayerLevelData";

    /// <summary>
    /// Set in Start rather than Awake, so instance stays null until this first frame runs.
    /// </summary>
    public void Start()
    {
        instance = this;
        DontDestroyOnLoad(this);
        LoadData();
    }
    
    public int GetLevelsCount()
    {
        return levelData.Length;
    }
    
    
    /// <summary>
    /// An unknown number logs a warning and keeps the previous level. The level's sceneName is only
    /// logged; the scene loaded is always SceneWorld.
    /// </summary>
    public void LoadLevel(int levelNumber)
    {
        Debug.LogWarning("may be need remove old pos frefab!!!");
		
	GoogleAnalytics.Instance.LogScreen("LevelManager: LoadLevel= " + levelNumber.ToString());
		
        if (!levels.ContainsKey(levelNumber))
        {
            Debug.LogWarning("there is no level with number: " + levelNumber);
            return;
        }
        
        // A fresh level starts with zero attempts, which gives the best star band and resets the
        // interstitial cycle.
        attemptsCount = 0;
        
        currentLevel = levels[levelNumber];
        
		GameManager.Instance.Log("level manager prapere load: " + currentLevel.sceneName);
        GameManager.Instance.loadScene( "SceneWorld");
        
        Debug.Log("instantiate LevelPosPrefab");
    }
    
    public void SpawnCarAndPoints()
    {
        if (!currentLevel.LevelPosPrefab)
        {
            Debug.LogError ("LevelManager: SpawnCarAndPoints ERROR: currentLevel.LevelPosPrefab not seted in editor");
        }
        currentLevelPosPrefab = Instantiate(currentLevel.LevelPosPrefab, new Vector3(0, 0, 0), Quaternion.identity)  as GameObject ;
    }

    public int GetAttemptsCount()
    {
        return attemptsCount;
    }


    /// <summary>
    /// Keeps currentLevel and adds one attempt, which lowers the possible stars and moves the
    /// interstitial counter in GameplayGUI.
    /// </summary>
    public void ReloadLevel()
    {
	        	
		GoogleAnalytics.Instance.LogScreen("LevelManager: ReloadLevel");
        attemptsCount++;
        
        GameManager.Instance.Log("Reloading level with scene name=" + currentLevel.sceneName );
        GameManager.Instance.loadScene("SceneWorld");
        Debug.LogError ("REWRITE  GameManager.Instance.loadScene(currentLevel.sceneName)");
    }
    
    /// <summary>
    /// Level 0 never has a next level. Otherwise it compares number + 1 with the array length, so
    /// with 5 entries level 3 gives true and level 4 gives false.
    /// </summary>
    public bool HaveNextLevel()
    {
        int number = currentLevel.levelNumber;
        int length = levelData.Length;
        bool result = false;
        
        GameManager.Instance.Log("Check HaveNextLevel...  currentLevel.levelNumber=" + currentLevel.levelNumber + " levelData.Length=" + length);
        
        if(currentLevel.levelNumber == 0)
        {
            result = false;
        }else
        if(number + 1 < length)
        {
            result = true;
        }
        
        GameManager.Instance.Log("Have next level =" + result);
        return result;
    }

    /// <summary>
    /// Returns null for numbers not in the table.
    /// </summary>
    public LevelData GetLevelData(int number)
    {
        if (!levels.ContainsKey(number))
        {
            Debug.LogWarning("there is no level with number: " + number);
            return null;
        }

        return levels[number];
    }

    /// <summary>
    /// Returns a new list, so callers can change the list without touching the dictionary. The
    /// LevelData objects are shared.
    /// </summary>
    public List<LevelData> GetAllLevels()
    {
        return new List<LevelData>(levels.Values);
    }

    /// <summary>
    /// Level 0 unlocks nothing. Otherwise only the next level's flag for the current car class is
    /// cleared, and data is saved only when that next level exists.
    /// </summary>
    public void UnlockNextLevel()
    {
        if (currentLevel.levelNumber == 0)
            return;
		
        if (levels.ContainsKey(currentLevel.levelNumber + 1))
        {
			switch (CurrentCar)
			{
				case CarClass.Easy :
					levels[currentLevel.levelNumber + 1].isLoked_1 = false;
					break;
				case CarClass.Middle :
					levels[currentLevel.levelNumber + 1].isLoked_2 = false;
					break;
				case CarClass.Hard :
					levels[currentLevel.levelNumber + 1].isLoked_3 = false;
					break;
			}
            SaveData();
        }
    }

    /// <summary>
    /// currentLevel is the same object stored in the dictionary, so the saved list holds the new
    /// best. Nothing is written unless the count improves.
    /// </summary>
    public void SetupLevelStars(int starsCount)
    {
        if (currentLevel.starsCount < starsCount)
        {
            currentLevel.starsCount = starsCount;
            SaveData();
        }
    }

    /// <summary>
    /// For Easy with thresholds 3, 5 and 8: 0 to 2 attempts give 3 stars, 3 to 4 give 2, 5 to 7
    /// give 1, and 8 or more give 0.
    /// </summary>
    public int CalculateStars()
    {
		switch (CurrentCar)
		{
			case CarClass.Easy :
				if (attemptsCount < currentLevel.CAR_1_StarAttempts_3)
		     	   return 3;
		
				if (attemptsCount < currentLevel.CAR_1_StarAttempts_2)
				    return  2;
		
				if (attemptsCount < currentLevel.CAR_1_StarAttempts_1)
				    return  1;
				break;
			case CarClass.Middle :
				if (attemptsCount < currentLevel.CAR_2_StarAttempts_3)
				    return  3;
		
				if (attemptsCount < currentLevel.CAR_2_StarAttempts_2)
				    return  2;
		
				if (attemptsCount < currentLevel.CAR_2_StarAttempts_1)
				    return  1;
				break;
			case CarClass.Hard :
				if (attemptsCount < currentLevel.CAR_3_StarAttempts_3)
				    return 3;
		
				if (attemptsCount < currentLevel.CAR_3_StarAttempts_2)
				    return  2;
		
				if (attemptsCount < currentLevel.CAR_3_StarAttempts_1)
				    return  1;
				break;
		}
	

        return 0;
    }


    /// <summary>
    /// Inspector levelData is the base; saved data overrides the stars and the lock flags of
    /// every car class. Saved levels no longer in levelData are skipped. Duplicate
    /// levelNumbers in levelData make Dictionary.Add throw.
    /// </summary>
    private void LoadData()
    {
		if (GameManager.Instance)
		{
		    GameManager.Instance.Log ("LoadData" );
		} else {
		    Debug.LogError ("GameManager.Instance == null");
		}
		
        levels = new Dictionary<int, LevelData>();
        List<LevelData> savedLevelsData = new List<LevelData>();
		
		// With no stored value, the saved list stays empty and only the inspector values are used.
		string data = string.Empty;
		if (GameManager.Instance)
		{
			data = GameManager.Instance.getStringData ("playerData");
			if (data != string.Empty)
			{
				savedLevelsData = XMLSaveRead.DeserealizeObject<List<LevelData>> (data) as List<LevelData>;
			}
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		

        foreach (LevelData level in levelData)
        {
            levels.Add(level.levelNumber, level);
        }

        foreach (LevelData level in savedLevelsData)
        {
            if (!levels.ContainsKey(level.levelNumber))
                continue;

            // Only progress fields are taken from the save. Time limits and thresholds always come
            // from the inspector, so edits there reach existing saves.
            levels[level.levelNumber].starsCount = level.starsCount;
            levels[level.levelNumber].isLoked_1 = level.isLoked_1;
            levels[level.levelNumber].isLoked_2 = level.isLoked_2;
            levels[level.levelNumber].isLoked_3 = level.isLoked_3;
        }
    }

    /// <summary>
    /// Writes every level's fields, including inspector settings, under the playerData key, then
    /// asks GameManager to persist the store. The value is set before persisting.
    /// </summary>
    private void SaveData()
    {
        //serialize level data class
        GameManager.Instance.Log("Level Manager save data...");
        string ser = XMLSaveRead.SerializeObject<List<LevelData>>(GetAllLevels());
        GameManager.Instance.Log("serialized lvels: " + ser);
              
        GameManager.Instance.setStringData("playerData", ser);
        GameManager.Instance.saveData();
    }
}
