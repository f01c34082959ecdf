/*
 * Plays a character's defeat sequence as a coroutine. In a single-player battle, or for a monster
 * in multiplayer, it first slows time to 0.3 and asks the main controller to restore it. It then
 * stops the last sound effect, hides the last effect and halts any AI before running the die
 * motion, and finally forces time scale back to 1. Component references are cached in Awake from
 * the same GameObject, so Do must not run before Awake. DieMotion checks the animator once per end
 * of frame and finishes one way for players (lose sound, then a timed wait) and another way for
 * everyone else (die shader and a camera flash).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattleCharacterBattleLoseAction:MonoBehaviour
	{
		private AfBattleCharacterData			_data			= null;

		private AfBattleCharacterMotionData		_motionData		= null;
		private AfBattleCharacterAniController	_aniController	= null;
		private AfBattleCharacterModelController	_modelController	= null;
		private AfBattleCharacterEffectController		_effectController		= null;
		private AfBattleCharacterSoundController			_soundController		= null;	
		private AfBattleCharacterAIController				_aiController		= null;	
		
		private void Awake()
		{
			_data			= base.gameObject.GetComponent<AfBattleCharacterData>();

			_motionData		= base.gameObject.GetComponent<AfBattleCharacterMotionData>();
			_aniController	= base.gameObject.GetComponent<AfBattleCharacterAniController>();
			_modelController	= base.gameObject.GetComponent<AfBattleCharacterModelController>();
			_effectController	= base.gameObject.GetComponent<AfBattleCharacterEffectController>();
			_soundController		= base.gameObject.GetComponent<AfBattleCharacterSoundController>();
			_aiController		= base.gameObject.GetComponent<AfBattleCharacterAIController>();
		}
		
		/// <summary>
		/// Do
		/// Lose 코루틴
		/// </summary>
		/// <returns></returns>
		public IEnumerator Do()
		{
			// Reduces to "not multiplayer, or a monster", so in multiplayer only monster deaths
			// get the slow motion.
			if ( !MonoSingleton<AfBattleManager>.Instance.isMultiplay 
			    || ( MonoSingleton<AfBattleManager>.Instance.isMultiplay && _data.status.type == CharacterType.Monster ) )
			{
				Time.timeScale = 0.3f;
				AfBattleMainController mainController = MonoSingleton<AfBattleManager>.Instance.GetController<AfBattleMainController>();
				mainController.RestoreTimeScale(0.2f, 4.0f);
			}
			_soundController.StopLastEffectSound();
			
			_effectController.HideLastEffect();
			
			if ( _aiController != null )
			{
				_aiController.Stop();
			}

			// Do does not continue until DieMotion breaks out of its loop.
			yield return StartCoroutine(DieMotion());

			// Set back to 1 once the die motion ends, whatever point the slow-motion restore has
			// reached by then.
			Time.timeScale = 1.0f;
		}

		private IEnumerator DieMotion()
		{
			_aniController.DieAni();

			// started is set on the first frame the animator reports the die state as current, so
			// the lose sound and start time are recorded once.
			bool started = false;
			float startTime = 0f;

			while (true)
			{
				yield return new WaitForEndOfFrame();
				
				if ( _aniController.IsCurrentDieState() && !started )
				{
					started = true;
					startTime = Time.time;
					
					if ( _data.status.type == CharacterType.Player )
					{
						_soundController.PlayPlayerLoseSound();
					}
				}
				else if ( started )
				{
					if ( _data.status.type == CharacterType.Player )
					{
						// Time.time is scaled game time, so under the 0.3 slow motion the 3-second
						// cap lasts longer in real time. The loop also ends early when the
						// animator leaves the die state.
						if ( startTime + 3.0f <= Time.time || !_aniController.IsCurrentDieState() )
							break;
					}
					else
					{
						// If the motion ID is not set yet, this waits one more frame and then
						// checks again.
						if ( _data.currentMotionID < 0 )
						{
							yield return new WaitForEndOfFrame();
						}

						if ( _data.currentMotionID >= 0 )
						{
							// Only the first effect of the current motion is read. Its delayFrame
							// is turned into seconds at 60 per second, so 30 frames gives a 0.5
							// second shader delay.
							List<int> effectList = _motionData.infos[_data.currentMotionID].effectIndex;
							
							AfEffectManager.EffectInfo einfo = MonoSingletonPersistent<AfEffectManager>.Instance.GetInfo(effectList[0]);
							
							yield return StartCoroutine(_modelController.SetDieShader(einfo.delayFrame/60.0f));
						}
						else
						{
							// This fallback delay is used when the motion ID is still negative
							// after the extra frame.
							yield return StartCoroutine(_modelController.SetDieShader(1.1f));
						}
						
						MonoSingleton<AfCameraManager>.Instance.Flash();
						
						break;
					}
				}
				else if ( !_aniController.IsDieState() )
				{
					_aniController.DieAni();
				}
			}
		}
	}
}
