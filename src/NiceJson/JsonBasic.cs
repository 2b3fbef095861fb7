using System;

namespace NiceJson
{
	[System.Serializable]
	public class JsonBasic : JsonNode
	{
		// might want to make this immutable, but that wouldn't work for Unity 4.6 compatibility
		private Object m_value;

		public JsonBasic(Object value)
		{
			m_value = value;
		}

		public object ValueObject
		{
			get { return m_value; }
		}

		public override string ToString()
		{
			return m_value == null ? STRING_LITERAL_NULL : m_value.ToString();
		}

		/// <summary>
		/// Only strings get quotes and escaping; numbers and other values are written through their
		/// own ToString, with the invariant culture's decimal point.
		/// </summary>
		public override string ToJsonString()
		{
			if (m_value == null)
			{
				return STRING_LITERAL_NULL;
			}
			else if (m_value is string)
			{
				return '"' + EscapeString(m_value.ToString()) + '"';
			}
			else if (m_value is bool)
			{
				return (bool)m_value ? STRING_LITERAL_TRUE : STRING_LITERAL_FALSE;
			}
			else
			{
				return Convert.ToString(m_value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
