using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// Notice dialog that shows a title string, stays up for three seconds or until its title is
/// tapped, then hides itself.
/// </summary>
public class AfDialogNotFriendRequest : AfDialog
{
    //アニメーション終了時デリゲート
    public delegate void Func();
    //ダイアログタイトル
    public GameObject ALabel_Title;

    Func m_kHideAniDelegate;
    bool m_bShowAni = false;
    //---------------------------------------------------------------------------------
    // 概　要  AfDialogの初期化
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    protected override void Init()
    {
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAfterAni終了後のデリゲートを設定
    // 引　数  #0  Func    Func
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void HideAniDelegate(Func a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ShowAniを実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ShowAni()
    {
        SetActive(true);

        string title = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10288);
        ALabel_Title.GetComponentInChildren<UILabel>().text = title;

        // Once this tween ends, FinshedDialogAni sees m_bShowAni true and starts the three-second
        // auto-hide.
        gameObject.GetComponent<UITweener>().Play(true);
        m_bShowAni = true;
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAniを実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void HideAni()
    {
        gameObject.GetComponent<UITweener>().Play(false);
        m_bShowAni = false;
    }

    //---------------------------------------------------------------------------------
    // 概　要  タイトルボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnTitleClick()
    {
        // Stops the pending auto-hide so HideAni does not run a second time.
        StopAllCoroutines();
        HideAni();
    }

    //---------------------------------------------------------------------------------
    // 概　要  ダイアログを指定時間出しておく
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    IEnumerator WaitHideAni()
    {
        yield return new WaitForSeconds(3f);
        HideAni();
    }

    //---------------------------------------------------------------------------------
    // 概　要  アニメーション終了
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void FinshedDialogAni()
    {
        if (m_bShowAni)
        {
            StartCoroutine(WaitHideAni());
        }
        else
        {
            SetActive(false);

            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }
}
