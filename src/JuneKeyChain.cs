using System.Collections.Generic;
using System.IO;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Device keychain: strings that outlive LocalStorage.DeleteAll. Off iOS it is kept as a JSON file
/// under Application.persistentDataPath, apart from LocalStorage's file.
/// </summary>
public static class JuneKeyChain
{
	private const string FILE_NAME = "KeyChain.json";

	private static string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	private static IDictionary<string, object> Load()
	{
		string path = FilePath;
		if (!File.Exists(path))
			return new JsonObject();
		return SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path)) as IDictionary<string, object> ?? new JsonObject();
	}

	/// <summary>
	/// Null when the key was never stored.
	/// </summary>
	public static string GetStringFromKeyChain(string key)
	{
		object value;
		return Load().TryGetValue(key, out value) ? value as string : null;
	}

	/// <summary>
	/// Throws when the keychain cannot be written.
	/// </summary>
	public static void SetStringInKeyChain(string key, string value)
	{
		IDictionary<string, object> doc = Load();
		doc[key] = value;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, SimpleJson.SimpleJson.SerializeObject(doc));
	}
}
