// Stand-in for the Unity player itself (not an engine API): what the player and the scene files do,
// for the host program and the tests: the scene registry, the frame loop, building scene objects.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Player
	{
		static readonly Stopwatch s_clock = Stopwatch.StartNew();

		// game time per frame (Time.deltaTime is FrameTime * Time.timeScale)
		public static float FrameTime = 1f / 60f;
		// when true, Step sleeps so that a frame lasts at least FrameTime of wall time
		public static bool Realtime;

		// folder of Application.persistentDataPath (PlayerPrefs live there)
		public static string DataPath
		{
			get { return Application.persistentDataPath; }
			set { Application.persistentDataPath = value; }
		}

		// host: what building the scene of that name does (the scene's root objects)
		public static void RegisterScene(string name, Action build)
		{
			for (int i = 0; i < Application.s_scenes.Count; i++)
				if (Application.s_scenes[i].Key == name) { Application.s_scenes[i] = new System.Collections.Generic.KeyValuePair<string, Action>(name, build); return; }
			Application.s_scenes.Add(new System.Collections.Generic.KeyValuePair<string, Action>(name, build));
		}

		// one frame: pending scene load, Start, FixedUpdate(s), Update, Invokes, coroutines, LateUpdate,
		// end of frame (WaitForEndOfFrame, destroys)
		public static void Step()
		{
			long start = s_clock.ElapsedTicks;
			PlayerLoop.Step();
			if (Realtime)
			{
				double left = FrameTime - (s_clock.ElapsedTicks - start) / (double)Stopwatch.Frequency;
				if (left > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left));
			}
		}

		// frames until Application.Quit() is called or maxFrames pass; returns the frames run
		public static int Run(int maxFrames)
		{
			int n = 0;
			while (n < maxFrames && !Application.s_quit) { Step(); n++; }
			return n;
		}

		public static bool RunUntil(Func<bool> done, int maxFrames)
		{
			for (int n = 0; n < maxFrames; n++)
			{
				if (done()) return true;
				if (Application.s_quit) return false;
				Step();
			}
			return done();
		}

		// a scene object: components added, fields filled as for a prefab, then Awake/OnEnable; as the
		// scene's data is missing, it carries on demand what the code asks of it
		public static GameObject Build(string name, params Type[] components)
		{
			var go = new GameObject(name) { m_placeholder = true };
			go.m_activeSelf = false;
			foreach (Type t in components) go.AddComponent(t);
			Filler.Fill(go);
			go.SetActive(true);
			return go;
		}

		// host: what a prefab's file sets on it (its Resources path, the template just built from it)
		public static Action<string, GameObject> PrefabBuilt;

		// tests: a WWW request is on its way (its answer not in yet)
		public static bool Waiting { get { return WWW.s_pending > 0; } }

		// a finger taps the screen: the next frame sees the mouse button go down
		public static void Press() { Input.s_pressFrame = Time.frameCount + 1; }

		// tests: every object destroyed at once, time and frame count to 0, scene name cleared, no finger down,
		// quit flag cleared, PlayerPrefs reloaded, frames no longer kept to the clock; the scene registry is kept
		public static void Reset()
		{
			Realtime = false;
			PlayerLoop.Reset();
			Resources.Reset();
			Time.Reset();
			Application.Reset();
			PlayerPrefs.Reload();
			Input.s_pressFrame = -1;
		}
	}
}
