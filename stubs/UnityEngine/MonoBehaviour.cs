// Stand-in for the Unity engine: UnityEngine.MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			var routine = (IEnumerator)Messages.Call(this, m, value);
			return routine == null ? null : Coroutines.Start(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Coroutines.Stop(this, methodName); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
		public void StopAllCoroutines() { Coroutines.StopAll(this); }

		// calls the method by name after time seconds of game time
		public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }
	}
}
