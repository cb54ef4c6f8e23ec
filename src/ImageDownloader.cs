using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads an image once and keeps it under persistentDataPath/ImageCache, named by the SHA1 of
/// its URL; later requests read the kept file.
/// </summary>
public static class ImageDownloader
{
	private const string CACHE_FOLDER = "ImageCache";

	private static string GetCachePath(string url)
	{
		return Path.Combine(Path.Combine(Application.persistentDataPath, CACHE_FOLDER), Util.SHA1Encode(url));
	}

	/// <summary>
	/// Run as a Job; the callback (may be null) gets the texture, or null when the download failed.
	/// </summary>
	public static IEnumerator DownloadOrGetCachedImage(string url, Action<Texture2D> callback)
	{
		string path = GetCachePath(url);
		bool cached = File.Exists(path);
		WWW www = new WWW(cached ? "file://" + path : url);
		yield return www;

		Texture2D texture = null;
		if (string.IsNullOrEmpty(www.error))
		{
			if (!cached)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllBytes(path, www.bytes);
			}
			texture = www.texture;
		}
		else
		{
			Util.Log("[ImageDownloader] " + url + " " + www.error);
		}

		if (null != callback)
		{
			callback(texture);
		}
	}
}
