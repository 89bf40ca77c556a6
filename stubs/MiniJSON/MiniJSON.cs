// Replacement for MiniJSON (the Prime31 one-file JSON coder): the same two calls, handing on to System.Text.Json.
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class MiniJSON
{
	public static string jsonEncode(object json)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				if (!writeValue(writer, json))
					return null;
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	public static object jsonDecode(string json)
	{
		if (json == null)
			return null;

		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
				return readValue(doc.RootElement);
		}
		catch (JsonException)
		{
			return null;
		}
	}

	static bool writeValue(Utf8JsonWriter writer, object value)
	{
		if (value == null)
			writer.WriteNullValue();
		else if (value is string)
			writer.WriteStringValue((string)value);
		else if (value is bool)
			writer.WriteBooleanValue((bool)value);
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(entry.Key.ToString());
				if (!writeValue(writer, entry.Value))
					return false;
			}
			writer.WriteEndObject();
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (object item in (IList)value)
			{
				if (!writeValue(writer, item))
					return false;
			}
			writer.WriteEndArray();
		}
		else if (value is float)
			writer.WriteNumberValue((float)value);
		else if (value is double)
			writer.WriteNumberValue((double)value);
		else if (value is decimal)
			writer.WriteNumberValue((decimal)value);
		else if (value is int || value is long || value is short || value is sbyte || value is byte || value is ushort || value is uint)
			writer.WriteNumberValue(System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
		else if (value is ulong)
			writer.WriteNumberValue((ulong)value);
		else if (value is char)
			writer.WriteStringValue(value.ToString());
		else
			return false;

		return true;
	}

	static object readValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
		case JsonValueKind.Object:
			Hashtable table = new Hashtable();
			foreach (JsonProperty property in element.EnumerateObject())
				table[property.Name] = readValue(property.Value);
			return table;
		case JsonValueKind.Array:
			ArrayList list = new ArrayList();
			foreach (JsonElement item in element.EnumerateArray())
				list.Add(readValue(item));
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
}
