using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 입력 컨트롤러
	/// The local player's commands: a tap on the field attacks, the step buttons side-step and the
	/// skill buttons use the pets' skills. Nothing is taken outside the running battle or while the
	/// global UI blocks input.
	/// </summary>
	public class AfBattleInputController : MonoBehaviour
	{
		private AfBattleMainData _battleData;

		private void Awake()
		{
			_battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
			MonoSingleton<AfBattleUIManager>.Instance.playerStatus.SetBtnDelegate(OnLeftStep, OnRightStep, OnSkill);
		}

		private void Update()
		{
			// A tap on a UI widget is the widget's.
			if (Input.GetMouseButtonDown(0) && UICamera.hoveredObject == null && CanInput())
			{
				GetMyPlayer().GetComponent<AfBattleCharacterAttackController>().AttackCommand();
			}
		}

		private bool CanInput()
		{
			if (!_battleData.isStartBattle || AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
				return false;
			if (MonoSingletonPersistent<AfGlobalUI>.Instance.IsBlockInput())
				return false;
			return GetMyPlayer() != null;
		}

		private GameObject GetMyPlayer()
		{
			AfBattlePlayerUnitObject unit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit();
			return unit == null ? null : unit.player;
		}

		private void OnLeftStep()
		{
			if (CanInput())
				GetMyPlayer().GetComponent<AfBattlePlayerMoveController>().LeftSideStep();
		}

		private void OnRightStep()
		{
			if (CanInput())
				GetMyPlayer().GetComponent<AfBattlePlayerMoveController>().RightSideStep();
		}

		private void OnSkill(int button)
		{
			if (CanInput())
				GetMyPlayer().GetComponent<AfBattlePlayerUnitSkillController>().PressSkillButton(button);
		}
	}
}
