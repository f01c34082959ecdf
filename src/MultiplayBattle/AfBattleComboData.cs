using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 콤보 카운트 관련 데이터를 가지고 있다.
	/// </summary>
	public class AfBattleComboData : MonoBehaviour 
	{
		public event System.Action<int>	onAddComboCount;
		
		private int _comboCount;
		
		// 현재 콤보 수치
		public int comboCount
		{
			get{ return _comboCount; }
			// Fires on every assignment, including resets and decreases, not only when the combo
			// grows.
			set
			{
				_comboCount = value;
				if(onAddComboCount != null)
					onAddComboCount(_comboCount);
			}
		}
	}
}
