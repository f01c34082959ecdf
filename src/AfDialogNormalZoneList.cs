/*
 * Drives a paged zone-selection dialog. Callers clear every slot with ResetZoneInfo, fill slots
 * one at a time with AddZoneInfo, then choose a 1-based page with SetZonePage. SetZonePage shows
 * one page object, sets the arrow buttons and swaps the background. Arrow presses and horizontal
 * swipes change pages through a coroutine that hides the switch behind a black loading screen.
 * Each input handler checks m_bPlayAni, m_bOpenZoneAni and the public m_bBtnactive, so input is
 * ignored during the show, hide and zone-open animations. Presses that pass these checks reach the
 * caller only through the delegates it registered.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class AfDialogNormalZoneList : AfDialog
{
    //アニメーション終了時デリゲート
    public delegate void BtnFunc();
    //戻るボタン
    public delegate void BtnFuncIndex( int a_iIndex );
    //ゾーンボタン

    public GameObject AniGroup1;
    /// <summary>
    /// Its active state is checked by OnBackBtn, so hiding this object also blocks the Android back
    /// route set up in BackBtnDelegates.
    /// </summary>
    public GameObject ABtn_Back;
    public GameObject AImgLabel_Title;

    public GameObject AniGroup2;
    /// <summary>
    /// SetZonePage sets the visibility of both arrows. OnToucheRelease swipes only in a direction
    /// whose arrow is currently active.
    /// </summary>
    public GameObject ABtn_Left;
    public GameObject ABtn_Right;

    /// <summary>
    /// One object per page, indexed by page number minus 1. SetZonePage leaves exactly one of them
    /// active.
    /// </summary>
    public List<GameObject> m_kZonePageList = new List<GameObject>();
    /// <summary>
    /// Pool of zone slots, where an inactive slot counts as free. AddZoneInfo takes the first free
    /// slot in list order, so list order decides where each zone appears.
    /// </summary>
    public List<GameObject> m_kZoneList = new List<GameObject>();

    BtnFunc m_kShowAniDelegate;
    BtnFunc m_kHideAniDelegate;
    BtnFunc m_kBackBtnDelegate;
    BtnFuncIndex m_kZoneBtnDelegate;

    /// <summary>
    /// Direction of the last show or hide animation. OnFinishedAni reads it to decide which
    /// delegate to call.
    /// </summary>
    bool m_bShowAni;
    /// <summary>
    /// Set by ShowAni and HideAni and cleared by OnFinishedAni. While it is true, every input
    /// handler returns early.
    /// </summary>
    bool m_bPlayAni = false;

    /// <summary>
    /// Public switch checked by every input handler. Setting it to false disables back, arrow, zone
    /// and swipe input.
    /// </summary>
    public bool m_bBtnactive = true;

    /// <summary>
    /// Current page, 1-based. It stays 0 until SetZonePage is first called, and the arrow handlers
    /// clamp it to the range 1 to 3.
    /// </summary>
    int m_iZonePage = 0;
    /// <summary>
    /// Number of slots filled since the last ResetZoneInfo. Index m_ShowCount - 1 is the slot
    /// filled most recently, which PlayOpenZoneAni animates.
    /// </summary>
    int m_ShowCount = 0;

    /// <summary>
    /// True for the whole run of PlayOpenZoneAni. While it is set, all input handlers ignore
    /// presses.
    /// </summary>
    bool m_bOpenZoneAni = false;

    /// <summary>
    /// Press time and screen x recorded by OnTouchePress. OnToucheRelease compares against them to
    /// detect a quick swipe.
    /// </summary>
    float m_fStartTime = 0f;
    float m_fStartTouchePos_x = 0;

    //---------------------------------------------------------------------------------
    // 概　要  AfDialogの初期化
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    protected override void Init()
    {
    }

    //---------------------------------------------------------------------------------
    // 概　要  ShowAni終了後のデリゲートを設定
    // 引　数  #0  AniFunc    Func
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ShowAniDelegates(BtnFunc a_kDelegate)
    {
        m_kShowAniDelegate = a_kDelegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAni終了後のデリゲートを設定
    // 引　数  #0  AniFunc    Func
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void HideAniDelegates(BtnFunc a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  BackBtn終了後のデリゲートを設定
    // 引　数  #0  AniFunc    Func
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void BackBtnDelegates(BtnFunc a_kDelegate)
    {
        // Also points the global Android back-button hook at OnBackBtn, so the hardware back key
        // goes through the same guards as the on-screen button.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnBackBtn);
        m_kBackBtnDelegate = a_kDelegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ZoneBtn終了後のデリゲートを設定
    // 引　数  #0  AniFunc    Func
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ZoneBtnDelegates(BtnFuncIndex a_kDelegate)
    {
        m_kZoneBtnDelegate = a_kDelegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ShowAni実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ShowAni()
    {
        // Sets both flags so that OnFinishedAni calls the show delegate, and so that input stays
        // blocked until OnFinishedAni runs.
        m_bShowAni = true;
        m_bPlayAni = true;

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAni実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void HideAni()
    {
        // Same as ShowAni, but m_bShowAni is false, so OnFinishedAni calls the hide delegate
        // instead.
        m_bShowAni = false;
        m_bPlayAni = true;

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
    }

    //---------------------------------------------------------------------------------
    // 概　要  TitleName設定
    // 引　数  #0  string a_kTitle
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetTitleName(string a_kTitle)
    {
        // If the title object or its child label is missing, the method returns without doing
        // anything.
        if (AImgLabel_Title == null)
        {
            return;
        }

        UILabel label = AImgLabel_Title.GetComponentInChildren<UILabel>();        
        if (label == null)
        {
            return;
        }

        label.text = a_kTitle;
    }

    //---------------------------------------------------------------------------------
    // 概　要  画面に写っているZoneページを設定
    // 引　数 #0  int a_iZonePage
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetZonePage(int a_iZonePage)
    {
        m_iZonePage = a_iZonePage;

        // The right arrow starts hidden and the left arrow shown. The checks below then override
        // both.
        ABtn_Right.SetActive(false);
        ABtn_Left.SetActive(true);

        //ゾーン数から右矢印ボタンを表示非表示
        if (m_iZonePage * 8 < m_ShowCount)
        {
            ABtn_Right.SetActive(true);
        }

        //1ページ目なら左矢印ボタンを非表示
        if (m_iZonePage == 1)
        {
            ABtn_Left.SetActive(false);
        }

        //3ページ目なら右矢印ボタンを非表示
        if (m_iZonePage == 3)
        {
            // Page 3 is the last page, so its right arrow is hidden even when more than 24 zones
            // are counted.
            ABtn_Right.SetActive(false);
        }

        //指定ページだけを表示する
        for (int i = 0; i < m_kZonePageList.Count; i++)
        {
            m_kZonePageList[i].SetActive(false);
        }

        m_kZonePageList[a_iZonePage - 1].SetActive(true);

        //---------------------------------------------------------------------------------
        // 概　要  ゾーンページによって、背景を変える
        // 引　数  なし
        // 戻り値  なし
        //---------------------------------------------------------------------------------
        switch (a_iZonePage)
        {
            case 1:
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone01);
                }
                break;
            case 2:
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone02);
                }
                break;
            case 3:
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.ShowBG(eBGType.eZone03);
                }
                break;
        }            
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーン情報をリセットする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ResetZoneInfo()
    {
        //表示数リセット
        m_ShowCount = 0;

        // All pages are activated here, and SetZonePage later narrows them to one. Every zone slot
        // is deactivated, so AddZoneInfo refills from the first slot.
        for (int i = 0; i < m_kZonePageList.Count; i++)
        {
            m_kZonePageList[i].SetActive(true);
        }

        for (int i = 0; i < m_kZoneList.Count; i++)
        {
            m_kZoneList[i].SetActive(false);
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーン情報を追加
    // 引　数  #0  AfZoneInfo 
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AddZoneInfo(AfZoneInfo a_kInfo)
    {
        // Fills the first inactive slot. When every slot is already active, the info is dropped
        // and m_ShowCount does not change.
        for (int i = 0; i < m_kZoneList.Count; i++)
        {
            if (m_kZoneList[i].activeSelf == false)
            {
                m_kZoneList[i].SetActive(true);
                SetInfo(m_kZoneList[i], a_kInfo);
                break;
            }
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  情報セット
    // 引　数  #0  GameObject 
    // 引　数  #1  AfZoneInfo
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void SetInfo(GameObject a_kObj, AfZoneInfo a_kInfo)
    {
        // Counts the slot as filled, then sets its children from the info. The child objects must
        // exist under these exact names, because the result of FindChild is used without a null
        // check.
        m_ShowCount++;

        a_kObj.transform.FindChild("AImg_Clear").gameObject.SetActive(a_kInfo.m_bClear);
        a_kObj.transform.FindChild("AImg_New").gameObject.SetActive(a_kInfo.m_bNew);
        if (a_kInfo.m_bNew)
        {
            // The New badge's alpha tween plays only for zones flagged as new.
            a_kObj.transform.FindChild("AImg_New").gameObject.GetComponentInChildren<TweenAlpha>().Play(true);
        }

        // AImg_New1 and AImg_New2 always start hidden. Only PlayOpenZoneAni turns them on, and
        // only briefly.
        a_kObj.transform.FindChild("AImg_New1").gameObject.SetActive(false);
        a_kObj.transform.FindChild("AImg_New2").gameObject.SetActive(false);
        GameObject imglabel = a_kObj.transform.FindChild("ALabel_ZoneBG").gameObject;
        imglabel.GetComponentInChildren<UILabel>().text = a_kInfo.m_kName;
        // The zone's m_iIndex is stored on the name label's UIButtonMessage_Index component.
        imglabel.GetComponentInChildren<UIButtonMessage_Index>().m_iIndex = a_kInfo.m_iIndex;

        GameObject labelObj = a_kObj.transform.FindChild("Label_Desc").gameObject;
        labelObj.GetComponentInChildren<UILabel>().text = a_kInfo.m_kTopDesc;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーン追加直後の再生するアニメーション
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public IEnumerator PlayOpenZoneAni()
    {
        // Works on slot m_ShowCount - 1, the slot AddZoneInfo filled last, so at least one
        // AddZoneInfo must precede this call. The flag is set first so input is blocked for the
        // whole sequence.
        m_bOpenZoneAni = true;

        //いったんオフにしてからつける
        m_kZoneList[m_ShowCount - 1].SetActive(false);

        // The slot stays hidden for 0.7 seconds and is then re-shown. Its label, description and
        // both extra badges are animated in at the same moment.
        yield return new WaitForSeconds(0.7f);

        m_kZoneList[m_ShowCount - 1].SetActive(true);

        GameObject kobj_New = m_kZoneList[m_ShowCount - 1].transform.FindChild("AImg_New").gameObject;

        // The regular New badge is hidden while the opening effect plays and is restored after the
        // next wait.
        kobj_New.SetActive(false);

        GameObject kobj_ZoneBG = m_kZoneList[m_ShowCount - 1].transform.FindChild("ALabel_ZoneBG").gameObject;

        PlayControlAni(kobj_ZoneBG, true);

        GameObject kobj_ZoneDesc = m_kZoneList[m_ShowCount - 1].transform.FindChild("Label_Desc").gameObject;

        PlayControlAni(kobj_ZoneDesc, true);

        GameObject kobj_New1 = m_kZoneList[m_ShowCount - 1].transform.FindChild("AImg_New1").gameObject;
        kobj_New1.SetActive(true);        

        PlayControlAni(kobj_New1, true);

        GameObject kobj_New2 = m_kZoneList[m_ShowCount - 1].transform.FindChild("AImg_New2").gameObject;
        kobj_New2.SetActive(true);

        PlayControlAni(kobj_New2, true);

        // After 0.6 seconds the regular New badge returns and the two temporary badges are hidden
        // again. Clearing the flag last re-enables input.
        yield return new WaitForSeconds(0.6f);

        kobj_New.SetActive(true);

        PlayControlAni(kobj_New, true);

        kobj_New1.SetActive(false);
        kobj_New2.SetActive(false);

        m_bOpenZoneAni = false;
    }

    //---------------------------------------------------------------------------------
    // 概　要  描画終了時アニメーション用
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnFinishedAni()
    {
        //アニメーション中フラグ
        m_bPlayAni = false;

        if (m_bShowAni)
        {
            if (m_kShowAniDelegate != null)
            {
                m_kShowAniDelegate();
            }
        }
        else
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  戻るボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnBackBtn()
    {
        //非アクティブなら押せないようにする
        if (!ABtn_Back.activeSelf)
        {
            return;
        }

        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick);

        if (m_kBackBtnDelegate != null)
        {
            m_kBackBtnDelegate();
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  左ボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnLeftBtn()
    {
        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        // Example: on page 1, the decrement gives 0, which is clamped back to 1. The click sound
        // still plays and page 1 is reloaded behind the loading screen.
        m_iZonePage--;

        //最低は1なので1まで減らす
        if (m_iZonePage < 1)
        {
            m_iZonePage = 1;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        // m_iZonePage already holds the new page. The visible switch happens later, inside
        // PlayChangePageAni.
        StartCoroutine(PlayChangePageAni(m_iZonePage));
    }

    //---------------------------------------------------------------------------------
    // 概　要  右ボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnRightBtn()
    {
        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        m_iZonePage++;

        //ゾーンページは最大3なので3まで増やす
        if (m_iZonePage > 3)
        {
            m_iZonePage = 3;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        StartCoroutine(PlayChangePageAni(m_iZonePage));
    }

    //---------------------------------------------------------------------------------
    // 概　要  ページ変更時の演出
    // 引　数  #0  int
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    IEnumerator PlayChangePageAni(int a_iZonePage)
    {
        // The black loading screen covers the page swap. SetZonePage runs after a 0.5 second wait,
        // and the cover is removed straight after it.
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();

        yield return new WaitForSeconds(0.5f);

        SetZonePage(a_iZonePage);

        MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーンボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnZoneBtn(int a_iIndex)
    {
        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        //表示中は押せないようにする
        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        if (m_kZoneBtnDelegate != null)
        {
            // Forwards the zone index unchanged to the delegate set through ZoneBtnDelegates.
            m_kZoneBtnDelegate(a_iIndex);
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーン画面タッチ時
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnTouchePress()
    {
        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        //表示中は押せないようにする
        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        // Input.mousePosition is in screen pixels. Only the x coordinate is kept for the swipe
        // test.
        Vector2 position = Input.mousePosition;

        m_fStartTouchePos_x = position.x;
        m_fStartTime = Time.time;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ゾーン画面タッチ時
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnToucheRelease()
    {
        //アニメーション中の処理
        if (m_bPlayAni)
        {
            return;
        }

        //表示中は押せないようにする
        if (m_bOpenZoneAni)
        {
            return;
        }

        //ボタンの押下を止める
        if (!m_bBtnactive)
        {
            return;
        }

        // Presses held longer than 0.7 seconds are not treated as swipes.
        if (Time.time - m_fStartTime > 0.7f)
        {
            return;
        }

        float length = Input.mousePosition.x - m_fStartTouchePos_x;

        // Example: a press at x 600 and a release at x 350 within 0.4 seconds gives length -250.
        // Its absolute value is at least 200, so it counts as a swipe. A 150-pixel move is
        // ignored.
        if (Math.Abs(length) < 200f)
        {
            return;
        }

        // A negative length means the finger moved left. That advances to the next page through
        // OnRightBtn, but only if the right arrow is currently shown.
        if (length < 0f)
        {
            //右移動
            if (ABtn_Right.activeSelf)
            {
                OnRightBtn();
            }
        }
        else
        {
            //左移動
            if (ABtn_Left.activeSelf)
            {
                OnLeftBtn();
            }
        }
    }
}
