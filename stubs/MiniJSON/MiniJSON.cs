// Stands in for MiniJSON, the small JSON plug-in the game saves its records with: objects come back
// as Hashtable, arrays as ArrayList, numbers as double. Reading and writing are handed on to
// System.Text.Json.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

/// <summary>
/// Turns JSON text into Hashtable/ArrayList/string/double/bool/null values and back.
/// </summary>
public static class MiniJSON
{
	#region Decoding
	/// <summary>
	/// Parses a JSON string. Objects become Hashtable, arrays ArrayList, numbers double.
	/// Returns null when the text is not valid JSON.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}

		try
		{
			using (JsonDocument document = JsonDocument.Parse(json))
			{
				return ToValue(document.RootElement);
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	private static object ToValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					// A repeated key keeps its last value.
					table[property.Name] = ToValue(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToValue(item));
				}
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
	#endregion

	#region Encoding
	/// <summary>
	/// Writes a value as JSON: IDictionary as an object (keys as text), other enumerables as
	/// arrays, numbers and bools as such, null as null, anything else as its text.
	/// </summary>
	/// <param name="json">The value to write.</param>
	/// <param name="prettyPrint">Indent the output.</param>
	/// <param name="escapeNonAscii">Write characters outside ASCII as \u escapes.</param>
	public static string jsonEncode(object json, bool prettyPrint = false, bool escapeNonAscii = false)
	{
		JsonWriterOptions options = new JsonWriterOptions
		{
			Indented = prettyPrint,
			Encoder = escapeNonAscii ? JavaScriptEncoder.Default : JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
		};

		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				WriteValue(writer, json);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private static void WriteValue(Utf8JsonWriter writer, object value)
	{
		switch (value)
		{
			case null:
				writer.WriteNullValue();
				break;
			case string text:
				writer.WriteStringValue(text);
				break;
			case bool flag:
				writer.WriteBooleanValue(flag);
				break;
			case char character:
				writer.WriteStringValue(character.ToString());
				break;
			case Enum enumValue:
				writer.WriteStringValue(enumValue.ToString());
				break;
			case IDictionary dictionary:
				writer.WriteStartObject();
				foreach (DictionaryEntry entry in dictionary)
				{
					writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
					WriteValue(writer, entry.Value);
				}
				writer.WriteEndObject();
				break;
			case IEnumerable sequence:
				writer.WriteStartArray();
				foreach (object item in sequence)
				{
					WriteValue(writer, item);
				}
				writer.WriteEndArray();
				break;
			case decimal number:
				writer.WriteNumberValue(number);
				break;
			case double number:
				writer.WriteNumberValue(number);
				break;
			case float number:
				writer.WriteNumberValue(number);
				break;
			case sbyte or byte or short or ushort or int or uint or long:
				writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
				break;
			case ulong number:
				writer.WriteNumberValue(number);
				break;
			default:
				writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
				break;
		}
	}
	#endregion
}
