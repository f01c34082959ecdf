// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object
// (destroyed objects compare equal to null, as in Unity).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId;
		internal bool m_destroyed;
		internal bool m_dontDestroyOnLoad;
		int m_id = --s_nextId;
		string m_name = "";

		// a component's name is its GameObject's
		public string name
		{
			get { var c = this as Component; return c != null && (object)c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { var c = this as Component; if (c != null && (object)c.m_gameObject != null) c.m_gameObject.m_name = value ?? ""; else m_name = value ?? ""; }
		}
		public HideFlags hideFlags { get; set; }

		// An asset loaded from a bundle reads the bundle's text (its bytes as UTF-8), if it is made
		// of text.
		internal virtual void ReadBundle(string text) { }

		internal Object CloneAsset()
		{
			var o = (Object)MemberwiseClone();
			o.m_id = --s_nextId;
			return o;
		}

		public int GetInstanceID() { return m_id; }
		public override int GetHashCode() { return m_id; }
		public override bool Equals(object other) { return CompareBaseObjects(this, other as Object); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool CompareBaseObjects(Object a, Object b)
		{
			bool aNull = (object)a == null || a.m_destroyed;
			bool bNull = (object)b == null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
		public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }
		public static implicit operator bool(Object exists) { return !CompareBaseObjects(exists, null); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			PlayerLoop.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj)
		{
			if ((object)obj == null || obj.m_destroyed) return;
			PlayerLoop.DestroyNow(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			if (target == null) return;
			GameObject go = target as GameObject ?? (target is Component c ? c.gameObject : null);
			if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
			else target.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, null, null);
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			return Cloner.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		// Active objects in the scene only (not prefab templates, not inactive ones), as Unity.
		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (GameObject go in PlayerLoop.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				// For a type GameObject derives from, such as Object itself, this gives only the
				// GameObjects and none of their components, while Unity returns the components
				// too.
				if (type.IsAssignableFrom(typeof(GameObject))) { list.Add(go); continue; }
				foreach (Component c in go.m_components)
				{
					if (c.m_destroyed || !type.IsInstanceOfType(c)) continue;
					list.Add(c);
				}
			}
			return list.ToArray();
		}
	}

	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2
	}
}
