/*
 * Switches the scene-wide physics gravity on click between the gravity captured at Awake and its
 * exact opposite.
 */
using UnityEngine;

public class GravityModifier : MonoBehaviour {
	public enum gravityDirections {normal,reversed}
	public gravityDirections selectedDirection;
	Vector3 standardGravity;
	
	void Awake () {
		standardGravity = Physics.gravity;
	}
	
	void OnClick () {
		switch (selectedDirection) {
			
		case gravityDirections.normal:
			Physics.gravity = standardGravity;
		break;
		
		case gravityDirections.reversed:
			Physics.gravity = -standardGravity;
		break;
		
		// Any other enum value restores normal gravity.
		default:
			Physics.gravity = standardGravity;
		break;
		
		}
	}
}
