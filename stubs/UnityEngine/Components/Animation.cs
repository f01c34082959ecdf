// Stand-in for the Unity engine: Animation, AnimationState, AnimationClip, Animator and its state
// info, RuntimeAnimatorController and Avatar. They keep the values they are given and animate
// nothing; a clip loaded here is blank (length 0), so what waits on one goes on at once.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public AnimationClip() { }

		public float length { get; set; }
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
		// each blank.
		readonly Dictionary<string, AnimationState> m_kStates = new Dictionary<string, AnimationState>();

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

		// Plays the default clip; without one nothing plays.
		public bool Play() { return clip != null; }

		public bool Play(string animation)
		{
			State(animation);
			return true;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController() { }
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
		// The state machine lives in the controller asset, which is not here: the animator keeps its
		// parameters and the state that a controller's start or Play/CrossFade last entered. States
		// are blank (length 0), so an entered state is at its end; nothing is in transition.
		readonly Dictionary<int, object> m_kParameters = new Dictionary<int, object>();
		RuntimeAnimatorController m_kController;
		int m_iStateHash, m_iStateShortHash;
		bool m_bInState;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_kController; }
			set { m_kController = value; if (value != null) Enter(0, 0); }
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

		public void Play(string stateName)
		{
			int dot = stateName.LastIndexOf('.');
			Enter(StringToHash(stateName), StringToHash(dot >= 0 ? stateName.Substring(dot + 1) : stateName));
		}

		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		public void CrossFade(int stateNameHash, float transitionDuration) { Enter(stateNameHash, stateNameHash); }

		void Enter(int fullHash, int shortHash)
		{
			m_iStateHash = fullHash;
			m_iStateShortHash = shortHash;
			m_bInState = true;
		}

		public bool IsInTransition(int layerIndex) { return false; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info = new AnimatorStateInfo();
			info.m_iFullPathHash = m_iStateHash;
			info.m_iShortNameHash = m_iStateShortHash;
			info.m_fNormalizedTime = m_bInState ? 1f : 0f;
			return info;
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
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
