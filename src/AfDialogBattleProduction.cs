/*
 * Plays the battle-start "N of M" and battle-clear effects, each with a black overlay and a
 * particle prefab loaded from Resources, and a separate fever black fade. Each show starts a timer
 * coroutine, 2 s for the count and 2.5 s for the clear, that hides AImg_Black and then runs the
 * callback stored in a field. The coroutine overload of ShowBattleCount clears that callback and
 * yields until its timer ends. The fields are read when a timer ends, so a later call replaces the
 * callback an earlier pending timer runs.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleProduction : AfDialog
{
    public GameObject Battle_Ani;
    public GameObject BattleClear_Ani;
    public GameObject Label_Battle;
    public GameObject AImg_Black;
    public GameObject AImg_FeverBlack;

    System.Action m_ClearFunc = null;
    System.Action m_BattleCountFunc = null;

	protected override void Init()
	{
        TweenAlpha kTweenAlpha = AImg_FeverBlack.GetComponent<TweenAlpha>();
        if( kTweenAlpha )
        {
            // Halves the fever fade's duration at Init; for example, 1.0 s becomes 0.5 s.
            kTweenAlpha.duration = kTweenAlpha.duration / 2.0f;
        }

        // Both overlays start hidden. ShowFeverBlack turns the fever overlay on, and each timer
        // hides AImg_Black again.
        AImg_Black.SetActive( false );
        AImg_FeverBlack.SetActive( false );
	}

    // Battle Clear Animation
    public void ShowBattleClear( System.Action finishedEvent )
    {
        SetActive( true );

        // No null check here, so BattleClear_Ani must carry an Animation component.
        BattleClear_Ani.GetComponent<Animation>().Play();

        // The overlay's control animation is reset and then played forward, the same as in
        // ShowBattleCount.
        ResetPlayControlAni( AImg_Black );
        PlayControlAni( AImg_Black, true );

        // A new particle instance is loaded and created on every call, parented under Battle_Ani
        // with an identity local transform. Nothing in this class destroys it.
        GameObject obj = ( Resources.Load( "Prefabs/Text_Animation/Battle_Text_Ani/FX_BATTLECLEAR_PARTICLE" ) ) as GameObject;
        if ( obj != null )
        {
            obj = Object.Instantiate( obj ) as GameObject;
            obj.transform.parent = Battle_Ani.transform;
            obj.transform.localPosition = new Vector3( 0, 0, 0 );
            obj.transform.localRotation = Quaternion.Euler( Vector3.zero );
            obj.transform.localScale = new Vector3( 1, 1, 1 );
        }

        // Read only when the 2.5 s timer ends, so another ShowBattleClear within that time
        // replaces the callback the first timer runs.
        m_ClearFunc = finishedEvent;
        StartCoroutine( FinishedBattleClear() );
    }

    IEnumerator FinishedBattleClear()
    {
        // A fixed delay that does not follow the Animation's actual length.
        yield return new WaitForSeconds( 2.5f );
        AImg_Black.SetActive( false );
        if ( m_ClearFunc != null )
        {
            m_ClearFunc();
        }
    }
    // Battle Clear Animation


    #region show/hide
    public void ShowBattleCount( int a_iCurr, int a_iMax, System.Action finishedEvent )
    {
        SetActive( true );
        SetBattleCount( a_iCurr, a_iMax );
        Battle_Ani.GetComponent<Animation>().Play();

        ResetPlayControlAni( Label_Battle );
        PlayControlAni( Label_Battle, true );

        ResetPlayControlAni( AImg_Black );
        PlayControlAni( AImg_Black, true );

        GameObject obj = ( Resources.Load( "Prefabs/Text_Animation/Battle_Text_Ani/FX_BATTLESTART_PARTICLE" ) ) as GameObject;
        if ( obj != null )
        {
            obj = Object.Instantiate( obj ) as GameObject;
            obj.transform.parent = Battle_Ani.transform;
            obj.transform.localPosition = new Vector3( 0, 0, 0 );
            obj.transform.localRotation = Quaternion.Euler( Vector3.zero );
            obj.transform.localScale = new Vector3( 1, 1, 1 );
        }

        m_BattleCountFunc = finishedEvent;
        StartCoroutine( FinishedBattleCount() );
    }
    /// <summary>
    /// 전투시작 에니메이션을 실행하고 끝날 때까지 기다립니다.
    /// </summary>
    public IEnumerator ShowBattleCount( int a_iCurr, int a_iMax )
    {
        SetActive( true );
        SetBattleCount( a_iCurr, a_iMax );
        Battle_Ani.GetComponent<Animation>().Play();

        ResetPlayControlAni( Label_Battle );
        PlayControlAni( Label_Battle, true );

        ResetPlayControlAni( AImg_Black );
        PlayControlAni( AImg_Black, true );

        GameObject kEffect = ( Resources.Load( "Prefabs/Text_Animation/Battle_Text_Ani/FX_BATTLESTART_PARTICLE" ) ) as GameObject;
        if( kEffect != null )
        {
            kEffect = Object.Instantiate( kEffect ) as GameObject;
            kEffect.transform.parent = Battle_Ani.transform;
            kEffect.transform.localPosition = new Vector3( 0, 0, 0 );
            kEffect.transform.localRotation = Quaternion.Euler( Vector3.zero );
            kEffect.transform.localScale = new Vector3( 1, 1, 1 );
        }

        // With the callback cleared, the shared timer only hides the overlay. A timer still
        // pending from the delegate overload also runs nothing.
        m_BattleCountFunc = null;
        yield return StartCoroutine( FinishedBattleCount() );
    }

    void SetBattleCount( int a_iCurr, int a_iMax )
    {
        if( Label_Battle == null )
        {
            return;
        }

        // For example, 3 and 10 give "3 of 10"; values are not checked.
        string kStr = a_iCurr.ToString() + " of ";
        kStr += a_iMax.ToString();
        // Assumes a UILabel exists under Label_Battle.
        Label_Battle.GetComponentInChildren<UILabel>().text = kStr;
    }

    IEnumerator FinishedBattleCount()
    {
        yield return new WaitForSeconds(2f);
        AImg_Black.SetActive( false );
        if( m_BattleCountFunc != null )
        {
            m_BattleCountFunc();
        }
    }
    #endregion

    public void ShowFeverBlack()
    {
        SetActive( true );
        AImg_FeverBlack.SetActive( true );
        // Fades forward. OnFinishedFeverBlackAni then plays the same tween backward, so the
        // overlay fades in and out but stays active.
        AImg_FeverBlack.GetComponent<TweenAlpha>().Play( true );
    }

    void OnFinishedFeverBlackAni()
    {
        AImg_FeverBlack.GetComponent<TweenAlpha>().Play( false );
    }
}
