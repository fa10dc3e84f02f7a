// The start: does the Unity player's part for this game. Builds the first scene, then reads the player's
// commands from standard input, one a line, until the input ends (see the README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	public static void Main ()
	{
		// Reset empties the world and reloads PlayerPrefs, then Scenes.Build registers the scenes,
		// so every command acts on a freshly built first scene.
		Start ();
		string line;
		// ReadLine gives null once input ends, which ends the loop and the program.
		while ((line = Console.ReadLine ()) != null) {
			Console.WriteLine ("> " + line);
			// A malformed command is reported and the next line is still read. This covers a
			// missing word, a number that fails to parse or an unknown object name from Find.
			try {
				Command (line);
			} catch (Exception e) {
				Console.WriteLine ("bad command: " + e.Message);
			}
		}
	}

	// An empty world with the first scene built; no frame has run yet.
	public static void Start ()
	{
		Engine.Reset ();
		Scenes.Build ();
	}

	public static void Command (string line)
	{
		// Runs of spaces give no empty words, so a blank line yields none and is ignored.
		string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return;
		switch (w [0]) {
		case "frames":
			for (int i = int.Parse (w [1]); i > 0; i--)
				Engine.Frame ();
			break;
		case "click":
			Find (w [1]).SendMessage ("OnClick", null, SendMessageOptions.DontRequireReceiver);
			break;
		case "send":
			// The optional fourth word goes as a string value; without it the value is null.
			Find (w [1]).SendMessage (w [2], w.Length > 3 ? w [3] : null);
			break;
		case "key":
			// The key name must match a KeyCode member exactly, and any third word but down
			// releases the key, as in key UpArrow up.
			Input.SetKey (Enum.Parse<KeyCode> (w [1]), w [2] == "down");
			break;
		case "touch":
			// Coordinates parse with the invariant culture, so 12.5 reads the same under any
			// locale; the phase must be a TouchPhase name such as Began.
			Input.AddTouch (new Touch {
				fingerId = int.Parse (w [1]),
				position = new Vector2 (float.Parse (w [2], CultureInfo.InvariantCulture), float.Parse (w [3], CultureInfo.InvariantCulture)),
				phase = Enum.Parse<TouchPhase> (w [4])
			});
			break;
		case "collide":
			// Only the first object is told of the contact; the second gets no message.
			Find (w [1]).SendMessage ("OnCollisionEnter", new Collision (Find (w [2])), SendMessageOptions.DontRequireReceiver);
			break;
		case "enter":
		case "exit":
			Find (w [1]).SendMessage (w [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", Find (w [2]).GetComponent<Collider> (), SendMessageOptions.DontRequireReceiver);
			break;
		case "focus":
			// ToList takes the objects first, so a receiver that activates, deactivates or
			// destroys objects does not change the sequence while it is walked.
			foreach (GameObject g in Active ().ToList ())
				g.SendMessage ("OnApplicationFocus", bool.Parse (w [1]), SendMessageOptions.DontRequireReceiver);
			break;
		case "show":
			Show ();
			break;
		default:
			Console.WriteLine ("unknown command: " + w [0]);
			break;
		}
	}

	// The first active object of that name, in the order that show prints.
	public static GameObject Find (string name)
	{
		GameObject found = Active ().FirstOrDefault (g => g.name == name);
		// FirstOrDefault gives null when no object matches, which throws here and is reported by
		// Main.
		if (!found)
			throw new ArgumentException ("no active object named " + name);
		return found;
	}

	static IEnumerable<GameObject> Active ()
	{
		// Each root's tree in preorder, parent before children, matching the order in which Show
		// prints.
		return Engine.roots.SelectMany (Tree).Where (g => g.activeInHierarchy);
	}

	static IEnumerable<GameObject> Tree (GameObject g)
	{
		return new[] { g }.Concat (g.transform.Cast<Transform> ().SelectMany (t => Tree (t.gameObject)));
	}

	static void Show ()
	{
		Console.WriteLine ("time scale " + Time.timeScale + ", gravity " + Physics.gravity + ", audio paused " + AudioListener.pause);
		foreach (GameObject g in Engine.roots)
			Show (g, "");
	}

	static void Show (GameObject g, string indent)
	{
		if (!g.activeSelf)
			return;
		string line = indent + g.name + " " + g.transform.position;
		Vector3 euler = g.transform.rotation.eulerAngles;
		// Compared as printed text, so a rotation that only prints as zero counts as none.
		if (euler.ToString () != Vector3.zero.ToString ())
			line += " rotation " + euler;
		if (g.transform.localScale.ToString () != Vector3.one.ToString ())
			line += " scale " + g.transform.localScale;
		foreach (Component c in g.GetComponents<Component> ().Where (c => !(c is Transform)))
			line += " [" + State (c) + "]";
		Console.WriteLine (line);
		foreach (Transform child in g.transform)
			Show (child.gameObject, indent + "  ");
	}

	static string State (Component c)
	{
		string type = c.GetType ().Name;
		// UILabel, UISprite and AudioSource are Behaviours too, so their cases must stay ahead of
		// the Behaviour case.
		switch (c) {
		case UILabel label:
			// A null text prints as empty quotes and newlines print as \n, so each object stays on
			// one line.
			return type + " \"" + (label.text ?? "").Replace ("\n", "\\n") + "\"";
		case UISprite sprite:
			return type + " " + sprite.spriteName + " fill " + sprite.fillAmount.ToString ("F2", CultureInfo.InvariantCulture);
		case AudioSource audio:
			return type + (audio.isPlaying ? " playing" : " stopped");
		case Rigidbody body:
			return type + " velocity " + body.velocity;
		case Behaviour behaviour:
			return type + (behaviour.enabled ? "" : " disabled");
		}
		return type;
	}
}
