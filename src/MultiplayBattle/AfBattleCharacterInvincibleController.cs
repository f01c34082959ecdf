/*
 * Turns a character's invincibility flag and outline highlight on and off. It does this either for
 * a frame window taken from the current motion or for a timed dodge. ReserveInvincible schedules
 * DoReserve, which waits for the motion's start frame, calls InvincibleOn, waits out the window
 * and then calls InvincibleOff; CancelReservedInvincible can stop that early. DodgeEffectTimer
 * sets isRevivalState while it runs, and that flag keeps CancelReservedInvincible from clearing
 * its invincibility. All state lives on the shared AfBattleCharacterData, whose currentMotionID
 * must be set before ReserveInvincible is called.
 */
using System.Collections;
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterInvincibleController : MonoBehaviour
    {
        private AfBattleCharacterData _data = null;
        private AfBattleCharacterMotionData _motionData = null;
        private AfBattleCharacterModelController _modelController = null;
        private AfBattleCharacterAniController _aniController = null;
        /// <summary>
        /// Handle of the running DoReserve coroutine, kept so CancelReservedInvincible can stop
        /// that exact instance.
        /// </summary>
        private IEnumerator _reserveCoroutine = null;

        private void Awake()
        {
            _data = base.gameObject.GetComponent<AfBattleCharacterData>();
            _motionData = base.gameObject.GetComponent<AfBattleCharacterMotionData>();
            _modelController = base.gameObject.GetComponent<AfBattleCharacterModelController>();
            _aniController = base.gameObject.GetComponent<AfBattleCharacterAniController>();
        }

        /// <summary>
        /// A motion has invincibility when its invincibleEndFrame is nonzero. currentMotionID is
        /// used directly as an index into infos, so a negative ID means no motion and returns
        /// false.
        /// </summary>
        private bool IsInvincible()
        {
            if (_data.currentMotionID < 0)
            {
                return false;
            }
            return _motionData.infos[_data.currentMotionID].invincibleEndFrame != 0;
        }

        public void ReserveInvincible()
        {
            if (IsInvincible())
            {
                _reserveCoroutine = DoReserve();
                StartCoroutine(_reserveCoroutine);
            }
        }

        public void CancelReservedInvincible()
        {
            // While a dodge or revival timer owns invincibility, a motion cancel leaves it in
            // place.
            if (_data.isRevivalState == true)
            {
                return;
            }
            if (_reserveCoroutine != null)
            {
                StopCoroutine(_reserveCoroutine);
                _reserveCoroutine = null;
            }
            InvincibleOff();
        }

        private IEnumerator DoReserve()
        {
            AnimatorStateInfo currAniState = _aniController.animator.GetCurrentAnimatorStateInfo(0);
            float n = currAniState.normalizedTime;
            n *= currAniState.length;
            float speed = 1.0f;
            // Frames count at 60 per second. The delay is the start frame in seconds, minus the
            // seconds already played in this state (normalizedTime times length), divided by
            // animator speed. Example: start frame 30, 0.2 s played and speed 1 give (0.5 - 0.2) /
            // 1 = 0.3 s. A zero or negative delay turns invincibility on at once.
            float delay = ((float)_motionData.infos[_data.currentMotionID].invincibleStartFrame / 60.0f * speed - n) / _aniController.animator.speed;
            if (delay > 0.0f)
            {
                yield return new WaitForSeconds(delay);
            }
            InvincibleOn();

            float length = 0.0f;
            // Window length in frames, converted at 60 per second below; frames 30 to 90 give 1 s.
            length = (float)_motionData.infos[_data.currentMotionID].invincibleEndFrame - (float)_motionData.infos[_data.currentMotionID].invincibleStartFrame;
            yield return new WaitForSeconds(length / 60.0f);

            InvincibleOff();
        }

        private void InvincibleOn()
        {
            // Pets never become invincible, and the matching guard in InvincibleOff leaves them
            // untouched too.
            if (_data.status.type == CharacterType.Pet)
            {
                return;
            }
            _data.isInvincible = true;
            _aniController.ResetAniSpeed();
            // Intensity 1 turns the outline white.
            _modelController.SetInvincibleShader(1f);
        }

        private void InvincibleOff()
        {
            if (_data.status.type == CharacterType.Pet)
            {
                return;
            }
            // Returning when not invincible leaves animator speed and shaders untouched on
            // repeated or unmatched calls.
            if (!_data.isInvincible)
            {
                return;
            }
            _data.isInvincible = false;
            _aniController.ResetAniSpeed();
            _modelController.SetNormalShader();
        }

        public void DodgeEffect(float duration)
        {
            // Started by name so StopDodgeEffect can stop it with StopCoroutine by the same name.
            StartCoroutine("DodgeEffectTimer", duration);
        }

        public void StopDodgeEffect()
        {
            StopCoroutine("DodgeEffectTimer");
            InvincibleOff();
            _data.isRevivalState = false;
        }

        private IEnumerator DodgeEffectTimer(float duration)
        {
            _data.isRevivalState = true;
            InvincibleOn();

            // The first 75% of the duration keeps a solid highlight. The last 25% blinks it, with
            // a white phase and a black phase of 0.1 s each. Duration 2 gives 1.5 s solid, then
            // about 0.5 s of blinking. The time check runs only between full cycles, so blinking
            // can run up to 0.2 s longer.
            yield return new WaitForSeconds(duration * 0.75f);

            float time = Time.time;
            while (Time.time - time < (duration * 0.25f))
            {
                _modelController.SetInvincibleShader(1f);
                yield return new WaitForSeconds(0.1f);
                _modelController.SetInvincibleShader(0f);
                yield return new WaitForSeconds(0.1f);
            }

            InvincibleOff();
            _data.isRevivalState = false;
        }

        public void RevivalEffect()
        {
            // A revival runs the dodge timer with 2 s: 1.5 s solid, then about 0.5 s of blinking.
            StartCoroutine(DodgeEffectTimer(2.0f));
        }

        private IEnumerator RevivalEffectTimer()
        {
            _data.isRevivalState = true;
            InvincibleOn();

            yield return new WaitForSeconds(3.0f);

            float time = Time.time;
            while (Time.time - time < 2.0f)
            {
                _modelController.SetInvincibleShader(1f);
                yield return new WaitForSeconds(0.1f);
                _modelController.SetInvincibleShader(0f);
                yield return new WaitForSeconds(0.1f);
            }

            InvincibleOff();
            _data.isRevivalState = false;
        }

        public void CancelRevivalEffect()
        {
            StopCoroutine(RevivalEffectTimer());
        }
    }
}
