using System;

namespace Arkanoid
{
	/// <summary>
	/// A 3D vector. A class, so the fields of a vector handed out can be set in place.
	/// </summary>
	public class Vector3
	{
		public float x, y, z;

		public Vector3() { }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float Length
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		/// <summary>
		/// A new vector of length 1; the zero vector stays zero.
		/// </summary>
		public static Vector3 Normalize(Vector3 v)
		{
			float length = v.Length;
			if (length == 0)
				return new Vector3(0, 0, 0);
			return new Vector3(v.x / length, v.y / length, v.z / length);
		}

		public static float Dot(Vector3 a, Vector3 b)
		{
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		/// <summary>
		/// Turns v by q (v' = q v q*) and returns it in result.
		/// </summary>
		public static Vector3 rotate(Vector3 result, quat q, Vector3 v)
		{
			// t = 2 (q.v x v); v' = v + w t + q.v x t
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2.0f;
			Vector3 r = v + t * q.w + Cross(u, t);
			result.x = r.x;
			result.y = r.y;
			result.z = r.z;
			return result;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 v, float f)
		{
			return new Vector3(v.x * f, v.y * f, v.z * f);
		}

		public static Vector3 operator *(Vector3 v, double d)
		{
			return v * (float)d;
		}
	}

	/// <summary>
	/// A 2D vector, a class like Vector3.
	/// </summary>
	public class Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 Normalize(Vector2 v)
		{
			float length = (float)Math.Sqrt(v.x * v.x + v.y * v.y);
			if (length == 0)
				return new Vector2(0, 0);
			return new Vector2(v.x / length, v.y / length);
		}

		public static float Dot(Vector2 a, Vector2 b)
		{
			return a.x * b.x + a.y * b.y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 v, float f)
		{
			return new Vector2(v.x * f, v.y * f);
		}
	}

	/// <summary>
	/// A rotation quaternion, made from an axis and an angle in degrees.
	/// </summary>
	public class quat
	{
		public float x, y, z, w;

		public quat(Vector3 axis, float angleDegrees)
		{
			Vector3 n = Vector3.Normalize(axis);
			double half = angleDegrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			x = n.x * s;
			y = n.y * s;
			z = n.z * s;
			w = (float)Math.Cos(half);
		}
	}

	public static class RandomHelper
	{
		private static Random random = new Random();

		public static float randZero2One()
		{
			lock (random)
				return (float)random.NextDouble();
		}

		public static float randMinusOne2One()
		{
			return randZero2One() * 2.0f - 1.0f;
		}

		public static float randZero2Pi()
		{
			return randZero2One() * (float)(2.0 * Math.PI);
		}
	}
}
