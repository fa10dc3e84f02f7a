/*
 * Orbits this object around the target's position about the world up axis each frame, skipping one
 * frame whenever the target changes before orbiting resumes.
 */
using UnityEngine;
public class CameraRotateAround : MonoBehaviour {

	public GameObject targetObj;

	GameObject currentObj;

	public float degres;

	public float speed=1f;

	// Use this for initialization
	void Start () {
	
	}
	void ChangeTarget(){
		Debug.Log("change target");
		currentObj=targetObj;
	}
	// Update is called once per frame
	void Update () {
		if(!targetObj)return;
		if (targetObj!=currentObj) {
			ChangeTarget ();
			return;
		}
				// Turns 20 degrees per second scaled by speed, so speed 2 gives 40 degrees per
				// second regardless of frame rate.
				transform.RotateAround (targetObj.transform.position,new Vector3(0,1,0),20*Time.deltaTime*speed);
		

	

	}
	void LateUpdate(){
		
	}
}
