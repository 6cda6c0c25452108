// Stand-in for the Unity engine: vectors, rotations, matrices, colours and the math helpers that the scripts call.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		/// <summary>
		/// Any index other than 0 or 1 gives z here, where Unity's indexer throws for an index
		/// outside 0 to 2.
		/// </summary>
		internal float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public void Normalize() { this = normalized; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object other) { return other is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public static float Angle(Vector3 from, Vector3 to) { return (float)Math.Acos(Mathf.Clamp(Dot(from.normalized, to.normalized), -1, 1)) * Mathf.Rad2Deg; }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { t = Mathf.Clamp(t, 0, 1); return a + (b - a) * t; }

		// The critically damped spring that Unity's SmoothDamp follows, one frame of Time.deltaTime.
		public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime)
		{
			smoothTime = Math.Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime, step = omega * Time.deltaTime;
			float decay = 1f / (1f + step + 0.48f * step * step + 0.235f * step * step * step);
			Vector3 change = current - target;
			Vector3 temp = (currentVelocity + omega * change) * Time.deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			Vector3 output = target + (change + temp) * decay;
			if (Dot(target - current, output - target) > 0)
			{
				currentVelocity = zero;
				return target;
			}
			return output;
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		internal static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized * (float)Math.Sin(angle * Mathf.Deg2Rad / 2);
			return new Quaternion(n.x, n.y, n.z, (float)Math.Cos(angle * Mathf.Deg2Rad / 2));
		}

		// Unity turns about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward); }
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = forward.normalized;
			if (f == Vector3.zero) return identity;
			Vector3 r = Vector3.Cross(upwards, f).normalized;
			if (r == Vector3.zero) r = Vector3.right;
			Vector3 u = Vector3.Cross(f, r);
			float trace = r.x + u.y + f.z;
			if (trace > 0)
			{
				float s = (float)Math.Sqrt(trace + 1) * 2;
				return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4);
			}
			if (r.x > u.y && r.x > f.z)
			{
				float s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2;
				return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			if (u.y > f.z)
			{
				float s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2;
				return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			float t = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / t, (f.y + u.z) / t, t / 4, (r.y - u.x) / t);
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = 2 * Vector3.Cross(u, v);
			return v + q.w * t + Vector3.Cross(u, t);
		}
	}

	public struct Matrix4x4
	{
		/// <summary>
		/// A default Matrix4x4 has no storage here, so reading any element throws, unlike Unity,
		/// where the default matrix is all zeros.
		/// </summary>
		private float[] m;

		private float this[int row, int column] { get { return m[row * 4 + column]; } set { m[row * 4 + column] = value; } }

		internal static Matrix4x4 TRS(Vector3 position, Quaternion rotation, Vector3 scale)
		{
			Matrix4x4 result = new Matrix4x4 { m = new float[16] };
			Vector3[] axes = { rotation * Vector3.right * scale.x, rotation * Vector3.up * scale.y, rotation * Vector3.forward * scale.z, position };
			for (int c = 0; c < 4; c++)
			{
				result[0, c] = axes[c].x;
				result[1, c] = axes[c].y;
				result[2, c] = axes[c].z;
			}
			result[3, 3] = 1;
			return result;
		}

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			Matrix4x4 result = new Matrix4x4 { m = new float[16] };
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					for (int k = 0; k < 4; k++) result[r, c] += a[r, k] * b[k, c];
			return result;
		}

		public Vector3 MultiplyPoint(Vector3 p)
		{
			return new Vector3(this[0, 0] * p.x + this[0, 1] * p.y + this[0, 2] * p.z + this[0, 3],
				this[1, 0] * p.x + this[1, 1] * p.y + this[1, 2] * p.z + this[1, 3], this[2, 0] * p.x + this[2, 1] * p.y + this[2, 2] * p.z + this[2, 3]);
		}

		// The inverse of an affine pose: the 3x3 part inverted by cofactors, the translation turned back.
		public Matrix4x4 inverse
		{
			get
			{
				Matrix4x4 result = new Matrix4x4 { m = new float[16] };
				float det = 0;
				for (int c = 0; c < 3; c++) det += this[0, c] * Cofactor(0, c);
				for (int r = 0; r < 3; r++)
					for (int c = 0; c < 3; c++) result[r, c] = Cofactor(c, r) / det;
				for (int r = 0; r < 3; r++) result[r, 3] = -(result[r, 0] * this[0, 3] + result[r, 1] * this[1, 3] + result[r, 2] * this[2, 3]);
				result[3, 3] = 1;
				return result;
			}
		}

		private float Cofactor(int row, int column)
		{
			int r1 = (row + 1) % 3, r2 = (row + 2) % 3, c1 = (column + 1) % 3, c2 = (column + 2) % 3;
			return this[r1, c1] * this[r2, c2] - this[r1, c2] * this[r2, c1];
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = (float)Math.PI / 180;
		public const float Rad2Deg = 180 / (float)Math.PI;
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static float Round(float f) { return (float)Math.Round(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
	}

	public static class Random
	{
		private static readonly System.Random generator = new System.Random();
		public static float Range(float min, float max) { return min + generator.Next(0x1000001) / (float)0x1000000 * (max - min); }
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
	}
}
