// Stand-in for the Unity engine: the player loop (script messages in Unity's order, destroys at the
// end of the frame, scene loads) and the lookup of script messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class PlayerLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> s_pendingDestroys = new List<KeyValuePair<Object, float>>();
		static float s_fixedAccumulator;
		internal static bool s_inFixedUpdate;
		static bool s_quitSent;

		internal static void Register(GameObject go) { s_objects.Add(go); }

		// Live objects of the scene (prefab templates and their children left out).
		internal static List<GameObject> SceneObjects()
		{
			var list = new List<GameObject>(s_objects.Count);
			foreach (GameObject go in s_objects)
				if (!go.m_destroyed && !go.transform.root.gameObject.m_isTemplate) list.Add(go);
			return list;
		}

		// ---- the life cycle of components ----
		internal static void ComponentAdded(Component c)
		{
			if (c.gameObject.activeInHierarchy) Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.m_destroyed) return;
			if (!c.m_awoken)
			{
				c.m_awoken = true;
				Messages.SendLoop(c, "Awake");
			}
			var b = c as Behaviour;
			if (!c.m_destroyed && !c.m_enabledSent && (b == null || b.m_enabled) && c.gameObject.activeInHierarchy)
			{
				c.m_enabledSent = true;
				Messages.SendLoop(c, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			if (c.m_enabledSent)
			{
				c.m_enabledSent = false;
				Messages.SendLoop(c, "OnDisable");
			}
		}

		internal static void UpdateEnabledState(Behaviour b)
		{
			if (b.m_destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.m_enabled) Activate(b);
			else Deactivate(b);
		}

		// The object's activeInHierarchy flipped: its subtree wakes / enables, or disables and stops coroutines.
		internal static void HierarchyActiveChanged(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (GameObject o in Subtree(go))
			{
				if (o.m_destroyed || o.activeInHierarchy != active) continue;
				foreach (Component c in o.m_components.ToArray())
				{
					if (active) Activate(c);
					else
					{
						Deactivate(c);
						if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
					}
				}
			}
		}

		static List<GameObject> Subtree(GameObject go)
		{
			var list = new List<GameObject>();
			var stack = new Stack<Transform>();
			stack.Push(go.transform);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				list.Add(t.gameObject);
				for (int i = t.m_children.Count - 1; i >= 0; i--) stack.Push(t.m_children[i]);
			}
			return list;
		}

		// Components that take loop messages this frame: on active objects, enabled, awake.
		static List<Component> Running()
		{
			var list = new List<Component>();
			foreach (GameObject go in s_objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.m_components)
					if (!c.m_destroyed && c.m_enabledSent) list.Add(c);
			}
			return list;
		}

		static void RunStarts()
		{
			foreach (Component c in Running())
			{
				if (c.m_started || c.m_destroyed || !c.m_enabledSent) continue;
				c.m_started = true;
				Messages.SendLoop(c, "Start");
			}
		}

		static void Send(string message)
		{
			foreach (Component c in Running())
				if (c.m_started && !c.m_destroyed && c.m_enabledSent) Messages.SendLoop(c, message);
		}

		internal static void SendToAll(string message, object arg, bool hasArg)
		{
			foreach (Component c in Running())
				if (!c.m_destroyed) Messages.SendLoop(c, message, arg, hasArg);
		}

		// ---- one frame ----
		internal static void Step()
		{
			Application.ProcessPendingLoad();
			Time.Advance(Player.FrameTime);
			RunStarts();
			s_fixedAccumulator += Time.deltaTime;
			s_inFixedUpdate = true;
			try
			{
				while (Time.fixedDeltaTime > 0f && s_fixedAccumulator >= Time.fixedDeltaTime)
				{
					s_fixedAccumulator -= Time.fixedDeltaTime;
					Send("FixedUpdate");
				}
			}
			finally { s_inFixedUpdate = false; }
			Send("Update");
			Invokes.Tick();
			Coroutines.Tick(false);
			RunStarts();
			Send("LateUpdate");
			Coroutines.Tick(true);
			DoPendingDestroys();
			if (Application.s_quit && !s_quitSent)
			{
				s_quitSent = true;
				SendToAll("OnApplicationQuit", null, false);
			}
		}

		// ---- destroying ----
		internal static void ScheduleDestroy(Object obj, float when)
		{
			s_pendingDestroys.Add(new KeyValuePair<Object, float>(obj, when));
		}

		static void DoPendingDestroys()
		{
			var due = new List<Object>();
			for (int i = 0; i < s_pendingDestroys.Count; i++)
			{
				if (s_pendingDestroys[i].Value > Time.time) continue;
				due.Add(s_pendingDestroys[i].Key);
				s_pendingDestroys.RemoveAt(i--);
			}
			foreach (Object o in due) DestroyNow(o);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go) { DestroyGameObject(go); return; }
			if (obj is Transform)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return;
			}
			if (obj is Component c)
			{
				Deactivate(c);
				if (c.m_awoken) Messages.SendLoop(c, "OnDestroy");
				EndComponent(c);
				c.gameObject.m_components.Remove(c);
				c.gameObject.m_destroyedKinds.Add(c.GetType());
				return;
			}
			obj.m_destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = Subtree(go);
			foreach (GameObject o in tree)
				foreach (Component c in o.m_components.ToArray()) Deactivate(c);
			foreach (GameObject o in tree)
				foreach (Component c in o.m_components.ToArray())
					if (c.m_awoken && !c.m_destroyed) Messages.SendLoop(c, "OnDestroy");
			Transform parent = go.transform.m_parent;
			if (parent != null) parent.m_children.Remove(go.transform);
			go.transform.m_parent = null;
			foreach (GameObject o in tree)
			{
				foreach (Component c in o.m_components) EndComponent(c);
				o.m_destroyed = true;
			}
			s_objects.RemoveAll(o => o.m_destroyed);
		}

		static void EndComponent(Component c)
		{
			c.m_destroyed = true;
			if (c is MonoBehaviour mb)
			{
				Coroutines.StopAll(mb);
				Invokes.Cancel(mb);
			}
		}

		// Scene change: every root object not kept by DontDestroyOnLoad goes at once.
		internal static void DestroySceneObjects()
		{
			foreach (GameObject go in SceneObjects())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyGameObject(go);
		}

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null) DestroyGameObject(go);
			foreach (GameObject go in s_objects) go.m_destroyed = true;
			s_objects.Clear();
			s_pendingDestroys.Clear();
			s_fixedAccumulator = 0f;
			s_quitSent = false;
			Coroutines.Clear();
			Invokes.Clear();
		}
	}

	// Script messages found by name through reflection (private and inherited ones too).
	internal static class Messages
	{
		static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

		// A method called name: with argCount (0 or 1) parameters preferred, else the other form.
		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
			MethodInfo other = null;
			for (Type t = type; t != null && t != typeof(object) && found == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argCount) { found = m; break; }
					if (n <= 1 && other == null) other = m;
				}
			}
			found = found ?? other;
			s_cache[key] = found;
			return found;
		}

		internal static object Call(Component target, MethodInfo m, object arg)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				args = new[] { arg };
			}
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return null;
		}

		// A message of the player loop; a coroutine-shaped one (IEnumerator Start) runs as a coroutine.
		internal static void SendLoop(Component c, string name) { SendLoop(c, name, null, false); }
		internal static bool SendLoop(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Find(c.GetType(), name, hasArg ? 1 : 0);
			if (m == null) return false;
			if (!hasArg && m.GetParameters().Length != 0) return false;
			object r = Call(c, m, arg);
			if (r is IEnumerator routine && c is MonoBehaviour mb && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
				Coroutines.Start(mb, routine, null);
			return true;
		}

		// SendMessage: every MonoBehaviour of the object that has the method.
		internal static bool SendToObject(GameObject go, string name, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed || !(c is MonoBehaviour)) continue;
				received |= SendLoop(c, name, value, hasValue);
			}
			return received;
		}
	}

	// Invoke, on scaled time.
	internal static class Invokes
	{
		class Entry { public MonoBehaviour owner; public string name; public float at; public bool dead; }
		static readonly List<Entry> s_entries = new List<Entry>();

		internal static void Add(MonoBehaviour owner, string name, float time)
		{
			s_entries.Add(new Entry { owner = owner, name = name, at = Time.time + time });
		}

		internal static void Cancel(MonoBehaviour owner)
		{
			s_entries.RemoveAll(e => e.owner == (object)owner);
		}

		internal static void Tick()
		{
			foreach (Entry e in s_entries.ToArray())
			{
				if (e.at > Time.time) continue;
				e.dead = true;
				if (e.owner.m_destroyed) continue;
				if (!Messages.SendLoop(e.owner, e.name, null, false))
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
			}
			s_entries.RemoveAll(e => e.dead);
		}

		internal static void Clear() { s_entries.Clear(); }
	}

	// Types by simple name among the loaded assemblies (AddComponent(string), prefab scripts).
	internal static class TypeFinder
	{
		static readonly Dictionary<(string, Type), Type> s_cache = new Dictionary<(string, Type), Type>();

		internal static Type Find(string name, Type baseType)
		{
			if (s_cache.TryGetValue((name, baseType), out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string an = a.GetName().Name;
				if (a.IsDynamic || an.StartsWith("System") || an.StartsWith("Microsoft")) continue;
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || t.Name != name || t.IsAbstract || t.ContainsGenericParameters || !baseType.IsAssignableFrom(t)) continue;
					// the project's own (global namespace) type wins over a library's of the same name
					if (found == null || string.IsNullOrEmpty(t.Namespace)) found = t;
				}
			}
			s_cache[(name, baseType)] = found;
			return found;
		}
	}
}
