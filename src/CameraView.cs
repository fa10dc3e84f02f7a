using UnityEngine;

/// <summary>
/// A camera that the player can switch to with the camera button.
/// </summary>
public class CameraView : MonoBehaviour
{
	public bool haveMirror;
}
