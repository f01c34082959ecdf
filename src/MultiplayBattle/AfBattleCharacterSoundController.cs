/*
 * Plays this character's sound effects through the persistent AfSoundManager. It remembers the
 * last effect sound so that sound can be stopped. Hit sounds are looked up in the motion data, and
 * the other cues pick a random id from an inclusive SoundIndex range.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterSoundController : MonoBehaviour
    {
        AfBattleCharacterMotionData _motionData;
        /// <summary>
        /// Zero or less means no effect sound to stop.
        /// </summary>
        int _lastEffectSoundID = 0;

        void Awake()
        {
            _motionData = gameObject.GetComponent <AfBattleCharacterMotionData>();
        }

        public void PlayEffectSound(int id, float delay)
        {
            // Overwrites the previous id, so only the most recent effect can be stopped.
            _lastEffectSoundID = id;
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(_lastEffectSoundID, false, delay, 0.0f);  
        }

        public void StopLastEffectSound()
        {
            // Stopping twice does nothing, because the id is reset to 0 after the first stop.
            if (_lastEffectSoundID <= 0)
                return;
            MonoSingletonPersistent <AfSoundManager>.Instance.StopSound(_lastEffectSoundID, 0.0f);
            _lastEffectSoundID = 0;
        }

        public void PlayHitEffectSound(int motionIndex)
        {
            // A motion index of -1 means no motion, so no sound plays; the motion's hitSoundFrame
            // is passed in the delay argument.
            if (motionIndex == -1)
                return;
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(_motionData.infos[motionIndex].hitSoundIndex, false, _motionData.infos[motionIndex].hitSoundFrame, 0.0f);
        }

        public void PlayPlayerDamageSound()
        {
            // Unity's integer Random.Range excludes its upper bound, so +1 makes End inclusive;
            // with Start 10 and End 12 it picks 10, 11 or 12.
            int soundId = Random.Range(SoundIndex.FX_PlayerHit_Start, SoundIndex.FX_PlayerHit_End + 1);
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(soundId, false, 0.0f, 0.0f);
        }

        public void PlayDodgeSound()
        {
            int soundId = Random.Range(SoundIndex.FX_PlayerAvoid_Start, SoundIndex.FX_PlayerAvoid_End + 1);
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(soundId, false, 0.0f, 0.0f);
        }

        public void PlayPlayerWinSound()
        {
            int soundId = Random.Range(SoundIndex.FX_PlayerWin_Start, SoundIndex.FX_PlayerWin_End + 1);
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(soundId, false, 0.0f, 0.0f);
        }

        public void PlayPlayerLoseSound()
        {
            int soundId = Random.Range(SoundIndex.FX_PlayerLose_Start, SoundIndex.FX_PlayerLose_End + 1);
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(soundId, false, 0.0f, 0.0f);
        }

        public void PlayPlayerRevivalSound()
        {
            int soundId = Random.Range(SoundIndex.FX_PlayerRevival_Start, SoundIndex.FX_PlayerRevival_End + 1);
            MonoSingletonPersistent <AfSoundManager>.Instance.PlaySound(soundId, false, 0.0f, 0.0f);
        }
    }
}
