// Stand-in for NGUI's UILabel: its text and look, and SetAnchor, which places it by another object.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public enum Effect { None, Shadow, Outline }

	public string text;
	public Font trueTypeFont;
	public int depth;
	public int fontSize = 16;
	public Effect effectStyle;
	public Color effectColor;
	public Vector2 effectDistance;

	// The label spans the screen round the target, moved in by left and bottom and out by right and
	// top, in pixels; it sits at that span's centre.
	public void SetAnchor (GameObject target, int left, int bottom, int right, int top)
	{
		transform.position = target.transform.position + new Vector3 ((left + right) / 2f, (bottom + top) / 2f, 0);
	}
}
