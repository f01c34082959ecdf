using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 디버그 컨트롤러
	/// Only in a battle started on its own (battle test mode): F1 fills the fever gauge, F2 defeats the
	/// current monster.
	/// </summary>
	public class AfBattleDebugController : MonoBehaviour
	{
		private void Update()
		{
			if (!MonoSingleton<AfBattleManager>.Instance.isBattleTestMode)
				return;

			if (Input.GetKeyDown(KeyCode.F1))
			{
				AfBattleFeverData feverData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>();
				AfBattleFeverController feverController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleFeverController>();
				feverController.AddFever(feverData.max - feverData.current, FeverHudPos.FeverHUD, false, null);
			}

			if (Input.GetKeyDown(KeyCode.F2))
			{
				GameObject monster = MonoSingleton<AfBattleCharacterManager>.Instance.GetCurrentMonster();
				if (monster != null)
				{
					monster.GetComponent<AfBattleCharacterData>().status.hp = 0;
					monster.GetComponent<AfBattleCharacterDamageController>().Defeat(null);
				}
			}
		}
	}
}
