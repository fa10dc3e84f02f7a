/*
 * When a collider tagged Car enters, reports this waypoint's root object to LevelObjectInstancer
 * as finished.
 */
using UnityEngine;

public class WayPointTriggerListener : MonoBehaviour
{
	private void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Car") {
			LevelObjectInstancer.Instance.WaypointFinished (transform.root.gameObject);
		}
	}
}
