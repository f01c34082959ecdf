using UnityEngine;

namespace MultiplayBattle
{
	/// <summary>
	/// Scene 예외처리를 위해 현재 Scene 상태를 알아야 할 곳에서 사용하는 Class
	/// </summary>
	public class AfSceneStateManager
	{
		//현재 Scene 상태를 저장 하는 변수
		private static eSceneState m_eSceneState;
	
		/// <summary>
		/// 현재 진행중인 Scene 상태를 얻어서 리턴하는 함수
		/// </summary>
		/// <returns>Scene 상태</returns>
		public static eSceneState SceneState
		{
			// Holds the default enum value until SetSceneState is first called; the state is
			// static and carries over between scenes.
			get{ return m_eSceneState; }
		}
	
		/// <summary>
		/// 현재 진행중인 Scene 상태를 설정 하는 함수
		/// </summary>
		/// <param name="a_eState">Scene 상태</param>
		public static void SetSceneState(eSceneState a_eState)
		{
			m_eSceneState = a_eState;
		}
	}
}
