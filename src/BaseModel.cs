/*
 * Wraps the given dictionary by reference. Every typed getter reads through GetValue, which
 * returns null for a null document, a null key or a missing key, and each getter turns that null
 * into its type's default. Set and UpdateDoc write into the same dictionary, creating a JsonObject
 * when there is none. GetRaw hands that dictionary out, so changes made on either side show on the
 * other.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJson;

/// <summary>
/// A model over a JSON document (string keys, SimpleJson values). Getters read the document on
/// every call; a missing key reads as the type's default.
/// </summary>
public abstract class BaseModel
{
	protected IDictionary<string, object> _Record;

	public BaseModel(IDictionary<string, object> doc)
	{
		_Record = doc;
	}

	public object this[string key]
	{
		get { return GetValue(key); }
	}

	protected object GetValue(string key)
	{
		object value;
		if (_Record != null && key != null && _Record.TryGetValue(key, out value))
			return value;
		return null;
	}

	public string GetString(string key)
	{
		return GetValue(key) as string;
	}

	public string GetAsString(string key)
	{
		object value = GetValue(key);
		// Strings pass through, objects and arrays come back as their JSON text, and other values
		// use invariant formatting, so 1.5 reads as "1.5" in any locale.
		if (value == null || value is string)
			return (string)value;
		if (value is IDictionary<string, object> || value is JsonArray)
			return SimpleJson.SimpleJson.SerializeObject(value);
		return Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	public int GetInt(string key)
	{
		object value = GetValue(key);
		// Convert.ToInt32 throws on a non-numeric string or an out-of-range value, and rounds a
		// double such as 2.5 to the even 2.
		return value == null ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	public long GetLong(string key)
	{
		object value = GetValue(key);
		return value == null ? 0L : Convert.ToInt64(value, CultureInfo.InvariantCulture);
	}

	public float GetFloat(string key)
	{
		object value = GetValue(key);
		return value == null ? 0f : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	public bool GetBool(string key)
	{
		object value = GetValue(key);
		return value != null && Convert.ToBoolean(value, CultureInfo.InvariantCulture);
	}

	public T GetEnum<T>(string key)
	{
		object value = GetValue(key);
		if (value == null)
			return default(T);
		// A string is parsed as a member name, ignoring case. A number becomes the enum value of
		// that number, whether or not a member declares it.
		if (value is string)
			return (T)Enum.Parse(typeof(T), (string)value, true);
		return (T)Enum.ToObject(typeof(T), Convert.ToInt64(value, CultureInfo.InvariantCulture));
	}

	public List<string> GetStringList(string key)
	{
		List<string> list = new List<string>();
		IEnumerable items = GetValue(key) as IEnumerable;
		// A string is itself IEnumerable, so it is excluded here rather than split into
		// characters.
		if (items != null && !(items is string))
		{
			foreach (object item in items)
				list.Add(item == null ? null : Convert.ToString(item, CultureInfo.InvariantCulture));
		}
		return list;
	}

	public T Get<T>(string key)
	{
		object value = GetValue(key);
		// No conversion is tried: a stored long asked for as int gives 0, not its value.
		return value is T ? (T)value : default(T);
	}

	public T GetModel<T>(string key, Func<IDictionary<string, object>, T> ctor)
	{
		IDictionary<string, object> doc = GetValue(key) as IDictionary<string, object>;
		return doc != null ? ctor(doc) : default(T);
	}

	public List<T> GetModelListFromArray<T>(string key, Func<IDictionary<string, object>, T> ctor)
	{
		List<T> list = new List<T>();
		IEnumerable items = GetValue(key) as IEnumerable;
		if (items != null && !(items is string))
		{
			foreach (object item in items)
			{
				IDictionary<string, object> doc = item as IDictionary<string, object>;
				if (doc != null)
					list.Add(ctor(doc));
			}
		}
		return list;
	}

	public void Set(string key, object value)
	{
		if (_Record == null)
			_Record = new JsonObject();
		_Record[key] = value;
	}

	/// <summary>
	/// Merges the updated document's keys into this one.
	/// </summary>
	public virtual void UpdateDoc(IDictionary<string, object> updatedDoc)
	{
		if (updatedDoc == null)
			return;
		if (_Record == null)
			_Record = new JsonObject();
		foreach (KeyValuePair<string, object> kv in updatedDoc)
			_Record[kv.Key] = kv.Value;
	}

	public IDictionary<string, object> GetRaw()
	{
		return _Record;
	}

	public override string ToString()
	{
		return string.Format("[{0}: {1}]", GetType().Name, _Record != null ? SimpleJson.SimpleJson.SerializeObject(_Record) : "null");
	}
}
