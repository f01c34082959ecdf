/*
 * Applies healing to this character's HP and shows the heal amount on the HUD. TakeHeal is the one
 * method here that changes HP; TakePercentageHeal and NextBattleHpRecorvery turn a fraction of max
 * HP into an amount and pass it to TakeHeal. In multiplay only the owning copy or an AI player
 * applies the heal and sends HP and heal syncs, while proxy copies show the amount through
 * OnMultiplayHealSync.
 */
using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
    public class AfBattleCharacterHealAction : MonoBehaviour
    {
        AfBattleCharacterData _data = null;
        AfBattleCharacterAniController _aniController = null;
        //
        AfBattleCharacterEffectController _effectController = null;
        AfBattleCharacterHudController _hudController = null;

        //
        private void Awake()
        {
            _data = gameObject.GetComponent<AfBattleCharacterData>();
            _aniController = gameObject.GetComponent<AfBattleCharacterAniController>();
            //
            _effectController = gameObject.GetComponent<AfBattleCharacterEffectController>();
            _hudController = gameObject.GetComponent<AfBattleCharacterHudController>();
        }

        //
        // 힐 받기.
        public void TakeHeal(int heal)
        {
            //죽었을 때는 회복되지 않아
            if (_aniController.IsCurrentDieState() == true)
            {
                return;
            }
            //
            if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
            {
                return;
            }
            //
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
            {
                AfBattleCharacterSocketNetController network = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                // A missing network controller or a proxy copy does not apply heals unless the
                // character is an AI player, so HP is changed on one side only.
                if ((network==null) || (network.isProxy==true))
                {
                    if (_data.isAiPlayer == false)
                    {
                        return;
                    }
                }
            }
            //
            if (heal <= 0)
            {
                // Zero or negative heals are raised to 1, so every accepted heal restores at least
                // one point.
                heal = 1;
            }
            int health = _data.status.hp + heal;
            // HP is capped at maxHp: with hp 90, maxHp 100 and heal 25, health is 115 and hp
            // becomes 100, yet the HUD still shows 25.
            _data.status.hp = health > (int)_data.status.maxHp ? (int)_data.status.maxHp : health;
            //
            //
            if (MonoSingleton<AfBattleManager>.Instance.isMultiplay == true)
            {
                AfBattleCharacterSocketNetController network = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
                if (network != null)
                {
                    // The HP sync is sent first, followed by the heal amount that proxies display.
                    network.SendCharacterHPSync();
                    network.SendCharacterHealSync(heal);
                }
            }
            ShowHealHud(heal);
        }

        //
        // 멀티플레이 중에 누군가의 힐이 동기화 된 것을 받았을 때
        public void OnMultiplayHealSync(int heal)
        {
            AfBattleCharacterSocketNetController network = gameObject.GetComponent<AfBattleCharacterSocketNetController>();
            // Only proxy copies show synced heals, because the owning copy already showed the
            // amount in TakeHeal.
            if ((network == null) || (network.isProxy == false))
            {
                return;
            }
            ShowHealHud(heal);
        }

        //
        // 퍼센트로 힐 받기.
        public void TakePercentageHeal(float percent)
        {
            // maxHp 250 with percent 0.1 gives 25; a result that rounds to 0 is lifted to 1 inside
            // TakeHeal.
            TakeHeal(Mathf.RoundToInt((int)_data.status.maxHp * percent));
        }

        //
        // 다음 전투 HP회복 연출
        public IEnumerator NextBattleHpRecorvery()
        {
            // Dead characters get no recovery. Living ones wait 0.5 s, heal by maxHp times the
            // recovery rate from the user base table, then show the recovery effect.
            if (_data.isAlive == true)
            {
                yield return new WaitForSeconds(0.5f);
                float hp = (int)_data.status.maxHp * MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetHPRecovery();
                TakeHeal(Mathf.RoundToInt(hp));
                _effectController.ShowNextBattleHpRecorvery();
            }
        }

        //
        void ShowHealHud(int heal)
        {
            _hudController.ShowHeal(heal);
        }
    }
}
