/*
 * Stops everything a character is doing at once. Do clears revival state and reserved
 * invincibility, ends attacks, berserk and stun, pauses DPS, hides effects, halts movement and
 * pushing, AI and any monster skill, and then forces the idle animation. Only the invincible
 * controller, the AI controller and the monster skill action are null-checked; the other
 * components are expected on the same GameObject.
 */
using UnityEngine;

namespace MultiplayBattle
{
	public class AfBattleCharacterBattlePauseAction:MonoBehaviour
	{
		private AfBattleCharacterData			_data				= null;
		private AfBattleCharacterAniController	_aniController		= null;
		private AfBattleCharacterMoveController	_moveController		= null;
		private AfBattleCharacterAttackController	_attackController	= null;
		private AfBattleCharacterDpsController	_dpsController		= null;
		private AfBattleCharacterAIController	_aiController		= null;
		private AfBattleCharacterInvincibleController	_invincibleController	= null;
		private AfBattleCharacterEffectController		_effectController		= null;
		private AfBattleCharacterDamageController		_damageController		= null;
		
		private void Awake()
		{
			_data				= base.gameObject.GetComponent<AfBattleCharacterData>();
			_aniController		= base.gameObject.GetComponent<AfBattleCharacterAniController>();
			_moveController		= base.gameObject.GetComponent<AfBattleCharacterMoveController>();
			_attackController	= base.gameObject.GetComponent<AfBattleCharacterAttackController>();
			_dpsController		= base.gameObject.GetComponent<AfBattleCharacterDpsController>();
			_aiController		= base.gameObject.GetComponent<AfBattleCharacterAIController>();
			_invincibleController = base.gameObject.GetComponent<AfBattleCharacterInvincibleController>();
			_effectController	= base.gameObject.GetComponent<AfBattleCharacterEffectController>();
			_damageController	= base.gameObject.GetComponent<AfBattleCharacterDamageController>();
		}

		/// <summary>
		/// Stop
		/// </summary>
		public void Do()
		{
			// The revival flag is cleared along with cancelling the revival effect below, so a
			// paused character is no longer marked as reviving.
			_data.isRevivalState = false;

			if ( _invincibleController != null )
			{
				_invincibleController.CancelRevivalEffect();
				_invincibleController.CancelReservedInvincible();
			}

			_attackController.BerserkOff();
			_attackController.StopAttack();
			_attackController.StopRollingAttack();
			
			_damageController.EndStun();

			// DPS stays paused until the battle start action resets it and sets pause back to
			// false.
			_dpsController.pause = true;
			
			_effectController.HideLastEffect();
			
			_moveController.StopMove();
			_moveController.StopPushing();

			if ( _aiController != null )
			{
				_aiController.Stop();
			}

			// The monster skill action is looked up at call time rather than cached, and may be
			// absent, so it is null-checked.
			AfBattleMonsterSkillAction action = base.gameObject.GetComponent<AfBattleMonsterSkillAction>();
			if ( action != null )
			{
				action.Stop();
			}
			
			// This comes last, after attack, movement, AI and skill have been stopped, so the idle
			// animation is the final state set.
			_aniController.ForceIdleAni(0.25f);
		}
	}
}
