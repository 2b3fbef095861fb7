// Engine stand-in: the host loop, the stand-in's own (not the engine's API). The example and the
// tests drive the scene through it: frames, buttons, clicks, messages, screen, folders, reset.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace StandIn
{
	public static class Host
	{
		public const float FrameTime = 1f / 60f;
		private static float fixedTime;

		/// <summary>
		/// Runs one frame that took that long (a sixtieth of a second unless told): Start, the fixed
		/// steps due (FixedUpdate, triggers), Update, coroutines, LateUpdate, OnGUI, end-of-frame
		/// coroutines.
		/// </summary>
		public static void Frame(float deltaTime = FrameTime)
		{
			Time.frameCount++;
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour behaviour in liveBehaviours())
			{
				if (!behaviour.started && behaviour.Live)
				{
					behaviour.started = true;
					behaviour.Call("Start");
				}
			}
			while (fixedTime + Time.fixedDeltaTime <= Time.time)
			{
				fixedTime += Time.fixedDeltaTime;
				call("FixedUpdate");
				Physics.Step();
			}
			call("Update");
			resume(false);
			call("LateUpdate");
			call("OnGUI");
			resume(true);
			Input.Down.Clear();
			Input.Up.Clear();
			GUI.Click = null;
		}

		/// <summary>The button is down from the next frame on, GetButtonDown true in that frame.</summary>
		public static void Press(string button)
		{
			Input.Down.Add(button);
		}

		public static void Release(string button)
		{
			Input.Up.Add(button);
		}

		/// <summary>A click at a screen point in GUI coordinates (top left), seen by the next frame's OnGUI.</summary>
		public static void Click(float x, float y)
		{
			GUI.Click = new Vector3(x, y, 0f);
		}

		/// <summary>Sends a message to the active object of that name, as the engine's SendMessage.</summary>
		public static void Send(string objectName, string message)
		{
			GameObject target = GameObject.Find(objectName);
			if (target == null)
			{
				Debug.LogError("No active object named " + objectName);
				return;
			}
			target.SendMessage(message);
		}

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		/// <summary>
		/// The game's data folder (Application.dataPath) and the user's folder, which holds the
		/// saved preferences (read back here) and the temporary cache.
		/// </summary>
		public static void SetDataFolders(string dataPath, string userPath)
		{
			Application.dataPath = dataPath;
			Application.temporaryCachePath = Path.Combine(userPath, "Cache");
			Directory.CreateDirectory(Application.temporaryCachePath);
			PlayerPrefs.Load(Path.Combine(userPath, "PlayerPrefs.txt"));
		}

		/// <summary>Writes the preferences, as the engine does when the player quits.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		/// <summary>
		/// Unloads the scene, as the engine does: every active object is disabled (OnDisable), each
		/// component that woke is destroyed (OnDestroy), all are dropped, and time and input start
		/// afresh.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject gameObject in GameObject.All.ToArray())
			{
				if (gameObject.transform.parent == null)
				{
					gameObject.SetActive(false);
				}
			}
			foreach (GameObject gameObject in GameObject.All.ToArray())
			{
				foreach (Component component in gameObject.components.ToArray())
				{
					if (component.awoken)
					{
						component.Call("OnDestroy");
					}
				}
			}
			GameObject.All.Clear();
			Coroutine.Running.Clear();
			Input.Down.Clear();
			Input.Up.Clear();
			GUI.Click = null;
			Time.frameCount = 0;
			Time.time = 0f;
			fixedTime = 0f;
			Time.deltaTime = 0f;
		}

		private static List<MonoBehaviour> liveBehaviours()
		{
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject gameObject in GameObject.All.ToArray())
			{
				foreach (Component component in gameObject.components.ToArray())
				{
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null && behaviour.Live)
					{
						live.Add(behaviour);
					}
				}
			}
			return live;
		}

		private static void call(string methodName)
		{
			foreach (MonoBehaviour behaviour in liveBehaviours())
			{
				if (behaviour.Live && behaviour.started)
				{
					behaviour.Call(methodName);
				}
			}
		}

		private static void resume(bool endOfFrame)
		{
			foreach (Coroutine coroutine in Coroutine.Running.ToArray())
			{
				if (coroutine.Due(endOfFrame))
				{
					coroutine.Step();
				}
			}
			Coroutine.Running.RemoveAll(delegate(Coroutine c) { return c.Done; });
		}
	}
}
