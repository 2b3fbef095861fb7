// Engine stand-in (UnityEngine): components, behaviours and coroutines, with the lifecycle calls
// (Awake, OnEnable, Start, OnDisable) found by name, private or public, as the engine finds them.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component Copy(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			copy.awoken = false;
			copy.started = false;
			return copy;
		}

		/// <summary>Points the fields that refer to an original at its copy.</summary>
		internal void Remap(Dictionary<Object, Object> copies)
		{
			for (System.Type t = GetType(); t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Object value = field.GetValue(this) as Object;
					Object copy;
					if (value != null && copies.TryGetValue(value, out copy))
					{
						field.SetValue(this, copy);
					}
				}
			}
		}

		internal virtual void Activate()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake");
			}
		}

		internal virtual void Deactivate()
		{
		}

		/// <summary>
		/// Calls the parameterless method of that name, if the component has one; an exception is
		/// logged as the engine logs it, and the frame goes on.
		/// </summary>
		internal bool Call(string methodName, object argument = null)
		{
			MethodInfo method = findMethod(GetType(), methodName, argument == null ? System.Type.EmptyTypes : new System.Type[] { argument.GetType() });
			if (method == null)
			{
				return false;
			}
			try
			{
				method.Invoke(this, argument == null ? null : new object[] { argument });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		private static MethodInfo findMethod(System.Type type, string methodName, System.Type[] parameters)
		{
			string key = type.FullName + "." + methodName + parameters.Length;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				for (System.Type t = type; t != null && method == null; t = t.BaseType)
				{
					method = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
				}
				methods[key] = method;
			}
			return method;
		}
	}

	public class Behaviour : Component
	{
		internal bool Live
		{
			get { return gameObject.activeInHierarchy; }
		}

		internal override void Activate()
		{
			base.Activate();
			if (gameObject.activeInHierarchy)
			{
				Call("OnEnable");
			}
		}

		internal override void Deactivate()
		{
			Call("OnDisable");
		}
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			coroutine.Step();
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
			{
				routine.Done = true;
			}
		}

		internal override void Deactivate()
		{
			base.Deactivate();
			Coroutine.StopAll(this);
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// A running coroutine: it resumes the frame after it yields null or a number, and at the end
	/// of the frame after it yields a WaitForEndOfFrame.
	/// </summary>
	public sealed class Coroutine
	{
		internal static readonly List<Coroutine> Running = new List<Coroutine>();
		private readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private int resumeFrame;
		internal bool AtEndOfFrame;
		internal bool Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			Running.Add(this);
		}

		internal bool Due(bool endOfFrame)
		{
			return !Done && owner.gameObject.activeInHierarchy && AtEndOfFrame == endOfFrame && (endOfFrame || resumeFrame <= Time.frameCount);
		}

		internal void Step()
		{
			try
			{
				Done = Done || !routine.MoveNext();
			}
			catch (System.Exception e)
			{
				Debug.LogError(e.ToString());
				Done = true;
			}
			AtEndOfFrame = !Done && routine.Current is WaitForEndOfFrame;
			resumeFrame = Time.frameCount + 1;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine coroutine in Running)
			{
				if (coroutine.owner == owner)
				{
					coroutine.Done = true;
				}
			}
		}
	}
}
