// Stands in for UnityEngine.Resources and TextAsset of the Unity engine: assets read from the Resources folder
// beside the program. .txt gives a TextAsset, .prefab a template GameObject (each line of the placeholder names a
// component type to add, or "child NAME [TYPE ...]" for a child holding the named components), .png a blank
// Texture2D, .wav an AudioClip.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public static class Resources
	{
		static Dictionary<string, string> files; // path without extension, lower case -> file
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			string key = path.Replace('\\', '/').ToLowerInvariant();
			if (loaded.TryGetValue(key, out Object asset)) return asset;
			if (files == null) Index();
			if (!files.TryGetValue(key, out string file)) return null;
			string stem = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": asset = new TextAsset(File.ReadAllText(file)); break;
				case ".prefab": asset = LoadPrefab(stem, file); break;
				case ".png": asset = new Texture2D(1, 1); break;
				case ".wav": asset = new AudioClip(stem); break;
			}
			asset.name = stem;
			return loaded[key] = asset;
		}

		// Unity frees assets that nothing references; the ones cached here may still be referenced, so they stay.
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

		static void Index()
		{
			files = new Dictionary<string, string>();
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (!Directory.Exists(root)) return;
			string[] kinds = { ".txt", ".prefab", ".png", ".wav" };
			foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				if (!kinds.Contains(Path.GetExtension(file).ToLowerInvariant())) continue;
				string rel = Path.GetRelativePath(root, file).Replace('\\', '/');
				files.TryAdd(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).ToLowerInvariant(), file);
			}
		}

		static GameObject LoadPrefab(string name, string file)
		{
			var go = new GameObject(name, true);
			foreach (string raw in File.ReadAllLines(file))
			{
				string line = raw.Trim();
				if (line.Length == 0) continue;
				if (line.StartsWith("child "))
				{
					string[] words = line.Substring(6).Split(' ', StringSplitOptions.RemoveEmptyEntries);
					var child = new GameObject(words[0], true);
					child.transform.parent = go.transform;
					foreach (string word in words.Skip(1)) AddComponent(child, word, file);
					continue;
				}
				AddComponent(go, line, file);
			}
			return go;
		}

		static void AddComponent(GameObject go, string name, string file)
		{
			Type type = FindComponentType(name);
			if (type == null) Debug.LogError("Resources: no component type " + name + " for " + file);
			else go.AddComponent(type);
		}

		// By simple class name, in the loaded assemblies that are or use this engine stand-in.
		static Type FindComponentType(string name)
		{
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if (a == engine || a.GetReferencedAssemblies().Any(r => r.Name == engine.GetName().Name))
					foreach (Type t in a.GetTypes())
						if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}
	}
}
