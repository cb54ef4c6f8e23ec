using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using SimpleJson;
using UnityEngine;

/// <summary>
/// The game's key/value store. Values live in memory and are written as one JSON file under
/// Application.persistentDataPath by Save. Beside it a hash file holds the SHA-256 of that file,
/// so ValidateStorage can tell whether the stored data was changed outside the game. SaveWithHash
/// always seals the data with a new hash; Save renews the hash only while the stored pair is
/// intact, so a tampered file stays detectable until SaveWithHash is called on purpose.
/// </summary>
public class LocalStorage
{
	private const string DATA_FILE = "LocalStorage.json";
	private const string HASH_FILE = "LocalStorage.hash";

	private static LocalStorage _Instance;

	private readonly string m_Folder;
	private JsonObject m_Data;

	/// <summary>
	/// Reloads from disk when Application.persistentDataPath is no longer the folder it was loaded from.
	/// </summary>
	public static LocalStorage Instance
	{
		get
		{
			string folder = Application.persistentDataPath;
			if (_Instance == null || _Instance.m_Folder != folder)
				_Instance = new LocalStorage(folder);
			return _Instance;
		}
	}

	private LocalStorage(string folder)
	{
		m_Folder = folder;
		m_Data = new JsonObject();
		string text = ReadFile(DataPath);
		if (!string.IsNullOrEmpty(text))
		{
			try
			{
				JsonObject doc = SimpleJson.SimpleJson.DeserializeObject(text) as JsonObject;
				if (doc != null)
					m_Data = doc;
			}
			catch (Exception ex)
			{
				Util.LogError("[LocalStorage] Unreadable storage file: " + ex.Message);
			}
		}
	}

	private string DataPath { get { return Path.Combine(m_Folder, DATA_FILE); } }
	private string HashPath { get { return Path.Combine(m_Folder, HASH_FILE); } }

	private static string ReadFile(string path)
	{
		return File.Exists(path) ? File.ReadAllText(path, Encoding.UTF8) : null;
	}

	private static string ComputeHash(string text)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}

	private object GetValue(string key)
	{
		object value;
		return m_Data.TryGetValue(key, out value) ? value : null;
	}

	public bool HasKey(string key)
	{
		return m_Data.ContainsKey(key);
	}

	public int GetInt(string key)
	{
		return GetIntOrDefault(key);
	}

	public int GetIntOrDefault(string key, int defaultValue = 0)
	{
		object value = GetValue(key);
		return value == null ? defaultValue : Convert.ToInt32(value, CultureInfo.InvariantCulture);
	}

	public float GetFloat(string key)
	{
		return GetFloatOrDefault(key);
	}

	public float GetFloatOrDefault(string key, float defaultValue = 0f)
	{
		object value = GetValue(key);
		return value == null ? defaultValue : Convert.ToSingle(value, CultureInfo.InvariantCulture);
	}

	public bool GetBool(string key)
	{
		return GetBoolOrDefault(key);
	}

	public bool GetBoolOrDefault(string key, bool defaultValue = false)
	{
		object value = GetValue(key);
		return value == null ? defaultValue : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
	}

	public string GetString(string key)
	{
		return GetStringOrDefault(key);
	}

	public string GetStringOrDefault(string key, string defaultValue = null)
	{
		object value = GetValue(key);
		return value == null ? defaultValue : Convert.ToString(value, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Null when the key was never written.
	/// </summary>
	public string[] GetStringArray(string key)
	{
		IList list = GetValue(key) as IList;
		if (list == null)
			return null;
		string[] items = new string[list.Count];
		for (int i = 0; i < items.Length; i++)
			items[i] = list[i] == null ? null : Convert.ToString(list[i], CultureInfo.InvariantCulture);
		return items;
	}

	public void SetInt(string key, int value)
	{
		m_Data[key] = (long)value;
	}

	public void SetFloat(string key, float value)
	{
		m_Data[key] = value;
	}

	public void SetBool(string key, bool value)
	{
		m_Data[key] = value;
	}

	public void SetString(string key, string value)
	{
		m_Data[key] = value;
	}

	public void SetStringArray(string key, string[] value)
	{
		if (value == null)
		{
			m_Data[key] = null;
			return;
		}
		JsonArray array = new JsonArray();
		array.AddRange(value);
		m_Data[key] = array;
	}

	public void Increment(string key)
	{
		SetInt(key, GetInt(key) + 1);
	}

	/// <summary>
	/// True when nothing is stored, or when the stored file matches the hash kept beside it.
	/// </summary>
	public bool ValidateStorage()
	{
		string text = ReadFile(DataPath);
		if (text == null)
			return true;
		string hash = ReadFile(HashPath);
		return hash != null && string.Equals(hash.Trim(), ComputeHash(text), StringComparison.OrdinalIgnoreCase);
	}

	public void Save()
	{
		Write(ValidateStorage());
	}

	public void SaveWithHash()
	{
		Write(true);
	}

	private void Write(bool withHash)
	{
		Directory.CreateDirectory(m_Folder);
		string text = SimpleJson.SimpleJson.SerializeObject(m_Data);
		File.WriteAllText(DataPath, text, Encoding.UTF8);
		if (withHash)
			File.WriteAllText(HashPath, ComputeHash(text), Encoding.UTF8);
	}

	public void DeleteAll()
	{
		m_Data = new JsonObject();
		if (File.Exists(DataPath))
			File.Delete(DataPath);
		if (File.Exists(HashPath))
			File.Delete(HashPath);
	}
}
