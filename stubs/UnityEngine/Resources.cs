// Stand-in for the Unity engine: Resources.Load and the asset types it hands out (data files or blank placeholders).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A file under Resources/ (path plus any extension) comes back as a TextAsset; any other
		// path gives a blank placeholder: a Texture under Textures/, else a prefab; a missing data
		// file under ConfigFile/ gives null.
		public static Object Load(string path)
		{
			Object asset;
			if (loaded.TryGetValue(path, out asset) && asset) return asset;
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			string file = Path.GetFileName(full);
			string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, file + ".*") : new string[0];
			string last = path.Substring(path.LastIndexOf('/') + 1);
			if (found.Length > 0)
				asset = new TextAsset(File.ReadAllText(found[0])) { name = last };
			else if (path.StartsWith("ConfigFile/"))
				return null;
			else if (path.StartsWith("Textures/"))
				asset = new Texture { name = last };
			else
			{
				GameObject prefab = new GameObject(last, false);
				prefab.template = true;
				prefab.autoComponents = true;
				asset = prefab;
			}
			loaded[path] = asset;
			return asset;
		}

		internal static void Clear()
		{
			loaded.Clear();
		}
	}

	public class TextAsset : Object
	{
		readonly string text;

		public TextAsset(string text)
		{
			this.text = text;
		}

		public override string ToString()
		{
			return text;
		}
	}

	public class Texture : Object
	{
	}

	public class Shader : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class AnimationClip : Object
	{
	}
}
