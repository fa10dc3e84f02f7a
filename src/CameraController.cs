using UnityEngine;

/// <summary>
/// Switches between the active CameraViews in turn; only the current camera is enabled.
/// </summary>
public class CameraController : MonoBehaviour
{
	public static CameraController instance;
	
	private CameraView[] cameras;
	private int currentCamera;
	
	public CameraView CurrentCamera { get { return cameras [currentCamera]; } }
	
	void Awake ()
	{
		instance = this;
		// Gathered now so that CurrentCamera is set before the car exists.
		RefreshAllCameras ();
	}
	
	/// <summary>
	/// Gathers the cameras again, the car's own among them once it is spawned; the first one is current.
	/// </summary>
	public void RefreshAllCameras ()
	{
		cameras = FindObjectsOfType<CameraView> ();
		currentCamera = 0;
		EnableCurrentCamera ();
	}
	
	public void SwitchCamera ()
	{
		currentCamera = (currentCamera + 1) % cameras.Length;
		EnableCurrentCamera ();
	}
	
	private void EnableCurrentCamera ()
	{
		for (int i = 0; i < cameras.Length; i++) {
			cameras [i].GetComponent<Camera> ().enabled = (i == currentCamera);
		}
	}
}
