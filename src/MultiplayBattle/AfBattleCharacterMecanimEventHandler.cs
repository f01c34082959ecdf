/*
 * Reacts to events on the animated model object. It works out which motion the Animator is playing
 * and records it in the shared character data. It then starts that motion's camera path, sound,
 * visual effect and invincibility window. AttackOn and AttackOff forward to the attack controller.
 * The Animator sits on this object, while the data and controllers are read from the parent.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterMecanimEventHandler : MonoBehaviour
    {
        private AfBattleCharacterData _data = null;
        private AfBattleCharacterMotionData _motionData = null;
        private Animator _animator = null;
        private AfBattleCharacterSoundController _soundController = null;
        private AfBattleCharacterEffectController _effectController = null;
        private AfBattleCharacterAttackController _attackController = null;
        private AfBattleCharacterInvincibleController _invincibleController = null;

        private void Awake()
        {
            // Every character component except the Animator lives on the parent, so this transform
            // must have one.
            GameObject parent = base.transform.parent.gameObject;
            _data = parent.GetComponent<AfBattleCharacterData>();
            _motionData = parent.GetComponent<AfBattleCharacterMotionData>();
            _animator = base.gameObject.GetComponent<Animator>();
            _soundController = parent.GetComponent<AfBattleCharacterSoundController>();
            _effectController = parent.GetComponent<AfBattleCharacterEffectController>();
            _attackController = parent.GetComponent<AfBattleCharacterAttackController>();
            _invincibleController = parent.GetComponent<AfBattleCharacterInvincibleController>();
        }

        /// <summary>
        /// These private methods have no caller in these classes; they are reached by name, such as
        /// from animation events on this Animator's object.
        /// </summary>
        private void Effect()
        {
            // The ID is written to shared data first because ReserveInvincible, at the end, reads
            // currentMotionID.
            int currMotionID = _data.currentMotionID = GetCurrentMotionID();
            if (currMotionID < 0)
            {
                return;
            }
            // The returned id is used as an index, so each info's id must equal its position in
            // infos.
            MotionInfo motionInfo = _motionData.infos[currMotionID];
            
            // Path cameras are skipped while an awaken event is running.
            if (motionInfo.cameraIndex > 0 && !_data.doingAwakenEvent)
            {
                MonoSingleton<AfCameraManager>.Instance.PlayPathCamera(motionInfo.cameraIndex, base.gameObject, null, true);
            }

            if (motionInfo.soundIndex > 0)
            {
                AnimatorStateInfo currAniState = _animator.GetCurrentAnimatorStateInfo(0);
                float currFrame = currAniState.normalizedTime * currAniState.length;
                float speed = 1.0f;
                // Same timing rule as the invincibility delay: the sound frame at 60 per second,
                // minus the seconds already played, divided by animator speed. The result is
                // negative when that frame has passed, and it is handed on unchanged.
                float soundDelay = ((float)motionInfo.soundFrame / 60.0f * speed - currFrame) / _animator.speed;
                _soundController.PlayEffectSound(motionInfo.soundIndex, soundDelay);
            }

            _effectController.ShowEffect(motionInfo);

            if (_invincibleController != null)
                _invincibleController.ReserveInvincible();
        }

        /// <summary>
        /// Linear scan comparing layer 0's current state hash with each info's stateHash; returns
        /// -1 when nothing matches.
        /// </summary>
        private int GetCurrentMotionID()
        {
            AnimatorStateInfo currAniState = _animator.GetCurrentAnimatorStateInfo(0);
            for (int i = 0; i < _motionData.infos.Count; ++i)
            {
                if (_motionData.infos[i].stateHash == currAniState.nameHash)
                {
                    return _motionData.infos[i].id;
                }
            }
            return -1;
        }

        private void AttackOn()
        {
            _attackController.AttackOnEvent();
        }

        private void AttackOff()
        {
            _attackController.AttackOffEvent();
        }
    }
}
