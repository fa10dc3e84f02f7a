// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with only the members that the game's scripts and host/ use. Engine runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// As in Unity, a destroyed object tests false and equals null.
		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }

		public static bool operator == (Object a, Object b)
		{
			if (ReferenceEquals (a, null))
				return !b;
			if (ReferenceEquals (b, null))
				return !a;
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) { return !(a == b); }

		public override bool Equals (object other) { return other is Object o ? this == o : other == null && !this; }

		public override int GetHashCode () { return base.GetHashCode (); }

		public static Object Instantiate (Object original) { return Engine.Clone (original); }

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Engine.Clone (original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static void DestroyImmediate (Object o) { Engine.Destroy (o); }

		// Keeps the root of the object's hierarchy when a scene loads.
		public static void DontDestroyOnLoad (Object o)
		{
			GameObject g = o as GameObject ?? ((Component)o).gameObject;
			g.transform.root.gameObject.keep = true;
		}

		// The components of type T on active objects.
		public static T[] FindObjectsOfType<T> () where T : Component
		{
			return Engine.objects.Where (g => g.activeInHierarchy).SelectMany (g => g.GetComponents<T> ()).ToArray ();
		}

		internal Object Copy () { return (Object)MemberwiseClone (); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;

		public string tag = "Untagged";
		public int layer;

		public bool activeSelf { get; internal set; }
		public Transform transform { get; private set; }

		public GameObject (string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform ();
			transform.owner = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && ((object)transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			activeSelf = value;
			if (value)
				Engine.Wake (this);
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T component = new T ();
			component.owner = this;
			components.Add (component);
			if (component is MonoBehaviour script && activeInHierarchy)
				Engine.Awake (script);
			return component;
		}

		public T GetComponent<T> () where T : class { return components.OfType<T> ().FirstOrDefault (); }

		public T[] GetComponents<T> () where T : class { return components.OfType<T> ().ToArray (); }

		// Calls the method of that name, public or not, on each script of this object.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour> ()) {
				received |= Engine.Call (script, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError ("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Engine.objects.FirstOrDefault (g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T> () where T : class { return owner.GetComponent<T> (); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;

		public bool isActiveAndEnabled { get { return this && enabled && owner.activeInHierarchy; } }
	}

	internal class Routine
	{
		public IEnumerator steps;
		public float waited;
		public int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Routine> routines = new List<Routine> ();

		// Runs to the first yield at once.
		public void StartCoroutine (IEnumerator routine)
		{
			// Unity refuses to start a coroutine on an inactive object and logs an error; this
			// stub starts it whatever the object's state.
			Routine r = new Routine { steps = routine };
			routines.Add (r);
			Engine.Step (this, r);
		}

		public void StopAllCoroutines () { routines.Clear (); }
	}

	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		bool isRoot { get { return (object)parentTransform == null; } }

		// Setting the parent keeps the world position, rotation and scale.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParent (value);
				position = p;
				rotation = r;
				Vector3 ps = isRoot ? Vector3.one : parentTransform.lossyScale;
				localScale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		internal void SetParent (Transform p)
		{
			if (!isRoot)
				parentTransform.children.Remove (this);
			parentTransform = p;
			if (!isRoot)
				p.children.Add (this);
		}

		public Vector3 position {
			get { return isRoot ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = isRoot ? value : parentTransform.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return isRoot ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = isRoot ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}

		internal Vector3 lossyScale { get { return isRoot ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform root { get { return isRoot ? this : parentTransform.root; } }

		/// <summary>
		/// Iterates a copy of the child list taken when the loop begins, so reparenting or
		/// destroying children inside a foreach does not shift the loop. Unity's enumerator reads
		/// the live child list.
		/// </summary>
		public IEnumerator GetEnumerator () { return children.ToList ().GetEnumerator (); }

		public void Rotate (float x, float y, float z) { localRotation = localRotation * Quaternion.Euler (x, y, z); }

		public void RotateAround (Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis (angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }

		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 v = Quaternion.Inverse (rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3 (v.x / s.x, v.y / s.y, v.z / s.z);
		}
	}
}
