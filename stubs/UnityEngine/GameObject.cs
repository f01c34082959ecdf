// Stand-in for the Unity engine: UnityEngine.GameObject (components, activation, tags, Find, messages).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		// a prefab asset (Resources.Load): kept out of the scene and the loop, only instantiated
		internal bool m_isTemplate;
		// made in place of missing scene or prefab data: it carries, on demand, the components that
		// the game's code asks of it (the plainest view that the code binds)
		internal bool m_placeholder;
		// kinds of component the code destroyed on it: a placeholder does not get them back on demand
		internal readonly List<Type> m_destroyedKinds = new List<Type>();
		Transform m_transform;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool template)
		{
			this.name = name;
			m_isTemplate = template;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_transform.name = name;
			m_components.Add(m_transform);
			PlayerLoop.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_transform; } }
		public int layer { get; set; }
		public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_tag == tag; }

		// ---- activation ----
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_destroyed || m_isTemplate || !m_activeSelf) return false;
				Transform p = m_transform.m_parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (before != activeInHierarchy) PlayerLoop.HierarchyActiveChanged(this);
		}
		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className)
		{
			Type t = TypeFinder.Find(className, typeof(Component));
			if (t == null) { Debug.LogError("AddComponent asking for invalid class name '" + className + "'"); return null; }
			return AddComponent(t);
		}
		public Component AddComponent(Type componentType) { return Add(componentType, false); }
		// fill: the fields a prefab would set are filled before it wakes (a component on demand)
		Component Add(Type componentType, bool fill)
		{
			if (componentType == typeof(Transform)) return m_transform;
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.m_gameObject = this;
			c.name = name;
			m_components.Add(c);
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (r != null && GetComponent(r) == null) AddComponent(r);
			if (fill) Filler.Fill(this);
			PlayerLoop.ComponentAdded(c);
			return c;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetComponent<T>() { return (T)(object)Get(typeof(T), Assembly.GetCallingAssembly()); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Component GetComponent(Type type) { return Get(type, Assembly.GetCallingAssembly()); }
		internal Component Get(Type type, Assembly caller)
		{
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
			return OnDemand(type, caller);
		}
		// A prefab of a bundle has the child objects that the bundle's text lists, one a line:
		// "path=Component,Component" (a renderer with a material of its own, a skinned one its mesh).
		internal override void ReadBundle(string text)
		{
			foreach (string line in text.Replace("\r", "").Split('\n'))
			{
				string[] parts = line.Split('=');
				if (parts.Length != 2 || line.Contains('\t')) continue;
				Transform t = m_transform;
				foreach (string part in parts[0].Split('/'))
				{
					Transform child = null;
					foreach (Transform c in t.m_children)
						if (c.gameObject.name == part) child = c;
					if (child == null) (child = new GameObject(part) { m_placeholder = true }.transform).SetParent(t, false);
					t = child;
				}
				foreach (string type in parts[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
					if (t.gameObject.AddComponent(TypeFinder.Find(type, typeof(Component))) is Renderer renderer)
					{
						renderer.material = new Material(Shader.Find("Diffuse"));
						if (renderer is SkinnedMeshRenderer skinned) skinned.sharedMesh = new Mesh();
					}
			}
		}
		Component OnDemand(Type type, Assembly caller)
		{
			if (!m_placeholder || m_destroyed || caller == typeof(GameObject).Assembly || !typeof(Component).IsAssignableFrom(type)) return null;
			foreach (Type gone in m_destroyedKinds)
				if (type.IsAssignableFrom(gone)) return null;
			// an abstract kind (NGUI's UITweener): the first of its library's kinds by name stands for
			// the one the prefab had
			if (type.IsAbstract)
			{
				Type kind = null;
				foreach (Type t in type.Assembly.GetTypes())
					if (!t.IsAbstract && !t.ContainsGenericParameters && type.IsAssignableFrom(t) && (kind == null || string.CompareOrdinal(t.Name, kind.Name) < 0)) kind = t;
				if (kind == null) return null;
				type = kind;
			}
			Component c = Add(type, true);
			// a renderer of the missing art draws with a material of its own (Unity's default, Diffuse)
			if (c is Renderer renderer) renderer.material = new Material(Shader.Find("Diffuse"));
			return c;
		}
		public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
		internal Component[] GetComponents(Type type)
		{
			var list = new List<Component>();
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list.ToArray();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetComponentInChildren<T>() { return (T)(object)GetInChildren(typeof(T), Assembly.GetCallingAssembly()); }
		internal Component GetComponentInChildren(Type type) { return GetInChildren(type, typeof(GameObject).Assembly); }
		internal Component GetInChildren(Type type, Assembly caller)
		{
			return ActiveForQuery ? FindInChildren(type) ?? OnDemand(type, caller) : null;
		}
		Component FindInChildren(Type type)
		{
			if (!m_activeSelf) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform child in m_transform.m_children)
			{
				c = child.gameObject.FindInChildren(type);
				if (c != null) return c;
			}
			return null;
		}
		// active up the hierarchy, counting a prefab template as active (its children are queried as in Unity)
		bool ActiveForQuery
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<Component>();
			if (includeInactive || ActiveForQuery) CollectInChildren(typeof(T), list, includeInactive);
			return Cast<T>(list.ToArray());
		}
		void CollectInChildren(Type type, List<Component> list, bool includeInactive)
		{
			if (!m_activeSelf && !includeInactive) return;
			foreach (Component c in m_components)
				if (!c.m_destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_transform.m_children) child.gameObject.CollectInChildren(type, list, includeInactive);
		}

		static T[] Cast<T>(Component[] a)
		{
			var r = new T[a.Length];
			for (int i = 0; i < a.Length; i++) r[i] = (T)(object)a[i];
			return r;
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				bool fromRoot = name.StartsWith("/");
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string first = path.Substring(0, slash), rest = path.Substring(slash + 1);
				foreach (GameObject go in PlayerLoop.SceneObjects())
				{
					if (!go.activeInHierarchy || go.name != first) continue;
					if (fromRoot && go.m_transform.m_parent != null) continue;
					Transform t = go.m_transform.Find(rest);
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in PlayerLoop.SceneObjects())
				if (go.activeInHierarchy && go.name == name) return go;
			return null;
		}
		// ---- messages ----
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = Messages.SendToObject(this, methodName, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
