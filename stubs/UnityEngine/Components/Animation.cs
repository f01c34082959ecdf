// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, AnimationEvent, Animator
// and its state info, RuntimeAnimatorController and Avatar. Nothing is drawn or moved; what the code
// waits on runs in time: a played clip ends once its length has passed, sending its events, and an
// animator walks the states of its controller. A clip loaded here is blank (length 0).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> m_kEvents = new List<AnimationEvent>();

		public AnimationClip() { }

		public float length { get; set; }

		public void AddEvent(AnimationEvent evt) { m_kEvents.Add(evt); }
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip) { this.clip = clip; }

		public AnimationClip clip { get; private set; }
		public float length { get { return clip.length; } }
	}

	public sealed class Animation : Behaviour
	{
		// Stands for the animation of a prefab that is not here: it holds every clip the code names,
		// each blank unless one was given.
		readonly Dictionary<string, AnimationState> m_kStates = new Dictionary<string, AnimationState>();
		AnimationClip m_kPlaying;
		float m_fTime;

		public AnimationClip clip { get; set; }

		public AnimationState this[string name] { get { return State(name); } }

		public AnimationClip GetClip(string name) { return State(name).clip; }

		AnimationState State(string name)
		{
			AnimationState state;
			if (!m_kStates.TryGetValue(name, out state))
			{
				AnimationClip named = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				state = new AnimationState(named);
				m_kStates[name] = state;
			}
			return state;
		}

		// The default clip plays as the object is enabled (Unity's playAutomatically, on by default).
		void OnEnable()
		{
			if (clip != null) Start(clip);
		}

		// Plays the default clip; without one nothing plays.
		public bool Play()
		{
			if (clip == null) return false;
			Start(clip);
			return true;
		}

		public bool Play(string animation)
		{
			Start(State(animation).clip);
			return true;
		}

		void Start(AnimationClip played)
		{
			m_kPlaying = played;
			m_fTime = -1f;
		}

		// The clip's events are sent to this object as its time passes them (from the frame after
		// Play); it stops at its end.
		void Update()
		{
			if (m_kPlaying == null) return;
			float from = m_fTime;
			m_fTime = from < 0f ? 0f : from + Time.deltaTime;
			AnimationClip played = m_kPlaying;
			if (m_fTime >= played.length) m_kPlaying = null;
			foreach (AnimationEvent evt in played.m_kEvents.ToArray())
				if (evt.time > from && evt.time <= m_fTime)
					gameObject.SendMessage(evt.functionName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class RuntimeAnimatorController : Object
	{
		// The controller asset: its states, read from the text of the bundle that holds it, one a line
		// (tab-separated): path, tag, length in seconds, what enters it from any state
		// (alternatives split by '|', each "parameter=value,..." or a trigger's name), the state it
		// goes on to once its length has passed (none: it stays). The first is the entry state. A
		// controller loaded without that text (its asset is missing) has none.
		internal readonly List<AnimatorState> m_kStates = new List<AnimatorState>();

		public RuntimeAnimatorController() { }

		internal override void ReadBundle(string text)
		{
			m_kStates.Clear();
			foreach (string line in text.Replace("\r", "").Split('\n'))
			{
				string[] cells = line.Split('\t');
				if (line.StartsWith("#") || cells.Length < 3) continue;
				var state = new AnimatorState(cells[0], cells[1], float.Parse(cells[2], System.Globalization.CultureInfo.InvariantCulture));
				if (cells.Length > 3 && cells[3].Length > 0)
					foreach (string alternative in cells[3].Split('|')) state.m_kWhen.Add(alternative.Split(','));
				state.m_strThen = cells.Length > 4 && cells[4].Length > 0 ? cells[4] : null;
				m_kStates.Add(state);
			}
		}

		internal AnimatorState Find(int hash)
		{
			foreach (AnimatorState s in m_kStates)
				if (s.m_iFullPathHash == hash || s.m_iShortNameHash == hash) return s;
			return null;
		}
	}

	internal sealed class AnimatorState
	{
		internal readonly int m_iFullPathHash, m_iShortNameHash, m_iTagHash;
		internal readonly float m_fLength;
		internal readonly List<string[]> m_kWhen = new List<string[]>();
		internal string m_strThen;

		internal AnimatorState(string path, string tag, float length)
			: this(Animator.StringToHash(path), Animator.StringToHash(path.Substring(path.LastIndexOf('.') + 1)), Animator.StringToHash(tag), length)
		{
		}

		internal AnimatorState(int fullPathHash, int shortNameHash, int tagHash, float length)
		{
			m_iFullPathHash = fullPathHash;
			m_iShortNameHash = shortNameHash;
			m_iTagHash = tagHash;
			m_fLength = length;
		}
	}

	public sealed class Avatar : Object
	{
		public Avatar() { }
	}

	public enum AnimatorCullingMode
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}

	public struct AnimatorStateInfo
	{
		internal int m_iFullPathHash, m_iShortNameHash, m_iTagHash;
		internal float m_fLength, m_fNormalizedTime;

		public int nameHash { get { return m_iFullPathHash; } }
		public int tagHash { get { return m_iTagHash; } }
		public float length { get { return m_fLength; } }
		public float normalizedTime { get { return m_fNormalizedTime; } }

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == m_iFullPathHash || hash == m_iShortNameHash;
		}

		public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_iTagHash; }
	}

	public sealed class Animator : Behaviour
	{
		// A transition from one state to the next takes this long unless a CrossFade gives its own.
		const float TRANSITION = 0.1f;

		// The state machine of the controller, moved on once a frame by the scaled time and speed: a
		// state whose entry holds is crossed to, and a state whose length has passed goes on to the
		// next. A state the code plays by a name that the controller does not list (its asset is
		// missing) is tagged with its sub-machine's name, or with its own at the top, and lasts no
		// time.
		readonly Dictionary<int, object> m_kParameters = new Dictionary<int, object>();
		readonly Dictionary<int, AnimatorState> m_kNamed = new Dictionary<int, AnimatorState>();
		RuntimeAnimatorController m_kController;
		AnimatorState m_kState, m_kNext;
		float m_fTime, m_fNextTime, m_fFade;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_kController; }
			set
			{
				m_kController = value;
				if (value == null) return;
				Enter(value.m_kStates.Count > 0 ? value.m_kStates[0] : Named("", ""));
			}
		}
		public Avatar avatar { get; set; }
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public float speed { get; set; } = 1f;

		// Unity hashes names with CRC-32.
		public static int StringToHash(string name) { return (int)Crc32.Compute(System.Text.Encoding.UTF8.GetBytes(name ?? "")); }

		public void SetInteger(string name, int value) { m_kParameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { return Get(StringToHash(name), 0); }
		public void SetFloat(string name, float value) { m_kParameters[StringToHash(name)] = value; }
		public void SetBool(string name, bool value) { m_kParameters[StringToHash(name)] = value; }
		public void SetTrigger(string name) { m_kParameters[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { m_kParameters[StringToHash(name)] = false; }

		T Get<T>(int id, T fallback)
		{
			object value;
			return m_kParameters.TryGetValue(id, out value) && value is T ? (T)value : fallback;
		}

		public void Play(string stateName) { Enter(Find(stateName)); }

		public void CrossFade(string stateName, float transitionDuration) { Cross(Find(stateName), transitionDuration); }
		public void CrossFade(int stateNameHash, float transitionDuration)
		{
			AnimatorState state = m_kController != null ? m_kController.Find(stateNameHash) : null;
			Cross(state ?? Named(stateNameHash), transitionDuration);
		}

		AnimatorState Find(string stateName)
		{
			AnimatorState state = m_kController != null ? m_kController.Find(StringToHash(stateName)) : null;
			if (state != null) return state;
			string path = stateName.StartsWith("Base Layer.") ? stateName.Substring("Base Layer.".Length) : stateName;
			return Named(stateName, path.Contains('.') ? path.Substring(0, path.IndexOf('.')) : path);
		}

		AnimatorState Named(string path, string tag)
		{
			AnimatorState state;
			if (!m_kNamed.TryGetValue(StringToHash(path), out state)) m_kNamed[StringToHash(path)] = state = new AnimatorState(path, tag, 0f);
			return state;
		}

		AnimatorState Named(int hash)
		{
			AnimatorState state;
			if (!m_kNamed.TryGetValue(hash, out state)) m_kNamed[hash] = state = new AnimatorState(hash, hash, hash, 0f);
			return state;
		}

		void Enter(AnimatorState state)
		{
			m_kState = state;
			m_kNext = null;
			m_fTime = 0f;
		}

		void Cross(AnimatorState state, float duration)
		{
			m_kNext = state;
			m_fNextTime = 0f;
			m_fFade = duration;
		}

		bool Holds(string[] conditions)
		{
			foreach (string condition in conditions)
			{
				string[] pair = condition.Split('=');
				object value;
				m_kParameters.TryGetValue(StringToHash(pair[0]), out value);
				if (pair.Length == 1 ? !(value is bool && (bool)value) : value == null || !string.Equals(value.ToString(), pair[1], System.StringComparison.OrdinalIgnoreCase)) return false;
			}
			// a trigger is used up by the transition it starts
			foreach (string condition in conditions)
				if (!condition.Contains('=')) m_kParameters[StringToHash(condition)] = false;
			return true;
		}

		void Update()
		{
			if (m_kState == null) return;
			float step = Time.deltaTime * speed;
			m_fTime += step;
			if (m_kNext != null)
			{
				m_fNextTime += step;
				m_fFade -= step;
				if (m_fFade <= 0f && step > 0f)
				{
					m_kState = m_kNext;
					m_fTime = m_fNextTime;
					m_kNext = null;
				}
				return;
			}
			if (m_kController != null)
				foreach (AnimatorState state in m_kController.m_kStates)
					if (state != m_kState)
						foreach (string[] when in state.m_kWhen)
							if (Holds(when)) { Cross(state, TRANSITION); return; }
			if (m_kState.m_strThen != null && m_fTime >= m_kState.m_fLength)
				Cross(Find(m_kState.m_strThen), TRANSITION);
		}

		public bool IsInTransition(int layerIndex) { return m_kNext != null; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(m_kState, m_fTime); }

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return Info(m_kNext, m_fNextTime); }

		// A state of no length is at its end once any time has passed in it.
		static AnimatorStateInfo Info(AnimatorState state, float time)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			if (state == null) return info;
			info.m_iFullPathHash = state.m_iFullPathHash;
			info.m_iShortNameHash = state.m_iShortNameHash;
			info.m_iTagHash = state.m_iTagHash;
			info.m_fLength = state.m_fLength;
			info.m_fNormalizedTime = state.m_fLength > 0f ? time / state.m_fLength : time > 0f ? 1f : 0f;
			return info;
		}
	}

	internal static class Crc32
	{
		public static uint Compute(byte[] data) { return Compute(data, 0, data.Length, 0xFFFFFFFF) ^ 0xFFFFFFFF; }

		// running CRC-32 (IEEE); start with 0xFFFFFFFF and invert at the end
		public static uint Compute(byte[] data, int offset, int count, uint crc)
		{
			for (int i = offset; i < offset + count; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc;
		}
	}
}
