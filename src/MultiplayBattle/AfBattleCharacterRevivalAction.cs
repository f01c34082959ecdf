/*
 * Brings a defeated character back to life. Do marks it alive, refills hp to maxHp through an int
 * cast, and then plays the revival animation, effect and sound and starts the revival
 * invincibility.
 */
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattleCharacterRevivalAction:MonoBehaviour
	{
		private AfBattleCharacterData				_data					= null;
		private AfBattleCharacterAniController		_aniController			= null;
		private AfBattleCharacterInvincibleController	_invincibleController	= null;
		private AfBattleCharacterEffectController	_effectController		= null;
		private AfBattleCharacterSoundController	_soundController		= null;

		private void Awake()
		{
			_data					= base.gameObject.GetComponent<AfBattleCharacterData>();
			_aniController			= base.gameObject.GetComponent<AfBattleCharacterAniController>();
			_invincibleController	= base.gameObject.GetComponent<AfBattleCharacterInvincibleController>();
			_effectController	= base.gameObject.GetComponent<AfBattleCharacterEffectController>();
			_soundController	= base.gameObject.GetComponent<AfBattleCharacterSoundController>();
		}

		/// <summary>
		/// Do
		/// </summary>
		public void Do()
		{
			_data.isAlive = true;
			// This is a full refill regardless of the hp the character had before.
			_data.status.hp = (int)_data.status.maxHp;
			
			_aniController.RevivalAni();
			_effectController.ShowRevival();
			// The player revival sound is played for any character this action runs on.
			_soundController.PlayPlayerRevivalSound();
			// This is the effect that the pause action cancels through CancelRevivalEffect.
			_invincibleController.RevivalEffect();
		}
	}
}
