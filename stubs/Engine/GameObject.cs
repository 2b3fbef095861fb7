// Engine stand-in (UnityEngine): scene objects, their components and their active state.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;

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

		public string tag { get; set; }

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
			if (!Receive(methodName, null))
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>To every component of this object and of its children.</summary>
		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			bool received = false;
			foreach (Transform child in GetComponentsInChildren<Transform>())
			{
				received |= child.gameObject.Receive(methodName, null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		/// <summary>
		/// A copy of this object with its children and components, inactive until the copy is whole:
		/// field values are copied, and those that point into the copied hierarchy point at the
		/// copies.
		/// </summary>
		internal GameObject Clone(Dictionary<Object, Object> copies)
		{
			GameObject clone = new GameObject(name);
			clone.activeSelf = false;
			clone.layer = layer;
			clone.tag = tag;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.rotation = transform.rotation;
			copies[this] = clone;
			copies[transform] = clone.transform;
			for (int i = 1; i < components.Count; i++)
			{
				Component copy = components[i].Copy(clone);
				clone.components.Add(copy);
				copies[components[i]] = copy;
			}
			foreach (Transform child in transform.children)
			{
				GameObject childClone = child.gameObject.Clone(copies);
				childClone.transform.parent = clone.transform;
				childClone.activeSelf = child.gameObject.activeSelf;
			}
			return clone;
		}

		internal bool Receive(string methodName, object argument)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				received |= component.Call(methodName, argument);
			}
			return received;
		}
	}
}
