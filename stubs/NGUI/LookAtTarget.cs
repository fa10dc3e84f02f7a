// Stand-in for NGUI's LookAtTarget: each frame the object turns to face its target.
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate ()
	{
		if (target)
			transform.rotation = Quaternion.LookRotation (target.position - transform.position);
	}
}
