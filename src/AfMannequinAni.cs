/*
 * Plays looping display animations on the model that AfLoadMannequin loads on the same GameObject.
 * Each public routine caches the model and animator and stops this component's coroutines. It then
 * waits until the animator has an avatar and a controller, and drives the actionState, eventState
 * and isAttack parameters. The loops end once the model is destroyed, because Unity then compares
 * it equal to null.
 */
using UnityEngine;
using System.Collections;

public class AfMannequinAni : MonoBehaviour {
	GameObject m_Mannequin;
	Animator animator;

	void GetMannequin() {
		// Fills only fields that are still null, so a destroyed model, which Unity reports as
		// null, is fetched again.
		if(m_Mannequin == null) {
			m_Mannequin = gameObject.GetComponent<AfLoadMannequin>().GetMannequin();
		}
		if(animator == null) {
			animator = gameObject.GetComponent<AfLoadMannequin>().GetAnimator();
		}
	}
	public IEnumerator LoopAttackAni() {
		GetMannequin();
		StopAllCoroutines();
		yield return StartCoroutine( WaitForAnimatorReady() );
		while(m_Mannequin != null) {
			animator.SetInteger("actionState", (int)MultiplayBattle.ActionStateType.Attack);
			animator.SetBool("isAttack", true);
			yield return StartCoroutine( WaitForAnimation("Attack", 0.9f) );

			// With a 10% chance per attack, attacking stops and a 5 to 10 second pause follows. A
			// random value of 0.4 gives 7 seconds.
			if(Random.value <= 0.1f) {
				animator.SetBool("isAttack", false);
				yield return new WaitForSeconds(Random.value * 5.0f + 5.0f);
			}

		} 
	}

	public IEnumerator LoopWinAni() {
		GetMannequin();
		StopAllCoroutines();
		yield return StartCoroutine( WaitForAnimatorReady() );
		while(m_Mannequin != null) {
			animator.SetInteger("actionState", (int)MultiplayBattle.ActionStateType.EventScene);
			
			animator.SetInteger("eventState", (int)MultiplayBattle.EventStateType.Win);
			
			yield return StartCoroutine( WaitForAnimationTransition() );
			// Each state request is held only until the transition starts, then actionState goes
			// back to -1.
			animator.SetInteger("actionState", -1);
			yield return StartCoroutine( WaitForAnimation("EventScene", 0.9f)  );
			
			animator.SetInteger("actionState", (int)MultiplayBattle.ActionStateType.Idle);
			yield return StartCoroutine( WaitForAnimationTransition() );
			animator.SetInteger("actionState", -1);
			
			yield return new WaitForSeconds(Random.value * 5.0f + 5.0f);
		}
	}
	public IEnumerator DieAni() {
		GetMannequin();
		StopAllCoroutines();
		yield return StartCoroutine( WaitForAnimatorReady() );
		animator.SetInteger("actionState", (int)MultiplayBattle.ActionStateType.Die);
		yield return StartCoroutine( WaitForAnimationTransition() );
		animator.SetInteger("actionState", -1);
	}
	
	IEnumerator WaitForAnimationTransition() {
		// Waits only until layer 0 enters a transition, not until the transition ends.
		while(!animator.IsInTransition(0)) {
			yield return null;
		}
	}
	//WaitForAnimatorReady
	IEnumerator WaitForAnimatorReady() {
		GetMannequin();
		while(true) {
			// Checks once per second, so the first action starts at least a second after the call.
			yield return new WaitForSeconds(1.0f);
			if(m_Mannequin == null) 
				continue;	
			if(animator == null)		
				continue;
			
			if(animator.avatar == null || animator.runtimeAnimatorController == null)
				continue;
			break;
		}
	}
	
	IEnumerator WaitForAnimation(string tagName, float ratio) {
		GetMannequin();
		while(true) {
			AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
			if(!string.IsNullOrEmpty(tagName) && !stateInfo.IsTag(tagName)) {
				yield return null;
				continue;
			}
			
			// Finishes when the layer 0 state has the tag and its normalized time is between the
			// ratio and 1.01. With ratio 0.9, a time of 0.95 finishes, while 1.2 keeps waiting.
			if(stateInfo.normalizedTime > 1.01f) {
				yield return null;
				continue;
			}
			
			if(stateInfo.normalizedTime >= ratio) {
				break;
			}
			yield return null;
		}
	}
	
	
}
