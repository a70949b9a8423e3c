// Stand-in for the Unity engine's Time, Input, Screen, Application, PlayerPrefs, Resources and Debug: not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
		internal static float time;
	}

	public enum KeyCode
	{
		Escape,
		Home
	}

	/// The host sets what happens in a frame; keys and mouse buttons last that one frame, acceleration until changed.
	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static HashSet<int> mouseDown = new HashSet<int>();
		internal static HashSet<int> mouseUp = new HashSet<int>();

		public static Vector3 mousePosition { get; internal set; }
		public static Vector3 acceleration { get; internal set; }

		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }

		internal static void endFrame()
		{
			keysDown.Clear();
			mouseDown.Clear();
			mouseUp.Clear();
		}
	}

	public static class Screen
	{
		public static int width = 480;
		public static int height = 854;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static bool runInBackground;

		/// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			Engine.levelToLoad = name;
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("[OpenURL] " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("[Application.Quit]");
			Engine.quit = true;
		}
	}

	/// Kept in memory; Save writes them to the file at path, one key a line, and open reads it back.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints = new Dictionary<string, int>();
		static Dictionary<string, string> strings = new Dictionary<string, string>();
		static string path;

		internal static void open(string file)
		{
			path = file;
			ints.Clear();
			strings.Clear();
			if (!File.Exists(file))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0] == "int")
				{
					ints[parts[1]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
				}
				else if (parts.Length == 3 && parts[0] == "string")
				{
					strings[parts[1]] = parts[2];
				}
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			strings[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
			strings.Clear();
		}

		public static void Save()
		{
			if (null == path)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in ints)
			{
				lines.Add("int\t" + pair.Key + "\t" + pair.Value.ToString(CultureInfo.InvariantCulture));
			}
			foreach (KeyValuePair<string, string> pair in strings)
			{
				lines.Add("string\t" + pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Resources
	{
		/// The prefab the host registered at that path, the same one each time; null for an unknown path.
		public static T Load<T>(string path) where T : Object
		{
			GameObject prefab = Engine.loadPrefab(path);
			if (ReferenceEquals(prefab, null))
			{
				return null;
			}
			return prefab as T ?? prefab.GetComponent<T>();
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}
}
