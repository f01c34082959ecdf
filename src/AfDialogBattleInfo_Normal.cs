/*
 * Shows the normal "N of M" battle count panel. Init registers its four UI parts in m_ObjUIList,
 * Show activates the panel, stores a callback and plays the child Animation, and SetBattleCount
 * writes the count text. DoFunction waits until the end of the frame, then hides the panel and
 * runs the stored callback; with no callback stored, the panel stays shown.
 */
using UnityEngine;
using System.Collections;

public class AfDialogBattleInfo_Normal : AfDialog
{
    public GameObject Label_BattleCount;        // 전투 카운팅 
    public GameObject Sprite_Back;              // 검은배경
    public GameObject Sprite_BattleCountBack;   // 전투 카운트 숫자 검은 배경
    public GameObject Sprite_BattleText;        // Battle 이미지

    #region public
    public delegate void m_function();
    m_function m_eventFunc;

    #region private
    protected override void Init()
    {
        m_ObjUIList.Add(Label_BattleCount);
        m_ObjUIList.Add(Sprite_Back);
        m_ObjUIList.Add(Sprite_BattleCountBack);
        m_ObjUIList.Add(Sprite_BattleText);
    }

    #endregion

    #region show/hide
    public void Show( m_function a_kAniFinishedDelegate )
    {
        SetActive( true );

        // Stored even when no Animation is found, so a later DoFunction still hides the panel and
        // runs it.
        m_eventFunc = a_kAniFinishedDelegate;

        Animation kAnimation = gameObject.GetComponentInChildren<Animation>();
        if( kAnimation == null )
        {
            return;
        }
        kAnimation.Play();
    }

    public void Hide()
    {
        SetActive( false );
    }

    #endregion

    /// <summary>
    /// BattleCount의 값을 바꾸고 싶으면 함수를 호출하세요
    /// </summary>
    public void SetBattleCount( int a_iCurrCount, int a_iToTalCount )
    {   
        if( Label_BattleCount == null )
        {
            return;
        }

        UILabel kLabel = Label_BattleCount.GetComponentInChildren<UILabel>();
        if( kLabel == null )
        {
            return;
        }

        // For 2 and 5 the label reads "2 of 5". No range check is done, so 0, negatives or a
        // current count above the total are shown as given.
        string kStr = a_iCurrCount.ToString() + " of ";
        kStr += a_iToTalCount.ToString();
        kLabel.text = kStr;
    }

    public void DoFunction()
    {
        StartCoroutine( DoAndDestroyThis() );
    }

    #endregion

    #region private

    IEnumerator DoAndDestroyThis()
    {
        yield return new WaitForEndOfFrame();
        if( m_eventFunc != null )
        {
            // Hidden before the callback runs, so a callback that calls Show again leaves the
            // panel visible.
            Hide();
            m_eventFunc();
        }
    }

    #endregion
}
