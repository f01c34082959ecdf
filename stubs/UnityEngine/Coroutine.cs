// Stand-in for the Unity engine: coroutines and what they yield (YieldInstruction, Coroutine,
// WaitForSeconds, WaitForEndOfFrame, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly string m_methodName;
		internal readonly IEnumerator m_routine;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_waitingOn;
		internal int m_yieldFrame;
		internal float m_resumeAt;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			m_owner = owner;
			m_routine = routine;
			m_methodName = methodName;
			m_stack.Push(routine);
		}

		// Runs the routine up to its next yield (nested IEnumerators run in place).
		internal void Resume()
		{
			m_waitingOn = null;
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					m_done = true;
					return;
				}
				if (!more)
				{
					m_stack.Pop();
					if (m_stack.Count == 0) m_done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { m_stack.Push(nested); continue; }
				m_waitingOn = y;
				m_yieldFrame = Time.frameCount;
				if (y is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
				return;
			}
		}

		// Whether the routine may go on in the given phase of the frame.
		internal bool Ready(bool endOfFrame)
		{
			object y = m_waitingOn;
			if (y is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || Time.frameCount <= m_yieldFrame) return false;
			if (y is WaitForSeconds) return Time.time >= m_resumeAt;
			if (y is Coroutine c) return c.m_done;
			if (y is AsyncOperation op) return op.isDone;
			if (y is WWW www) return www.isDone;
			return true;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_isDone;
		internal float m_progress;

		public bool isDone { get { return m_isDone; } }
		public float progress { get { return m_progress; } }
	}

	// The running coroutines of every MonoBehaviour.
	internal static class Coroutines
	{
		static readonly List<Coroutine> s_running = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + (owner != null ? owner.name : "") + "' is inactive!");
				return null;
			}
			var co = new Coroutine(owner, routine, methodName);
			co.Resume();
			if (!co.m_done) s_running.Add(co);
			return co;
		}

		internal static void Tick(bool endOfFrame)
		{
			foreach (Coroutine co in s_running.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed) { co.m_done = true; continue; }
				if (co.Ready(endOfFrame)) co.Resume();
			}
			s_running.RemoveAll(c => c.m_done);
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in s_running)
				if (co.m_owner == (object)owner && co.m_methodName == methodName) co.m_done = true;
		}
		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in s_running)
				if (co.m_owner == (object)owner && co.m_routine == routine) co.m_done = true;
		}
		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine co in s_running)
				if (co.m_owner == (object)owner) co.m_done = true;
		}
		internal static void Clear() { s_running.Clear(); }
	}
}
