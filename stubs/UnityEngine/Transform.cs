// Stand-in for the Unity engine: UnityEngine.Transform (the hierarchy; world position, rotation and
// scale composed through the parents).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		// ---- hierarchy ----
		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
		internal void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_parent) return;
			for (Transform p = parent; p != null; p = p.m_parent)
				if (p == this) { Debug.LogError("Cannot make a transform a child of itself or its children"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_parent != null) m_parent.m_children.Remove(this);
			m_parent = parent;
			if (parent != null) parent.m_children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parent != null ? parent.lossyScale : Vector3.one;
				m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (wasActive != gameObject.activeInHierarchy) PlayerLoop.HierarchyActiveChanged(gameObject);
		}
		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		internal Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
		public int childCount { get { return m_children.Count; } }
		public Transform GetChild(int index) { return m_children[index]; }
		// name, or a path "a/b/c" below this transform; inactive children are found too. A
		// placeholder (missing prefab data) has, when the game's code asks, the child it names.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Transform Find(string name) { return Find(name, Assembly.GetCallingAssembly()); }
		Transform Find(string name, Assembly caller)
		{
			if (name == null) return null;
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform found = null;
				foreach (Transform c in t.m_children)
					if (!c.m_destroyed && c.gameObject.name == part) { found = c; break; }
				if (found == null && t.gameObject.m_placeholder && !t.m_destroyed && caller != typeof(Transform).Assembly)
				{
					found = new GameObject(part) { m_placeholder = true }.transform;
					found.SetParent(t, false);
				}
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Transform FindChild(string name) { return Find(name, Assembly.GetCallingAssembly()); }

		public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

		// ---- local and world placement ----
		public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
		public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
		public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
		public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
			set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
			set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		internal Vector3 lossyScale
		{
			get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
			return m_parent != null ? m_parent.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = m_parent != null ? m_parent.InverseTransformPoint(position) : position;
			p = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
			return new Vector3(Div(p.x, m_localScale.x), Div(p.y, m_localScale.y), Div(p.z, m_localScale.z));
		}

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, Vector3.up);
		}
	}
}
