// Stand-in for the Unity engine (not the engine): the math types that the game's scripts call.
// A Quaternion here holds its Euler angles; a rotation turns about z, then x, then y, as the engine's do.
using System;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public static Vector2 zero => new Vector2(0, 0);
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###})");
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : zero;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
	}

	public struct Quaternion {
		/// <summary>
		/// With all angles zero, a default Quaternion is the identity here. In Unity
		/// default(Quaternion) is all zeros, which is not a rotation.
		/// </summary>
		Vector3 e;
		public static Quaternion Euler(Vector3 e) => new Quaternion { e = new Vector3(Wrap(e.x), Wrap(e.y), Wrap(e.z)) };
		public Vector3 eulerAngles => e;
		static float Wrap(float a) => (a % 360 + 360) % 360;

		public static Quaternion LookRotation(Vector3 d) {
			d = d.normalized;
			return Euler(new Vector3(-(float)Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0));
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) => Turn(Turn(Turn(v, 2, q.e.z), 0, q.e.x), 1, q.e.y);
		internal Vector3 Inverse(Vector3 v) => Turn(Turn(Turn(v, 1, -e.y), 0, -e.x), 2, -e.z);

		static Vector3 Turn(Vector3 v, int axis, float degrees) {
			float c = (float)Math.Cos(degrees * Mathf.Deg2Rad), s = (float)Math.Sin(degrees * Mathf.Deg2Rad);
			if (axis == 0) return new Vector3(v.x, c * v.y - s * v.z, s * v.y + c * v.z);
			if (axis == 1) return new Vector3(c * v.x + s * v.z, v.y, c * v.z - s * v.x);
			return new Vector3(c * v.x - s * v.y, s * v.x + c * v.y, v.z);
		}
		public override string ToString() => e.ToString();
	}

	public struct Color {
		public float r, g, b, a;
		public static Color white => new Color(1, 1, 1, 1);
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public override string ToString() => FormattableString.Invariant($"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})");
	}

	public static class Mathf {
		public const float Deg2Rad = (float)(Math.PI / 180), Rad2Deg = 1 / Deg2Rad;
		public static float Abs(float f) => Math.Abs(f);
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Min(float a, float b) => Math.Min(a, b);
		public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0, 1);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// Max is never returned here, while Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
	}
}
