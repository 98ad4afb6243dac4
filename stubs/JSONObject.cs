// Stand-in for the JSONObject library, the save format of the game's models: a JSON tree read with
// System.Text.Json and written back as JSON text.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
	private enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	private Type _type = Type.NULL;

	/// <summary>Field names of an object, in order; list holds the values at the same index.</summary>
	public List<string> keys;
	public List<JSONObject> list;
	public string str;
	public float n;
	public bool b;

	/// <summary>
	/// Starts as null and becomes an object with the first AddField.
	/// </summary>
	public JSONObject()
	{
	}

	/// <summary>
	/// Empty or invalid text gives a null object (IsNull).
	/// </summary>
	public JSONObject(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return;
		}
		try
		{
			using (JsonDocument document = JsonDocument.Parse(text))
			{
				Read(document.RootElement);
			}
		}
		catch (JsonException)
		{
			_type = Type.NULL;
		}
	}

	public bool IsNull
	{
		get { return _type == Type.NULL; }
	}

	/// <summary>
	/// In this stub, an object without a list (null, string, number or bool) counts 0, while the
	/// library gives -1 for it.
	/// </summary>
	public int Count
	{
		get { return list == null ? 0 : list.Count; }
	}

	public JSONObject this[string key]
	{
		get
		{
			int index = keys == null ? -1 : keys.IndexOf(key);
			return index < 0 ? null : list[index];
		}
	}

	public bool HasField(string name)
	{
		return keys != null && keys.Contains(name);
	}

	public void AddField(string name, string value)
	{
		JSONObject field = new JSONObject();
		field._type = Type.STRING;
		field.str = value;
		AddField(name, field);
	}

	public void AddField(string name, int value)
	{
		AddField(name, (float)value);
	}

	public void AddField(string name, float value)
	{
		JSONObject field = new JSONObject();
		field._type = Type.NUMBER;
		field.n = value;
		AddField(name, field);
	}

	public void AddField(string name, bool value)
	{
		JSONObject field = new JSONObject();
		field._type = Type.BOOL;
		field.b = value;
		AddField(name, field);
	}

	public void AddField(string name, JSONObject value)
	{
		// Only a null object gains fields in this stub: on a string, number, bool or array, keys
		// stays null and keys.Add throws, where the library turns the object into one with fields.
		if (_type == Type.NULL)
		{
			_type = Type.OBJECT;
			keys = new List<string>();
			list = new List<JSONObject>();
		}
		keys.Add(name);
		list.Add(value ?? new JSONObject());
	}

	public void RemoveField(string name)
	{
		int index = keys == null ? -1 : keys.IndexOf(name);
		if (index >= 0)
		{
			keys.RemoveAt(index);
			list.RemoveAt(index);
		}
	}

	public override string ToString()
	{
		using (MemoryStream stream = new MemoryStream())
		{
			JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				Write(writer);
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}
	}

	private void Read(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				_type = Type.OBJECT;
				keys = new List<string>();
				list = new List<JSONObject>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					JSONObject field = new JSONObject();
					field.Read(property.Value);
					keys.Add(property.Name);
					list.Add(field);
				}
				break;
			case JsonValueKind.Array:
				_type = Type.ARRAY;
				list = new List<JSONObject>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					JSONObject value = new JSONObject();
					value.Read(item);
					list.Add(value);
				}
				break;
			case JsonValueKind.String:
				_type = Type.STRING;
				str = element.GetString();
				break;
			case JsonValueKind.Number:
				_type = Type.NUMBER;
				n = (float)element.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				_type = Type.BOOL;
				b = element.GetBoolean();
				break;
			default:
				_type = Type.NULL;
				break;
		}
	}

	private void Write(Utf8JsonWriter writer)
	{
		switch (_type)
		{
			case Type.OBJECT:
				writer.WriteStartObject();
				for (int i = 0; i < list.Count; i++)
				{
					writer.WritePropertyName(keys[i]);
					list[i].Write(writer);
				}
				writer.WriteEndObject();
				break;
			case Type.ARRAY:
				writer.WriteStartArray();
				for (int i = 0; i < list.Count; i++)
				{
					list[i].Write(writer);
				}
				writer.WriteEndArray();
				break;
			case Type.STRING:
				writer.WriteStringValue(str);
				break;
			case Type.NUMBER:
				writer.WriteNumberValue(n);
				break;
			case Type.BOOL:
				writer.WriteBooleanValue(b);
				break;
			default:
				writer.WriteNullValue();
				break;
		}
	}
}
