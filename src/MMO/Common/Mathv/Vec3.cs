/*
 * A mutable three-component float vector with the basic arithmetic, length, normalisation and
 * interpolation that positions and directions need, marked for XML serialisation with each
 * component stored as an attribute.
 */
using System;
using System.Xml.Serialization;

namespace MMO.Common.Mathv
{
#region Vector3
	[Serializable]
	public struct Vec3
	{
		[XmlAttribute]
		public float x;
		[XmlAttribute]
		public float y;
		[XmlAttribute]
		public float z;
		
		public static readonly Vec3 ZERO = new Vec3(0, 0, 0);
		public static readonly Vec3 ONE = new Vec3(1, 1, 1);

		public Vec3(Vec3 other)
		{
			x = other.x;
			y = other.y;
			z = other.z;
		}

		public Vec3(float _x, float _y, float _z)
		{
			x = _x;
			y = _y;
			z = _z;
		}

		public float Len()
		{
			return (float)Math.Sqrt(x*x + y*y + z*z);
		}

		/// <summary>
		/// Scales the vector in place to unit length and returns the length it had. On a zero
		/// vector each component becomes NaN, because 0/0 in float is NaN.
		/// </summary>
		public float Normalize()
		{
			float len = Len();
			x /= len;
			y /= len;
			z /= len;
			return len;
		}

		/// <summary>
		/// Returns a unit-length copy and leaves this vector unchanged.
		/// </summary>
		public Vec3 normalized
		{
			get
			{
				float len = Len();
				return new Vec3(x/len, y/len, z/len);
			}
		}

		public static Vec3 operator +(Vec3 v0, Vec3 v1)
		{
			return new Vec3(v0.x + v1.x, v0.y + v1.y, v0.z + v1.z);
		}

		public static Vec3 operator *(Vec3 v0, float val)
		{
			return new Vec3(v0.x * val, v0.y * val, v0.z * val);
		}

		public static Vec3 operator -(Vec3 v0, Vec3 v1)
		{
			return new Vec3(v0.x - v1.x, v0.y - v1.y, v0.z - v1.z);
		}

		/// <summary>
		/// Progress is not clamped: 0 gives v0, 1 gives v1, 0.5 gives the midpoint, and values
		/// outside 0..1 extrapolate past the ends.
		/// </summary>
		public static Vec3 Lerp(Vec3 v0, Vec3 v1, float progress)
		{
			return new Vec3(
				v0.x + (v1.x - v0.x) * progress,
				v0.y + (v1.y - v0.y) * progress,
				v0.z + (v1.z - v0.z) * progress 
				);
		}

		/// <summary>
		/// Length of the difference, for example (0,0,0) to (3,4,0) gives 5.
		/// </summary>
		public static float Distance(Vec3 v0, Vec3 v1)
		{
			return (v0 - v1).Len();
		}
	}

#endregion
}
