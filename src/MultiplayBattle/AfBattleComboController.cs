using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 콤보 컨트롤러
	/// Counts the hits of the party (reported by the attack and damage controllers) into the combo data
	/// while hits keep coming; the combo drops to 0 when no hit lands for KEEP_TIME seconds. Every
	/// BONUS_STEP hits the local player absorbs a soul that adds to the fever gauge.
	/// </summary>
	public class AfBattleComboController : MonoBehaviour
	{
		// 콤보 유지 시간
		private const float KEEP_TIME = 2.0f;
		// 회피 성공 시 늘어나는 시간
		private const float DELAY_TIME = 1.0f;
		private const int BONUS_STEP = 10;

		public bool pause;

		private AfBattleComboData _comboData;
		private float _remainTime;

		private void Awake()
		{
			_comboData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleComboData>();
		}

		public void AddCount()
		{
			if (pause)
				return;

			_comboData.comboCount = _comboData.comboCount + 1;
			_remainTime = KEEP_TIME;

			if (_comboData.comboCount % BONUS_STEP == 0)
				ComboBonus(_comboData.comboCount);
		}

		/// <summary>
		/// A dodge keeps a running combo alive a little longer.
		/// </summary>
		public void DelayTime()
		{
			if (_comboData.comboCount > 0)
				_remainTime += DELAY_TIME;
		}

		private void Update()
		{
			if (pause || _comboData.comboCount == 0)
				return;

			_remainTime -= Time.deltaTime;
			if (_remainTime <= 0.0f)
				_comboData.comboCount = 0;
		}

		/// <summary>
		/// The bonus is 1% of the gauge for each BONUS_STEP hits of the combo.
		/// </summary>
		private void ComboBonus(int comboCount)
		{
			AfBattlePlayerUnitObject unit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit();
			if (unit == null)
				return;
			GameObject player = unit.player;

			AfBattleCharacterHudController hud = player.GetComponent<AfBattleCharacterHudController>();
			hud.ShowComboBonus(comboCount, () =>
			{
				AfBattleFeverData feverData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>();
				MonoSingletonPersistent<AfEffectManager>.Instance.ShowEffect(324, MonoSingleton<AfBattleUIManager>.Instance.playerStatus.ProgressBar_Fever);
				AfBattleFeverController feverController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleFeverController>();
				feverController.AddFever(feverData.max * 0.01f * (comboCount / BONUS_STEP), FeverHudPos.FeverHUD, true, player);
			});
		}
	}
}
