/*
 * Runs a note dialog with an inbox tab and an outbox tab, each shown in its own draggable panel.
 * Callers fill the data lists with AddInBoxInfo or AddOutBoxInfo, then call AllInBoxInfoAdd or
 * AllOutBoxInfoAdd to create one panel cell per entry. When a panel needs a cell's content, it
 * calls OnInBoxSetValue or OnOutBoxSetValue, which fetch the entry at that index and wire the
 * cell's buttons back to this dialog. Each button handler plays a sound, drops the press while
 * m_bPlayAni is set, and otherwise forwards to a caller-registered delegate. Init must run before
 * the panel methods, apart from the two Remove*DragglePanel calls, which skip a null panel.
 */
using UnityEngine;

public class AfDialogNoteList : AfDialog
{
    //アニメーション終了時デリゲート
    public delegate void BtnFunc( );
    //戻るボタン
    public delegate void BtnFuncIndex( long a_lIndex );

    /// <summary>
    /// AniGroup1 and AniGroup2 each carry an AfTweenPosAniControl. ShowAni and HideAni play these
    /// forward or backward together.
    /// </summary>
    public GameObject AniGroup1;
    public GameObject ABtn_Back;
    public GameObject AImgLabel_Title;

    public GameObject AniGroup2;
    public GameObject ABtnLabel_InBox;
    public GameObject ABtnLabel_OutBox;  
    public GameObject ABtnLabel_Sort;

    /// <summary>
    /// AImg_BG is not referenced anywhere else in this class.
    /// </summary>
    public GameObject AImg_BG;
    public GameObject AImgLabel_Desc;
    
    /// <summary>
    /// Scene objects holding the two panels. Init resolves their AfUIDraggablePanel components into
    /// the fields below.
    /// </summary>
    public GameObject InBoxDraggablePanel;
    public GameObject OutBoxDraggablePanel;

	/// <summary>
	/// Callbacks set through the Set*Delegate methods. The handlers further down invoke them
	/// without a null check, so each must be registered before its button or animation end can
	/// fire.
	/// </summary>
	BtnFunc             m_kHideAniDelegate;
    BtnFunc             m_kBackBtnDelegate;
    BtnFunc             m_kInBoxBtnDelegate;
    BtnFunc             m_kOutBoxBtnDelegate;
    /// <summary>
    /// One icon callback is shared by inbox and outbox cells. Both cell types route their icon
    /// presses to OnIconBtn.
    /// </summary>
    BtnFuncIndex        m_kIconBtnDelegate;
    BtnFuncIndex        m_kOkBtnDelegate;
    BtnFuncIndex        m_kDeleteBtnDelegate;
    BtnFuncIndex        m_kWriteBtnDelegate;
    BtnFunc             m_kSortBtnDelegate;

    AfUIDraggablePanel  m_kInBoxDragglePanel;
    AfUIDraggablePanel  m_kOutBoxDragglePanel;

    /// <summary>
    /// Starts false. ShowAni sets it and HideAni clears it, so OnFinishedHideAni can tell which
    /// direction just ended.
    /// </summary>
    bool m_bShowAni;
    /// <summary>
    /// Set by ShowAni and HideAni and cleared in OnFinishedHideAni. While it is true, every handler
    /// drops the press after playing its sound.
    /// </summary>
    bool m_bPlayAni = false;

    /// <summary>
    /// The data behind the panels. The panels hold only cells, which read their entries by index
    /// through the onSetValue callbacks.
    /// </summary>
    AfInBoxInfoList     m_kInBoxInfoList     = new AfInBoxInfoList();  
    AfOutBoxInfoList    m_kOutBoxInfoList    = new AfOutBoxInfoList();

    //---------------------------------------------------------------------------------
    // 概　要  AfDialogの初期化
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    protected override void Init()
    {
        // Resolves each panel and registers the callback it uses to fill cells. Everything in this
        // class that fills or refreshes cells depends on this.
        m_kInBoxDragglePanel = InBoxDraggablePanel.GetComponent<AfUIDraggablePanel>();
        m_kInBoxDragglePanel.onSetValue = new AfUIDraggablePanel.OnSetValue(OnInBoxSetValue);

        m_kOutBoxDragglePanel = OutBoxDraggablePanel.GetComponent<AfUIDraggablePanel>();
        m_kOutBoxDragglePanel.onSetValue = new AfUIDraggablePanel.OnSetValue(OnOutBoxSetValue);
    }

    /// <summary>
    /// SetUp is one-shot: once m_bSetUp is set, later calls return immediately, so the labels are
    /// written only once.
    /// </summary>
    public void SetUp()
    {
        if (m_bSetUp)
        {
            return;
        }

        SetLabel();

        m_bSetUp = true;
    }

    //---------------------------------------------------------------------------------
    // 概　要  ラベルのテキストをセットする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void SetLabel()
    {
        //ダイアログタイトル
        string title = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(150);
        // The title, both tab labels and the description are fetched by numeric id from the global
        // word and string tables.
        SetObjLabel(AImgLabel_Title, title);

        //受信ボックスボタンテキスト
        string intext = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(151);
        SetObjLabel(ABtnLabel_InBox, intext);

        //送信ボックスボタンテキスト
        string outtext = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(152);
        SetObjLabel(ABtnLabel_OutBox, outtext);

        //受信ボックステキスト
        string desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10100);
        SetObjLabel(AImgLabel_Desc, desc);
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAni終了後のデリゲートを設定
    // 引　数  #0  BtnFunc    _delegate
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetHideAniDelegate(BtnFunc _delegate)
    {
        // This delegate runs after the hide animation finishes, and it must be set before HideAni
        // is used.
        m_kHideAniDelegate = _delegate;
    }

    //---------------------------------------------------------------------------------
    // 概　要  戻るボタン、受信箱ボタン、送信箱ボタンを押したときのデリゲートを設定
    // 引　数  #0  BtnFunc  a_kBack
    // 引　数  #1  BtnFunc  a_kInBox
    // 引　数  #2  BtnFunc  a_kOutBox
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetBtnDelegate(BtnFunc a_kBack, BtnFunc a_kInBox, BtnFunc a_kOutBox )
    {
        // Also takes over the global Android back-button hook, so the hardware back key reaches
        // OnBack.
        SetAndroidBackBtnDelegate();

        m_kBackBtnDelegate = a_kBack;
        m_kInBoxBtnDelegate = a_kInBox;
        m_kOutBoxBtnDelegate = a_kOutBox;
    }

    //---------------------------------------------------------------------------------
    // 概　要  GlobalUIのBtnFuncのデリゲートをこのクラスのに変更する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetAndroidBackBtnDelegate()
    {
        // Overwrites whatever hook was set before. If another dialog registers later, calling this
        // again routes the back key here once more.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnBack);
    }

    //---------------------------------------------------------------------------------
    // 概　要  送類アイコンボタンを押したときのデリゲートを設定
    // 引　数  #0  BtnFuncIndex  a_kIcon
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetIconBtnDelegate(BtnFuncIndex a_kIcon)
    {
        m_kIconBtnDelegate = a_kIcon;
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信ボックスで操作するボタンを押したときのデリゲートを設定
    // 引　数  #0  BtnFuncIndex  a_kOk
    // 引　数  #1  BtnFuncIndex  a_kDelete
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetInBoxDelegate(BtnFuncIndex a_kOk, BtnFuncIndex a_kDelete)
    {
        m_kOkBtnDelegate = a_kOk;
        m_kDeleteBtnDelegate = a_kDelete;
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信ボックスで操作するボタンを押したときのデリゲートを設定
    // 引　数  #0  BtnFuncIndex  a_kWrite
    // 引　数  #1  BtnFunc       a_kSort
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetOutBoxDelegate(BtnFuncIndex a_kWrite, BtnFunc a_kSort )
    {
		m_kWriteBtnDelegate = a_kWrite;
        m_kSortBtnDelegate = a_kSort;
    }

    //---------------------------------------------------------------------------------
    // 概　要  InBoxInfoを入れる場所をアクティブにするか切るか
    // 引　数  #0  bool a_bActive アクティブ：true　非アクティブ：false
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ActiveInBoxInfo(bool a_bActive)
    {
        // Shows or hides the inbox panel object. This needs Init to have run first.
        m_kInBoxDragglePanel.gameObject.SetActive(a_bActive);
    }

    //---------------------------------------------------------------------------------
    // 概　要  OutBoxInfoを入れる場所をアクティブにするか切るか
    // 引　数  #0  bool a_bActive アクティブ：true　非アクティブ：false
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ActiveOutBoxInfo(bool a_bActive)
    {
        m_kOutBoxDragglePanel.gameObject.SetActive(a_bActive);
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信ボックス用のフレンド情報一覧リストに1件フレンド情報を追加する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AddInBoxInfo( AfInBoxInfo a_kInfo )
    {
        // Adds the entry to the data list only. No cell appears until AllInBoxInfoAdd is called.
        m_kInBoxInfoList.AddInBoxInfo(a_kInfo);
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信ボックス用のフレンド情報一覧リストを再設定する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ChangeInBoxInfo( int a_iIndex, AfInBoxInfo a_kInfo )
    {
        // Replaces the stored entry, then asks the panel to refresh only that cell. A null info
        // leaves the entry unchanged, but the refresh still happens.
        m_kInBoxInfoList.ChangeInBoxInfo(a_iIndex, a_kInfo);

        m_kInBoxDragglePanel.RefreshCellValue(a_iIndex);
    }

    //---------------------------------------------------------------------------------
    // 概　要  全受信ボックス用のフレンド情報一覧リストを表示する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AllInBoxInfoAdd()
    {
		// Adds one cell per stored entry. Cells from earlier calls are not removed here;
		// RemoveInBoxDragglePanel clears them, and RemoveInBoxInfoList clears the data separately.
		for (int i = 0; i < m_kInBoxInfoList.GetCount(); ++i )
        {
            m_kInBoxDragglePanel.AddCell();
        }

		// NGUI's drag scale limits dragging to the axes with a non-zero value. Example: with 4
		// entries the scale is (0,1,0), so the list drags vertically. With 3 or fewer, the scale
		// is zero and the list cannot be dragged.
		if (m_kInBoxInfoList.GetCount() > 3)
		{
			m_kInBoxDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
		}
		else
		{
			m_kInBoxDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
		}
    }

    //---------------------------------------------------------------------------------
    // 概　要  ボックスをからにする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveInBoxInfoList()
    {
        m_kInBoxInfoList.RemoveAll();
    }

    //---------------------------------------------------------------------------------
    // 概　要  ドラッグパネル中身をからにする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveInBoxDragglePanel()
    {
        if (m_kInBoxDragglePanel != null)
        {
            // Removes every cell, then repositions the panel's layout.
            m_kInBoxDragglePanel.RemoveAll();
            m_kInBoxDragglePanel.Reposition();
        }
    }   

    //---------------------------------------------------------------------------------
    // 概　要  ソートの名前を設定
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetSortName(string a_kSortName)
    {
        // If the sort button or its label is missing, the method returns without doing anything.
        if (ABtnLabel_Sort == null)
        {
            return;
        }

        UILabel label = ABtnLabel_Sort.GetComponentInChildren<UILabel>();
        if (label == null)
        {
            return;
        }

        label.text = a_kSortName;
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信箱用のフレンド情報一覧リストに1件フレンド情報を追加する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AddOutBoxInfo(AfOutBoxInfo a_kInfo)
    {
        m_kOutBoxInfoList.AddOutBoxInfo(a_kInfo);
    }

    //---------------------------------------------------------------------------------
    // 概　要  全送信ボックス用のフレンド情報一覧リストを表示する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void AllOutBoxInfoAdd()
    {
        for (int i = 0; i < m_kOutBoxInfoList.GetCount(); ++i)
        {
            m_kOutBoxDragglePanel.AddCell();
        }

        // Same rule as the inbox, but the threshold is higher: dragging is enabled only with 6 or
        // more entries.
        if (m_kOutBoxInfoList.GetCount() > 5)
        {
            m_kOutBoxDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 1, 0);
        }
        else
        {
            m_kOutBoxDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0, 0, 0);
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信ボックスの表示内容を更新する
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ReflashOutBoxInfo()
    {
        // Refreshes every outbox cell, unlike ChangeInBoxInfo, which refreshes a single inbox
        // cell.
        m_kOutBoxDragglePanel.RefreshCellValue();
    }

    //---------------------------------------------------------------------------------
    // 概　要  ボックスをからにする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveOutBoxInfoList()
    {
        // Clears only the data list. Existing cells stay until RemoveOutBoxDragglePanel is called.
        m_kOutBoxInfoList.RemoveAll();
    }

    //---------------------------------------------------------------------------------
    // 概　要  ドラッグパネル中身をからにする
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void RemoveOutBoxDragglePanel()
    {
        if (m_kOutBoxDragglePanel != null)
        {
            m_kOutBoxDragglePanel.RemoveAll();
            m_kOutBoxDragglePanel.Reposition();
        }
    }
    
    //---------------------------------------------------------------------------------
    // 概　要  受信ボックスドラッグパネルが見えたときのイベント、初期設定もしている
    // 引　数  #0  int        index
    // 引　数  #1  GameObject cell
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnInBoxSetValue( int index, GameObject cell )
    {
        // A cell without an AfInBoxBtnControl is left untouched.
        AfInBoxBtnControl control = cell.GetComponentInChildren<AfInBoxBtnControl>();
        if (control == null)
        {
            return;
        }

        // An index past the end of the list yields null, and that null is passed to SetInfo as is.
        AfInBoxInfo info = m_kInBoxInfoList.GetInBoxInfo(index);

        control.SetInfo(info);
        // Handlers are bound every time a cell is filled, so each cell's presses pass through this
        // dialog's m_bPlayAni check before reaching the caller's delegates.
        control.SetBtnDelegates(new AfInBoxBtnControl.BtnFuncIndex(OnOkBtn), new AfInBoxBtnControl.BtnFuncIndex(OnDeleteBtn));
        control.SetIconBtnDelegates(new AfInBoxBtnControl.BtnFuncIndex(OnIconBtn));
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信ボックスドラッグパネルが見えたときのイベント、初期設定もしている
    // 引　数  #0  int        index
    // 引　数  #1  GameObject cell
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnOutBoxSetValue( int index, GameObject cell )
    {
        AfOutBoxBtnControl control = cell.GetComponentInChildren<AfOutBoxBtnControl>();
        if (control == null)
        {
            return;
        }

        // Same out-of-range behaviour as the inbox: an index beyond the list gives null.
        AfOutBoxInfo info = m_kOutBoxInfoList.GetOutBoxInfo(index);

        control.SetInfo(info);
        control.SetIconBtnDelegates(new AfOutBoxBtnControl.BtnFuncIndex(OnIconBtn));
        control.SetWriteBtnDelegates(new AfOutBoxBtnControl.BtnFuncIndex(OnWriteBtn));
    }

    //---------------------------------------------------------------------------------
    // 概　要  選択しているボタンによってボタンの画像を切り替える
    // 引　数  #0  int
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void SetBtnType( int a_iType )
    {
        // A value of 0 marks the inbox as selected: its sprite becomes "storage_choice-_tap" and
        // is shifted down 2 units. Any other value gives the outbox that treatment instead.
        string intype = a_iType == 0 ? "storage_choice-_tap" : "storage_tap";
        string outtype = a_iType == 0 ? "storage_tap" : "storage_choice-_tap";
        Vector3 inpos = a_iType == 0 ? new Vector3(0, -2, 0) : Vector3.zero;
        Vector3 outpos = a_iType == 0 ? Vector3.zero : new Vector3(0, -2, 0);
        // Both branches produce the same 163 by 66 scale, so the scale does not depend on a_iType.
        Vector3 inscale = a_iType == 0 ? new Vector3(163, 66, 0) : new Vector3(163, 66, 0);
        Vector3 outscale = a_iType == 0 ? new Vector3(163, 66, 0) : new Vector3(163, 66, 0);

        ABtnLabel_InBox.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localPosition = inpos;
        ABtnLabel_InBox.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localScale = inscale;
        ABtnLabel_OutBox.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localPosition = outpos;
        ABtnLabel_OutBox.GetComponentInChildren<UISlicedSprite>().gameObject.transform.localScale = outscale;

        ABtnLabel_InBox.GetComponentInChildren<UISlicedSprite>().spriteName = intype;
        ABtnLabel_OutBox.GetComponentInChildren<UISlicedSprite>().spriteName = outtype;
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信箱用の注意事項Descを表示
    // 引　数  #0  bool
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ShowInBoxDesc(bool a_bShow)
    {
        // Resetting before playing restarts the tween from its start each time the description is
        // shown, even if it finished or was interrupted earlier.
        AImgLabel_Desc.SetActive(a_bShow);

        if (a_bShow)
        {
            AImgLabel_Desc.GetComponentInChildren<UITweener>().Reset();
            AImgLabel_Desc.GetComponentInChildren<UITweener>().Play(true);
        }
    }

    public void ShowSortBtn(bool a_bShow)
    {
        // Shows or hides the sort button object.
        ABtnLabel_Sort.SetActive(a_bShow);
    }

    //---------------------------------------------------------------------------------
    // 概　要  ShowAniを実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void ShowAni()
    {
        // SetUp runs first, so the labels are filled before the first show animation is visible.
        SetUp();

        //アニメーション開始
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);

        m_bShowAni = true;
        m_bPlayAni = true;

        // The lobby button stays disabled during both show and hide. OnFinishedHideAni enables it
        // again.
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( false );
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAniを実行
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    public void HideAni()
    {
        //アニメーション開始
        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);

        // With m_bShowAni false, OnFinishedHideAni will call the hide delegate once the tween
        // ends.
        m_bShowAni = false;
        m_bPlayAni = true;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn (false);
    }

    //---------------------------------------------------------------------------------
    // 概　要  戻るボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnBack()
    {
        // The sound plays before the checks, so it is heard even when the press is then ignored.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick );

        if (m_bPlayAni)
        {
            return;
        }

        //非アクティブなら押せないようにする
        if (!ABtn_Back.activeSelf)
        {
            return;
        }

        m_kBackBtnDelegate();
    }

    //---------------------------------------------------------------------------------
    // 概　要  HideAni終了後のデリゲートを呼びだす
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnFinishedHideAni()
    {
        //アニメーション中フラグ
        m_bPlayAni = false;

        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( true );

        // The hide delegate runs only after a hide, not after a show.
        if (!m_bShowAni)
        {
            m_kHideAniDelegate();
        }
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信箱ボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnInBoxBtn()
    {
        // The click sound plays even when the press is dropped during an animation.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }
                
        m_kInBoxBtnDelegate();
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信箱ボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnOutBoxBtn()
    {
        // The click sound plays even when the press is dropped during an animation.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }
        
        m_kOutBoxBtnDelegate();
    }

    //---------------------------------------------------------------------------------
    // 概　要  アイコンボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnIconBtn( long a_lIndex )
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }

        // Forwards the long index supplied by the cell control unchanged. Inbox and outbox icon
        // presses both end up here.
        m_kIconBtnDelegate(a_lIndex);
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信箱OKボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnOkBtn( long a_lIndex )
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }

        // Forwards the index from the inbox cell's OK button to the delegate set through
        // SetInBoxDelegate.
        m_kOkBtnDelegate(a_lIndex);
    }

    //---------------------------------------------------------------------------------
    // 概　要  受信箱削除ボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnDeleteBtn( long a_lIndex )
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }

        // Forwards the index from the inbox cell's delete button to the delegate set through
        // SetInBoxDelegate.
        m_kDeleteBtnDelegate(a_lIndex);
    }

    //---------------------------------------------------------------------------------
    // 概　要  送信箱Writeボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnWriteBtn( long a_lIndex )
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }

        // Forwards the index from the outbox cell's write button to the delegate set through
        // SetOutBoxDelegate.
        m_kWriteBtnDelegate(a_lIndex);
    }
    
    //---------------------------------------------------------------------------------
    // 概　要  ソートボタン
    // 引　数  なし
    // 戻り値  なし
    //---------------------------------------------------------------------------------
    void OnSortBtn()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick );

        if (m_bPlayAni)
        {
            return;
        }

        // The sort delegate comes from SetOutBoxDelegate.
        m_kSortBtnDelegate();
    }
}
