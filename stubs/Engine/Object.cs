// Engine stand-in (UnityEngine): a plain replacement for the game engine's API, so that the game's
// scripts run here. Only the members the scripts call; see README and ENGINE.md.
namespace UnityEngine
{
	public class Object
	{
		private static int nextInstanceId;
		private readonly int instanceId = ++nextInstanceId;

		private string objectName;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceId;
		}

		public static void DontDestroyOnLoad(Object target)
		{
		}

		/// <summary>A copy of the object (a GameObject, or a component with its GameObject) at that place.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			System.Collections.Generic.Dictionary<Object, Object> copies = new System.Collections.Generic.Dictionary<Object, Object>();
			GameObject clone = source.Clone(copies);
			clone.name = source.name + "(Clone)";
			foreach (Object copy in copies.Values)
			{
				Component component = copy as Component;
				if (component != null)
				{
					component.Remap(copies);
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.SetActive(source.activeSelf);
			return copies[original];
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null);
		}

		public override string ToString()
		{
			return name + " (" + GetType().Name + ")";
		}
	}
}
