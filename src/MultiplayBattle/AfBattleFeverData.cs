using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// 피버 vlaue 관련 데이터를 가지고 있다.
	/// </summary>
	public class AfBattleFeverData : MonoBehaviour 
	{
		public event System.Action<float>	onUpdateValue;
		
		private float _current;
		public float max;
		
		// 현재 피버 수치
		public float current
		{
			get{ return _current; }
			set
			{
				_current = value;
				if(onUpdateValue != null)
					onUpdateValue(ratio);
			}
		}
		
		// 맥스 대비 현재 수치 비율
		public float ratio
		{
			get
			{
				// max must be set above zero before current is assigned.
				return _current / max;
			}
		}
	}
}
