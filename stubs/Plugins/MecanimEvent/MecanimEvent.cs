// Stand-in for the Mecanim Event System plug-in (MecanimEventData, MecanimEventEmitterWithData):
// the event data is the events of each animator state, read from the text of the bundle that holds
// it (the lines of its animator controller: the state's path first, its events sixth, each
// "normalizedTime:Function", comma-separated); the emitter sends an event to its object when the
// animator's state passes the event's time.
using System.Collections.Generic;
using UnityEngine;

public class MecanimEventData : Object
{
	internal readonly Dictionary<int, List<KeyValuePair<float, string>>> m_kEvents = new Dictionary<int, List<KeyValuePair<float, string>>>();

	internal override void ReadBundle(string text)
	{
		m_kEvents.Clear();
		foreach (string line in text.Replace("\r", "").Split('\n'))
		{
			string[] cells = line.Split('\t');
			if (line.StartsWith("#") || cells.Length < 6 || cells[5].Length == 0) continue;
			var events = new List<KeyValuePair<float, string>>();
			foreach (string evt in cells[5].Split(','))
			{
				string[] pair = evt.Split(':');
				events.Add(new KeyValuePair<float, string>(float.Parse(pair[0], System.Globalization.CultureInfo.InvariantCulture), pair[1]));
			}
			m_kEvents[Animator.StringToHash(cells[0])] = events;
		}
	}
}

public class MecanimEventEmitterWithData : MonoBehaviour
{
	public Object animatorController;
	public Animator animator;
	public MecanimEventData data;

	int m_iState;
	float m_fTime;

	void Update()
	{
		if (animator == null || data == null) return;
		AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
		float from = state.nameHash == m_iState ? m_fTime : -1f;
		m_iState = state.nameHash;
		m_fTime = state.normalizedTime;
		List<KeyValuePair<float, string>> events;
		if (!data.m_kEvents.TryGetValue(state.nameHash, out events)) return;
		foreach (KeyValuePair<float, string> evt in events)
			if (evt.Key > from && evt.Key <= m_fTime)
				SendMessage(evt.Value, SendMessageOptions.DontRequireReceiver);
	}
}
