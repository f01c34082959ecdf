/*
 * Holds the battle scene's dialog references in public fields and closes the main battle dialogs
 * in one call.
 */
using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// As a MonoSingleton it is reached through MonoSingleton&lt;AfBattleUIManager&gt;.Instance, as
	/// the battle manager does during setup and on disconnect.
	/// </summary>
	public class AfBattleUIManager : MonoSingleton<AfBattleUIManager>
	{
		#region VARIABLES
		public Camera uiCamera;

		public AfDialogBattleProduction production;
		public AfDialogBattleInfo_Boss bossMonsterIntro;
		public AfDialogBattleMonsterInfo monsterInfoIntro;
		public AfDialogBattleSkillName skillName;
		public AfDialogBattleClear battleClear;
		public AfDialogBattleFail battleFail;

		public AfDialogMonsterInfo monsterStatus;
		public AfDialogPlayInfo playerStatus;
		public AfDialogMultiUserInfoController userStatus;

		public AfDialogCombo combo;

		public AfDialogPauseMenu pauseMenu;
		public AfDialogBattleOption optionMenu;
		
		public AfDialogWaitMultiUser waitUser;
		
		public AfFeverCutIn cutInMain;
		
		public AfDialoguerGui dialoguer;
		public AfDialogTutorialGuide tutorialGuide;

		public AfDialog blockTutorialScreen;
		#endregion


		#region DIALOG
		public void AllHideDialog()
		{
			// Deactivates every dialog except cutInMain, dialoguer, tutorialGuide and
			// blockTutorialScreen; each listed field is dereferenced, so all of them must be
			// assigned.
			production.SetActive(false);
			bossMonsterIntro.SetActive(false);
			monsterInfoIntro.SetActive(false);
			skillName.SetActive(false);
			battleClear.SetActive(false);
			battleFail.SetActive(false);

			monsterStatus.SetActive(false);
			playerStatus.SetActive(false);
			userStatus.SetActive(false);

			combo.SetActive(false);

			pauseMenu.SetActive(false);
			optionMenu.SetActive(false);
			
			waitUser.SetActive(false);
		}
		#endregion
	}
}
