// Stand-in for the Unity engine: UnityEngine.Application (scene loading through the registry that
// the host fills with Player.RegisterScene, platform, paths, quitting).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		internal static readonly List<KeyValuePair<string, Action>> s_scenes = new List<KeyValuePair<string, Action>>();
		static string s_pendingLevel;
		static AsyncOperation s_pendingOperation;
		static string s_loadedLevelName = "";
		static int s_loadedLevel = -1;
		static string s_persistentDataPath;
		internal static bool s_quit;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return s_loadedLevelName; } }

		// a folder the host may set; by default one under the temp dir
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null) persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-player-data");
				return s_persistentDataPath;
			}
			set
			{
				s_persistentDataPath = value;
				Directory.CreateDirectory(value);
				PlayerPrefs.Reload();
			}
		}
		// as in the editor, where the project's tools run: the project's Assets folder, the project
		// being the folder above (persistentDataPath), so what the code keeps beside it lands there
		public static string dataPath { get { return Path.Combine(persistentDataPath, "Assets"); } }

		public static void Quit() { s_quit = true; }

		static int SceneIndex(string name)
		{
			for (int i = 0; i < s_scenes.Count; i++) if (s_scenes[i].Key == name) return i;
			return -1;
		}
		static bool CanLoad(string name)
		{
			if (SceneIndex(name) >= 0) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		// The load happens at the start of the next frame: the old scene goes, the new one is built.
		public static void LoadLevel(string name)
		{
			if (!CanLoad(name)) return;
			s_pendingLevel = name;
			s_pendingOperation = null;
		}
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			if (!CanLoad(name)) return null;
			s_pendingLevel = name;
			s_pendingOperation = op;
			return op;
		}

		internal static void ProcessPendingLoad()
		{
			if (s_pendingLevel == null) return;
			AsyncOperation op = s_pendingOperation;
			if (op != null)
			{
				if (op.m_progress < 0.9f) { op.m_progress = 0.9f; return; }
			}
			string name = s_pendingLevel;
			s_pendingLevel = null;
			s_pendingOperation = null;
			PlayerLoop.DestroySceneObjects();
			s_loadedLevel = SceneIndex(name);
			s_loadedLevelName = name;
			try { s_scenes[s_loadedLevel].Value?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			if (op != null) { op.m_progress = 1f; op.m_isDone = true; }
			PlayerLoop.SendToAll("OnLevelWasLoaded", s_loadedLevel, true);
		}

		internal static void Reset()
		{
			s_pendingLevel = null;
			s_pendingOperation = null;
			s_loadedLevelName = "";
			s_loadedLevel = -1;
			s_quit = false;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		XBOX360 = 10,
		Android = 11
	}
}
