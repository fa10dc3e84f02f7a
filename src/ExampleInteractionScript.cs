/*
 * Button handler that logs clicks and hovers through GameManager; a click also starts loading the
 * car selection scene.
 */
using UnityEngine;

public class ExampleInteractionScript : MonoBehaviour
{
	void OnClick ()
	{	
		GameManager.Instance.Log ("The start button has been clicked!");
		GameManager.Instance.loadScene ("SelectCar_Scene");
	}
	
	void OnHover (bool state)
	{	
		GameManager.Instance.Log ("The start button has been hovered " + (state ? "over" : "out") + "!");
	}
}
