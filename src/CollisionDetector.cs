/*
 * Publishes itself as Instance and, when its object collides with anything tagged World, reports a
 * crush to LevelController.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
	public static CollisionDetector Instance;
	
	private void Awake ()
	{
		Instance = this;
	}
	
	private void OnCollisionEnter (Collision collision)
	{
		if (collision.gameObject.tag == "World") {
			if (LevelController.Instance) {
				LevelController.Instance.AddCrush ();
			} else {
				Debug.LogError ("LevelController.Instance == null");
			}
		}
	}
}
