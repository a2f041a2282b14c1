// Replaces the MiniJSON script (the old jsonEncode/jsonDecode variant), written for this project:
// objects are Hashtable, arrays ArrayList, numbers double; System.Text.Json does the reading and writing.
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Text.Json;

public class MiniJSON
{
	// Text for an IDictionary (keys as strings), an IList/IEnumerable, a string, a number, a bool or
	// null; null when the value holds anything else.
	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream))
			{
				if (!Write(writer, json)) return null;
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	// Hashtable, ArrayList, string, double, bool or null; null too when the text is not valid JSON.
	public static object jsonDecode(string json)
	{
		if (json == null) return null;
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return Read(doc.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static object Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty p in e.EnumerateObject()) table[p.Name] = Read(p.Value);
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item));
				return list;
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	static bool Write(Utf8JsonWriter writer, object value)
	{
		if (value == null) { writer.WriteNullValue(); return true; }
		if (value is string s) { writer.WriteStringValue(s); return true; }
		if (value is char c) { writer.WriteStringValue(c.ToString()); return true; }
		if (value is bool b) { writer.WriteBooleanValue(b); return true; }
		if (value is float f) { writer.WriteNumberValue(f); return true; }
		if (value is double d) { writer.WriteNumberValue(d); return true; }
		if (value is decimal m) { writer.WriteNumberValue(m); return true; }
		if (value is ulong ul) { writer.WriteNumberValue(ul); return true; }
		if (value is sbyte || value is byte || value is short || value is ushort
			|| value is int || value is uint || value is long)
		{
			writer.WriteNumberValue(Convert.ToInt64(value));
			return true;
		}
		if (value is IDictionary dict)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in dict)
			{
				writer.WritePropertyName(entry.Key.ToString());
				if (!Write(writer, entry.Value)) return false;
			}
			writer.WriteEndObject();
			return true;
		}
		if (value is IEnumerable items)
		{
			writer.WriteStartArray();
			foreach (object item in items)
			{
				if (!Write(writer, item)) return false;
			}
			writer.WriteEndArray();
			return true;
		}
		return false;
	}
}
