// Stand-in for the Unity engine: UnityEngine.Resources, loading from the output's Resources/ folder.
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads from the Resources folder next to the program by trying fixed file extensions. Unlike
	/// Unity, every call makes a new object, and a prefab or audio file gives an empty object named
	/// after the file.
	/// </summary>
	public static class Resources
	{
		static readonly string[] s_TextExt = { ".json", ".txt", ".bytes", ".xml", ".csv" };
		static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };
		static readonly string[] s_AudioExt = { ".wav", ".ogg", ".mp3" };

		static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		static string FindFile(string path, string[] exts)
		{
			string basePath = Path.Combine(Root, path.Replace('\\', '/'));
			foreach (string ext in exts)
				if (File.Exists(basePath + ext))
					return basePath + ext;
			return null;
		}

		public static Object Load(string path)
		{
			return Load(path, null);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string file;
			string name = Path.GetFileName(path);
			if (type.IsAssignableFrom(typeof(TextAsset)) && (file = FindFile(path, s_TextExt)) != null)
				return new TextAsset(File.ReadAllBytes(file)) { name = name };
			if (type.IsAssignableFrom(typeof(GameObject)) && FindFile(path, new[] { ".prefab" }) != null)
				return new GameObject(name, true);
			if (type.IsAssignableFrom(typeof(Texture2D)) && (file = FindFile(path, s_ImageExt)) != null)
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(File.ReadAllBytes(file));
				tex.name = name;
				return tex;
			}
			if (type.IsAssignableFrom(typeof(AudioClip)) && FindFile(path, s_AudioExt) != null)
				return new AudioClip { name = name };
			if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract && FindFile(path, new[] { ".asset" }) != null)
			{
				ScriptableObject so = ScriptableObject.CreateInstance(type);
				so.name = name;
				return so;
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}
}
