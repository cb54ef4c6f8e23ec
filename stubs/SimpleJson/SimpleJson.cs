// Stand-in for the SimpleJson library (JsonObject, JsonArray, SimpleJson.SerializeObject/DeserializeObject),
// parsing and writing JSON for real on System.Text.Json. Objects come back as JsonObject, arrays as JsonArray,
// integral numbers as long and other numbers as double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
	public class JsonObject : Dictionary<string, object>
	{
		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}

	public class JsonArray : List<object>
	{
		public JsonArray() { }

		public JsonArray(int capacity) : base(capacity) { }

		public override string ToString()
		{
			return SimpleJson.SerializeObject(this);
		}
	}

	public static class SimpleJson
	{
		public static object DeserializeObject(string json)
		{
			// A null string throws here, while SimpleJson's own DeserializeObject returns null for
			// it.
			if (json == null)
				throw new ArgumentNullException("json");
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
				{
					return FromElement(doc.RootElement);
				}
			}
			catch (JsonException e)
			{
				throw new SerializationException("Invalid JSON string", e);
			}
		}

		static object FromElement(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObject obj = new JsonObject();
					foreach (JsonProperty p in e.EnumerateObject())
						obj[p.Name] = FromElement(p.Value);
					return obj;
				case JsonValueKind.Array:
					JsonArray arr = new JsonArray();
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(FromElement(item));
					return arr;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					if (e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string SerializeObject(object json)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				{
					Write(w, json);
				}
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value)
		{
			if (value == null) { w.WriteNullValue(); return; }
			switch (value)
			{
				case string s: w.WriteStringValue(s); return;
				case bool b: w.WriteBooleanValue(b); return;
				case char c: w.WriteStringValue(c.ToString()); return;
				case Enum en: w.WriteNumberValue(Convert.ToInt64(en, CultureInfo.InvariantCulture)); return;
				case float f: w.WriteRawValue(f.ToString("R", CultureInfo.InvariantCulture)); return;
				case double d: w.WriteRawValue(d.ToString("R", CultureInfo.InvariantCulture)); return;
				case decimal m: w.WriteNumberValue(m); return;
				case ulong ul: w.WriteNumberValue(ul); return;
				case sbyte: case byte: case short: case ushort: case int: case uint: case long:
					w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return;
				case DateTime dt: w.WriteStringValue(dt.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.FFFFFFF'Z'", CultureInfo.InvariantCulture)); return;
				case Guid g: w.WriteStringValue(g.ToString()); return;
				case IDictionary<string, object> dict:
					w.WriteStartObject();
					foreach (KeyValuePair<string, object> kv in dict)
					{
						w.WritePropertyName(kv.Key);
						Write(w, kv.Value);
					}
					w.WriteEndObject();
					return;
				case IDictionary idict:
					w.WriteStartObject();
					foreach (DictionaryEntry de in idict)
					{
						w.WritePropertyName(Convert.ToString(de.Key, CultureInfo.InvariantCulture));
						Write(w, de.Value);
					}
					w.WriteEndObject();
					return;
				case IEnumerable list:
					w.WriteStartArray();
					foreach (object item in list)
						Write(w, item);
					w.WriteEndArray();
					return;
			}
			// Plain objects: their public fields and readable properties.
			w.WriteStartObject();
			Type t = value.GetType();
			foreach (FieldInfo fi in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				w.WritePropertyName(fi.Name);
				Write(w, fi.GetValue(value));
			}
			foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
			{
				if (!pi.CanRead || pi.GetIndexParameters().Length > 0)
					continue;
				w.WritePropertyName(pi.Name);
				Write(w, pi.GetValue(value, null));
			}
			w.WriteEndObject();
		}
	}
}
