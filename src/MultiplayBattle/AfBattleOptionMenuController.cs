/*
 * Runs the battle option dialog and keeps its four toggles in step with stored preferences. Awake
 * takes the dialog from the battle UI manager and registers every handler, so it must run before
 * ShowOptionMenu. ShowOptionMenu reads four PlayerPrefs keys, sets the toggles and plays the show
 * animation. Each toggle handler applies its setting, updates the dialog and saves 1 or 0 at once.
 * OK plays the hide animation, and its finish callback restores the pause menu's back button
 * handler and deactivates the dialog.
 */
using UnityEngine;

namespace MultiplayBattle
{
	// 옵션 메뉴용 컨트롤러. 연출만 처리
	public class AfBattleOptionMenuController : MonoBehaviour
	{
		private AfDialogBattleOption _ui;
		
		void Awake()
		{
			// ShowOptionMenu and the toggle handlers use _ui without a null check, so they depend
			// on this assignment.
			_ui = MonoSingleton<AfBattleUIManager>.Instance.optionMenu;
			_ui.HideAniDelegates(OnFinishedOptionUI);
			_ui.BtnDelegates(OnOptionOkBtn);
			_ui.BGMBtnDelegates(OnOptionBGMBtn);
			_ui.FxBtnDelegates(OnOptionFxBtn);
			_ui.PushBtnDelegates(OnOptionPushBtn);
			_ui.ElementBtnDelegates(OnOptionElementBtn);
		}
		
		public void ShowOptionMenu()
		{
			_ui.SetActive(true);
			
			int iData1 = PlayerPrefsManager.GetInt("Option_BGM");
			// Only a stored 1 counts as on; 0 or 2, for example, both show as off.
			bool bData1 = (iData1 == 1) ? true : false;
			
			int iData2 = PlayerPrefsManager.GetInt("Option_FX");
			bool bData2 = (iData2 == 1) ? true : false;
			
			int iData3 = PlayerPrefsManager.GetInt("Option_Push");
			bool bData3 = (iData3 == 1) ? true : false;
			
			int iData4 = PlayerPrefsManager.GetInt("Option_Element");
			bool bData4 = (iData4 == 1) ? true : false;
			
			_ui.SetBGM(bData1);
			_ui.SetFX(bData2);
			_ui.SetPush(bData3);
			_ui.SetElement(bData4);
			
			_ui.ShowAni();
		}
		
		private void OnOptionOkBtn()
		{
			if(_ui != null)
			{
				// Only starts the animation; OnFinishedOptionUI, registered in Awake, deactivates
				// the dialog when it ends.
				_ui.HideAni();
			}
		}
		
		private void OnFinishedOptionUI()
		{
			// 빽버튼이 옵션창을 닫를때까지 대기상태에 되어있어 다시 다르 액션으로 꼬임을 방지한다.
			MonoSingleton<AfBattleUIManager>.Instance.pauseMenu.SetAndroidBackBtnDelegate();

			if(_ui != null)
			{
				_ui.SetActive(false);
			}
		}
		
		private void OnOptionBGMBtn(bool a_bOn)
		{
			// BGM and FX change the volume at once, while Push only stores its flag.
			MonoSingletonPersistent<AfSoundManager>.Instance.SetBGMVolume(a_bOn);
			_ui.SetBGM(a_bOn);
			
			int iData = (a_bOn == true) ? 1 : 0;
			PlayerPrefsManager.SetInt("Option_BGM", iData);
			// Saved on every toggle rather than when the dialog closes.
			PlayerPrefsManager.Save();
		}
		
		private void OnOptionFxBtn(bool a_bOn)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.SetEffectVolume(a_bOn);
			_ui.SetFX(a_bOn);
			
			int iData = (a_bOn == true) ? 1 : 0;
			PlayerPrefsManager.SetInt("Option_FX", iData);
			PlayerPrefsManager.Save();
		}
		
		private void OnOptionPushBtn(bool a_bOn)
		{
			_ui.SetPush(a_bOn);
			
			int iData = (a_bOn == true) ? 1 : 0;
			PlayerPrefsManager.SetInt("Option_Push", iData);
			PlayerPrefsManager.Save();
		}

		private void OnOptionElementBtn(bool a_bOn)
		{
			// Shows or hides the element guide on the player status panel right away.
			MonoSingleton<AfBattleUIManager>.Instance.playerStatus.ShowElementGuide(a_bOn);
			_ui.SetElement(a_bOn);
			
			int iData = (a_bOn == true) ? 1 : 0;
			PlayerPrefsManager.SetInt("Option_Element", iData);
			PlayerPrefsManager.Save();
		}
	}
}
