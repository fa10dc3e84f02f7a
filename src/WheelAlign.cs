using UnityEngine;

/// <summary>
/// Keeps a wheel mesh in step with its WheelCollider: spin about X from rpm, steer about Y from
/// steerAngle.
/// </summary>
public class WheelAlign : MonoBehaviour
{
        public WheelCollider CorrespondingCollider;
	public float RotationValue = 0;

	// Update is called once per frame
	void Update () {		    
	    
		// rpm is revolutions per minute; times 6 gives degrees per second (360/60), so scaling by
		// deltaTime yields this frame's spin in degrees.
		RotationValue += (CorrespondingCollider.rpm * 6.0f * Time.deltaTime);
		transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler ( RotationValue,  CorrespondingCollider.steerAngle, 0);
		
	}

	// Use this for initialization
	void Start () 
	{
		
	}
}
