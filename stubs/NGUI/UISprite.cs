// Stand-in for NGUI's UISprite: the sprite's name and its fill.
using UnityEngine;

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public float fillAmount = 1f;
}
