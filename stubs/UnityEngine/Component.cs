// Stand-in for the Unity engine: UnityEngine.Component and UnityEngine.Behaviour.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		// player loop state: Awake sent, OnEnable sent (and not yet OnDisable), Start sent
		internal bool m_awoken, m_enabledSent, m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject != null ? m_gameObject.transform : null; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }
		// Unity 4's shortcut to the object's Renderer
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetComponent<T>() { return (T)(object)m_gameObject.Get(typeof(T), Assembly.GetCallingAssembly()); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public Component GetComponent(Type type) { return m_gameObject.Get(type, Assembly.GetCallingAssembly()); }
		[MethodImpl(MethodImplOptions.NoInlining)]
		public T GetComponentInChildren<T>() { return (T)(object)m_gameObject.GetInChildren(typeof(T), Assembly.GetCallingAssembly()); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				PlayerLoop.UpdateEnabledState(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_gameObject != null && m_gameObject.activeInHierarchy; } }
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}
}
