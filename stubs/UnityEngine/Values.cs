// Stand-in for the Unity engine: the value types Vector2, Vector3, Quaternion, Color, and Mathf and Random.
using System;

namespace UnityEngine {

	public struct Vector2 {
		public float x;
		public float y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) {
			return new Vector2(v.x, v.y);
		}

		public override string ToString() {
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")";
		}
	}

	public struct Vector3 {
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3(float x, float y) : this(x, y, 0f) {
		}

		public static Vector3 zero {
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one {
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d) {
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator *(float d, Vector3 a) {
			return a * d;
		}

		public static Vector3 operator /(Vector3 a, float d) {
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		public static bool operator ==(Vector3 a, Vector3 b) {
			// Exact float comparison, whereas Unity's == counts vectors less than about 1e-5 apart
			// as equal.
			return a.x == b.x && a.y == b.y && a.z == b.z;
		}

		public static bool operator !=(Vector3 a, Vector3 b) {
			return !(a == b);
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) {
			// t is not clamped, so t = 2 gives a + 2(b - a); Unity's Vector3.Lerp and Color.Lerp
			// clamp t to 0..1.
			return a + (b - a) * t;
		}

		public override bool Equals(object o) {
			return o is Vector3 v && v == this;
		}

		public override int GetHashCode() {
			return HashCode.Combine(x, y, z);
		}

		public override string ToString() {
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	public struct Quaternion {
		public float x;
		public float y;
		public float z;
		public float w;

		public static Quaternion identity {
			get { return new Quaternion { w = 1f }; }
		}
	}

	public struct Color {
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1f) {
		}

		public static Color white {
			get { return new Color(1f, 1f, 1f); }
		}

		public static Color Lerp(Color x, Color y, float t) {
			return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		}
	}

	public static class Mathf {
		public static float Cos(float f) {
			return (float)Math.Cos(f);
		}

		public static float Clamp01(float f) {
			return f < 0f ? 0f : (f > 1f ? 1f : f);
		}
	}

	public static class Random {
		static readonly System.Random source = new System.Random();

		// 整数は max を含まない
		public static int Range(int min, int max) {
			return max <= min ? min : source.Next(min, max);
		}

		// 小数は max を含む
		public static float Range(float min, float max) {
			return min + (float)source.NextDouble() * (max - min);
		}
	}
}
