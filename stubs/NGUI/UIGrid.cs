// Stand-in for NGUI's UIGrid: lays its active children out in name order, row by row.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	// Items in a row; 0 puts them all in one row.
	public int maxPerLine;

	public void Reposition ()
	{
		List<Transform> items = new List<Transform> ();
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf)
				items.Add (child);
		}
		items.Sort ((a, b) => string.CompareOrdinal (a.name, b.name));
		for (int i = 0; i < items.Count; i++) {
			int column = maxPerLine > 0 ? i % maxPerLine : i;
			int row = maxPerLine > 0 ? i / maxPerLine : 0;
			items [i].localPosition = new Vector3 (column * cellWidth, -row * cellHeight, 0);
		}
	}
}
