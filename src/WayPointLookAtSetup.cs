using UnityEngine;

public class WayPointLookAtSetup : MonoBehaviour
{
	public LookAtTarget lookAtComponent;
	
	// Use this for initialization
	void Start ()
	{
		if (lookAtComponent) {
			if (Camera.main) {
				// Turns the marker toward the main camera; without a camera tagged MainCamera it
				// stays untargeted.
				lookAtComponent.target = Camera.main.transform;
			}
		} else {
			Debug.LogError ("WayPointLookAtSetup: lookAtComponent == null");
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
