/*
 * Builds up stress on a character, scaled by its DPS balance, and lets it decay by 0.01 every half
 * second. When stress reaches maxStress while the battle is active and no event is running, it is
 * reset and berserk AI is triggered. Berserk AI runs only outside multiplay.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfBattleCharacterStressController : MonoBehaviour
    {
        AfBattleMainData _battleData;
        AfBattleCharacterDpsController _dpsController;
        float _stress = 0;
        public float maxStress = 60;

        // Use this for initialization
        void Start()
        {
            _battleData = MonoSingleton <AfBattleManager>.Instance.GetData <AfBattleMainData>();
            _dpsController = gameObject.GetComponent <AfBattleCharacterDpsController>();
        }

        public void OnEnable()
        {
            // Starts a decay coroutine on each enable.
            StartCoroutine(DecreaseStress());
        }

        // Update is called once per frame
        void LateUpdate()
        {
            if (!_battleData.isStartBattle || _battleData.doingFeverEvent || _battleData.doingSkillEvent)
                return;
            if (_stress >= maxStress)
            {
                // Stress is reset before DoBerserkAI, so it is used up even when the multiplay
                // check makes that method return early.
                _stress = 0;
                DoBerserkAI();
            }
        }

        void DoBerserkAI()
        {
            if (_battleData.doingSkillEvent || _battleData.doingFeverEvent)
                return;
            if (MonoSingleton <AfBattleManager>.Instance.isMultiplay)
                return;

            // multiple speed by player's dps.
            float dpsBalance = _dpsController.GetDPSBalance();
            // A balance below 1.01 adds nothing; a balance of 2.0 becomes 0.25, so the rate goes
            // from 4 to 5.
            dpsBalance = dpsBalance >= 1.01f ? dpsBalance * 0.125f : 0;

            float speedAddRate = 4.0f;
            speedAddRate += speedAddRate * dpsBalance;

            AfBattleCharacterAIController aiController = gameObject.GetComponent <AfBattleCharacterAIController>();
            if (aiController != null)
                aiController.BerserkAI(speedAddRate);
        }

        IEnumerator DecreaseStress()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                // Decays only when at least 0.01 remains, so decay does not push stress below
                // zero.
                if (_stress >= 0.01f)
                    _stress -= 0.01f;
            }
        }

        public void AddStress(float stress)
        {
            // Uses the half-limit variant of the DPS balance to scale the incoming stress.
            float dpsBalance = _dpsController.GetDPSBalanceHalfLimit();
            _stress += stress * dpsBalance;
        }
    }
}
