// Stand-in for the global JSON helper class (JsonDecode/JsonEncode over Hashtable, ArrayList, double, string, bool, null).
using System;
using System.Collections;
using System.Globalization;
using System.Text;
using System.Text.Json;

/// <summary>
/// Converts between JSON text and Hashtable, ArrayList, double, string, bool and null through
/// System.Text.Json: JsonDecode walks the parsed document recursively in Convert and gives null on
/// null or unparsable text, while JsonEncode walks the value recursively in Write, which tests
/// strings and dictionaries before other enumerables, so a Hashtable becomes an object and any
/// other IEnumerable an array.
/// </summary>
public class JSON
{
	// Parses JSON text: objects become Hashtable, arrays ArrayList, numbers double, strings string, true/false bool, null null.
	// Text that is not valid JSON gives null.
	public static object JsonDecode(string json)
	{
		if (json == null)
			return null;
		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return Convert(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	// Writes Hashtable/IDictionary as objects, ArrayList/IList (any IEnumerable) as arrays, strings, numbers, bool and null.
	public static string JsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		Write(builder, json);
		return builder.ToString();
	}

	static object Convert(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
					table[property.Name] = Convert(property.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(Convert(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static void Write(StringBuilder builder, object value)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string s)
		{
			WriteString(builder, s);
		}
		else if (value is char c)
		{
			WriteString(builder, c.ToString());
		}
		else if (value is bool b)
		{
			builder.Append(b ? "true" : "false");
		}
		else if (value is IDictionary dictionary)
		{
			builder.Append('{');
			bool first = true;
			foreach (DictionaryEntry entry in dictionary)
			{
				if (!first)
					builder.Append(',');
				first = false;
				WriteString(builder, entry.Key.ToString());
				builder.Append(':');
				Write(builder, entry.Value);
			}
			builder.Append('}');
		}
		else if (value is IEnumerable enumerable)
		{
			builder.Append('[');
			bool first = true;
			foreach (object item in enumerable)
			{
				if (!first)
					builder.Append(',');
				first = false;
				Write(builder, item);
			}
			builder.Append(']');
		}
		else if (value is Enum)
		{
			WriteString(builder, value.ToString());
		}
		else if (value is double d)
		{
			builder.Append(d.ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is float f)
		{
			builder.Append(f.ToString("R", CultureInfo.InvariantCulture));
		}
		else if (value is IConvertible convertible && IsNumber(value))
		{
			builder.Append(convertible.ToString(CultureInfo.InvariantCulture));
		}
		else
		{
			WriteString(builder, value.ToString());
		}
	}

	static bool IsNumber(object value)
	{
		switch (Type.GetTypeCode(value.GetType()))
		{
			case TypeCode.SByte:
			case TypeCode.Byte:
			case TypeCode.Int16:
			case TypeCode.UInt16:
			case TypeCode.Int32:
			case TypeCode.UInt32:
			case TypeCode.Int64:
			case TypeCode.UInt64:
			case TypeCode.Decimal:
				return true;
			default:
				return false;
		}
	}

	static void WriteString(StringBuilder builder, string s)
	{
		builder.Append('"');
		foreach (char c in s)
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
					if (c < ' ')
						builder.Append("\\u").Append(((int)c).ToString("x4"));
					else
						builder.Append(c);
					break;
			}
		}
		builder.Append('"');
	}
}
