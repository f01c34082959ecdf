/*
 * Drives the lobby's notice screens: a single notice view and a paged notice list, both read from
 * the shared notice map in AfGlobalData. Button handlers set one-shot flags and then start either
 * a protocol request or a dialog's hide animation. The matching Ret or OnFinished...HideAni method
 * reads those flags to choose the next dialog, so each flag must be set before the hide it steers
 * begins. m_iNoticePage and m_iNoticeViewCount pick the slice of the map that the list shows, and
 * pages not yet in the map are requested at offset page * 5. SetLogic must run first, since most
 * members go through m_kLogic or m_kProtocol.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfNotice : MonoBehaviour
{
   
    AfHome m_kLogic;
    AfHomeProtocol m_kProtocol;

    /// <summary>
    /// Set by RetFromHomeNoticeData; OnFinishedHomeHideAni clears it and opens the single notice
    /// instead of returning to the home main screen.
    /// </summary>
    bool m_bNoticeBtn;
    /// <summary>
    /// Set by RetFromListNoticeData; OnFinishedNoticeListHideAni clears it and opens the single
    /// notice instead of going home.
    /// </summary>
    bool m_bNoticeListBtn;
    /// <summary>
    /// Set by OnClickNoticeList and cleared only in OnFinishedHomeHideAni, so while it is set
    /// RetAllNoticeList hides the home dialog rather than redrawing the list.
    /// </summary>
    bool m_bNoticeAllBtn;
    /// <summary>
    /// Set when Next or Prev must fetch a page; RetAllNoticeList then redraws the list in place. It
    /// is checked after m_bNoticeAllBtn, which takes precedence.
    /// </summary>
    bool m_bNoticeListResetListClick;
    /// <summary>
    /// Both public flags are raised while a single-notice request is in flight and lowered by the
    /// matching Ret handler; nothing in this class reads them.
    /// </summary>
    public bool m_bFromHomeNoticeBtn;
    public bool m_bFromListNoticeBtn;

    int m_iNoticePage;
    string m_kSubject = string.Empty;
    string m_kContents = string.Empty;
    /// <summary>
    /// Serves both as the request count sent to the server and as the number of list slots filled.
    /// </summary>
    int m_iNoticeViewCount = 5;

    /// <summary>
    /// Only the first non-null value is kept, so repeated calls never replace an existing logic or
    /// protocol reference.
    /// </summary>
    public void SetLogic(AfHome a_kLogic, AfHomeProtocol a_kProtocol)
    {
        if (m_kLogic == null)
        {
            m_kLogic = a_kLogic;
        }

        if (m_kProtocol == null)
        {
            m_kProtocol = a_kProtocol;
        }
    }

    #region DialogReset
    /// <summary>
    /// Clears every routing flag, because a stale flag would send the next hide-animation callback
    /// to the wrong dialog.
    /// </summary>
    public void DialogReset()
    {
        m_bNoticeBtn = false;
        m_bNoticeListBtn = false;
        m_bNoticeAllBtn = false;
        m_bNoticeListResetListClick = false;
        
        m_bFromHomeNoticeBtn = false;
        m_bFromListNoticeBtn = false;
    }
    #endregion
    #region GetKindsOfDialog
    AfDialogHome GetDialogHome()
    {
        AfDialogHome kDialogHome = null;
        if (m_kLogic == null)
        {
            return kDialogHome;
        }

        kDialogHome = m_kLogic.m_kDialogHome;

        return kDialogHome;
    }

    AfDialogNotice GetDialogNotice()
    {
        AfDialogNotice kDialogNotice = null;
        if (m_kLogic == null)
        {
            return kDialogNotice;
        }

        kDialogNotice = m_kLogic.m_kDialogNotice;

        return kDialogNotice;
    }

    AfDialogNoticeList GetDialogNoticeList()
    {
        AfDialogNoticeList kDialogNoticeList = null;
        if (m_kLogic == null)
        {
            return kDialogNoticeList;
        }

        kDialogNoticeList = m_kLogic.m_kDialogNoticeList;

        return kDialogNoticeList;
    }
    #endregion

    public void ShowUI()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        ShowNoticeList();
    }

    /// <summary>
    /// Always restarts at page 0 and waits for the first page to arrive before it checks for new
    /// notices.
    /// </summary>
    public IEnumerator SendAllNoticeList()
    {
        //Loading
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();

        m_iNoticePage = 0;
        yield return StartCoroutine(m_kProtocol.SendAllNoticeList((m_iNoticePage * m_iNoticeViewCount), m_iNoticeViewCount));

        //Loading Off
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        //누른적 없는경우, 목록에있는 모든 NoticeData키값 비교해서 New마크 보여주기
        var kAllNoticeMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAllNoticeMap;
        bool bNew = false;
        // A notice counts as new when no PlayerPrefs key equals its ID. The key is written
        // immediately, so each ID raises the new mark on one fetch only.
        foreach (var kTempData in kAllNoticeMap)
        {
            int iId = kTempData.Value.m_iNotice_ID;
            if (!PlayerPrefsManager.HasKey(iId.ToString()))
            {
                PlayerPrefsManager.SetInt(iId.ToString(), iId);
                PlayerPrefsManager.Save();
                bNew = true;
            }
        }

        m_kLogic.SetNewNotice(bNew);
    }

    #region OnFinishedHomeHideAni
    /// <summary>
    /// The checks run in a fixed order: a pending single notice wins, then the list, and otherwise
    /// control falls back to the home main screen.
    /// </summary>
    void OnFinishedHomeHideAni()
    {
        AfDialogHome kDialogHome = GetDialogHome();
        kDialogHome.SetActive(false);

        if(m_bNoticeBtn)
        {
            m_bNoticeBtn = false;
            ShowNotice();
            return;
        }

        if(m_bNoticeAllBtn)
        {
            m_bNoticeAllBtn = false;
            ShowNoticeList();
            return;
        }

        //홈화면보여주기 및 안드로이드 백버튼
        m_kLogic.ShowHomeMain();
        // On returning home, the Android back button is pointed back at the quit prompt.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = m_kLogic.ShowGameQuitMsgBox;
    }
    #endregion
    #region OnClickNoticeFromHome
    //홈에서 버튼클릭해서 강제로 공지성보여주기
    public void OnClickNoticeFromHome(int index)
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        m_bFromHomeNoticeBtn = true;
        // The home dialog hides only after RetFromHomeNoticeData receives the subject and
        // contents.
        StartCoroutine(m_kProtocol.SendNoticeData(index));
    }

    public void RetFromHomeNoticeData(string a_kSubject, string a_kContents)
    {
        m_kSubject = a_kSubject;
        m_kContents = a_kContents;

        m_bNoticeBtn = true;
        m_bFromHomeNoticeBtn = false;

        AfDialogHome kDialogHome = GetDialogHome();
        kDialogHome.HideAni();
    }
    #endregion 
    #region OnClickNoticeList
    //빅버튼통해서 공지목록화면
    void OnClickNoticeList()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
        var kAllNotice = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAllNoticeMap;
        
        m_bNoticeAllBtn = true;
        m_iNoticePage = 0;

        // With an empty map, the first page is fetched first. RetAllNoticeList then hides the home
        // dialog because m_bNoticeAllBtn is already set.
        if(kAllNotice.Count == 0)
        {
            StartCoroutine(m_kProtocol.SendAllNoticeList((m_iNoticePage * m_iNoticeViewCount), m_iNoticeViewCount));
        }
        else
        {
            AfDialogHome kDialogHome = GetDialogHome();
            kDialogHome.HideAni();
        }
    }

    public void RetAllNoticeList()
    {
        if(m_bNoticeAllBtn)
        {
            AfDialogHome kDialogHome = GetDialogHome();
            kDialogHome.HideAni();
        }
        else if(m_bNoticeListResetListClick)
        {
            m_bNoticeListResetListClick = false;

            SetNoticeListInfo();
        }
    }
    #endregion
    #region ShowNotice
    //공지보여주기
    void ShowNotice()
    {

        AfDialogNotice kDiagNotice = GetDialogNotice();
        m_kLogic.m_eType = AfHome.eHomoType.eNotice;

        kDiagNotice.SetActive(true);
        // The hide callback is registered before ShowAni, so closing the notice always returns to
        // the list.
        kDiagNotice.SetFinishedHideAniDelegate(OnFinishedNoticeHideAni);
        kDiagNotice.SetContents(m_kSubject, m_kContents);
        kDiagNotice.ShowAni();
    }

    void OnFinishedNoticeHideAni()
    {
        AfDialogNotice kDiagNotice = GetDialogNotice();
        kDiagNotice.SetActive(false);

        ShowNoticeList();
    }
    #endregion
    #region ShowNoticeList
    //공지목록 보여주기
    void ShowNoticeList()
    {
        AfDialogNoticeList kDiagNoticeList = GetDialogNoticeList();
        m_kLogic.m_eType = AfHome.eHomoType.eNoticeList;

        kDiagNoticeList.SetActive(true);
        kDiagNoticeList.SetFinishedHideAniDelegate(OnFinishedNoticeListHideAni);
        // Slots are filled before ShowAni, so the list appears already populated.
        SetNoticeListInfo();

        kDiagNoticeList.ShowAni();
    }

    //공지 목록 셋팅
    void SetNoticeListInfo()
    {
        AfDialogNoticeList kDiagNoticeList = GetDialogNoticeList();

        kDiagNoticeList.InitNotice();

        var kDic = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAllNoticeMap;
        int i = 0;
        int iSkipped = 0;
        foreach(var kData in kDic)
        {
            // Skips the entries of earlier pages in map order, so page p starts at entry p *
            // m_iNoticeViewCount. Slots then fill from 0 upward, stopping at the page size.
            if (i >= m_iNoticeViewCount)
            {
                break;
            }
            if (iSkipped < (m_iNoticePage * m_iNoticeViewCount))
            {
                iSkipped++;
                continue;
            }
            kDiagNoticeList.SetNotice(i,
                                    kData.Value.m_iNotice_ID, kData.Value.m_kSubject, kData.Value.m_DateTime);
            i++;
        }

    }

    /// <summary>
    /// m_bNoticeListBtn takes priority over going home; otherwise closing the list returns to the
    /// home main screen.
    /// </summary>
    void OnFinishedNoticeListHideAni()
    {
        //버튼클릭해서한번 숨겨줫다
        if (m_bNoticeListBtn)
        {
            m_bNoticeListBtn = false;
            ShowNotice();
            return;
        }

        
        //홈보여주기
        m_kLogic.ShowHomeMain();
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = m_kLogic.ShowGameQuitMsgBox;
    }
    #endregion 
    #region OnClickNoticeFromList
    void OnClickNoticeFromList(int a_iIndex)
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        m_bFromListNoticeBtn = true;
        // The list dialog is hidden only once RetFromListNoticeData arrives, and its hide callback
        // then opens the notice.
        StartCoroutine(m_kProtocol.SendNoticeData(a_iIndex));

        
    }

    public void RetFromListNoticeData(string a_kSubject, string a_kContents)
    {
        m_kSubject = a_kSubject;
        m_kContents = a_kContents;

        m_bNoticeListBtn = true;
        m_bFromListNoticeBtn = false;

        AfDialogNoticeList kDiagNoticeList = GetDialogNoticeList();
        kDiagNoticeList.HideAni();
    }
    #endregion 
    #region notice 공지버튼인덱스 버튼(다음, 이전), 리스트 버튼 처리
    void OnClickNext()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
        int iNoticeMaxPage = GetNoticeMaxPage();

        // On the last page, Next wraps to page 0 without a request. With 12 notices the pages are
        // 0 to 2, so pressing Next on page 2 shows page 0. If the page is past the maximum,
        // nothing changes.
        if (m_iNoticePage == iNoticeMaxPage)
        {
            m_iNoticePage = 0;

            SetNoticeListInfo();
        }
        else if (m_iNoticePage < iNoticeMaxPage)
        {
            m_iNoticePage++;

            var kNoticeData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAllNoticeMap;
            // A request is sent when the map cannot hold a full page at the new index. Moving to
            // page 1 with 5 entries gives (1+1)*5 = 10 > 5, so 5 notices are requested from offset
            // 5. Otherwise the list is redrawn from the map.
            if (((m_iNoticePage + 1) * m_iNoticeViewCount) > kNoticeData.Count)
            {
                m_bNoticeListResetListClick = true;
                StartCoroutine(m_kProtocol.SendAllNoticeList((m_iNoticePage * m_iNoticeViewCount), m_iNoticeViewCount));
            }
            else
            {
                SetNoticeListInfo();
            }
        }
    }


    void OnClickPrev()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);

        int iNoticeMaxPage = GetNoticeMaxPage();
        // On page 0, Prev wraps to the last page, for example page 2 for 12 notices. The same
        // fetch-or-redraw check as Next then follows, so a partial last page like this one (15 >
        // 12) triggers a request.
        if (m_iNoticePage == 0)
        {
            m_iNoticePage = iNoticeMaxPage;
        }
        else if (0 < m_iNoticePage)
        {
            m_iNoticePage--;
        }


        var kNoticeData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAllNoticeMap;
        if(((m_iNoticePage + 1) * m_iNoticeViewCount) > kNoticeData.Count)
        {
            m_bNoticeListResetListClick = true;
            StartCoroutine(m_kProtocol.SendAllNoticeList((m_iNoticePage * m_iNoticeViewCount), m_iNoticeViewCount));
        }
        else
        {
            SetNoticeListInfo();
        }
    }

    int GetNoticeMaxPage()
    {
        // Ceiling division of the server's notice count by the page size, so 12 notices give 2 + 1
        // = 3 pages; the last page index returned is one less.
        int iMaxPage = m_kLogic.GetetNoticeCount() / m_iNoticeViewCount;
        if (0 < (m_kLogic.GetetNoticeCount() % m_iNoticeViewCount))
        {
            iMaxPage++;
        }

        // With zero notices, the division gives 0 and Max turns the -1 into page 0. With 10
        // notices the remainder is 0, so the last page index is 2 - 1 = 1.
        return Mathf.Max(iMaxPage - 1, 0);
    }
    #endregion
}
