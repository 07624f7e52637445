// Stand-in for the Unity 3.x engine (UnityEngine), which cannot be had here: Application, Screen, Time,
// PlayerPrefs, Resources and Debug. What a player would see of them is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { WindowsPlayer, WindowsWebPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static bool isWebPlayer;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }

		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Unity's LoadLevelAsync returns an AsyncOperation; this stub returns nothing and queues
		/// the load exactly as LoadLevel does.
		/// </summary>
		public static void LoadLevelAsync(string name) { Engine.RequestLoad(name); }
		public static void LoadLevelAsync(int index) { Engine.RequestLoad(index); }

		/// <summary>
		/// Prints a line instead of opening the address in a browser as Unity does.
		/// </summary>
		public static void OpenURL(string url) {
			Engine.Print("url " + url);
		}

		public static void ExternalEval(string script) {
			Engine.Print("page " + script);
		}

		public static void ExternalCall(string functionName, params object[] args) {
			Engine.Print("page " + functionName + " " + string.Join(" ", args));
		}
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Fixed at 0.02 and read-only here; in Unity fixedDeltaTime is a timestep that can be set.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float realtimeSinceStartup { get { return (float)Engine.realtime; } }
	}

	public static class PlayerPrefs {
		static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>(StringComparer.Ordinal);

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) {
			object v;
			return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { prefs[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) {
			object v;
			return prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}
		public static void SetString(string key, string value) { prefs[key] = value; }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
		public static void DeleteAll() { prefs.Clear(); }

		// ---------- the host's part: every pref as key=value, sorted; and the file they are kept in ----------

		public static IEnumerable<string> Lines() {
			foreach (KeyValuePair<string, object> p in prefs)
				yield return p.Key + "=" + p.Value;
		}

		public static void Load(string file) {
			if (!File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] parts = line.Split(new char[] { '\t' }, 3);
				if (parts.Length == 3)
					prefs[parts[1]] = parts[0] == "int" ? (object)int.Parse(parts[2]) : parts[2];
			}
		}

		public static void Save(string file) {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> p in prefs)
				lines.Add((p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + p.Value);
			File.WriteAllLines(file, lines);
		}
	}

	public static class Resources {
		public static Object Load(string path) {
			Object asset;
			return Engine.resources.TryGetValue(path, out asset) ? asset : null;
		}

		/// <summary>
		/// Empty here: Unity frees assets that nothing references any longer.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.Print("log " + message);
		}

		public static void LogError(object message) {
			Engine.Print("error " + message);
		}
	}
}
