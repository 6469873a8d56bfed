/*
 * Converts JSON text into plain .NET objects and back, with no state kept between calls.
 * Deserialize parses the text with System.Text.Json's JsonDocument and hands the root to ToObject,
 * which walks the element tree recursively. Serialize does the reverse: SerializeValue picks a
 * writer by runtime type and recurses through SerializeObject and SerializeArray, and every step
 * appends to the one StringBuilder that Serialize creates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace ZalreLia.Utilities
{
	/// <summary>
	/// JSON text to and from plain objects:
	/// object = Dictionary&lt;string, object&gt;, array = List&lt;object&gt;, whole number = long, other number = double,
	/// string, bool, null. Deserialize returns null when the text is not JSON.
	/// </summary>
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;

			try
			{
				// ToObject copies every value into new dictionaries, lists, strings and boxed
				// numbers before the using block disposes the document, so the result does not
				// depend on the document afterwards.
				using (JsonDocument document = JsonDocument.Parse(json))
				{
					return ToObject(document.RootElement);
				}
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement element)
		{
			switch (element.ValueKind)
			{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
					dictionary[property.Name] = ToObject(property.Value);
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(ToObject(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long longValue;
				// TryGetInt64 only succeeds for whole numbers that fit in a long. "3" gives 3L,
				// while "3.0" and 9223372036854775808 fall through and come back as doubles.
				if (element.TryGetInt64(out longValue))
					return longValue;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder builder = new StringBuilder();
			SerializeValue(obj, builder);
			return builder.ToString();
		}

		static void SerializeValue(object value, StringBuilder builder)
		{
			// The order of the type checks decides the output. A type that is both IDictionary and
			// IList is written as an object. A char is written as a one-character string. Enums
			// reach their own branch and are written as their number. Any other type is written as
			// the quoted text of its ToString.
			if (value == null)
				builder.Append("null");
			else if (value is string)
				SerializeString((string)value, builder);
			else if (value is bool)
				builder.Append((bool)value ? "true" : "false");
			else if (value is char)
				SerializeString(value.ToString(), builder);
			else if (value is IDictionary)
				SerializeObject((IDictionary)value, builder);
			else if (value is IList)
				SerializeArray((IList)value, builder);
			else if (value is float)
				builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is double || value is decimal)
				builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is ulong
				|| value is short || value is ushort || value is byte || value is sbyte)
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else if (value is Enum)
				builder.Append(Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture));
			else
				SerializeString(value.ToString(), builder);
		}

		static void SerializeObject(IDictionary dictionary, StringBuilder builder)
		{
			bool first = true;
			builder.Append('{');
			foreach (DictionaryEntry entry in dictionary)
			{
				// A comma goes before every entry except the first, so {"a":1} has none.
				if (!first) builder.Append(',');
				// Keys are always written as strings, so an int key 5 becomes "5".
				SerializeString(entry.Key.ToString(), builder);
				builder.Append(':');
				SerializeValue(entry.Value, builder);
				first = false;
			}
			builder.Append('}');
		}

		static void SerializeArray(IList list, StringBuilder builder)
		{
			bool first = true;
			builder.Append('[');
			foreach (object item in list)
			{
				if (!first) builder.Append(',');
				SerializeValue(item, builder);
				first = false;
			}
			builder.Append(']');
		}

		static void SerializeString(string text, StringBuilder builder)
		{
			builder.Append('\"');
			foreach (char c in text)
			{
				switch (c)
				{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < 32 || c > 126)
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					else
						builder.Append(c);
					break;
				}
			}
			builder.Append('\"');
		}
	}
}
