// Stand-in for the Unity engine: physics, cameras, sound, screen, PlayerPrefs and inspector attributes,
// with only the members that the game's scripts and host/ use. There is no collision detection:
// host/ reports contacts and triggers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3 (0, -9.81f, 0);
	}

	// Each frame the velocity changes by force / mass * deltaTime and the body moves by velocity * deltaTime.
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public Vector3 centerOfMass;
		internal Vector3 force;

		public void AddForce (Vector3 f) { force = force + f; }

		// No torque: bodies here do not turn.
		public void AddForceAtPosition (Vector3 f, Vector3 position) { force = force + f; }
	}

	public class Collider : Component
	{
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float steerAngle;

		// Revolutions per minute from the speed of the wheel's rigidbody along the wheel.
		public float rpm {
			get {
				for (Transform t = transform; t; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody> ();
					if (body)
						return Vector3.Dot (body.velocity, transform.forward) / (2 * Mathf.PI * radius) * 60;
				}
				return 0;
			}
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; private set; }

		public Collision (GameObject other) { gameObject = other; }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 1;

		// The first enabled camera tagged MainCamera.
		public static Camera main {
			get {
				return Engine.objects.Where (g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c && c.enabled);
			}
		}

		// An orthographic view: the screen's height spans twice orthographicSize.
		public Vector3 ScreenToWorldPoint (Vector3 p)
		{
			float unit = orthographicSize * 2 / Screen.height;
			return transform.position + transform.rotation * new Vector3 ((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static float dpi = 96;
		public static int sleepTimeout;

		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }

		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class AudioListener
	{
		// Pauses every AudioSource while true.
		public static bool pause;
	}

	public class Font : Object
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute (string header) { }
	}

	public class HideInInspector : Attribute
	{
	}

	// Kept in the XML file that PLAYERPREFS_PATH names (default playerprefs.xml in the working folder):
	// read when the engine starts, written by Save.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		static string path {
			get {
				string p = Environment.GetEnvironmentVariable ("PLAYERPREFS_PATH");
				return string.IsNullOrEmpty (p) ? "playerprefs.xml" : p;
			}
		}

		internal static void Load ()
		{
			values.Clear ();
			if (!File.Exists (path))
				return;
			foreach (XElement e in XDocument.Load (path).Root.Elements ())
				values [(string)e.Attribute ("key")] = e.Name == "int" ? (object)int.Parse (e.Value) : e.Value;
		}

		public static void Save ()
		{
			new XElement ("prefs", values.Select (v => new XElement (v.Value is int ? "int" : "string", new XAttribute ("key", v.Key), v.Value))).Save (path);
		}

		public static bool HasKey (string key) { return values.ContainsKey (key); }

		public static int GetInt (string key) { return values.TryGetValue (key, out object v) && v is int i ? i : 0; }

		public static void SetInt (string key, int value) { values [key] = value; }

		public static string GetString (string key) { return values.TryGetValue (key, out object v) ? v as string ?? "" : ""; }

		public static void SetString (string key, string value) { values [key] = value; }
	}
}
