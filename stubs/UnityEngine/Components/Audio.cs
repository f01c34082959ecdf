// Stand-in for the Unity engine: AudioClip, and AudioSource. They keep the values they
// are given and play nothing: a source reports playing until its clip's length (0 for a blank clip,
// as loaded here) has passed after Play and its delay, or until Stop; a looping one until Stop.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public AudioClip() { }

		public float length { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		float m_fStartTime = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public float panLevel { get; set; } = 1f;

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			m_fStartTime = Time.time + delay;
		}

		public void Stop() { m_fStartTime = -1f; }

		public bool isPlaying
		{
			get
			{
				if (m_fStartTime < 0f || clip == null) return false;
				if (loop) return true;
				return Time.time < m_fStartTime + clip.length;
			}
		}
	}
}
