// Stand-in of Unity's Application, Debug, PlayerPrefs, Time, Screen and SceneManager for running the game here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.Internal;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer,
		LinuxEditor
	}

	public sealed class Application
	{
		// No internet here.
		public static NetworkReachability internetReachability { get { return NetworkReachability.NotReachable; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		// The folder in GAME_DATA_DIR, else GameData under the user's local application data; created if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "GameData");
				dir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		// The Player's loop ends after this frame.
		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public sealed class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(Text(message));
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("[Warning] " + Text(message));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("[Error] " + Text(message));
		}

		private static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	// Kept in the file "<data folder>.playerprefs" beside the data folder (never inside it), written on each change.
	public sealed class PlayerPrefs
	{
		private static Dictionary<string, string> values = new Dictionary<string, string>();
		private static string loadedFile;

		private static string FilePath()
		{
			string file = Application.persistentDataPath + ".playerprefs";
			if (file != loadedFile)
			{
				values = new Dictionary<string, string>();
				if (File.Exists(file))
				{
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0)
							values[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
				loadedFile = file;
			}
			return file;
		}

		private static void Write(string key, string value)
		{
			string file = FilePath();
			values[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(file, lines, Encoding.UTF8);
		}

		internal static void Forget()
		{
			loadedFile = null;
		}

		public static void SetInt(string key, int value)
		{
			Write(key, value.ToString());
		}

		public static int GetInt(string key, int defaultValue)
		{
			FilePath();
			string value;
			int result;
			return values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static bool HasKey(string key)
		{
			FilePath();
			return values.ContainsKey(key);
		}
	}

	public sealed class Time
	{
		// The real time of the last frame, set by the engine each frame.
		public static float deltaTime { get; internal set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public sealed class Screen
	{
		public static int width { get { return 1136; } }

		public static int height { get { return 640; } }

		public static float dpi { get { return 160; } }

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		private readonly bool valid;

		internal Scene(bool valid)
		{
			this.valid = valid;
		}

		public bool IsValid()
		{
			return valid;
		}
	}

	public class SceneManager
	{
		// Progress rises to 0.9 over a few frames; the scene loads at the end of a frame once allowSceneActivation is set.
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return Engine.QueueSceneLoad(sceneName);
		}
	}
}
