// Stand-in for the Unity engine (UnityEngine): Resources, loads from the Resources folder beside the built assemblies; blank placeholders for what is missing.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public sealed class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml" };
		private static readonly string[] ImageExtensions = { ".png", ".jpg", ".jpeg" };
		private static readonly string[] SoundExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };

		// Loaded once per path and type, as Unity keeps an asset loaded.
		private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

		internal static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string key = type.FullName + "|" + path.Replace('\\', '/').ToLowerInvariant();
			Object cached;
			if (s_Loaded.TryGetValue(key, out cached) && cached)
				return cached;
			Object result = LoadFresh(path, type);
			if (result != null)
				s_Loaded[key] = result;
			return result;
		}

		private static Object LoadFresh(string path, Type type)
		{
			string file = FindFile(path);
			string assetName = Path.GetFileName(path);
			if (file != null)
			{
				string ext = Path.GetExtension(file).ToLowerInvariant();
				if (Array.IndexOf(ImageExtensions, ext) >= 0 && type.IsAssignableFrom(typeof(Texture2D)))
				{
					Texture2D tex = new Texture2D(2, 2);
					tex.LoadImage(File.ReadAllBytes(file));
					tex.name = assetName;
					return tex;
				}
				if (Array.IndexOf(SoundExtensions, ext) >= 0 && type.IsAssignableFrom(typeof(AudioClip)))
					return new AudioClip(assetName, 0f);
				if (Array.IndexOf(TextExtensions, ext) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
					return new TextAsset(assetName, File.ReadAllBytes(file));
			}
			// Missing: blank placeholders for textures and sounds, a blank prefab for a prefab.
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.name = assetName;
				return tex;
			}
			if (type == typeof(AudioClip))
				return new AudioClip(assetName, 0f);
			// For a path with no asset, Unity's Resources.Load gives null; this stub gives null
			// only for other types.
			if (file == null && (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
			{
				GameObject prefab = new GameObject(assetName, true);
				if (typeof(Component).IsAssignableFrom(type) && type != typeof(Component) && type != typeof(Transform) && !type.IsAbstract)
					prefab.AddComponent(type);
				Debug.LogWarning("Resources.Load: no prefab '" + path + "', using a blank one");
				if (typeof(Component).IsAssignableFrom(type))
					return prefab.GetComponent(type);
				return prefab;
			}
			return null;
		}

		// The file whose path without extension matches, letter case aside.
		private static string FindFile(string path)
		{
			string dir = Root;
			string[] parts = path.Replace('\\', '/').Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				if (!Directory.Exists(dir))
					return null;
				string next = null;
				foreach (string d in Directory.GetDirectories(dir))
				{
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase))
					{
						next = d;
						break;
					}
				}
				if (next == null)
					return null;
				dir = next;
			}
			if (!Directory.Exists(dir))
				return null;
			string name = parts[parts.Length - 1];
			foreach (string f in Directory.GetFiles(dir))
			{
				if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase))
					continue;
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase))
					return f;
			}
			return null;
		}

		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			List<T> result = new List<T>();
			foreach (Object o in Engine.FindAllObjects(typeof(T)))
				result.Add((T)o);
			return result.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Nothing is freed and the operation is done at once, and cached loads stay cached;
			// Unity unloads unreferenced assets over later frames.
			AsyncOperation op = new AsyncOperation();
			op.m_Done = true;
			return op;
		}

		internal static void Forget()
		{
			s_Loaded.Clear();
		}
	}
}
