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
