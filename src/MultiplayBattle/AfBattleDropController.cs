using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 드랍 컨트롤러
	/// Counts what the defeated monsters drop, as boxes (items, stones) and eggs (pets), on the player
	/// status UI; the server hands out the rewards themselves after the battle.
	/// </summary>
	public class AfBattleDropController : MonoBehaviour
	{
		private int boxCount = 0;
		private int eggCount = 0;

		public void Drop(GameObject monster)
		{
			AfBattleCharacterData data = monster.GetComponent<AfBattleCharacterData>();
			if (data.status.monsterOnly == null)
				return;

			AfDialogPlayInfo ui = MonoSingleton<AfBattleUIManager>.Instance.playerStatus;
			switch (data.status.monsterOnly.dropType)
			{
			case eDropType.eItem:
			case eDropType.ePlusItem:
			case eDropType.eStone:
			case eDropType.eItemSilver:
			case eDropType.eItemGold:
				++boxCount;
				ui.SetDropBoxCount(boxCount);
				break;
			case eDropType.ePet:
			case eDropType.ePlusPet:
			case eDropType.ePetSilver:
			case eDropType.ePetGold:
				++eggCount;
				ui.SetDropEggCount(eggCount);
				break;
			}
		}
	}
}
