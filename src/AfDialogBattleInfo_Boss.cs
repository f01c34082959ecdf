/*
 * Shows a boss battle banner and plays the first Animation found among its children. The delegate
 * form of Show stores a callback that DoFunction runs at the end of a frame before hiding the
 * banner. The coroutine form clears that callback, resets _finished, and yields until DoFunction
 * sets _finished, then hides the banner itself.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleInfo_Boss : AfDialog
{
    public GameObject Sprite_Back;          // 검은배경
    public GameObject Sprite_BattleBack;    // 몬스터 히트후 뒷배경이미지
    public GameObject Sprite_BossAttack;    // boss 어택이미지
    public GameObject Sprite_LastBattle;    // Last Battle 이미지

    System.Action _finishedEvent;
    bool _finished;

    #region public

    #region show/hide
    public void Show( System.Action a_kAniFinishedDelegate )
    {
        SetActive( true );

        _finishedEvent = a_kAniFinishedDelegate;

        Animation kAnimation = gameObject.GetComponentInChildren<Animation>();
        if( kAnimation == null )
        {
            return;
        }
        kAnimation.Play();
    }

    public IEnumerator Show()
    {
        SetActive( true );

        // Animation 실행
        Animation ani = gameObject.GetComponentInChildren<Animation>();
        if( ani != null )
        {
            ani.Play();
        }
        _finishedEvent = null;

        _finished = false;

        // Polls once per frame. Because _finishedEvent was cleared above, DoFunction's coroutine
        // runs nothing, so the hiding happens here.
        yield return StartCoroutine( WaitForFinish() );
        Hide();
    }

    public void Hide()
    {
        SetActive( false );
    }
    #endregion


    public void DoFunction()
    {
        _finished = true;
        StartCoroutine( DoAndDestroyThis() );
    }

    #endregion

    #region private

    IEnumerator DoAndDestroyThis()
    {
        yield return new WaitForEndOfFrame();
        // Only the delegate form of Show leaves a callback here; with none, this coroutine neither
        // calls nor hides.
        if ( _finishedEvent != null )
        {
            _finishedEvent();
            Hide();
        }
    }

    IEnumerator WaitForFinish()
    {
        while( _finished == false )
        {
            yield return null;
        }
    }
    #endregion
}
