/*
 * Holds a JSON object as a string-keyed dictionary of nodes and writes it back as compact JSON
 * text, with keys in the dictionary's enumeration order.
 */
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace NiceJson
{
	[System.Serializable]
	public class JsonObject : JsonNode, IEnumerable
	{
		private Dictionary<string, JsonNode> m_dictionary = new Dictionary<string, JsonNode>();

		public JsonObject()
		{
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public Dictionary<string, JsonNode>.KeyCollection Keys
		{
			get { return m_dictionary.Keys; }
		}

		public Dictionary<string, JsonNode>.ValueCollection Values
		{
			get { return m_dictionary.Values; }
		}

		/// <summary>
		/// Reading a missing key throws as the dictionary does; writing adds or replaces, unlike
		/// Add, which throws on a duplicate key.
		/// </summary>
		public JsonNode this[string key]
		{
			get { return m_dictionary[key]; }
			set { m_dictionary[key] = value; }
		}

		public void Add(string key, JsonNode value)
		{
			m_dictionary.Add(key, value);
		}
		
		public bool Remove(string key)
		{
			return m_dictionary.Remove(key);
		}

		public bool ContainsKey(string key)
		{
			return m_dictionary.ContainsKey(key);
		}

		public bool ContainsValue(JsonNode value)
		{
			return m_dictionary.ContainsValue(value);
		}

		public void Clear()
		{
			m_dictionary.Clear();
		}

		public int Count
		{
			get { return m_dictionary.Count; }
		}

		/// <summary>
		/// Each item is a boxed KeyValuePair&lt;string, JsonNode&gt;, so foreach callers must cast
		/// to that type.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			foreach (KeyValuePair<string, JsonNode> jsonKeyValue in m_dictionary)
			{
				yield return jsonKeyValue;
			}
		}

		public override string ToJsonString()
		{
			if (m_dictionary == null)
			{
				return STRING_LITERAL_NULL;
			}
			else
			{
				StringBuilder sb = new StringBuilder();
				sb.Append('{');
				foreach (string key in m_dictionary.Keys)
				{
					sb.Append('\"');
					sb.Append(EscapeString(key));
					sb.Append('\"');
					sb.Append(':');
					// A null value is written as the null literal instead of being asked for its
					// own JSON.
					if (m_dictionary[key] != null)
					{
						sb.Append(m_dictionary[key].ToJsonString());
					}
					else
					{
						sb.Append(STRING_LITERAL_NULL);
					}
					sb.Append(',');
				}

				// remove extra comma at end if there is one present
				if (sb[sb.Length - 1] == ',')
				{
					// With no keys the last character is the opening brace, so an empty object
					// comes out as {}; one key "a" holding 1 gives {"a":1}.
					sb.Remove(sb.Length - 1, 1);
				}

				sb.Append('}');

				return sb.ToString();
			}
		}
	}
}
