using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using SimpleJson;
using UnityEngine;

/// <summary>
/// Shared helpers: logging, unix time, list and string helpers, JSON from resources and files,
/// HTTP GET through WWW, device values and NGUI helpers.
/// </summary>
public static class Util
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	private static int _RequestNumber;
	private static bool _IsInternetReachable = true;

	#region Logging
	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}
	#endregion

	#region Time
	public static int CurrentUTCTimestamp
	{
		get { return (int)ToUnixTimestamp(DateTime.UtcNow); }
	}

	/// <summary>
	/// Seconds since 1970-01-01; the date's Kind is not converted.
	/// </summary>
	public static long ToUnixTimestamp(DateTime date)
	{
		return (long)(date - UnixEpoch).TotalSeconds;
	}

	public static DateTime FromUnixTimestamp(long timestamp)
	{
		return UnixEpoch.AddSeconds(timestamp);
	}

	public static string GetTimeZone()
	{
		return TimeZoneInfo.Local.Id;
	}
	#endregion

	#region Lists
	public static List<T> FilterList<T>(IEnumerable<T> items, Func<T, bool> predicate)
	{
		List<T> list = new List<T>();
		if (items != null)
		{
			foreach (T item in items)
			{
				if (predicate(item))
					list.Add(item);
			}
		}
		return list;
	}

	public static List<T> FilterList<T>(this List<T> items, Func<T, bool> predicate)
	{
		return FilterList((IEnumerable<T>)items, predicate);
	}

	public static T FirstOrDefault<T>(IEnumerable<T> items, Func<T, bool> predicate)
	{
		if (items != null)
		{
			foreach (T item in items)
			{
				if (predicate(item))
					return item;
			}
		}
		return default(T);
	}

	public static T FirstOrDefault<T>(this List<T> items, Func<T, bool> predicate)
	{
		return FirstOrDefault((IEnumerable<T>)items, predicate);
	}

	public static T FirstOrDefault<T>(this T[] items, Func<T, bool> predicate)
	{
		return FirstOrDefault((IEnumerable<T>)items, predicate);
	}

	public static bool Any<T>(IEnumerable<T> items, Func<T, bool> predicate)
	{
		if (items != null)
		{
			foreach (T item in items)
			{
				if (predicate(item))
					return true;
			}
		}
		return false;
	}

	public static bool Contains<T>(T[] items, T item)
	{
		return items != null && Array.IndexOf(items, item) >= 0;
	}

	public static List<TResult> Select<TSource, TResult>(IEnumerable<TSource> items, Func<TSource, TResult> selector)
	{
		List<TResult> list = new List<TResult>();
		if (items != null)
		{
			foreach (TSource item in items)
				list.Add(selector(item));
		}
		return list;
	}

	/// <summary>
	/// Shuffles the list in place (Fisher-Yates on UnityEngine.Random) and returns it.
	/// </summary>
	public static List<T> Shuffle<T>(List<T> items)
	{
		for (int i = items.Count - 1; i > 0; i--)
		{
			int j = UnityEngine.Random.Range(0, i + 1);
			T tmp = items[i];
			items[i] = items[j];
			items[j] = tmp;
		}
		return items;
	}

	public static Comparison<T> GetComparisonAscending<T, TKey>(Func<T, TKey> keySelector)
	{
		Comparer<TKey> comparer = Comparer<TKey>.Default;
		return (a, b) => comparer.Compare(keySelector(a), keySelector(b));
	}

	/// <summary>
	/// The first item with the largest key; default when the list is empty.
	/// </summary>
	public static T MaxBy<T, TKey>(this List<T> items, Func<T, TKey> keySelector)
	{
		Comparer<TKey> comparer = Comparer<TKey>.Default;
		T best = default(T);
		bool found = false;
		foreach (T item in items)
		{
			if (!found || comparer.Compare(keySelector(item), keySelector(best)) > 0)
			{
				best = item;
				found = true;
			}
		}
		return best;
	}
	#endregion

	#region Strings
	public static string ToTitleCase(this string text)
	{
		return string.IsNullOrEmpty(text) ? text : CultureInfo.InvariantCulture.TextInfo.ToTitleCase(text.ToLowerInvariant());
	}

	/// <summary>
	/// ROT47: rotates the printable characters '!'..'~' by 47; applying it twice gives the input back.
	/// </summary>
	public static string ROT47Str(string text)
	{
		StringBuilder sb = new StringBuilder(text.Length);
		foreach (char c in text)
			sb.Append(c >= '!' && c <= '~' ? (char)('!' + (c - '!' + 47) % 94) : c);
		return sb.ToString();
	}

	/// <summary>
	/// Lower-case hex SHA-1 of the UTF-8 text.
	/// </summary>
	public static string SHA1Encode(string text)
	{
		using (SHA1 sha = SHA1.Create())
		{
			return Convert.ToHexString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
		}
	}

	public static bool IsNumber(object value)
	{
		return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double || value is decimal;
	}
	#endregion

	#region JSON
	private static string LoadResourceText(string resourceName)
	{
		TextAsset asset = Resources.Load(resourceName) as TextAsset;
		if (asset == null)
		{
			LogError("[Util] Resource not found: " + resourceName);
			return null;
		}
		return asset.text;
	}

	/// <summary>
	/// Maps a JSON resource onto T's public fields and properties (names case-insensitive, enums by
	/// name or number). Default when the resource is missing.
	/// </summary>
	public static T DeSerializeFromResource<T>(string resourceName)
	{
		string text = LoadResourceText(resourceName);
		if (text == null)
			return default(T);
		JsonSerializerOptions options = new JsonSerializerOptions {
			IncludeFields = true,
			PropertyNameCaseInsensitive = true,
			NumberHandling = JsonNumberHandling.AllowReadingFromString,
		};
		options.Converters.Add(new JsonStringEnumConverter());
		return JsonSerializer.Deserialize<T>(text, options);
	}

	public static IDictionary<string, object> DeSerializeJsonDocFromResource(string resourceName)
	{
		string text = LoadResourceText(resourceName);
		return text == null ? null : SimpleJson.SimpleJson.DeserializeObject(text) as IDictionary<string, object>;
	}

	/// <summary>
	/// Reads the file of that name under Application.persistentDataPath (written by downloads and
	/// file updates) when it parses, else the resource.
	/// </summary>
	public static IDictionary<string, object> DeSerializeJsonDocFromCacheOrResource(string name)
	{
		string path = Path.Combine(Application.persistentDataPath, name);
		if (File.Exists(path))
		{
			try
			{
				IDictionary<string, object> doc = SimpleJson.SimpleJson.DeserializeObject(File.ReadAllText(path)) as IDictionary<string, object>;
				if (doc != null)
					return doc;
			}
			catch (Exception ex)
			{
				Log(ex);
			}
		}
		return DeSerializeJsonDocFromResource(name);
	}

	public static bool SerializeJsonDocToFile(string path, IDictionary<string, object> doc, Action<bool> callback)
	{
		bool status = false;
		try
		{
			File.WriteAllText(path, SimpleJson.SimpleJson.SerializeObject(doc));
			status = true;
		}
		catch (Exception ex)
		{
			Log(ex);
		}
		if (callback != null)
			callback(status);
		return status;
	}
	#endregion

	#region Net and device
	/// <summary>
	/// GETs the url through WWW and hands the finished request to the callback; run it as a job
	/// or coroutine.
	/// </summary>
	public static IEnumerator ExecuteGetCommand(string url, Action<WWW> callback)
	{
		WWW www = new WWW(url);
		yield return www;
		if (callback != null)
			callback(www);
	}

	public static bool IsInternetReachable
	{
		get { return _IsInternetReachable; }
		set { _IsInternetReachable = value; }
	}

	public static string DeviceId
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	public static string DeviceModel
	{
		get { return SystemInfo.deviceModel; }
	}

	/// <summary>
	/// 1, 2, 3... for this run of the game.
	/// </summary>
	public static int GetRequestNumber()
	{
		return Interlocked.Increment(ref _RequestNumber);
	}

	/// <summary>
	/// Only an Android device can have the app installed; elsewhere this is false.
	/// </summary>
	public static bool CheckIfAndroidAppIsInstalled(string packageName)
	{
		if (Application.platform != RuntimePlatform.Android)
			return false;
		AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = player.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaObject packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
		try
		{
			packageManager.Call<AndroidJavaObject>("getPackageInfo", packageName, 0);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// Folder that file updates are saved to; DeSerializeJsonDocFromCacheOrResource reads them there.
	/// </summary>
	public static string FileUpdateLocation
	{
		get { return Application.persistentDataPath; }
	}

	public static string GetFBAvatarURL(string fbId)
	{
		return string.IsNullOrEmpty(fbId) ? string.Empty : string.Format("https://graph.facebook.com/{0}/picture?type=large", fbId);
	}
	#endregion

	#region UI
	/// <summary>
	/// "RRGGBB" or "RRGGBBAA", with or without '#'. White when the code is not valid hex.
	/// </summary>
	public static Color GetColorByCode(string hex)
	{
		if (string.IsNullOrEmpty(hex))
			return Color.white;
		hex = hex.TrimStart('#');
		uint value;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			return Color.white;
		if (hex.Length == 6)
			value = (value << 8) | 0xFF;
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	public static void SetSpriteWithScale(UISprite sprite, string spriteName, float scale)
	{
		if (sprite == null || string.IsNullOrEmpty(spriteName))
			return;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		sprite.width = (int)(sprite.width * scale);
		sprite.height = (int)(sprite.height * scale);
	}

	/// <summary>
	/// Sets the sprite at the given height, keeping its pixel-perfect aspect.
	/// </summary>
	public static void SetSpriteWithHeight(UISprite sprite, string spriteName, int height)
	{
		if (sprite == null || string.IsNullOrEmpty(spriteName))
			return;
		sprite.spriteName = spriteName;
		sprite.MakePixelPerfect();
		if (sprite.height > 0)
			sprite.width = (int)((float)sprite.width * height / sprite.height);
		sprite.height = height;
	}

	/// <summary>
	/// A new vector with the given components; the vector passed in is a copy and is not changed.
	/// </summary>
	public static Vector3 UpdateVector3(this Vector3 vector, float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}
	#endregion
}
