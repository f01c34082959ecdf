using UnityEngine;
using System.Collections;

namespace MultiplayBattle
{
	/// <summary>
	/// 배틀 메인 컨트롤러
	/// Runs the battle once AfBattleManager has set up the data, controllers and characters: each
	/// monster in turn is introduced and fought against the battle time; a fallen monster drops and
	/// hands over to the next, the last one clears the stage (reward through the lobby); the local
	/// player's fall or the time running out fails it, with a paid continue or giving up. It also
	/// owns the pause menu, the slow-motion restore and the pets' and monster's cool timers.
	/// </summary>
	public class AfBattleMainController : MonoBehaviour
	{
		// 컨티뉴 확인 메세지 (보석 사용)
		private const int CONTINUE_MESSAGE = 10107;
		// 멀티 컨티뉴 제한 시간 (초)
		private const int CONTINUE_LIMIT_TIME = 10;

		private AfBattleManager _manager;
		private AfBattleMainData _battleData;
		private AfBattleTimeController _timeController;
		private AfBattleCharacterManager _characters;
		private AfBattleUIManager _ui;

		private IEnumerator _restoreTimeScale;
		private bool _paused = false;
		private bool _failed = false;
		private bool _timeOver = false;
		private bool _exiting = false;

		#region SETUP
		public void Setup()
		{
			_manager = MonoSingleton<AfBattleManager>.Instance;
			_battleData = _manager.GetData<AfBattleMainData>();
			_timeController = _manager.GetController<AfBattleTimeController>();
			_characters = MonoSingleton<AfBattleCharacterManager>.Instance;
			_ui = MonoSingleton<AfBattleUIManager>.Instance;

			AfBattlePlayerUnitObject myUnit = _characters.GetMyPlayerUnit();
			AfBattleCharacterStatus myStatus = myUnit.player.GetComponent<AfBattleCharacterData>().status;

			// 피버 게이지는 내 플레이어의 최대치
			AfBattleFeverData feverData = _manager.GetData<AfBattleFeverData>();
			feverData.max = myStatus.playerOnly.maxFever;
			feverData.current = 0.0f;

			_manager.GetData<AfBattleComboData>().onAddComboCount += _ui.combo.SetCombo;

			_timeController.onTimeOver += OnTimeOver;

			// 카메라, 정령 연출
			MonoSingleton<AfCameraManager>.Instance.SetMainCameraTarget(myUnit.player.GetComponent<AfBattleCharacterMoveController>().moveTransform);
			AfSpiritEffect spiritEffect = MonoSingleton<AfSpiritEffect>.Instance;
			spiritEffect.uiCamera = MonoSingleton<AfHudManager>.Instance.uiCamera;
			spiritEffect.mainCamera = MonoSingleton<AfHudManager>.Instance.mainCamera;
			spiritEffect.target = _ui.playerStatus.ProgressBar_Fever;

			_manager.GetController<AfBattleCutInController>().Setup();
			// The tutorial action holds whether a tutorial talk is open (the pause waits for it).
			_manager.GetAction<AfBattleTutorialAction>();

			AfSceneStateManager.SetSceneState(eSceneState.eSS_CutScene);
		}

		/// <summary>
		/// In multiplay every member first waits until all have loaded and the server starts the
		/// battle.
		/// </summary>
		public void StartFirstBattle()
		{
			StartCoroutine(FirstBattle());
		}

		private IEnumerator FirstBattle()
		{
			if (_manager.isMultiplay)
			{
				AfBattleMultiplayWaitForLoadAction waitAction = _manager.GetAction<AfBattleMultiplayWaitForLoadAction>();
				yield return StartCoroutine(waitAction.WaitForLoading());
				MonoSingletonPersistent<ClientSocketProcess>.Instance.SendFinishLoading();
				yield return StartCoroutine(waitAction.WaitForBattleReady());
				_ui.userStatus.Show();
			}

			// 플레이어 상태 UI (보이는 동안만 위젯을 찾는다)
			AfBattlePlayerUnitObject myUnit = _characters.GetMyPlayerUnit();
			AfBattleCharacterStatus myStatus = myUnit.player.GetComponent<AfBattleCharacterData>().status;
			_ui.playerStatus.Show();
			_ui.playerStatus.InitHp(myStatus.hp, (int)myStatus.maxHp);
			myStatus.onUpdateHp += _ui.playerStatus.SetHp;
			_ui.playerStatus.SetWeaponElement(myStatus.elementType);
			myUnit.player.GetComponent<AfBattlePlayerUnitSkillController>().SetupSkillButtonUI();

			yield return StartCoroutine(StartBattle());
		}
		#endregion

		#region BATTLE
		/// <summary>
		/// Introduces the current monster and starts the fight against it.
		/// </summary>
		private IEnumerator StartBattle()
		{
			AfSceneStateManager.SetSceneState(eSceneState.eSS_CutScene);

			GameObject monster = _characters.GetCurrentMonster();
			AfBattleCharacterData monsterData = monster.GetComponent<AfBattleCharacterData>();
			AfBattleIntroAction intro = _manager.GetAction<AfBattleIntroAction>();
			bool lastBattle = _battleData.currentBattleCount >= _battleData.totalBattleCount;

			if (lastBattle)
				_manager.GetController<AfBattleBgmController>().PlayLastBattleBgm();

			if (_manager.isTutorialMode)
			{
				yield return StartCoroutine(intro.TutorialMonster());
				yield return StartCoroutine(_manager.GetAction<AfBattleTutorialAction>().StartTutorial());
			}
			else if (monsterData.status.type == CharacterType.Awaken)
				yield return StartCoroutine(intro.AwakenMonster());
			else if (lastBattle && _battleData.totalBattleCount > 1)
				yield return StartCoroutine(intro.BossMonster());
			else
				yield return StartCoroutine(intro.NormalMonster());

			// The monster status UI reads the battle time (above an hour it shows no limit).
			_timeController.Setup((int)monsterData.status.monsterOnly.battleTime);
			_timeController.pause = false;
			_timeOver = false;

			// 몬스터 상태 UI
			_ui.monsterStatus.Show(ShowPauseMenu);
			_ui.monsterStatus.SetName(monsterData.status.name, (int)monsterData.status.level);
			_ui.monsterStatus.SetElement((int)monsterData.status.elementType);
			_ui.monsterStatus.InitHp((float)monsterData.status.hp / (int)monsterData.status.maxHp);
			monsterData.status.onUpdateHp = _ui.monsterStatus.SetHp;
			_ui.playerStatus.SetMonsterElement(monsterData.status.elementType);

			_characters.DoAction_AllCharacter((go) => go.GetComponent<AfBattleCharacterBattleStartAction>().Do());
			ResumeAllSkillCoolTimer();

			_battleData.isStartBattle = true;
			AfSceneStateManager.SetSceneState(eSceneState.eSS_Battle);
			_timeController.StartTime();
		}

		/// <summary>
		/// A character's fall (from its damage controller): a monster ends this fight, the local
		/// player's fall fails the battle.
		/// </summary>
		public IEnumerator Defeat(GameObject character)
		{
			AfBattleCharacterData data = character.GetComponent<AfBattleCharacterData>();
			if (data.status.type == CharacterType.Player)
			{
				yield return StartCoroutine(PlayerDefeat(character));
			}
			else if (data.status.type != CharacterType.Pet)
			{
				yield return StartCoroutine(MonsterDefeat(character));
			}
		}

		private IEnumerator MonsterDefeat(GameObject monster)
		{
			_battleData.isStartBattle = false;
			_timeController.StopTime();
			AfSceneStateManager.SetSceneState(eSceneState.eSS_Judge);
			PauseAllSkillCoolTimer();
			_characters.DoAction_AllPlayerUnit((go) => go.GetComponent<AfBattleCharacterBattlePauseAction>().Do());

			_manager.GetController<AfBattleDropController>().Drop(monster);
			_ui.monsterStatus.Hide();

			yield return StartCoroutine(monster.GetComponent<AfBattleCharacterBattleLoseAction>().Do());
			monster.SetActive(false);

			if (_characters.HasNextMonster())
			{
				GameObject next = _characters.NextMonster();
				// An awakened monster is no battle of its own.
				if (next.GetComponent<AfBattleCharacterData>().status.type != CharacterType.Awaken)
					++_battleData.currentBattleCount;

				_characters.DoAction_AllPlayer((go) =>
				{
					AfBattleCharacterHealAction healAction = go.GetComponent<AfBattleCharacterHealAction>();
					healAction.StartCoroutine(healAction.NextBattleHpRecorvery());
				});

				if (_manager.isMultiplay)
				{
					MonoSingletonPersistent<ClientSocketProcess>.Instance.SendBattleReady();
					yield return StartCoroutine(_manager.GetAction<AfBattleMultiplayWaitForLoadAction>().WaitForBattleReady());
				}

				yield return StartCoroutine(StartBattle());
			}
			else
			{
				yield return StartCoroutine(Win());
			}
		}

		/// <summary>
		/// The clear is kept in the global data; the lobby goes on to the reward.
		/// </summary>
		private IEnumerator Win()
		{
			AfSceneStateManager.SetSceneState(eSceneState.eSS_Win);
			_manager.GetController<AfBattleBgmController>().StopAll();
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Battle_Clear, false, 0.0f, 0.0f);

			GameObject myPlayer = _characters.GetMyPlayerUnit().player;
			MonoSingleton<AfCameraManager>.Instance.BattleWinCamera(myPlayer.GetComponent<AfBattleCharacterMoveController>().moveTransform);
			if (myPlayer.GetComponent<AfBattleCharacterData>().isAlive)
				yield return StartCoroutine(myPlayer.GetComponent<AfBattleCharacterBattleWinAction>().Do());

			bool finished = false;
			_ui.battleClear.Show(() => finished = true);
			while (!finished)
			{
				yield return null;
			}

			if (_manager.isMultiplay)
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bMultiBattleClear = true;
			else
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear = true;

			AfSceneStateManager.SetSceneState(eSceneState.eSS_Reward);
			// the tutorial's reward has its own scene (AfTutorialReward), outside the lobby
			_manager.LoadScene(1.0f, _manager.isTutorialMode ? "TutorialReward" : "Lobby");
		}

		private IEnumerator PlayerDefeat(GameObject player)
		{
			AfBattleCharacterData data = player.GetComponent<AfBattleCharacterData>();

			AfBattleCharacterUserInfoUIController userInfo = player.GetComponent<AfBattleCharacterUserInfoUIController>();
			if (userInfo != null)
				userInfo.Defeat();

			yield return StartCoroutine(player.GetComponent<AfBattleCharacterBattleLoseAction>().Do());

			if (_characters.IsMyUID(data.status.id) && !data.isAlive)
				Fail(false);
		}

		private void OnTimeOver()
		{
			_timeOver = true;
			Fail(true);
		}

		/// <summary>
		/// The single-player battle stops; in multiplay the others fight on while the local player
		/// decides.
		/// </summary>
		private void Fail(bool timeOver)
		{
			if (_failed)
				return;
			_failed = true;

			if (!_manager.isMultiplay || timeOver)
			{
				_battleData.isStartBattle = false;
				_timeController.StopTime();
				AfSceneStateManager.SetSceneState(eSceneState.eSS_Defeat);
				PauseAllSkillCoolTimer();
				_characters.DoAction_AllCharacter((go) => go.GetComponent<AfBattleCharacterBattlePauseAction>().Do());
			}

			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Battle_Failed, false, 0.0f, 0.0f);
			if (timeOver)
				_ui.battleFail.ShowTimeOver(ShowContinueMsgBox, 2.0f);
			else
				_ui.battleFail.ShowDefeat(ShowContinueMsgBox);
		}

		/// <summary>
		/// The server decides whether the jewels suffice.
		/// </summary>
		private void ShowContinueMsgBox()
		{
			AfGlobalData globalData = MonoSingletonPersistent<AfGlobalData>.Instance;
			int jewel = globalData.m_kCharInfo.m_iJewel;
			int price = globalData.m_kShopJewelInfoTable.m_iBattleContinueJewel;

			if (_manager.isMultiplay)
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMultiJewelMsgBox(jewel, jewel - price, CONTINUE_LIMIT_TIME, OnContinueOk, OnContinueCancel);
			}
			else
			{
				string msg = globalData.m_kOutputStringTable.GetOutputString(CONTINUE_MESSAGE);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowJewelMsgBox(msg, jewel, jewel - price, OnContinueOk, OnContinueCancel);
			}
		}

		private void OnContinueOk()
		{
			if (_manager.isMultiplay)
			{
				GetMyNetwork().SendRebirth();
				return;
			}
			_manager.GetController<AfBattleNetworkController>().SendContinueStage(_battleData.stageIndex, Continue);
		}

		private void OnContinueCancel()
		{
			GiveUp();
		}

		/// <summary>
		/// The continue was paid: the player rises and the fight goes on, with the full time again
		/// when it had run out.
		/// </summary>
		private void Continue()
		{
			_ui.battleFail.Hide();
			_failed = false;

			GameObject myPlayer = _characters.GetMyPlayerUnit().player;
			if (!myPlayer.GetComponent<AfBattleCharacterData>().isAlive)
				myPlayer.GetComponent<AfBattleCharacterRevivalAction>().Do();

			if (_timeOver)
			{
				GameObject monster = _characters.GetCurrentMonster();
				_timeController.Setup((int)monster.GetComponent<AfBattleCharacterData>().status.monsterOnly.battleTime);
				_timeOver = false;
			}

			_characters.DoAction_AllCharacter((go) => go.GetComponent<AfBattleCharacterBattleStartAction>().Do());
			ResumeAllSkillCoolTimer();
			_battleData.isStartBattle = true;
			AfSceneStateManager.SetSceneState(eSceneState.eSS_Battle);
			if (_timeController.current > 0.0f)
				_timeController.StartTime();
		}

		/// <summary>
		/// A member's rebirth paid in multiplay (the local one's answer or another's sync).
		/// </summary>
		public void OnMultiplayRevivalSync(GameObject player)
		{
			AfBattleCharacterData data = player.GetComponent<AfBattleCharacterData>();
			if (!data.isAlive)
				player.GetComponent<AfBattleCharacterRevivalAction>().Do();

			AfBattleCharacterUserInfoUIController userInfo = player.GetComponent<AfBattleCharacterUserInfoUIController>();
			if (userInfo != null)
				userInfo.Revival();

			if (_characters.IsMyUID(data.status.id))
			{
				_ui.battleFail.Hide();
				_failed = false;
			}
		}

		private void GiveUp()
		{
			if (_manager.isMultiplay)
			{
				GetMyNetwork().SendGiveUp();
				return;
			}
			_manager.GetController<AfBattleNetworkController>().SendFailStage(_battleData.stageIndex);
			ExitScene(eSceneState.eSS_BackToLobby);
		}

		/// <summary>
		/// Leaves the battle for the lobby; leaving for the lobby counts as giving up.
		/// </summary>
		public void ExitScene(eSceneState state)
		{
			if (_exiting)
				return;
			_exiting = true;

			AfSceneStateManager.SetSceneState(state);
			_battleData.isStartBattle = false;
			_timeController.StopTime();
			Time.timeScale = 1.0f;

			_ui.AllHideDialog();
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideAllMsgBox();
			MonoSingletonPersistent<AfBuyJewel>.Instance.HideAllDialog();
			_manager.GetController<AfBattleBgmController>().StopAll();

			if (state == eSceneState.eSS_BackToLobby)
			{
				AfSaveBattleState.Reset();
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleGiveUp = true;
			}
			_manager.LoadScene(1.0f, "Lobby");
		}

		private AfBattleCharacterSocketNetController GetMyNetwork()
		{
			return _characters.GetMyPlayerUnit().player.GetComponent<AfBattleCharacterSocketNetController>();
		}
		#endregion

		#region TIME
		/// <summary>
		/// After delay seconds of real time, eases the time scale back to 1 over duration seconds of
		/// real time (a slowed time scale would stretch them). The pause menu's stop is left alone.
		/// </summary>
		public void RestoreTimeScale(float delay, float duration)
		{
			if (_restoreTimeScale != null)
				StopCoroutine(_restoreTimeScale);
			_restoreTimeScale = DoRestoreTimeScale(delay, duration);
			StartCoroutine(_restoreTimeScale);
		}

		private IEnumerator DoRestoreTimeScale(float delay, float duration)
		{
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - start < delay)
			{
				yield return null;
			}

			float from = Time.timeScale;
			start = Time.realtimeSinceStartup;
			float rate = 0.0f;
			while (rate < 1.0f)
			{
				rate = duration > 0.0f ? (Time.realtimeSinceStartup - start) / duration : 1.0f;
				if (!_paused)
					Time.timeScale = Mathf.Lerp(from, 1.0f, rate);
				yield return null;
			}
			_restoreTimeScale = null;
		}
		#endregion

		#region COOL TIMER
		public void PauseAllSkillCoolTimer()
		{
			_characters.DoAction_AllPlayer((go) => go.GetComponent<AfBattlePlayerUnitSkillController>().PauseAllCoolTimer());
			GameObject monster = _characters.GetCurrentMonster();
			if (monster != null)
				monster.GetComponent<AfBattleMonsterSkillController>().PauseAllCoolTimer();
		}

		public void ResumeAllSkillCoolTimer()
		{
			_characters.DoAction_AllPlayer((go) => go.GetComponent<AfBattlePlayerUnitSkillController>().ResumeAllCoolTimer());
			GameObject monster = _characters.GetCurrentMonster();
			if (monster != null)
				monster.GetComponent<AfBattleMonsterSkillController>().ResumeAllCoolTimer();
		}
		#endregion

		#region PAUSE MENU
		/// <summary>
		/// Stops the single-player battle under the pause menu; a multiplay battle goes on.
		/// </summary>
		public void ShowPauseMenu()
		{
			if (_paused || !_battleData.isStartBattle)
				return;
			_paused = true;

			if (!_manager.isMultiplay)
				Time.timeScale = 0.0f;

			AfDialogPauseMenu pauseMenu = _ui.pauseMenu;
			pauseMenu.Show(OnPauseContinue, OnPauseGiveUp, OnPauseOption);
			pauseMenu.SetBattleCount(_battleData.currentBattleCount, _battleData.totalBattleCount);
			if (_battleData.stageData != null)
			{
				pauseMenu.SetStageName(_battleData.stageData.m_kName);
				AfZoneData zone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(_battleData.stageData.m_iZoneIndex);
				if (zone != null)
					pauseMenu.SetZoneName(zone.m_kName);
			}
		}

		private void OnPauseContinue()
		{
			_ui.pauseMenu.Hide();
			_paused = false;
			Time.timeScale = 1.0f;
		}

		private void OnPauseGiveUp()
		{
			_ui.pauseMenu.Hide();
			_paused = false;
			Time.timeScale = 1.0f;
			GiveUp();
		}

		private void OnPauseOption()
		{
			_manager.GetController<AfBattleOptionMenuController>().ShowOptionMenu();
		}
		#endregion
	}
}
