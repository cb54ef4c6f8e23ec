using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads profile pictures once and keeps them in a cache folder under persistentDataPath.
/// Callbacks are kept per URL, so a screen that goes away can drop its callbacks with
/// RemoveCallbackForKey and a picture asked for twice is downloaded once.
/// </summary>
public static class FacebookPictureDownloader
{
	public const string CACHE_FOLDER = "fbcache";

	static readonly Dictionary<string, Action<Texture2D>> _Callbacks = new Dictionary<string, Action<Texture2D>>();

	/// <summary>
	/// A cached picture is handed over at once; otherwise it is downloaded and cached. A failed
	/// download hands over null.
	/// </summary>
	public static void DownloadPictureFromURL(string url, Action<Texture2D> callback)
	{
		string cachePath = GetCachePath(url);
		if (File.Exists(cachePath))
		{
			GetLocalPicture(cachePath, callback);
			return;
		}

		bool isDownloading = _Callbacks.ContainsKey(url);
		if (isDownloading)
		{
			_Callbacks[url] += callback;
		}
		else
		{
			_Callbacks[url] = callback;
			Job.Create(Download(url, cachePath));
		}
	}

	/// <summary>
	/// Reads a picture file from the device; null when there is none.
	/// </summary>
	public static void GetLocalPicture(string url, Action<Texture2D> callback)
	{
		Texture2D texture = null;
		if (File.Exists(url))
		{
			texture = new Texture2D(2, 2);
			texture.LoadImage(File.ReadAllBytes(url));
		}
		if (callback != null)
		{
			callback(texture);
		}
	}

	/// <summary>
	/// The download goes on and is still cached; only the callbacks waiting for it are dropped.
	/// </summary>
	public static void RemoveCallbackForKey(string url)
	{
		if (!string.IsNullOrEmpty(url) && _Callbacks.ContainsKey(url))
		{
			_Callbacks[url] = null;
		}
	}

	public static void ClearFBCache(string folder)
	{
		string path = Path.Combine(Application.persistentDataPath, folder);
		if (Directory.Exists(path))
		{
			Directory.Delete(path, true);
		}
	}

	static string GetCachePath(string url)
	{
		return Path.Combine(Application.persistentDataPath, CACHE_FOLDER, Util.SHA1Encode(url));
	}

	static IEnumerator Download(string url, string cachePath)
	{
		WWW www = new WWW(url);
		yield return www;

		Texture2D texture = null;
		if (string.IsNullOrEmpty(www.error))
		{
			texture = www.texture;
			Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
			File.WriteAllBytes(cachePath, www.bytes);
		}
		else
		{
			Util.Log("[FacebookPictureDownloader] " + url + " : " + www.error);
		}

		Action<Texture2D> callback = _Callbacks[url];
		_Callbacks.Remove(url);
		if (callback != null)
		{
			callback(texture);
		}
	}
}
