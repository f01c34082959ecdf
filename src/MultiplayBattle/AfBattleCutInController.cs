using UnityEngine;
using System.Collections.Generic;

namespace MultiplayBattle
{
	/// <summary>
	/// 컷인 컨트롤러
	/// Gives the local player's unit (player, then its pets) portrait makers, and during the fever
	/// shows their renders in the cut-in: the maker cameras run only while the portraits are shown.
	/// </summary>
	public class AfBattleCutInController : MonoBehaviour
	{
		private const string PORTRAIT_MAKER_PATH = "Prefabs/Battle/AfFeverCutInPortraitMaker";

		private List<AfFeverCutInPortraitMaker> _makers = new List<AfFeverCutInPortraitMaker>();

		/// <summary>
		/// Runs once the characters exist: each model gets a maker from the portrait maker prefab.
		/// </summary>
		public void Setup()
		{
			_makers.Clear();

			AfBattlePlayerUnitObject unit = MonoSingleton<AfBattleCharacterManager>.Instance.GetMyPlayerUnit();
			GameObject prefab = Resources.Load(PORTRAIT_MAKER_PATH, typeof(GameObject)) as GameObject;
			if (unit == null || prefab == null)
				return;

			List<GameObject> characters = new List<GameObject>();
			characters.Add(unit.player);
			characters.AddRange(unit.pets);

			int count = Mathf.Min(characters.Count, (int)AfFeverCutIn.PortraitType.Pet3 + 1);
			for (int i = 0; i < count; ++i)
			{
				GameObject model = characters[i].GetComponent<AfBattleCharacterModelController>().modelObject;
				GameObject go = Instantiate(prefab) as GameObject;
				go.transform.parent = model.transform;
				AfFeverCutInPortraitMaker maker = go.GetComponent<AfFeverCutInPortraitMaker>();
				maker.id = i;
				_makers.Add(maker);
			}
		}

		public void SetActivePortrait(bool active)
		{
			AfFeverCutIn cutIn = MonoSingleton<AfBattleUIManager>.Instance.cutInMain;
			for (int i = 0; i <= (int)AfFeverCutIn.PortraitType.Pet3; ++i)
			{
				AfFeverCutIn.PortraitType type = (AfFeverCutIn.PortraitType)i;
				// A maker without camera or capsule has destroyed itself.
				AfFeverCutInPortraitMaker maker = i < _makers.Count ? _makers[i] : null;
				if (maker == null)
				{
					cutIn.SetVisible(type, false);
					continue;
				}

				maker.SetActiveCamera(active);
				if (active)
					cutIn.SetPortrait(type, maker.portraitTexture);
				cutIn.SetVisible(type, active);
			}
		}
	}
}
