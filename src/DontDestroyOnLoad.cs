/*
 * Flags the object carrying this component in Awake so it survives scene loads.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad (this);
	}
}
