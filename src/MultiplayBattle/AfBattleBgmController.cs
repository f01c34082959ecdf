using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// BGM 컨트롤러
	/// Plays the stage BGM from the start of the battle, the last-battle BGM for the boss, and stops
	/// all sound when the battle is left.
	/// </summary>
	public class AfBattleBgmController : MonoBehaviour
	{
		private int _playing = 0;

		private void Start()
		{
			PlayStageBgm();
		}

		private void PlayStageBgm()
		{
			Play(MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleResourceData>().bgm);
		}

		public void PlayLastBattleBgm()
		{
			Play(SoundIndex.BGM_LastBattle);
		}

		/// <summary>
		/// The BGM already playing is not restarted.
		/// </summary>
		private void Play(int soundID)
		{
			if (soundID <= 0 || soundID == _playing)
				return;

			if (_playing > 0)
				MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(_playing, 0.5f);
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(soundID, true, 0.0f, 0.5f);
			_playing = soundID;
		}

		public void StopAll()
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0.0f);
			_playing = 0;
		}
	}
}
