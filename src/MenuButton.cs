/*
 * On click, loads the Menu scene and resets the main banners.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	void OnClick () {
		GameManager.Instance.loadScene ("Menu");
		IAS_Manager.Instance.ResetMainBanners ();
	}
}
