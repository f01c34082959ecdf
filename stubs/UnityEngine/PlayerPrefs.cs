// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in a JSON file under
// Application.persistentDataPath (written at each change).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Store Prefs
		{
			get
			{
				if (s_store == null)
				{
					string path = FilePath;
					try { s_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : null; }
					catch (JsonException e) { Debug.LogWarning("PlayerPrefs: " + path + " unreadable: " + e.Message); }
					s_store = s_store ?? new Store();
				}
				return s_store;
			}
		}

		// read again from the file (a new persistentDataPath, or a test's reset)
		internal static void Reload() { s_store = null; }

		static void Remove(string key)
		{
			Prefs.ints.Remove(key);
			Prefs.floats.Remove(key);
			Prefs.strings.Remove(key);
		}

		public static void SetInt(string key, int value) { Remove(key); Prefs.ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Prefs.floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Prefs.strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Prefs.ints.TryGetValue(key, out int v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Prefs.floats.TryGetValue(key, out float v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { return Prefs.strings.TryGetValue(key, out string v) ? v : defaultValue; }

		public static bool HasKey(string key) { return Prefs.ints.ContainsKey(key) || Prefs.floats.ContainsKey(key) || Prefs.strings.ContainsKey(key); }
		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_store = new Store(); Save(); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
