// Engine stand-in (UnityEngine): saved preferences, resources and web requests.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// Kept in memory; written to a file on Save (and when the host quits), read back when the host
	/// sets its folders at the next start.
	/// </summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		internal static string FilePath;

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			// Nothing is written until the host has called Load; Unity's Save always writes to its
			// own store.
			if (FilePath == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
			{
				lines.Add(escape(pair.Key) + "\t" + escape(pair.Value));
			}
			File.WriteAllLines(FilePath, lines);
		}

		internal static void Load(string filePath)
		{
			values.Clear();
			FilePath = filePath;
			if (!File.Exists(filePath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(filePath))
			{
				string[] parts = line.Split('\t');
				values[unescape(parts[0])] = unescape(parts[1]);
			}
		}

		private static string escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string unescape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char c = s[++i];
					sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}

	public sealed class TextAsset : Object
	{
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>A TextAsset of &lt;dataPath&gt;/Resources/&lt;path&gt;.bytes, else null.</summary>
		public static Object Load(string path)
		{
			// Only .bytes files are found, each returned as a TextAsset; Unity's Resources.Load
			// returns any asset type kept in a Resources folder.
			string file = Path.Combine(Application.dataPath, "Resources", path + ".bytes");
			if (!File.Exists(file))
			{
				return null;
			}
			TextAsset asset = new TextAsset();
			asset.name = Path.GetFileName(path);
			asset.bytes = File.ReadAllBytes(file);
			return asset;
		}

		/// <summary>Every component of that type on the scene's objects, as an array of that type.</summary>
		public static Object[] FindObjectsOfTypeAll(System.Type type)
		{
			// Only components on GameObject.All are found; Unity's FindObjectsOfTypeAll also
			// returns assets and other objects that are not components.
			List<Object> found = new List<Object>();
			foreach (GameObject gameObject in GameObject.All)
			{
				foreach (Component component in gameObject.components)
				{
					if (type.IsInstanceOfType(component))
					{
						found.Add(component);
					}
				}
			}
			System.Array array = System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++)
			{
				array.SetValue(found[i], i);
			}
			return (Object[])array;
		}
	}

	/// <summary>
	/// A real HTTP GET. The setting STANDIN_WWW_HOST (a base such as http://127.0.0.1:8765) sends a
	/// request for any host but this machine to that base instead, keeping its path and query.
	/// </summary>
	public sealed class WWW
	{
		private static readonly HttpClient client = new HttpClient();
		private readonly Task<HttpResponseMessage> request;
		private string body;

		public WWW(string url)
		{
			request = client.GetAsync(redirect(url));
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string error
		{
			get
			{
				if (!request.IsCompleted)
				{
					return null;
				}
				if (request.IsFaulted)
				{
					return request.Exception.GetBaseException().Message;
				}
				if (request.IsCanceled)
				{
					return "Request timed out";
				}
				return request.Result.IsSuccessStatusCode ? null : (int)request.Result.StatusCode + " " + request.Result.ReasonPhrase;
			}
		}

		public string text
		{
			get
			{
				if (body == null && request.IsCompleted && error == null)
				{
					body = request.Result.Content.ReadAsStringAsync().Result;
				}
				return body ?? string.Empty;
			}
		}

		private static string redirect(string url)
		{
			string target = System.Environment.GetEnvironmentVariable("STANDIN_WWW_HOST");
			System.Uri uri;
			if (string.IsNullOrEmpty(target) || !System.Uri.TryCreate(url, System.UriKind.Absolute, out uri) || uri.IsLoopback)
			{
				return url;
			}
			return target.TrimEnd('/') + uri.PathAndQuery;
		}
	}
}
