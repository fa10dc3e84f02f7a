using UnityEngine;

public class LevelSelectDrawScrollGrid : MonoBehaviour
{
	public static LevelSelectDrawScrollGrid Instance;
	
	public LevelScrollItem scrollItem;		// Whole LevelScrollItem
	public UIGrid uiGrid;					// Our UI grid
	
	public void DrawGrid ()
	{
		// Null checks
		if (!scrollItem) {
			Debug.LogError ("LevelSelectDrawScrollGrid: scrollItem null. Setup item in editor for instance his!!!");
			return;
		}
		
		int countItems = LevelManager.instance.GetLevelsCount ();
		Debug.LogWarning ("CHECK FOR BUG  int countItems = LevelManager.instance.GetLevelsCount();");
		
		if (!uiGrid) {
			Debug.LogError ("LevelSelectDrawScrollGrid: uiGrid null");
			return;
		}
		
		// Disable original
		scrollItem.gameObject.SetActive (false);
		
		// Disable all grid childs
		foreach (Transform child in uiGrid.gameObject.transform) {
			child.gameObject.SetActive (false);
		}
		
		// Not ahtung look at this moment. Seems NGUI has bug when this update hot called by first time
		uiGrid.Reposition ();
		
		Debug.LogWarning ("CHECK for error if (drawList[i].levelNumber <= 0) continue;");

		// Instance all grid items
		for (int i = 0; i < countItems; i++) {
			// Don't draw the first (index 0) level since our game starts on index 1
			if (i <= 0)
				continue;
			
			GameObject g = Instantiate (scrollItem.gameObject) as GameObject;
			g.layer = 8;
			
			g.transform.parent = uiGrid.transform;
			g.transform.localEulerAngles = Vector3.zero;
			g.transform.localScale = Vector3.one;
			
			// Give a name or tag to identify this obj
			g.name = (i / 10).ToString () + i.ToString ();
			
			g.SetActive (true);
			
			// Get the LevelScrollItem script from this obj so we can setup the icon
			LevelScrollItem item = g.GetComponent<LevelScrollItem> ();
			item.Setup (i);
		}
		
		// This second Reposition lays out the new clones.
		uiGrid.Reposition ();
	}
	
	private void Awake ()
	{
		Instance = this;
	}
}
