/*
 * Keeps three stat targets (hard, mass, speed) for the selected car and eases up to three fill
 * sprites toward them every frame. RefreshSelectedCarUI loads a fixed preset for car 1, 2 or 3;
 * any other number, including the 0 passed at Start, falls back to car 1's preset.
 */
using UnityEngine;

public class CarHardGUIupdater : MonoBehaviour
{
	public static CarHardGUIupdater Instance;
	
	public UISprite FillSpriteHard;
	public UISprite FillSpriteMass;
	public UISprite FillSpriteSpeed;
	
	public float UpdateSpeedUI = 1.0f;
	
	private float currentHard;
	private float currentMass;
	private float currentSpeed;
	
	void SetCar_1 ()
	{
		currentHard = 0.2f;
		currentMass = 0.3f;
		currentSpeed = 1.0f;
	}
	
	void SetCar_2 ()
	{
		currentHard = 0.6f;
		currentMass = 0.6f;
		currentSpeed = 0.6f;
	}
	
	void SetCar_3 ()
	{
		currentHard = 1.0f;
		currentMass = 0.9f;
		currentSpeed = 0.4f;
	}
	
	public void RefreshSelectedCarUI (int numCar)
	{
		switch (numCar) {
		case 1:
			SetCar_1 ();
			break;
		case 2:
			SetCar_2 ();
			break;
		case 3:
			SetCar_3 ();
			break;
		default:
			SetCar_1 ();
			break;
		}
	}
	
	private void Awake ()
	{
		Instance = this;
	}
	
	
	// Use this for initialization
	void Start ()
	{
		RefreshSelectedCarUI (0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame closes UpdateSpeedUI * deltaTime of the remaining gap. At speed 1 and 60 fps,
		// a fill of 0 aiming at 0.6 reaches about 0.01 in the first frame, and the steps shrink as
		// it nears the target.
		if (FillSpriteHard)
			FillSpriteHard.fillAmount = Mathf.Lerp (FillSpriteHard.fillAmount, currentHard, UpdateSpeedUI * Time.deltaTime); 
		
		if (FillSpriteMass)
			FillSpriteMass.fillAmount = Mathf.Lerp (FillSpriteMass.fillAmount, currentMass, UpdateSpeedUI * Time.deltaTime); 
		
		if (FillSpriteSpeed)
			FillSpriteSpeed.fillAmount = Mathf.Lerp (FillSpriteSpeed.fillAmount, currentSpeed, UpdateSpeedUI * Time.deltaTime); 
	}
}
