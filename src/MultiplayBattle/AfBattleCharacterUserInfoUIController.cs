/*
 * Binds a player unit's name, first pet's icon, HP and first skill cooldown to the status dialog
 * at the given slot index, then toggles that dialog's defeat and battle-out marks.
 */
using UnityEngine;

namespace MultiplayBattle
{
    public class AfBattleCharacterUserInfoUIController : MonoBehaviour
    {
        AfDialogMultiUserInfo   _ui;

        public void Setup(AfBattlePlayerUnitObject unit,int index)
        {
            _ui = MonoSingleton<AfBattleUIManager>.Instance.userStatus.GetUserInfo(index);

            AfBattleCharacterData pc = unit.player.GetComponent<AfBattleCharacterData>();
            // The unit needs at least one pet; only the first one's icon is shown.
            AfBattleCharacterData pet = unit.pets[0].GetComponent<AfBattleCharacterData>();
            AfBattlePlayerUnitSkillController controller = unit.player.GetComponent<AfBattlePlayerUnitSkillController>();

            _ui.Show();
            _ui.SetName(pc.status.name);
            _ui.SetPetIcon(pet.status.petOnly.iconName);
            _ui.SetBattleDisabled(false);
            _ui.SetBattleOut(false);

            AfSkillCoolTimer timer = controller.GetCoolTimer(0);
            if(timer != null)
            {
                // Plain assignment replaces any handlers already on the timer and on onUpdateHp.
                timer.onSetup = _ui.SetupSkillCoolTime;
                timer.onUpdate = _ui.SetCurrentSkillCoolTime;
            }

            _ui.InitHp(pc.status.hp, (int)pc.status.maxHp);
            pc.status.onUpdateHp = _ui.SetHp;
        }

        /// <summary>
        /// Defeat and Revival flip the same disabled mark; BattleOut sets a separate one.
        /// </summary>
        public void Defeat()
        {
            _ui.SetBattleDisabled(true);
        }

        public void Revival()
        {
            _ui.SetBattleDisabled(false);
        }

        public void BattleOut()
        {
            _ui.SetBattleOut(true);
        }
    }
}
