// Engine stand-in (UnityEngine): scene objects, their components and their active state.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		private bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			addComponent(typeof(Transform));
			All.Add(this);
		}

		public Transform transform
		{
			get { return (Transform)components[0]; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in All)
			{
				if (gameObject.name == name && gameObject.activeInHierarchy)
				{
					return gameObject;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					return (T)(object)component;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> found = new List<T>();
			collect(found);
			return found.ToArray();
		}

		private void collect<T>(List<T> found)
		{
			foreach (Component component in components)
			{
				if (component is T)
				{
					found.Add((T)(object)component);
				}
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.collect(found);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)addComponent(typeof(T));
		}

		private Component addComponent(System.Type type)
		{
			Component component = (Component)System.Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (activeInHierarchy)
			{
				component.Activate();
			}
			return component;
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
			{
				return;
			}
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive != activeInHierarchy)
			{
				propagate(activeInHierarchy);
			}
		}

		private void propagate(bool active)
		{
			if (active && !activeSelf)
			{
				return;
			}
			foreach (Component component in components.ToArray())
			{
				if (active)
				{
					component.Activate();
				}
				else
				{
					component.Deactivate();
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.propagate(active);
			}
		}

		public void SendMessage(string methodName)
		{
			if (!receive(methodName))
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		private bool receive(string methodName)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				received |= component.Call(methodName);
			}
			return received;
		}
	}
}
