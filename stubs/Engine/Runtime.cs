// Engine stand-in (UnityEngine): time, log, application paths, input and the immediate-mode GUI,
// fed by the host (StandIn.Host).
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime
		{
			get { return 0.02f; }
		}

		internal static int frameCount { get; set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }

		public static int height { get; internal set; }
	}

	public static class Random
	{
		internal static System.Random Generator = new System.Random();

		/// <summary>An int from min up to max, max excluded.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : Generator.Next(min, max);
		}

		/// <summary>A float from min to max, both included.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)Generator.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			System.Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			System.Console.WriteLine("Error: " + message);
		}
	}

	public static class Application
	{
		public static string dataPath { get; internal set; }

		public static string temporaryCachePath { get; internal set; }

		public static string version
		{
			get { return "1.0"; }
		}

		/// <summary>
		/// The editor's, as the scene runs in the editor's play mode, unless the setting
		/// STANDIN_PLATFORM names another (Android, IPhonePlayer).
		/// </summary>
		public static RuntimePlatform platform
		{
			get
			{
				RuntimePlatform platform;
				return System.Enum.TryParse(System.Environment.GetEnvironmentVariable("STANDIN_PLATFORM"), out platform) ? platform : RuntimePlatform.LinuxEditor;
			}
		}
	}

	public enum RuntimePlatform
	{
		LinuxEditor,
		Android,
		IPhonePlayer
	}

	public static class Input
	{
		internal static readonly HashSet<string> Down = new HashSet<string>();
		internal static readonly HashSet<string> Up = new HashSet<string>();

		public static bool GetButtonDown(string buttonName)
		{
			return Down.Contains(buttonName);
		}

		public static bool GetButtonUp(string buttonName)
		{
			return Up.Contains(buttonName);
		}
	}

	public static class GUI
	{
		/// <summary>The point the host clicked, in GUI coordinates (top left), for this frame's OnGUI pass.</summary>
		internal static Vector3? Click;

		public static bool Button(Rect position, string text)
		{
			return Click.HasValue && position.Contains(Click.Value);
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Debug.Log("[GUI] label at (" + position.x + ", " + position.y + "): " + text + " " + style.normal.textColor);
		}
	}

	public enum TextAnchor
	{
		UpperCenter
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public sealed class HideInInspector : System.Attribute
	{
	}

	public sealed class ExecuteInEditMode : System.Attribute
	{
	}
}
