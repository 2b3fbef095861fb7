using System.Collections.Generic;
using System.Text;

namespace NiceJson
{
	[System.Serializable]
	public class JsonArray : JsonNode
	{
		private List<JsonNode> m_list = new List<JsonNode>();

		public JsonArray()
		{
		}

		public JsonNode this[int index]
		{
			get { return m_list[index]; }
		}

		public void Add(JsonNode value)
		{
			m_list.Add(value);
		}

		public int Count
		{
			get { return m_list.Count; }
		}

		public override string ToJsonString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('[');
			for (int i = 0; i < m_list.Count; i++)
			{
				if (i > 0)
				{
					sb.Append(',');
				}
				sb.Append(m_list[i] != null ? m_list[i].ToJsonString() : STRING_LITERAL_NULL);
			}
			sb.Append(']');
			return sb.ToString();
		}
	}
}
