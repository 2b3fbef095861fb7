// Engine stand-in (UnityEngine): an object's place in the hierarchy and in the world. Positions
// compose by offset from the parent; the parent's rotation does not turn its children.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentTransform;

		public Vector3 localPosition { get; set; }

		public Quaternion rotation { get; set; }

		/// <summary>Turns by Euler angles in degrees.</summary>
		public void Rotate(Vector3 eulers)
		{
			rotation = Quaternion.Euler(rotation.euler + eulers);
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
			}
		}
	}
}
