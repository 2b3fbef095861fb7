// Engine stand-in (UnityEngine): the value types the scripts use.
namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0f, 0f, 1f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static float Distance(Vector3 a, Vector3 b)
		{
			Vector3 d = a - b;
			return (float)System.Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
		}

		/// <summary>From a toward b by t, clamped to 0..1.</summary>
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = t < 0f ? 0f : t > 1f ? 1f : t;
			return a + (b - a) * t;
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public override string ToString()
		{
			return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")";
		}
	}

	/// <summary>A rotation kept as Euler angles in degrees, which is all the scripts compare and set.</summary>
	public struct Quaternion
	{
		internal Vector3 euler;

		public static Quaternion identity
		{
			get { return new Quaternion(); }
		}

		public static Quaternion Euler(Vector3 euler)
		{
			Quaternion q = new Quaternion();
			q.euler = new Vector3(euler.x % 360f, euler.y % 360f, euler.z % 360f);
			return q;
		}

		/// <summary>
		/// Compares the stored Euler angles exactly, so 270 and -90 on one axis differ although
		/// they are the same turn; Unity's operator counts nearly matching rotations as equal.
		/// </summary>
		public static bool operator ==(Quaternion a, Quaternion b)
		{
			return a.euler.x == b.euler.x && a.euler.y == b.euler.y && a.euler.z == b.euler.z;
		}

		public static bool operator !=(Quaternion a, Quaternion b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return other is Quaternion && this == (Quaternion)other;
		}

		public override int GetHashCode()
		{
			return euler.GetHashCode();
		}
	}

	public struct Color
	{
		internal float r;
		internal float g;
		internal float b;
		internal float a;

		/// <summary>
		/// The constructor is internal here, so scripts get colours only from green and red;
		/// Unity's Color constructor is public.
		/// </summary>
		internal Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color green
		{
			get { return new Color(0f, 1f, 0f); }
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f); }
		}

		public override string ToString()
		{
			return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		internal bool Intersects(Bounds other)
		{
			return System.Math.Abs(center.x - other.center.x) <= extents.x + other.extents.x
				&& System.Math.Abs(center.y - other.center.y) <= extents.y + other.extents.y
				&& System.Math.Abs(center.z - other.center.z) <= extents.z + other.extents.z;
		}
	}

	public struct LayerMask
	{
		private int mask;

		/// <summary>The layers the stand-in knows, by index.</summary>
		private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Player", "Opponent" };

		public static int NameToLayer(string layerName)
		{
			// Only these names are known, each at a fixed index; Unity reads layer names from the
			// project's settings, and an unknown name gives -1 in both.
			return System.Array.IndexOf(layers, layerName);
		}

		public static implicit operator int(LayerMask layerMask)
		{
			return layerMask.mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask layerMask;
			layerMask.mask = intVal;
			return layerMask;
		}
	}

	public static class Mathf
	{
		public static float Abs(float f)
		{
			return System.Math.Abs(f);
		}
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal bool Contains(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}
}
