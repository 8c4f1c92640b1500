// Stand-in of Unity's Resources and assets (TextAsset, Sprite, AudioClip, Font) for running the game here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] data;

		internal TextAsset(string name, byte[] data)
		{
			this.name = name;
			this.data = data;
			Engine.Register(this);
		}

		public byte[] bytes { get { return (byte[])data.Clone(); } }

		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	// The game's art is not here: a loaded sprite is a blank 100 x 100 placeholder.
	public sealed class Sprite : Object
	{
		internal Sprite(string name)
		{
			this.name = name;
			Engine.Register(this);
		}

		public Rect rect { get { return new Rect(0, 0, 100, 100); } }
	}

	public sealed class AudioClip : Object
	{
		internal AudioClip(string name)
		{
			this.name = name;
			Engine.Register(this);
		}
	}

	public sealed class Font : Object
	{
		internal Font(string name)
		{
			this.name = name;
			Engine.Register(this);
		}
	}

	public sealed class Resources
	{
		private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			cache.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A text asset is a file of that path (any extension) in the Resources folder next to the program;
		// art gives a blank placeholder named after the path.
		private static Object Load(string path, Type type)
		{
			string key = type.Name + ":" + path;
			Object cached;
			if (cache.TryGetValue(key, out cached) && cached)
				return cached;
			Object result = null;
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				string file = FindFile(path);
				if (file != null)
					result = new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file));
			}
			if (result == null && (type == typeof(Sprite) || type == typeof(Object)))
				result = new Sprite(path);
			else if (type == typeof(AudioClip))
				result = new AudioClip(path);
			else if (type == typeof(Font))
				result = new Font(path);
			if (result != null)
				cache[key] = result;
			return result;
		}

		// Names match without regard to case, as Unity's Resources do.
		private static string FindFile(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
			for (int i = 0; i < parts.Length && dir != null; i++)
			{
				if (!Directory.Exists(dir))
					return null;
				if (i < parts.Length - 1)
				{
					dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
					continue;
				}
				return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), parts[i], StringComparison.OrdinalIgnoreCase));
			}
			return null;
		}

		// Every live object of the type: inactive ones and prefab templates too.
		public static T[] FindObjectsOfTypeAll<T>() where T : Object
		{
			return Engine.objects.Where(o => !o.destroyed).OfType<T>().ToArray();
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.objects.Where(o => !o.destroyed && type.IsInstanceOfType(o)).ToArray();
		}
	}
}
