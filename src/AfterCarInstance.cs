/*
 * On Start, refreshes all cameras, then, if the current level allows a car on a car, spawns one
 * randomly chosen prefab from ForTransortCarsList at PositionOnRootCar and parents it there. It
 * finally sets that mount point as the navigation origin. The spawn only happens after IsAllOK
 * finds a non-empty list, an assigned mount and a live LevelManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfterCarInstance : MonoBehaviour
{
	public List<GameObject> ForTransortCarsList;
	public Transform PositionOnRootCar;
	
	private void InstanceTransportCar ()
	{
		if (IsAllOK ()) {
			
			bool isAllowedCarOnCar = LevelManager.instance.currentLevel.isCarOnCar;
			
			if (isAllowedCarOnCar) {
				// Random.Range with int arguments excludes the upper bound, so with three prefabs
				// the index is 0, 1 or 2.
				int randomIndex = Random.Range (0, ForTransortCarsList.Count);
			
				GameObject goTemp = Instantiate (ForTransortCarsList [randomIndex], PositionOnRootCar.position, PositionOnRootCar.rotation) as GameObject;
				goTemp.transform.parent = PositionOnRootCar;
			}
		}
	}
	
	private bool IsAllOK ()
	{
		if (ForTransortCarsList.Count < 1) {
			Debug.LogError ("car list for transort is empty!");
			return false;
		}

		if (!PositionOnRootCar) {
			Debug.LogError ("PositionOnRootCar == nul not setesd in editor");
			return false;
		}

		if (!LevelManager.instance) {
			Debug.LogError ("LevelManager.instance == null");
			return false;
		}
		
		return true;
	}
	
	private void SetNaviGationTargetFrom ()
	{
		if (NGUINavigation.Instance) {
			NGUINavigation.Instance.SetTargetFrom (PositionOnRootCar.transform.gameObject);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (CameraController.instance) {
			CameraController.instance.RefreshAllCameras ();
		} else {
			Debug.LogError ("CameraController == null");
		}

		InstanceTransportCar ();
		
		SetNaviGationTargetFrom ();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
}
