/*
 * Counts a skill button's cooldown down in a coroutine and reports the remaining fraction through
 * onSetup and onUpdate.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfSkillCoolTimer : MonoBehaviour
    {
        int                 _buttonIndex;
        float               _coolTime;
        public float        _currentTime;
        /// <summary>
        /// Starts true, so time does not drain until something clears it; the ratio is still
        /// reported each frame while paused.
        /// </summary>
        public bool         pause = true;

        public System.Action<int> onSetup;
        public System.Action<int, float> onUpdate;

        public void Setup(int buttonIndex, float coolTime)
        {
            // A fresh setup leaves the full cooldown pending, so CanSkill stays false until a
            // StartCoolTime run reaches zero.
            _currentTime = _coolTime = coolTime;
            _buttonIndex = buttonIndex;
            if (onSetup != null)
                onSetup(_buttonIndex);

        }

        public void StartCoolTime()
        {
            _currentTime = _coolTime;
            if (onSetup != null)
                onSetup(_buttonIndex);

            // Stopping earlier coroutines restarts the countdown instead of running two at once.
            StopAllCoroutines();
            StartCoroutine(UpdateCoolTime());
        }

        IEnumerator UpdateCoolTime()
        {
            while(_currentTime > float.Epsilon)
            {
                if (pause == false)
                {
                    _currentTime -= Time.deltaTime;
                }
                // Example: coolTime 10 with 4 left reports 0.4.
                float fRatio = _currentTime / _coolTime;

                if (fRatio <= 0.0001f )
                {
                    break;
                }

                if (onUpdate != null)
                {
                    onUpdate(_buttonIndex, fRatio);
                }

                yield return null;
            }

            // Forcing 0 lets CanSkill pass and sends a final ratio of 0.
            _currentTime = 0;
            if (onUpdate != null)
            {
                onUpdate(_buttonIndex, 0.0f);
            }
        }

        public bool CanSkill(int buttonIndex)
        {
            return buttonIndex == _buttonIndex && _currentTime <= 0.0001f;
        }
    }
}
