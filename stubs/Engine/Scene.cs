// Engine stand-in (UnityEngine): cameras, colliders and physics queries, renderers and materials,
// and the inspector attributes. A plain projection, axis-aligned boxes; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class Material : Object
	{
		private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Material()
		{
		}

		internal Material(Material source)
		{
			name = source.name;
			color = source.color;
			floats = new Dictionary<string, float>(source.floats);
		}

		public Color color { get; set; }

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0f;
		}
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Renderer : Component
	{
		private bool ownMaterial;

		public bool enabled = true;

		public Material sharedMaterial { get; set; }

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds
		{
			get
			{
				Bounds bounds = new Bounds();
				bounds.center = transform.position;
				return bounds;
			}
		}

		internal bool Live
		{
			get { return enabled && gameObject.activeInHierarchy; }
		}
	}

	public class BoxCollider : Collider
	{
		/// <summary>
		/// There is no setter here, so the box stays centred on its transform; Unity's
		/// BoxCollider.center can be set.
		/// </summary>
		public Vector3 center { get; }

		public Vector3 size { get; set; }

		public override Bounds bounds
		{
			get
			{
				Bounds bounds = new Bounds();
				// Built from position and size only; Unity's bounds also follow the transform's
				// rotation and scale.
				bounds.center = transform.position + center;
				bounds.extents = size * 0.5f;
				return bounds;
			}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		/// <summary>The nearest enabled collider on a layer of the mask that the ray meets within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = maxDistance;
			foreach (Collider collider in (Collider[])Resources.FindObjectsOfTypeAll(typeof(Collider)))
			{
				float distance;
				if (collider.Live && (layerMask & (1 << collider.gameObject.layer)) != 0 && hits(collider.bounds, origin, direction, out distance) && distance <= nearest)
				{
					nearest = distance;
					hitInfo.collider = collider;
				}
			}
			return hitInfo.collider != null;
		}

		private static bool hits(Bounds box, Vector3 origin, Vector3 direction, out float distance)
		{
			// Because near starts at 0, a box that holds the origin is hit at distance 0, and
			// distance counts lengths of the direction vector; Unity skips colliders the ray
			// starts inside and measures in world units.
			float near = 0f;
			float far = float.MaxValue;
			float[] o = { origin.x, origin.y, origin.z };
			float[] d = { direction.x, direction.y, direction.z };
			float[] c = { box.center.x, box.center.y, box.center.z };
			float[] e = { box.extents.x, box.extents.y, box.extents.z };
			for (int i = 0; i < 3; i++)
			{
				if (d[i] == 0f)
				{
					if (System.Math.Abs(o[i] - c[i]) > e[i])
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (c[i] - e[i] - o[i]) / d[i];
				float t2 = (c[i] + e[i] - o[i]) / d[i];
				near = System.Math.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		private static readonly HashSet<long> touching = new HashSet<long>();

		/// <summary>Sends OnTriggerEnter to both objects of each pair of colliders that starts to overlap.</summary>
		internal static void Step()
		{
			Collider[] colliders = (Collider[])Resources.FindObjectsOfTypeAll(typeof(Collider));
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Length; i++)
			{
				for (int j = i + 1; j < colliders.Length; j++)
				{
					Collider a = colliders[i];
					Collider b = colliders[j];
					// Any two live colliders count, with no isTrigger flag or Rigidbody needed as
					// in Unity, and only the start of an overlap is sent, never stay or exit.
					if (a.gameObject == b.gameObject || !a.Live || !b.Live || !a.bounds.Intersects(b.bounds))
					{
						continue;
					}
					long pair = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
					now.Add(pair);
					if (!touching.Contains(pair))
					{
						a.gameObject.Receive("OnTriggerEnter", b);
						b.gameObject.Receive("OnTriggerEnter", a);
					}
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}
	}

	public class Camera : Behaviour
	{
		public int cullingMask = -1;
		/// <summary>
		/// Fixed at 60 degrees, and the camera's rotation is never used; in Unity both can be
		/// changed and move the projection.
		/// </summary>
		private const float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in (Camera[])Resources.FindObjectsOfTypeAll(typeof(Camera)))
				{
					if (camera.Live && camera.gameObject.tag == "MainCamera")
					{
						return camera;
					}
				}
				return null;
			}
		}

		/// <summary>Looking along z: x and y from 0 to 1 across the view, z the depth.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 d = position - transform.position;
			float halfHeight = d.z * halfTan();
			return new Vector3(0.5f + d.x / (2f * halfHeight * aspect()), 0.5f + d.y / (2f * halfHeight), d.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = position.z * halfTan();
			return transform.position + new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect(), (position.y - 0.5f) * 2f * halfHeight, position.z);
		}

		private float halfTan()
		{
			return (float)System.Math.Tan(fieldOfView * System.Math.PI / 360.0);
		}

		private static float aspect()
		{
			return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height;
		}
	}

	public sealed class HeaderAttribute : System.Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	public sealed class SpaceAttribute : System.Attribute
	{
		public SpaceAttribute(float height)
		{
		}
	}

	public sealed class RangeAttribute : System.Attribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}

	public sealed class TooltipAttribute : System.Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}
}
