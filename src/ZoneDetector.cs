/*
 * Tracks whether all four named car-side colliders are inside this trigger zone, and reports when
 * the car has stopped there. Trigger enter and exit events map each collider name to a per-side
 * set or clear method, which ignores repeats, logs the change and re-evaluates the four flags.
 * When all four are set, a waiting flag is raised. Each frame, Update then polls the car speed and
 * notifies the level controller while the speed stays below 0.06.
 */
using UnityEngine;

public class ZoneDetector : MonoBehaviour {
	public bool isForwardInZone;
	public bool isBackInZone;
	public bool isLeftInZone;
	public bool isRightInZone;
	/// <summary>
	/// Raised only while all four sides are in the zone, and gates the per-frame speed check.
	/// </summary>
	bool isWaitForCarStop = false;

	void CheckCarStop () {
		if (isWaitForCarStop) {
			float speed = CarController.Instance.GetCarSpeed ();
			// Fires on every frame the speed stays under 0.06, not just once, so the level
			// controller gets repeated calls while the car rests.
			if (speed < 0.06f) {
				if (LevelController.Instance) {
					LevelController.Instance.CarStoppedInZone ();
				} else {
					Debug.LogError ("LevelController.Instance == null");
				}
			}
		}

	}

	/// <summary>
	/// Any single side leaving clears the wait flag, so the stop check halts until all four sides
	/// are back.
	/// </summary>
	void CheckAllSidesInZone () {
		if (isForwardInZone && isBackInZone && isLeftInZone && isRightInZone) {
			isWaitForCarStop = true;
			if (GameManager.Instance) {
				GameManager.Instance.Log ("ZoneDetector: ALL SIDES IN ZONE");
			} else {
				Debug.LogError ("GameManager.Instance null");
			}
		} else {
			isWaitForCarStop = false;
		}
	}


	void SetForwardInZone () {
		// Early return makes repeated enter events for the same side a no-op, avoiding duplicate
		// logs and re-checks.
		if (isForwardInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: isForwardInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isForwardInZone = true;
		CheckAllSidesInZone ();
	}

	void SetBackInZone () {
		if (isBackInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: isBackInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isBackInZone = true;
		CheckAllSidesInZone ();
	}

	void SetLeftInZone () {
		if (isLeftInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: isLeftInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isLeftInZone = true;
		CheckAllSidesInZone ();
	}

	void SetRightInZone () {
		if (isRightInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: isRightInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isRightInZone = true;
		CheckAllSidesInZone ();
	}

	void SetForwardOutZone () {
		// Mirror of the set methods: skips when the side is already out.
		if (!isForwardInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: !isForwardInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isForwardInZone = false;
		CheckAllSidesInZone ();
	}

	void SetBackOutZone () {
		if (!isBackInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: !isBackInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isBackInZone = false;
		CheckAllSidesInZone ();
	}

	void SetLeftOutZone () {
		if (!isLeftInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: !isLeftInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isLeftInZone = false;
		CheckAllSidesInZone ();
	}

	void SetRightOutZone () {
		if (!isRightInZone) {
			return;
		}
		if (GameManager.Instance) {
			GameManager.Instance.Log ("ZoneDetector: !isRightInZone");
		} else {
			Debug.LogError ("GameManager.Instance null");
		}
		isRightInZone = false;
		CheckAllSidesInZone ();
	}

	/// <summary>
	/// Checks are independent ifs, matching on the collider's GameObject name, and any other name
	/// is ignored.
	/// </summary>
	void OnTriggerEnter (Collider other) {
		if (other.name == "ForwardCar") {
			SetForwardInZone ();
		}
		if (other.name == "BackCar") {
			SetBackInZone ();
		}
		if (other.name == "LeftCar") {
			SetLeftInZone ();
		}
		if (other.name == "RightCar") {
			SetRightInZone ();
		}
	}

	void OnTriggerExit (Collider other) {
		if (other.name == "ForwardCar") {
			SetForwardOutZone ();
		}
		if (other.name == "BackCar") {
			SetBackOutZone ();
		}
		if (other.name == "LeftCar") {
			SetLeftOutZone ();
		}
		if (other.name == "RightCar") {
			SetRightOutZone ();
		}
	}

	// Update is called once per frame
	void Update () {
		CheckCarStop ();
	}
}
