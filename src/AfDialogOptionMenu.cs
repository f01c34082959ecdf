/*
 * Runs a menu dialog with book, game option, help and user info buttons. Init registers the
 * widgets and loads the label text, ShowAni and HideAni tween the title group and buttons, and
 * OnFinishedAniGroup clears the busy state. Button presses are forwarded by index to a single
 * callback and are ignored while a tween is running.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogOptionMenu : AfDialog
{
    public delegate void Func();
    public delegate void FuncIndex(int a_iIndex);

    public GameObject AniGroup1;
    public GameObject AImgLabel_Title;

    public GameObject AniGroup2;
    public GameObject ABtnLabel_Book;
    public GameObject ABtnLabel_GameOption;
    public GameObject ABtnLabel_Help;
    public GameObject ABtnLabel_UserInfo;

    Func m_kShowAniDelegate;
    Func m_kHideAniDelegate;
    FuncIndex m_kBtnDelegate;

    /// <summary>
    /// Buttons tweened together with the title group; each needs an AfTweenPosAniControl component,
    /// fetched without a null check.
    /// </summary>
    List<GameObject> m_kBtnList = new List<GameObject>();

    bool m_bShowAni = false;
    bool m_bPlayAni = false;

    protected override void Init()
    {
        m_ObjUIList.Add(AImgLabel_Title);

        //Ani
        m_kBtnList.Add(ABtnLabel_Book);
        m_kBtnList.Add(ABtnLabel_GameOption);
        m_kBtnList.Add(ABtnLabel_Help);
        m_kBtnList.Add(ABtnLabel_UserInfo);

        for(int i = 0; i < m_kBtnList.Count; i++)
        {
            m_ObjUIList.Add(m_kBtnList[i]);
        }

        SetLabel();
    }

    void SetLabel()
    {
        string strMenu = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(69);
        string strGameOption = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(178);
        string strBookMenu = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(179);
        string strHelp = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(289);
        string strUserInfo = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(181);

        AImgLabel_Title.GetComponentInChildren<UILabel>().text = strMenu;

        ABtnLabel_GameOption.GetComponentInChildren<UILabel>().text = strGameOption;
        ABtnLabel_Book.GetComponentInChildren<UILabel>().text = strBookMenu;
        ABtnLabel_Help.GetComponentInChildren<UILabel>().text = strHelp;
        ABtnLabel_UserInfo.GetComponentInChildren<UILabel>().text = strUserInfo;
    }
    public void ShowAniDelegates(Func a_kDelegate)
    {
        m_kShowAniDelegate = a_kDelegate;
    }

    public void HideAniDelegates(Func a_kDelegate)
    {
        m_kHideAniDelegate = a_kDelegate;
    }

    public void MenuBtnDelegates(FuncIndex a_kDelegate)
    {
        m_kBtnDelegate = a_kDelegate;
    }

    /// <summary>
    /// Plays the show tween, marks the menu busy and disables the lobby button; the busy flag stays
    /// set until OnFinishedAniGroup runs.
    /// </summary>
    public void ShowAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        for (int i = 0; i < m_kBtnList.Count; i++)
        {
            m_kBtnList[i].GetComponent<AfTweenPosAniControl>().PlayAni(true);
        }

        m_bShowAni = true;
        m_bPlayAni = true;

        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// Plays the reverse tween; leaving m_bShowAni false makes OnFinishedAniGroup call the hide
    /// callback.
    /// </summary>
    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        for (int i = 0; i < m_kBtnList.Count; i++)
        {
            m_kBtnList[i].GetComponent<AfTweenPosAniControl>().PlayAni(false);
        }

        m_bShowAni = false;
        m_bPlayAni = true;

        AfGlobalData.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// Runs after a tween ends: presses are accepted again and the lobby button returns. The hide
    /// callback fires only when the finished tween was a hide.
    /// </summary>
    void OnFinishedAniGroup()
    {
        m_bPlayAni = false;

        AfGlobalData.Instance.SetActiveLobbyBtn(true);

        if(m_bShowAni == false)
        {
            if (m_kHideAniDelegate != null)
            {
                m_kHideAniDelegate();
            }
        }
    }

    /// <summary>
    /// Drops presses during a tween; otherwise it forwards the index and plays the click sound,
    /// even when no callback is set.
    /// </summary>
    void OnMenuBtn(int a_iIndex)
    {
        if (m_bPlayAni)
            return;

        if(m_kBtnDelegate != null)
        {
            m_kBtnDelegate(a_iIndex);
        }

        AfSoundManager.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
}
