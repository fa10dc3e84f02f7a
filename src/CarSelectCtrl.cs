using UnityEngine;

/// <summary>
/// Steps through the car models of the car selection scene. Car N (1 to 3) has CarClass N: Easy, Middle, Hard.
/// </summary>
public class CarSelectCtrl : MonoBehaviour
{
	public static CarSelectCtrl Instance;
	
	public GameObject[] CarModels;
	public CameraRotateAround cameraRotate;
	
	private int currentCar = 1;
	
	void Awake ()
	{
		Instance = this;
	}
	
	void Start ()
	{
		ShowCurrentCar ();
	}
	
	public void CarNext ()
	{
		currentCar = currentCar % CarModels.Length + 1;
		ShowCurrentCar ();
	}
	
	public void CarPrev ()
	{
		currentCar = (currentCar + CarModels.Length - 2) % CarModels.Length + 1;
		ShowCurrentCar ();
	}
	
	public void CarSelected ()
	{
		LevelManager.instance.CurrentCar = (CarClass)currentCar;
	}
	
	private void ShowCurrentCar ()
	{
		for (int i = 0; i < CarModels.Length; i++) {
			CarModels [i].SetActive (i + 1 == currentCar);
		}
		
		if (cameraRotate) {
			cameraRotate.targetObj = CarModels [currentCar - 1];
		} else {
			Debug.LogError ("CarSelectCtrl: cameraRotate not seted in editor");
		}
		
		// The stat bars belong to the selection UI, which appears a frame after this scene starts.
		if (CarHardGUIupdater.Instance) {
			CarHardGUIupdater.Instance.RefreshSelectedCarUI (currentCar);
		}
	}
}
