using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 피버 컨트롤러
	/// Fills the party's fever gauge (the fever data) with what the attack, damage and combo code
	/// report, and runs the fever event when it is full: the battle fever action starts it, and the
	/// local player's fever sequence (or the monster's fall) ends it, emptying the gauge. In multiplay
	/// the room master starts it and every client starts and ends it on the server's sync.
	/// </summary>
	public class AfBattleFeverController : MonoBehaviour
	{
		private AfBattleMainData _battleData;
		private AfBattleFeverData _feverData;

		private bool _tutorialFeverDone = false;
		private bool _waitingStartSync = false;
		private bool _waitingFinishSync = false;

		private void Awake()
		{
			_battleData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleMainData>();
			_feverData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>();

			if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
			{
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onStartFeverSync = OnStartFeverSync;
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onFinishFeverSync = OnFinishFeverSync;
			}
		}

		private void OnDestroy()
		{
			if (MonoSingletonPersistent<ClientSocketProcess>.isAlive)
			{
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onStartFeverSync = null;
				MonoSingletonPersistent<ClientSocketProcess>.Instance.onFinishFeverSync = null;
			}
		}

		/// <summary>
		/// Shows the fever over the attacker (or at the gauge) and adds it, up to the gauge's max.
		/// Nothing is added outside the running battle or during a fever or skill event.
		/// </summary>
		public void AddFever(float fever, FeverHudPos hudPos, bool randomPos, GameObject attacker)
		{
			if (!_battleData.isStartBattle || _battleData.doingFeverEvent || _battleData.doingSkillEvent)
				return;
			if (AfSceneStateManager.SceneState != eSceneState.eSS_Battle)
				return;

			if (attacker != null)
			{
				AfBattleCharacterHudController hud = attacker.GetComponent<AfBattleCharacterHudController>();
				if (hud != null)
					hud.ShowFever(fever, hudPos, randomPos);
			}

			float current = _feverData.current + fever;
			_feverData.current = current > _feverData.max ? _feverData.max : current;

			if (_feverData.current >= _feverData.max)
				StartFeverEvent();
		}

		private void StartFeverEvent()
		{
			if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
			{
				if (_waitingStartSync || !MonoSingletonPersistent<ClientSocketProcess>.Instance.amIRoomMaster())
					return;
				AfBattleCharacterSocketNetController network = GetMyPlayerNetwork();
				if (network != null)
				{
					_waitingStartSync = true;
					network.SendStartFeverSync();
				}
				return;
			}

			DoStartFever();
		}

		private void DoStartFever()
		{
			_battleData.doingFeverEvent = true;
			_waitingFinishSync = false;

			AfBattleManager manager = MonoSingleton<AfBattleManager>.Instance;
			if (manager.isTutorialMode && !_tutorialFeverDone)
			{
				_tutorialFeverDone = true;
				manager.GetAction<AfBattleFeverTutorialAction>().StartFever();
			}
			else
			{
				manager.GetAction<AfBattleFeverAction>().StartFever();
			}
		}

		/// <summary>
		/// Only the first call of a fever event counts.
		/// </summary>
		public void FinishFeverEvent()
		{
			if (!_battleData.doingFeverEvent)
				return;

			if (MonoSingleton<AfBattleManager>.Instance.isMultiplay)
			{
				AfBattleCharacterSocketNetController network = GetMyPlayerNetwork();
				if (!_waitingFinishSync && network != null)
				{
					_waitingFinishSync = true;
					network.SendFinishFeverSync();
				}
				return;
			}

			EndFever();
		}

		private void EndFever()
		{
			_battleData.doingFeverEvent = false;
			_feverData.current = 0.0f;
			MonoSingleton<AfBattleManager>.Instance.GetAction<AfBattleFeverAction>().EndFever();
		}

		private void OnStartFeverSync()
		{
			_waitingStartSync = false;
			if (!_battleData.doingFeverEvent)
				DoStartFever();
		}

		private void OnFinishFeverSync()
		{
			if (_battleData.doingFeverEvent)
				EndFever();
		}

		private AfBattleCharacterSocketNetController GetMyPlayerNetwork()
		{
			AfBattlePlayerUnitObject unit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit();
			return unit == null ? null : unit.player.GetComponent<AfBattleCharacterSocketNetController>();
		}
	}
}
