/*
 * Drives a car rigidbody from steering, accelerate and brake requests, applying the resulting
 * forces once per frame in LateUpdate. Accelerate and Brake only record a state, and LateUpdate
 * resets it to normal after acting, so a caller must repeat the request every frame to keep it in
 * effect. Steering turns both front wheels and the force pivot together. In debug mode, arrow keys
 * and space feed the same methods.
 */
using UnityEngine;

public class CarController : MonoBehaviour {
	
	public static CarController Instance;
	
	public Rigidbody carRigidbody;
	public Transform forcePivot;
	public Transform CenterOfMass;
	public Transform FrontLeftWheel;
	public Transform FrontRightWheel;
	public float BrakeForce;
	public float accelerateForce;
	public float wheelRotationMaxAngle;
	public float wheelRotationValue;
	public GameObject StopLights;
	
	
	public bool isForward = true;
	
	enum CarState
	{
		normal,
		accelerate,
		brake,
	};
	
	CarState currentCarState;
	
	public bool isDEBUG_MODE;
	
	public int WheelsCurentValue;
	
	int forceSign;
	
	public bool IsForward()
	{
		// forceSign is only refreshed in LateUpdate, so a gear switched since then is not yet
		// reflected here.
		if(forceSign == 1)
		{	
			return true;
		}
		return false;
	}
	
	void Awake()
	{
		Instance = this;
	}
	

	
	public float GetCarSpeed()
	{
		return carRigidbody.velocity.magnitude;
	}
	
	//------------------ CarController public methods
	
	
	
	public void SteeringWheels(int value)
	{
		WheelsCurentValue = value;
		
		// The value is a percentage of wheelRotationMaxAngle; for example, 50 with a 30-degree
		// maximum gives a 15-degree yaw. The float cast keeps 50/100 from truncating to 0.
		Quaternion rotation = Quaternion.Euler(new Vector3(0, (((float)WheelsCurentValue)/100)*wheelRotationMaxAngle, 0));
		// The pivot turns with the wheels so acceleration pushes along the steered direction.
		forcePivot.localRotation = rotation;
		
		FrontRightWheel.localRotation = rotation;
		FrontLeftWheel.localRotation = rotation;
	}
	
	public void Brake()
	{
		currentCarState = CarState.brake;
	}

	public void Accelerate()
	{
		currentCarState = CarState.accelerate;
	}
	
	
	public void SwitchGear(bool isForwardGear)
	{
		isForward = isForwardGear;
	}
	
	
	// Use this for initialization
	void Start () {
		
		if(CenterOfMass) 
		{
			carRigidbody.centerOfMass = CenterOfMass.localPosition;
		}else
		{
			Debug.LogError("center of mass not seted in editor");
		}
		
		
		isForward = true;
		if (isDEBUG_MODE)
			Debug.Log("Car controller: if GUI disabled !!! DEBUG MODE ON !!!");
		
	}
	
	
	#region Manage Input

	void Keyboard()
	{
		if(Input.GetKey(KeyCode.UpArrow))
		{
			Accelerate();
			Debug.Log("Car controller: Accelerate()");
		}
		
		if(Input.GetKey(KeyCode.DownArrow))
		{
			Brake();
			Debug.Log("Car controller: Brake()");
			
		}
		
		if(Input.GetKeyDown(KeyCode.Space))
		{
			SwitchGear(!isForward);
			Debug.Log("Car controller: SwitchGear()");
		}
		
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			Debug.Log("Car controller: LeftArrow");
		}
		
		if(Input.GetKey(KeyCode.RightArrow))
		{
			Debug.Log("Car controller: RightArrow");
		}
		
	}

	#endregion

	void Update () {
	
		if (isDEBUG_MODE)
		{
			Keyboard();
			// Reapplies the stored steering value every frame; the keys here do not change it.
			SteeringWheels(WheelsCurentValue);
		}
	}

	void LateUpdate()
	{
		if(isForward)
		{
			forceSign = 1;
		}else
		{
			forceSign = -1;
		}
		
		switch(currentCarState)
		{
		case CarState.normal:
			StopLights.SetActive(false);
			break;
		case CarState.accelerate:
			StopLights.SetActive(false);
			// forceSign flips the push for reverse gear.
			carRigidbody.AddForceAtPosition(accelerateForce*Time.deltaTime*forceSign * forcePivot.forward, forcePivot.position);
			break;
		case CarState.brake:
			
			StopLights.SetActive(true);
			
			if(carRigidbody.velocity.magnitude > 0.01f)
			{
				// Pushes against the current velocity, so braking force grows with speed and the
				// 0.01 threshold skips it when nearly stopped.
				carRigidbody.AddForce(Time.deltaTime*BrakeForce*carRigidbody.velocity * -1);
			}
			
			break;
		default:
			break;
		}
		
		// Without this reset, a single request would keep accelerating or braking indefinitely.
		currentCarState = CarState.normal;
	}
	
}
