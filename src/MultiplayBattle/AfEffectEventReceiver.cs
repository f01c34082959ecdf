/*
 * Holds pending effect data on a game object and, when Effect runs, plays it through the assigned
 * AfEffectTest and then drops it, so each entry is shown once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MultiplayBattle
{
	public class AfEffectEventReceiver : MonoBehaviour
	{
		public AfEffectTest effectTest = null;

		//エフェクト情報
		public AfEffectTest.EffectInfo effectInfo = null;
		//スキルID
		public int skillID = 0;

		//ミサイル用エフェクトインフォ
		public List<AfEffectTest.EffectInfo> effectInfoArray = new List<AfEffectTest.EffectInfo>();
		
		private void Start()
		{
			// Without an AfEffectTest the component removes itself, so Effect has nothing to call
			// into.
			if (effectTest == null)	{
				Destroy(this);
			}
		}

		private void Effect()
		{
			// A single effect wins over the list and is shown with skill ID 0, while list entries
			// are shown with skillID.
			if (effectInfo != null && effectInfo.prefab != null)
			{
				effectTest.ShowEffect( effectInfo, this.gameObject, false, 0 );
				effectInfo = null;
			}
			else if( effectInfoArray.Count > 0 )
			{
				for(int i = 0; i < effectInfoArray.Count; i++)
				{
					effectTest.ShowEffect( effectInfoArray[i], this.gameObject, false, skillID );
				}

				effectInfoArray.Clear();
			}

		}
	}
}
