// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't run here: the math types, as Unity defines them.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public float magnitude { get { return Mathf.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		/// <summary>
		/// Compares x and y exactly in this stub, unlike Unity, which counts two vectors as equal
		/// when their difference is shorter than about 1e-5.
		/// </summary>
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return Mathf.Sqrt(Dot(this, this)); } }
		public Vector3 normalized { get { return Normalize(this); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		/// <summary>
		/// Exact here as well, where Unity's equality allows the same small tolerance, so two
		/// values that reach one point by different float sums can compare unequal in this stub.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2; }
		/// <summary>
		/// Prints two decimals in this stub, while Unity's Vector3.ToString prints one, such as
		/// (1.0, 2.0, 3.0).
		/// </summary>
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 Normalize(Vector3 v)
		{
			float m = v.magnitude;
			return m > 1e-5f ? v / m : zero;
		}

		// The angle in degrees between two vectors (0 to 180).
		public static float Angle(Vector3 from, Vector3 to)
		{
			return (float)Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * Mathf.Rad2Deg;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates the vector v by q.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		// Turns about z, then about x, then about y, in degrees.
		public static Quaternion Euler(float x, float y, float z)
		{
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}

		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public static Quaternion FromToRotation(Vector3 from, Vector3 to)
		{
			Vector3 f = from.normalized, t = to.normalized;
			float d = Vector3.Dot(f, t);
			if (d < -0.99999f)
			{
				// Opposite directions: half a turn about an axis across them, the up axis where it can be.
				Vector3 axis = Vector3.Cross(f, Vector3.right);
				if (axis.magnitude < 1e-3f)
					axis = Vector3.Cross(f, Vector3.up);
				return AngleAxis(180, axis);
			}
			Vector3 c = Vector3.Cross(f, t);
			Quaternion q = new Quaternion(c.x, c.y, c.z, 1 + d);
			float m = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
		}

		// The Euler angles of Euler(x, y, z), each read back in 0..360.
		public Vector3 eulerAngles
		{
			get
			{
				float sinX = Mathf.Clamp(2 * (w * x - y * z), -1, 1);
				float ex = (float)Math.Asin(sinX), ey, ez;
				if (Math.Abs(sinX) < 0.9999f)
				{
					ey = Mathf.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					ez = Mathf.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				}
				else
				{
					ey = Mathf.Atan2(-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
					ez = 0;
				}
				return new Vector3(Mathf.Repeat(ex * Mathf.Rad2Deg, 360), Mathf.Repeat(ey * Mathf.Rad2Deg, 360), Mathf.Repeat(ez * Mathf.Rad2Deg, 360));
			}
			set { this = Euler(value.x, value.y, value.z); }
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180;
		public const float Rad2Deg = 180 / PI;

		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Repeat(float t, float length) { return t - (float)Math.Floor(t / length) * length; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }

		// Lerp that goes the short way round 360 degrees.
		public static float LerpAngle(float a, float b, float t)
		{
			float delta = Repeat(b - a, 360);
			if (delta > 180)
				delta -= 360;
			return a + delta * Clamp(t, 0, 1);
		}
	}
}
