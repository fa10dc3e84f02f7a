/*
 * Builds a level at Start. It spawns the car prefab for LevelManager's current car class at
 * Car_Start, creates one waypoint object per WayPointList transform, and creates a hidden finish
 * object at Car_Finish. Waypoints are shown one at a time: SetupWaypoints activates the first, and
 * each WaypointFinished call hides the reached one and advances currentWayPoint. Once the index
 * passes the last waypoint, the finish is revealed. Every change of active target is also sent to
 * NGUINavigation.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelObjectInstancer : MonoBehaviour
{
	public static LevelObjectInstancer Instance;
	
	public GameObject Car_1;
	public GameObject Car_2;
	public GameObject Car_3;
	
	public GameObject WayPointPrefab;
	public GameObject CarFinishPrefab;
	
	public List<Transform> WayPointList;
	
	public Transform Car_Start;
	public Transform Car_Finish;
	
	// ref on instanced car fisnish prefab, that show only after all waypoints comleted
	private GameObject InstancedCarFinishPrefab;
	
	void InstanceCurretCar ()
	{
		// All three prefabs must be assigned even though only one is spawned; any missing one
		// aborts the spawn.
		if (!Car_1) {
			Debug.LogError ("car 1 null");
			return;
		}
		
		if (!Car_2) {
			Debug.LogError ("car 2 null");
			return;
		}
		
		if (!Car_3) {
			Debug.LogError ("car 3 null");
			return;
		}
		
		if (LevelManager.instance) {
			// Car_1 is kept if CurrentCar matches none of the three cases.
			GameObject tempCarObj = Car_1;
			
			switch (LevelManager.instance.CurrentCar) {
			case CarClass.Easy:
				tempCarObj = Car_1;
				break;
			
			case CarClass.Middle:
				tempCarObj = Car_2;
				break;
			
			case CarClass.Hard:
				tempCarObj = Car_3;
				break;
			}
			
			Instantiate (tempCarObj, Car_Start.position, Car_Start.rotation);
		} else {
			Debug.LogError ("LevelManager == null");
		}
	}
	
	/// <summary>
	/// Index into instancedWaypointList of the waypoint currently shown; it equals the list's Count
	/// once the finish is revealed.
	/// </summary>
	private int currentWayPoint;
	
	List<GameObject> instancedWaypointList;
	
	void InstanceWayPoints ()
	{
		if (!WayPointPrefab) {
			Debug.LogError ("WayPointPrefab == null");
			return;
		}
		
		if (WayPointList.Count < 1) {
			Debug.LogError ("WayPointList.Count < 1");
			return;
		}
		
		instancedWaypointList = new List<GameObject> ();
		
		foreach (Transform temp in WayPointList) {
			GameObject goTemp = Instantiate (WayPointPrefab, temp.position, temp.rotation) as GameObject;
			instancedWaypointList.Add (goTemp);
		}
		
		SetupWaypoints ();
	}
	
	void InstanceCarFinish ()
	{
		if (CarFinishPrefab) {
			if (Car_Finish) {
				InstancedCarFinishPrefab = Instantiate (CarFinishPrefab, Car_Finish.position, Car_Finish.rotation) as GameObject;
				// Created inactive; ShowNextWaypoint activates it only after the last waypoint is
				// finished.
				InstancedCarFinishPrefab.SetActive (false);
			} else {
				Debug.LogError ("Car_Finish transform null");
			}
		} else {
			Debug.LogError ("CarFinishPrefab == null");
		}
	}
	
	void ShowNextWaypoint ()
	{
		currentWayPoint++;
		
		// With three waypoints, finishing index 2 raises the index to 3, which equals Count, so
		// the finish is shown instead of reading past the end.
		if (currentWayPoint == instancedWaypointList.Count) {
			if (InstancedCarFinishPrefab) {
				InstancedCarFinishPrefab.SetActive (true);
				
				if (NGUINavigation.Instance) {
					NGUINavigation.Instance.SetTargetTo (InstancedCarFinishPrefab);
				}
			} else {
				Debug.LogError ("InstancedCarFinishPrefab is not istanced cant activate");
			}
		} else {
			instancedWaypointList [currentWayPoint].SetActive (true);
			
			if (NGUINavigation.Instance) {
				NGUINavigation.Instance.SetTargetTo (instancedWaypointList [currentWayPoint]);
			}
		}
	}
	
	void SetupWaypoints ()
	{
		foreach (GameObject temp in instancedWaypointList) {
			temp.SetActive (false);
		}
		
		// The Count guard in InstanceWayPoints ensures index 0 exists here.
		instancedWaypointList [0].SetActive (true);
		
		currentWayPoint = 0;
		
		if (NGUINavigation.Instance) {
			NGUINavigation.Instance.SetTargetTo (instancedWaypointList [currentWayPoint]);
		}
	}
	
	public void WaypointFinished (GameObject waypoint)
	{
		// Receives the root object passed by WayPointTriggerListener; hiding it stops its trigger
		// before the next waypoint appears.
		waypoint.SetActive (false);
		ShowNextWaypoint ();
	}
	
	private void Awake ()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		InstanceCurretCar ();
		InstanceWayPoints ();
		InstanceCarFinish ();
	}
	
	// Update is called once per frame
	void Update ()
	{	
	}
}
