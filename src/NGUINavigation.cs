/*
 * Rotates this object each frame about its z axis so it points from TargetFrom toward TargetTo,
 * relative to TargetFrom's facing. It does nothing until both targets are set.
 */
using UnityEngine;

public class NGUINavigation : MonoBehaviour
{
	public static NGUINavigation Instance;

	public GameObject TargetFrom;
	public GameObject TargetTo;
		
	float currentAngle = 0.0f;
	
	public void SetTargetFrom (GameObject targetFrom)
	{
		TargetFrom = targetFrom;
	}
	
	public void SetTargetTo (GameObject targetTo)
	{
		TargetTo = targetTo;
	}
	
	public void SetTargets (GameObject targetFrom, GameObject targetTo)
	{
		TargetFrom = targetFrom;
		TargetTo = targetTo;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (TargetFrom && TargetTo) {
			UpdateToTarget ();
		}
	}
	
	void UpdateToTarget ()
	{
		Vector3 directionOut = TargetTo.transform.position - TargetFrom.transform.position;
		
		Vector3 thisUp = TargetFrom.transform.forward;
		
		// Example: a target directly to the right of TargetFrom's forward gives Angle 90 and a
		// downward cross product, so the result is -90; directly left gives +90.
		float angle = SignedAngleBetween (directionOut, thisUp, Vector3.up);
		
		this.transform.rotation = Quaternion.AngleAxis (angle, Vector3.forward);
	}
	
	float SignedAngleBetween (Vector3 a, Vector3 b, Vector3 n)
	{
		// angle in [0,180]
		float angle = Vector3.Angle (a, b);
		// Mathf.Sign returns 1 for zero, so collinear vectors, including a target straight behind,
		// give a positive 0 or 180.
		float sign = Mathf.Sign (Vector3.Dot (n, Vector3.Cross (a, b)));
		 
		// angle in [-179,180]
		return angle * sign;
	}
	
	private void Awake ()
	{
		Instance = this;
	}
}
