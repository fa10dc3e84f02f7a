// Stand-in for NGUI's TweenScale: eases the object's scale from `from` to `to` over `duration` seconds.
using UnityEngine;

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	public float duration = 1f;

	bool playing;
	float elapsed;

	public void ResetToBeginning ()
	{
		playing = false;
		elapsed = 0;
		transform.localScale = from;
	}

	public void PlayForward ()
	{
		playing = true;
	}

	void Update ()
	{
		if (!playing)
			return;
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp01 (elapsed / duration);
		// Ease in and out.
		transform.localScale = Vector3.Lerp (from, to, t * t * (3 - 2 * t));
		playing = t < 1;
	}
}
