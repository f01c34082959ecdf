/*
 * Runs a home dialog that lists notices. It fills the title and section labels once from the
 * shared word table, plays show and hide tweens on two animation groups, and clones notice
 * templates into a draggable table under _items. ShowAni calls SetUp before tweening. Both ShowAni
 * and HideAni turn the lobby buttons off, and OnFinishedAni turns them back on and calls the show
 * or hide callback, chosen by m_bShowAni.
 */
using System;

using UnityEngine;


public class AfDialogHome : AfDialog
{
    public UIDraggablePanel _uiDraggablePanel;
    public UITable _uiTable;
    public GameObject AniGroup1;											// 플레이팹 1
    public GameObject AImgLabel_Title;										// 다이얼로그 타이틀
    public GameObject AniGroup2;											// 플레이팹 2
    public GameObject _items;
    public GameObject _afhome;
    public GameObject _mainNotice;
    public GameObject _banner;
    public GameObject _normalNotice;
    public GameObject _NewNoticeTitle;
    public GameObject _NoticeTitle;
    public GameObject _NoticeList;

    private Func m_kFinishedShowAni = null;
    private Func m_kFinishedHideAni = null;
    private bool m_bShowAni = false;

    public delegate void Func();

    //------------------------------------------------------------------
    // 함  수 : AfDialogHome 
    // 인  자 :  
    // 리턴값 :  
    // 설  명 : 생성자          
    //------------------------------------------------------------------
    public AfDialogHome()
    {

    }
    
    /// <summary>
    /// The inherited m_bSetUp flag makes label loading happen once. Every later call returns at
    /// once, so repeated ShowAni calls do not reload the labels.
    /// </summary>
    public void SetUp()
    {
        if (m_bSetUp)
            return;

        SetLabel();

        m_bSetUp = true;
    }

    /// <summary>
    /// Word id 127 is used for both _NoticeTitle and the dialog title, so the two labels show the
    /// same text.
    /// </summary>
    private void SetLabel()
    {
        string userlabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(129);
        SetObjLabel(_NewNoticeTitle, userlabel);
        userlabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(127);
        SetObjLabel(_NoticeTitle, userlabel);
        userlabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.	GetOutputWords(128);
        SetObjLabel(_NoticeList, userlabel);
        userlabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(127);
        SetObjLabel(AImgLabel_Title, userlabel);
    }

    public void SetFinishedShowAniDelegate(Func a_kFunc)
    {
        m_kFinishedShowAni = a_kFunc;
    }

    public void SetFinishedHideAniDelegate(Func a_kFunc)
    {
        m_kFinishedHideAni = a_kFunc;
    }

    public void ShowAni()
    {
        SetUp();
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        // Records the direction of the running tween, so that OnFinishedAni picks the show
        // callback rather than the hide one.
        m_bShowAni = true;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }

    public void HideAni()
    {
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        m_bShowAni = false;
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
    }

    /// <summary>
    /// Lobby buttons come back in both cases. On hide, the table is also flagged to reposition
    /// before the hide callback runs.
    /// </summary>
    private void OnFinishedAni()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

        if (m_bShowAni)
        {
            if (m_kFinishedShowAni != null)
            {
                m_kFinishedShowAni();
            }
        }
        else
        {
            _uiTable.repositionNow = true;
            if (m_kFinishedHideAni != null)
            {
                m_kFinishedHideAni();
            }
        }
    }

    public void RemoveItems()
    {
        // Scans all descendants of _items, not just its direct children. It destroys each one
        // whose name contains one of three markers, and anything else stays.
        Transform[] items = _items.GetComponentsInChildren<Transform>();
        foreach(Transform t in items)
        {
            string name = t.name;
            if (name.Contains("1 MainNotice") || name.Contains("2 Banner") || name.Contains("4 NormalNotice"))
            {
                GameObject.DestroyObject(t.gameObject);
            }
        }

    }

    public void AddMainNotice(int notice_id, string subject)
    {
        SetItemBasic(_mainNotice, notice_id, subject, "OnClickNoticeFromHome");
    }

    public void AddNormalNotice(int notice_id, string subject)
    {
        SetItemBasic(_normalNotice, notice_id, subject, "OnClickNoticeFromHome");
    }

    /// <summary>
    /// Clones the template under _items, activates it and names it from the template name and id,
    /// so template "Notice" with id 12 gives "Notice 12". It then links the clone to the draggable
    /// panel and fills in the button's index, target and function name if the button exists.
    /// </summary>
    private GameObject SetItemBasic(GameObject item, int notice_id, string subject, string funcName)
    {
        GameObject go = NGUITools.AddChild(_items, item);
        go.SetActive(true);
        go.name = string.Format("{0} {1}", item.name, notice_id);
        go.GetComponent<AfUIDragPanelContents>().draggablePanel = _uiDraggablePanel;
        AfUIButtonMessage_Index btn = go.GetComponent<AfUIButtonMessage_Index>();
        if (btn != null)
        {
            btn.m_iIndex = notice_id;
            btn.target = _afhome;
            btn.functionName = funcName;
        }
        // An empty or null subject keeps the template's own label text.
        if (!String.IsNullOrEmpty(subject))
        {
            go.GetComponentInChildren<UILabel>().text = subject;
        }

        return go;
    }

    public void TableReposition()
    {
        _uiTable.Reposition();
    }

    /// <summary>
    /// Plays the back sound first, then starts the hide tween.
    /// </summary>
    private void OnBackBtn()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
        HideAni();
    }
}
