/*
 * On click, sends message to the named method on target, and does nothing when either the target
 * or the method name is missing.
 */
using UnityEngine;

public class ButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string methodName;
	public string message;
	
	public void OnClick ()
	{
		if (target != null && !string.IsNullOrEmpty (methodName)) {
			target.SendMessage (methodName, message);
		}
	}
}
