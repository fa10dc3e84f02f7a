// Stand-in for the Unity engine: Vector2, Vector3, Quaternion, Mathf, Color and Random, with only the
// members that the game's scripts and host/ use, computed as Unity computes them.
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator - (Vector3 a) { return new Vector3 (-a.x, -a.y, -a.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator * (float d, Vector3 a) { return a * d; }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }

		public static Vector3 Cross (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		// The angle in degrees, 0 to 180; 0 when either vector is zero.
		public static float Angle (Vector3 a, Vector3 b)
		{
			float d = a.magnitude * b.magnitude;
			if (d < 1e-15f)
				return 0;
			return (float)(Math.Acos (Math.Clamp (Dot (a, b) / d, -1f, 1f)) * 180 / Math.PI);
		}

		public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01 (t); }

		public override string ToString ()
		{
			return "(" + Show (x) + ", " + Show (y) + ", " + Show (z) + ")";
		}

		// Two decimals, with no "-0.00".
		static string Show (float f) { return (Math.Round (f, 2) + 0.0).ToString ("F2", CultureInfo.InvariantCulture); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0, 0, 0, 1); } }

		public static Quaternion AngleAxis (float angle, Vector3 axis)
		{
			Vector3 n = axis / axis.magnitude;
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (n.x * s, n.y * s, n.z * s, (float)Math.Cos (half));
		}

		// Unity's order: about z, then x, then y.
		public static Quaternion Euler (float x, float y, float z)
		{
			return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
		}

		public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

		public static Quaternion LookRotation (Vector3 forward)
		{
			double yaw = Math.Atan2 (forward.x, forward.z);
			double pitch = -Math.Atan2 (forward.y, Math.Sqrt (forward.x * forward.x + forward.z * forward.z));
			return Euler ((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0);
		}

		public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0) * Inverse (q);
			return new Vector3 (r.x, r.y, r.z);
		}

		// Degrees, each in 0 to 360, in the order that Euler takes them.
		public Vector3 eulerAngles {
			get {
				double ax = Math.Asin (Math.Clamp (-2 * (y * z - w * x), -1f, 1f));
				double ay = Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				double az = Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3 (Degrees (ax), Degrees (ay), Degrees (az));
			}
		}

		static float Degrees (double radians)
		{
			// Rounds to a thousandth of a degree before wrapping into 0 to 360. Unity does no such
			// rounding, so tiny float noise that Unity would show (359.9999 against 0) is hidden
			// here.
			double d = Math.Round (radians * 180 / Math.PI, 3) % 360;
			return (float)(d < 0 ? d + 360 : d);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Sign (float f) { return f >= 0 ? 1 : -1; }
		public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
		public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
		public static float Floor (float f) { return (float)Math.Floor (f); }
		public static int FloorToInt (float f) { return (int)Math.Floor (f); }
		// Halves go to the even neighbour, as in Unity.
		public static int RoundToInt (float f) { return (int)Math.Round (f, MidpointRounding.ToEven); }
		public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
		public static float Clamp01 (float t) { return Math.Clamp (t, 0f, 1f); }
		public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color black { get { return new Color (0, 0, 0, 1); } }
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random ();

		// The maximum is left out.
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}
}
