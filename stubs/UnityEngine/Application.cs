// Stand-in for Unity's Application, Time, Debug, PlayerPrefs and Resources. PlayerPrefs live in a
// plain text file under persistentDataPath, one "key<TAB>int|string<TAB>value" a line, written on
// every change so progress outlasts the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.platform; } }

		public static int targetFrameRate { get; set; }

		public static string persistentDataPath { get { return Engine.dataPath; } }

		/// <summary>
		/// Only logs; Unity opens the URL in the device's browser or in the app that handles it.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.QuitRequested = true;
		}
	}

	public static class Time
	{
		public static float timeScale { get; set; } = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeSinceLevelLoad { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadResource(path);
		}

		/// <summary>
		/// Unloads nothing and returns a finished operation; Unity's frees the assets that nothing
		/// references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation { isDone = true };
		}
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> _values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		private static Dictionary<string, object> Values
		{
			get
			{
				if (_values == null)
					Load();
				return _values;
			}
		}

		internal static void Reload()
		{
			_values = null;
		}

		private static void Load()
		{
			_values = new Dictionary<string, object>();
			if (!File.Exists(FilePath))
				return;
			foreach (string line in File.ReadAllLines(FilePath))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
					continue;
				int number;
				if (parts[1] == "int" && int.TryParse(parts[2], out number))
					_values[parts[0]] = number;
				else if (parts[1] == "string")
					_values[parts[0]] = parts[2];
			}
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			// Tabs and newlines become spaces so each entry stays on one line of the file; Unity
			// stores the string unchanged.
			Values[key] = value.Replace('\t', ' ').Replace('\n', ' ');
			Save();
		}
	}
}
