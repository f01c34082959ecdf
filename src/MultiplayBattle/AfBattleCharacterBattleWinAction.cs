/*
 * Plays the victory motion as a coroutine. It triggers the win animation and checks once per end
 * of frame until the animator reports the event state as current. At that point it plays the win
 * sound for players and notes the time. The coroutine ends 0.6 seconds of scaled time later, or
 * sooner if the animator leaves the event state.
 */
using System.Collections;
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattleCharacterBattleWinAction:MonoBehaviour
	{
		private AfBattleCharacterData			_data			= null;
		
		private AfBattleCharacterAniController	_aniController	= null;
		private AfBattleCharacterSoundController			_soundController			= null;

		private void Awake()
		{
			_data			= base.gameObject.GetComponent<AfBattleCharacterData>();
			
			_aniController	= base.gameObject.GetComponent<AfBattleCharacterAniController>();
			_soundController	= base.gameObject.GetComponent<AfBattleCharacterSoundController>();
		}
		
		/// <summary>
		/// Do
		/// 전투 종료시 Win Motion
		/// </summary>
		/// <returns></returns>
		public IEnumerator Do()
		{
			yield return StartCoroutine(WinMotion());
		}
		
		private IEnumerator WinMotion()
		{
			_aniController.WinAni();

			bool started	= false;
			float startTime	= 0f;

			while (true)
			{
				yield return new WaitForEndOfFrame();

				if ( _aniController.IsCurrentEventState() && !started )
				{
					started = true;
					startTime = Time.time;

					if ( _data.status.type == CharacterType.Player )
					{
						_soundController.PlayPlayerWinSound();
					}
				}

				// This is a plain if, not else if, so the end check also runs on the frame the
				// state starts; it cannot break then because startTime equals Time.time and the
				// state is current.
				if ( started )
				{
					if( startTime + 0.6f <= Time.time || !_aniController.IsCurrentEventState() )
						break;
				}
				else if ( !_aniController.IsEventState() )
				{
					_aniController.WinAni();
				}
			}
		}
	}
}
