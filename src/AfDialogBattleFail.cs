/*
 * Shows the battle-failed dialog in one of two forms, a time-over sequence with a length set by
 * the caller or a defeat sequence fixed at 3 seconds. Each fades in, plays its start event, waits,
 * plays the end event, waits 0.8 seconds more, then invokes the stored callback. Hide stops every
 * coroutine started here, including the tween event ones, so a hidden dialog never fires the
 * callback.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleFail : AfDialog
{
	public TweenAlpha			 alphaTween;
	public AfTweenEvent_BattleFail tweenEvent;
	public GameObject			 CenterWindow;

	System.Action				 _showBattleContinueMsgBox;

	public void ShowTimeOver( System.Action showBattleContinueMsgBox, float showLength )
	{
		SetActive( true );
		// The centre window scale is set back to one on each show, so a later show starts from
		// full size.
		if( CenterWindow != null )
			CenterWindow.transform.localScale = Vector3.one;
		_showBattleContinueMsgBox = showBattleContinueMsgBox;
		StartCoroutine( _ShowTimeOver( showLength ) );
	}
	public void ShowDefeat( System.Action showBattleContinueMsgBox )
	{
		SetActive( true );
		if( CenterWindow != null )
			CenterWindow.transform.localScale = Vector3.one;
		_showBattleContinueMsgBox = showBattleContinueMsgBox;
		StartCoroutine( _ShowDefeat() );
	}
	public void Hide()
	{
		StopAllCoroutines();
		// The alpha tween is reset so the next show fades in from its start value.
		alphaTween.Reset();
		SetActive( false );
	}

	IEnumerator _ShowTimeOver( float showLength )
	{	
		alphaTween.Play( true );
		StartCoroutine( tweenEvent.StartTimeOverEvent() );

		yield return new WaitForSeconds( showLength );

		StartCoroutine( tweenEvent.EndEvent() );

		yield return new WaitForSeconds( 0.8f );

		if( _showBattleContinueMsgBox != null )
			_showBattleContinueMsgBox.Invoke();
	}

	IEnumerator _ShowDefeat()
	{	
		alphaTween.Play( true );
		StartCoroutine( tweenEvent.StartNormalEvent() );

		yield return new WaitForSeconds( 3.0f );

		StartCoroutine( tweenEvent.EndEvent() );

		yield return new WaitForSeconds( 0.8f );

		if( _showBattleContinueMsgBox != null )
			_showBattleContinueMsgBox.Invoke();
	}
}
