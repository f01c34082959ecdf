// Stand-in for the Unity engine: what Instantiate and the serializer do to an object's fields
// (copying into a clone with references re-pointed; filling the fields a scene or prefab would set).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Serialized
	{
		internal const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// stand-in types (this assembly) keep their whole state as engine objects; a project's script
		// keeps what Unity's serializer keeps: public or [SerializeField] fields
		internal static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType, true);
		}

		// what Unity's serializer keeps: primitives, enums, strings, engine objects and structs,
		// [Serializable] classes and structs of the project, and arrays / List<T> of those
		static bool IsSerializable(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (IsList(t)) return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType && IsEngineType(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
		}

		// the fields of t and its bases below the engine's base classes
		internal static IEnumerable<FieldInfo> FieldsOf(Type t)
		{
			for (; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields)) yield return f;
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
	}

	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = original.CloneAsset();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(srcRoot, null, map, pairs);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
			Transform st = srcRoot.transform, dt = root.transform;
			dt.localPosition = position ?? st.position;
			dt.localRotation = rotation ?? st.rotation;
			dt.localScale = st.localScale;
			if (srcRoot.m_activeSelf) root.SetActive(true);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var dst = new GameObject(src.name);
			dst.m_activeSelf = parent == null ? false : src.m_activeSelf;
			dst.tag = src.tag;
			dst.m_placeholder = src.m_placeholder;
			dst.layer = src.layer;
			map[src] = dst;
			Transform st = src.transform, dt = dst.transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null) { dt.m_parent = parent; parent.m_children.Add(dt); }
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var d = (Component)Activator.CreateInstance(c.GetType(), true);
				d.m_gameObject = dst;
				if (c is Behaviour b) ((Behaviour)d).m_enabled = b.m_enabled;
				dst.m_components.Add(d);
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform child in st.m_children)
				if (!child.m_destroyed) CloneTree(child.gameObject, dt, map, pairs);
			return dst;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Serialized.FieldsOf(src.GetType()))
			{
				if (f.IsStatic || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
				if (!Serialized.IsEngineType(f.DeclaringType) && !Serialized.IsSerialized(f)) continue;
				f.SetValue(dst, CopyValue(f.GetValue(src), map));
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object) return map.TryGetValue(v, out object m) ? m : v;
			if (v is Array a)
			{
				var copy = (Array)a.Clone();
				if (a.Rank == 1) for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (Serialized.IsList(v.GetType()))
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in (IList)v) copy.Add(Remap(e, map));
				return copy;
			}
			return v;
		}

		static object Remap(object e, Dictionary<object, object> map)
		{
			return e != null && map.TryGetValue(e, out object m) ? m : e;
		}
	}

	// Unity's serializer: the fields that a scene or prefab would set are never left null.
	internal static class Filler
	{
		/// <summary>
		/// Unity stops nesting serializable classes at a depth of 10; this stub stops at 3.
		/// </summary>
		const int MaxDepth = 3;

		internal static void Fill(GameObject go) { FillObject(go, 0, new List<Type>()); }

		static void FillObject(GameObject go, int depth, List<Type> path)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (Serialized.IsEngineType(c.GetType())) continue;
				path.Add(c.GetType());
				FillFields(c, go, depth, path);
				path.RemoveAt(path.Count - 1);
			}
		}

		static void FillFields(object target, GameObject owner, int depth, List<Type> path)
		{
			foreach (FieldInfo f in Serialized.FieldsOf(target.GetType()))
			{
				if (Serialized.IsEngineType(f.DeclaringType) || !Serialized.IsSerialized(f)) continue;
				if (f.GetValue(target) != null) continue;
				Type ft = f.FieldType;
				if (ft == typeof(string)) f.SetValue(target, "");
				else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
				else if (Serialized.IsList(ft)) f.SetValue(target, Activator.CreateInstance(ft));
				else if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
				{
					if (depth >= MaxDepth || path.Contains(ft) || ft.IsAbstract || ft.ContainsGenericParameters) continue;
					// the child of that name when the scene already holds one
					Transform held = owner.transform.Find(f.Name);
					GameObject child = held != null ? held.gameObject : new GameObject(f.Name) { m_placeholder = true, m_activeSelf = false };
					if (held == null) child.transform.SetParent(owner.transform, false);
					if (ft == typeof(GameObject)) { if (held == null) child.SetActive(true); f.SetValue(target, child); continue; }
					f.SetValue(target, child.GetComponent(ft) ?? child.AddComponent(ft));
					path.Add(ft);
					FillObject(child, depth + 1, path);
					path.RemoveAt(path.Count - 1);
					// a new child wakes up once its own fields are filled, as a prefab's objects do
					if (held == null) child.SetActive(true);
				}
				else if (ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && !path.Contains(ft) && depth < MaxDepth
					&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				{
					object inst = Activator.CreateInstance(ft, true);
					f.SetValue(target, inst);
					path.Add(ft);
					FillFields(inst, owner, depth + 1, path);
					path.RemoveAt(path.Count - 1);
				}
			}
		}
	}
}
