/*
 * Runs a dialog that shows five equipment pages on a horizontally scrolled panel, with stat
 * labels, a cost line, a title and action buttons. Callers wire it up with SetUp, the *Delegates
 * setters and the text and page setters, while the private On* handlers play click sounds and
 * forward to the stored delegates. ShowAni and HideAni start two tween groups and set m_bPlayAni,
 * which blocks input until OnFinishedHideAni clears it and runs the show or hide delegate. The
 * current page comes from the panel's local x as -(panel x + grid x) / cellWidth; drag-finish, the
 * arrow buttons and Update all use this, and Update also animates arrow moves and snaps to
 * m_iEquipPage after the first show. SetUp must run before the list-based setters, because until
 * then their lists are empty and those setters do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfDialogMultiEquip : AfDialog
{
    /// <summary>
    /// Callback with no arguments, used for the button and animation-finished hooks.
    /// </summary>
    public delegate void BtnFunc();

    /// <summary>
    /// Callback that carries an index: the page column for page changes, or the equipment slot
    /// number for slot buttons.
    /// </summary>
    public delegate void BtnIndexFunc(int a_iIndex);

	public	GameObject	AniGroup1;
	public	GameObject	ABtn_Back;
	public	GameObject	AImgLabel_Title;
	
	public	GameObject AniGroup2;
    /// <summary>
    /// One-shot flag. While true, ShowAni hides the page content by moving the clip range, and the
    /// first finished show converts it into m_bSetEquipPage2 so Update can snap to the chosen page.
    /// </summary>
    public  bool m_bSetEquipPage = true;
	public	GameObject	AImgLabel_Cost;
	public	GameObject	ABtnLabel_Create;
	public	GameObject	ABtnLabel_Option;
	public	GameObject	ABtnLabel_SkillInfo;
    public  GameObject  ABtnLabel_Join;

	public GameObject Label_Desc;
	public GameObject Label_Valus0;
	public GameObject Label_Valus1;
	public GameObject Label_Valus2;
	public GameObject Label_Valus3;

	public GameObject Label_ValusName0;
	public GameObject Label_ValusName1;
	public GameObject Label_ValusName2;
	public GameObject Label_ValusName3;

	public GameObject PageIcon_0;
	public GameObject PageIcon_1;
	public GameObject PageIcon_2;
	public GameObject PageIcon_3;
	public GameObject PageIcon_4;

	public UISlicedSprite PageIconActive_0;
	public UISlicedSprite PageIconActive_1;
	public UISlicedSprite PageIconActive_2;
	public UISlicedSprite PageIconActive_3;
	public UISlicedSprite PageIconActive_4;
	
	public	GameObject	 m_kUIDraggablePanel;
	
	public	GameObject	DragItem_0;
	public	GameObject	DragItem_1;
	public	GameObject	DragItem_2;
	public	GameObject	DragItem_3;
	public	GameObject	DragItem_4;
	public	GameObject	AImgLabel_Desc;
	

	private		BtnFunc	m_kShowAniDelegate = null;
	private		BtnFunc	m_kHideAniDelegate = null;
	private		BtnFunc	m_kBackBtnDelegate = null;
	private		BtnFunc	m_kCreateBtnDelegate = null;
    private     BtnFunc m_kJoinBtnDelegate = null;
	private		BtnFunc	m_kOptionBtnDelegate = null;
	private		BtnFunc	m_kSkillInfoDelegate = null;
	private		BtnIndexFunc	m_kPageDragDelegate = null;
	private		BtnIndexFunc	m_kEquipIconDelegate = null;


	/// <summary>
	/// Direction of the last started animation: true for show, false for hide. OnFinishedHideAni
	/// reads it to pick the delegate to run.
	/// </summary>
	private	bool	m_bShowAni = false;
	/// <summary>
	/// True from ShowAni or HideAni until OnFinishedHideAni. Every input handler returns early
	/// while it is set.
	/// </summary>
	private	bool	m_bPlayAni = false;

	/// <summary>
	/// Page chosen through SetEquipPage. Update scrolls the panel to this column once the show
	/// animation has finished.
	/// </summary>
	private	int		m_iEquipPage = 0;
    private bool m_bSetEquipPage2 = false;
	private List<GameObject> m_kValusNameList = new List<GameObject>();
	private List<GameObject> m_kValusList = new List<GameObject>();
	private List<UISlicedSprite> m_kPageIconList = new List<UISlicedSprite>();
	
	/// <summary>
	/// True while an arrow-button scroll is being animated in Update. It stops a second arrow press
	/// from starting another move.
	/// </summary>
	private bool m_bPageBtnAni = false;
	private List<GameObject>	m_kDragItemList = new List<GameObject>();
	/// <summary>
	/// Target local x for the panel during an arrow-button scroll, measured in the same negated
	/// space as the panel position.
	/// </summary>
	private float m_fMoveTo = 0;
	
	/// <summary>
	/// Fills the index lists from the inspector fields in a fixed order, so index i in SetValus,
	/// SetEquipPage and SetEquipPageInfo refers to the i-th field. It then hooks drag snapping and
	/// loads the static labels. Once m_bSetUp is set, it returns at once so the lists are never
	/// filled twice.
	/// </summary>
	public void		SetUp()
    {
		if(m_bSetUp)
		{
			return ;
		}
		
		m_kPageIconList.Add(PageIconActive_0);
		m_kPageIconList.Add(PageIconActive_1);
		m_kPageIconList.Add(PageIconActive_2);
		m_kPageIconList.Add(PageIconActive_3);
		m_kPageIconList.Add(PageIconActive_4);
		
		
		m_kValusNameList.Add(Label_ValusName0);
		m_kValusNameList.Add(Label_ValusName1);
		m_kValusNameList.Add(Label_ValusName2);
		m_kValusNameList.Add(Label_ValusName3);
		
		m_kValusList.Add(Label_Valus0);
		m_kValusList.Add(Label_Valus1);
		m_kValusList.Add(Label_Valus2);
		m_kValusList.Add(Label_Valus3);
		
		
		m_kDragItemList.Add(DragItem_0);
		m_kDragItemList.Add(DragItem_1);
		m_kDragItemList.Add(DragItem_2);
		m_kDragItemList.Add(DragItem_3);
		m_kDragItemList.Add(DragItem_4);
		
		UICenterOnChild	kChild = m_kUIDraggablePanel.GetComponentInChildren<UICenterOnChild>();
		
		// OnDragFinished is only registered if a UICenterOnChild is found. Without one, a manual
		// drag never reports the new page index.
		if(kChild != null)
		{
			kChild.onFinished = OnDragFinished;
		}
		
		SetLabel();
        m_bSetUp = true;
    }

	/// <summary>
	/// Loads the fixed button and description texts by numeric id from the global word and string
	/// tables.
	/// </summary>
	private void SetLabel()
	{
		string sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(275);
		SetObjLabel(ABtnLabel_Create, sText);
        sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(188);
        SetObjLabel(ABtnLabel_Join, sText);
		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(233);
		SetObjLabel(ABtnLabel_SkillInfo, sText);
		
		sText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10270);
		SetObjLabel(Label_Desc, sText);
		
		string sTrainText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10287);
		AImgLabel_Desc.GetComponentInChildren<UILabel>().text = sTrainText;
	}

    void    Update()
    {
		if(m_bSetEquipPage2)
		{
			if(m_kUIDraggablePanel != null)
			{
				UIPanel		kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
				UIGrid		kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
				if(kGrid != null && kPanel != null)
				{
					Vector3		kPanelV = m_kUIDraggablePanel.transform.localPosition;
					// This snaps the panel to m_iEquipPage one frame after the show animation
					// finishes. The first pass moves the panel and clip range. The next frame sees
					// the matching x, sets the clip range again from it and clears the flag. The
					// check uses the negated page offset plus the grid x, the same value the first
					// pass sets.
					if(kPanelV.x != (m_iEquipPage * kGrid.cellWidth + kGrid.transform.localPosition.x) * -1.0f)
					{
						kPanelV.x = (m_iEquipPage * kGrid.cellWidth);
						kPanelV.x = kPanelV.x + kGrid.transform.localPosition.x;
						kPanel.clipRange = new Vector4(kPanelV.x , 48.0f,  510.0f, 350 );
						
						kPanelV.x *= -1.0f;
						kPanel.transform.localPosition = kPanelV;
					}
					else 
					{
						kPanel.clipRange = new Vector4(kPanelV.x * -1.0f , 48.0f,  510.0f, 350 );
						
						m_bSetEquipPage2 = false;
					}
				}
			}
		}
		
		
		// Arrow-button scroll. Each frame it moves the panel toward m_fMoveTo with SmoothDamp,
		// using a smooth time of 1 and a velocity that is reset to 1250 every call. It also keeps
		// the clip center at the negated panel x so the visible window follows the content.
		if(m_bPageBtnAni)
		{
			if(m_kUIDraggablePanel == null)
			{
				return ;
			}
			
			UIGrid		kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
			UIPanel kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
			if(kGrid == null || kPanel == null)
			{
				return ;
			}
			Vector3		kPanelV = m_kUIDraggablePanel.transform.localPosition;
			float		f = 0;
			float	fSmooth = 1250;
			// When moving right in value, it damps the x directly. Otherwise it damps the
			// magnitudes and puts the minus sign back, so the result is always treated as a
			// negative offset.
			if(kPanelV.x < m_fMoveTo)
			{
				f = Mathf.SmoothDamp(kPanelV.x, m_fMoveTo, ref fSmooth, 1.0f);
				kPanelV.x = f;
			}
			else 
			{
				float fMToPanel = Mathf.Abs(kPanelV.x);
				float fMT = Mathf.Abs(m_fMoveTo);
				f = Mathf.SmoothDamp(fMToPanel , fMT, ref fSmooth, 1.0f);
				kPanelV.x = f  * -1.0f;
			}
			kPanel.clipRange = new Vector4(kPanelV.x * -1.0f , 48.0f,  510.0f, 350 );
			kPanel.transform.localPosition = kPanelV;
			
			// The animation ends only when the damped x equals the target exactly. Dragging is
			// then turned back on and the page index is reported. For example, with x -265, grid x
			// 10 and cellWidth 255: (265 - 10) / 255 gives index 1.
			if(kPanelV.x == m_fMoveTo)
			{
				m_bPageBtnAni = false;
				this.m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = true;
				
				if(m_kPageDragDelegate != null)
				{
					int iIndex = 0;
					// The negation writes into kPanelV after its last assignment to the transform,
					// so the panel itself does not move.
					float fPos = (kPanelV.x *= -1.0f) - kGrid.transform.localPosition.x;
					iIndex = (int)(fPos / kGrid.cellWidth);
					
					m_kPageDragDelegate(iIndex);

				}
			}
		}
    }


    public	void		ShowAniDelegates(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate = a_kDelegate;
	}
	
	public	void		HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}
	
	public	void		BackBtnDelegates(BtnFunc a_kDelegate)
	{
		// Also makes OnBackBtn the global Android back-button handler, so the device back key
		// passes the same visibility and animation checks as the on-screen button.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		m_kBackBtnDelegate = a_kDelegate;
	}
	
	public	void		SkillInfoDelegates(BtnFunc a_kDelegate)
	{
		m_kSkillInfoDelegate = a_kDelegate;
	}
	
	public	void		CreateBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kCreateBtnDelegate = a_kDelegate;
	}

    public  void        JoinBtnDelegates(BtnFunc a_kDelegate)
    {
        m_kJoinBtnDelegate = a_kDelegate;
    }
	
	public	void		OptionBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kOptionBtnDelegate = a_kDelegate;
	}
	
	public	void		PageDragFinishedDelegates(BtnIndexFunc a_kDelegate)
	{
		m_kPageDragDelegate = a_kDelegate;
	}
	
	public	void		EquipIconBtnDelegates(BtnIndexFunc a_kDelegate)
	{
		m_kEquipIconDelegate = a_kDelegate;
	}
	
	public	void		SetTitle(string a_kName)
	{
		if(AImgLabel_Title == null)
		{
			return ;
		}
		
		UILabel	kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		
		if(kLabel == null)
		{
			return ;
		}
		
		kLabel.text = a_kName;
	}
	
	/// <summary>
	/// Hides every stat name and value label. SetValus turns on only the slots it fills.
	/// </summary>
	public	void		ResetValus()
	{
		for(int i = 0 ; i < m_kValusNameList.Count; ++i)
		{
			m_kValusNameList[i].SetActive(false);
		}
		for(int i = 0 ; i < m_kValusList.Count; ++i)
		{
			m_kValusList[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// Fills one stat row and makes it visible. An index at or past the list size is ignored, so
	/// before SetUp every call does nothing.
	/// </summary>
	public	void		SetValus(int a_iIndex, string a_kValusName, string a_kValus)
	{
		if(m_kValusList.Count <= a_iIndex || m_kValusNameList.Count <= a_iIndex)
		{
			return ;
		}
		m_kValusNameList[a_iIndex].SetActive(true);
		
		UILabel kLabel = m_kValusNameList[a_iIndex].GetComponentInChildren<UILabel>() ;
		
		if(kLabel != null)
		{
			kLabel.text = a_kValusName;
		}
		
		m_kValusList[a_iIndex].SetActive(true);
		
		UILabel	kLabel2 = m_kValusList[a_iIndex].GetComponentInChildren<UILabel>() ;
		
		if(kLabel2 != null)
		{
			kLabel2.text = a_kValus;
		}
	}
	
	/// <summary>
	/// Turns on only the active indicator whose index matches. An index outside 0..4 leaves all
	/// five hidden. The stored page is used later by the Update snap.
	/// </summary>
	public	void		SetEquipPage(int a_iEquipPage)
	{
		m_iEquipPage = a_iEquipPage;
		
		for(int i = 0 ; i < m_kPageIconList.Count ; ++i)
		{
			bool	b = (i == a_iEquipPage) ?  true : false ;
			m_kPageIconList[i].gameObject.SetActive(b);
		}
	}
	
	
	/// <summary>
	/// Builds the cost text as the prefix from word 232, with its "1%" replaced by the [f6f60f]
	/// colour tag, followed by word 230 with "1%" and "2%" set to the current and maximum cost. If
	/// current is over the maximum, for example 12 of 10, "1%" becomes "[ff0000]12[f6f60f]". This
	/// colours only the number and then returns to the prefix colour.
	/// </summary>
	public	void		SetCost(int a_iCurr, int a_iMax)
	{
		if(AImgLabel_Cost == null)
		{
			return ;
		}
		
		string sText2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(232);
        sText2 = sText2.Replace("1%", "[f6f60f]");
		
		string	fFormatStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(230);
		
		if(a_iCurr <= a_iMax)
		{
			fFormatStr = fFormatStr.Replace("1%", a_iCurr.ToString());
			fFormatStr = fFormatStr.Replace("2%", a_iMax.ToString());
		}
		else 
		{
			string kCur = string.Format("[ff0000]{0}[f6f60f]", a_iCurr.ToString());
			fFormatStr = fFormatStr.Replace("1%", kCur);
			fFormatStr = fFormatStr.Replace("2%", a_iMax.ToString());
		}
		
		sText2 += fFormatStr;
		AImgLabel_Cost.GetComponentInChildren<UILabel>().text = sText2;
	}
	
	/// <summary>
	/// Pushes one page's six icons into the AfBattleEquipPageControl under the matching drag item.
	/// An out-of-range index, or a drag item without that control, is skipped. Only the pet and
	/// weapon setters receive an element value.
	/// </summary>
	public	void		SetEquipPageInfo(int a_iIndex, AfBattleEquipPageInfo a_kInfo)
	{
		if(m_kDragItemList.Count <= a_iIndex)
		{
			return ;
		}
		
		AfBattleEquipPageControl kPageInfo = m_kDragItemList[a_iIndex].GetComponentInChildren<AfBattleEquipPageControl>();
		
		if(kPageInfo == null)
		{
			return ;
		}
		
		kPageInfo.SetPetIcon_1(	a_kInfo.kPetIconName_1,  	a_kInfo.kPetIconBgName_1, 
								a_kInfo.iPetGrade_1, 
								a_kInfo.iPetElement_1, 
								a_kInfo.kPetLv_1, 
								a_kInfo.kPetPlusCount_1);
								
								
		kPageInfo.SetPetIcon_2(	a_kInfo.kPetIconName_2, 
								a_kInfo.kPetIconBgName_2,
								a_kInfo.iPetGrade_2, 
								a_kInfo.iPetElement_2, 
								a_kInfo.kPetLv_2, 
								a_kInfo.kPetPlusCount_2);
								
								
		kPageInfo.SetWeaponIcon(a_kInfo.kWeaponIconName, 
								a_kInfo.kWeaponIconBgName,  
								a_kInfo.iWeaponGrade, 
								a_kInfo.iWeaponElement, 
								a_kInfo.kWeaponLv, 
								a_kInfo.kWeaponPlusCount);

        kPageInfo.SetHeadIcon(	a_kInfo.kHeadIconName, 
								a_kInfo.kHeadIconBgName,  
								a_kInfo.iHeadGrade,
								a_kInfo.kHeadLv, 
								a_kInfo.kHeadPlusCount);
								
		kPageInfo.SetBodyIcon(	a_kInfo.kBodyIconName, 
								a_kInfo.kBodyIconBgName,  
								a_kInfo.iBodyGrade, 
								a_kInfo.kBodyLv, 
								a_kInfo.kBodyPlusCount);
								
		kPageInfo.SetPantsIcon( a_kInfo.kPantsIconName, 
								a_kInfo.kPantsIconBgName,  
								a_kInfo.iPantsGrade, 
								a_kInfo.kPantsLv, 
								a_kInfo.kPantsPlusCount);
	}
	
	/// <summary>
	/// Exactly one of Create and Join is visible: Create for the master, Join otherwise.
	/// </summary>
	public	void	SetMaster(bool a_bMaster)
	{
		ABtnLabel_Create.SetActive(a_bMaster);
        ABtnLabel_Join.SetActive(!a_bMaster);
	}

	public	void	ShowAni()
	{
		if(AniGroup1 == null || AniGroup2 == null)
		{
			return ; 
		}
		m_bShowAni = true;
		m_bPlayAni = true;
		// Moves the clip center to y 10000, away from the 48 used elsewhere, so the page content
		// stays out of view during the first show. The Update snap later sets y back to 48.
		if(m_bSetEquipPage == true)
		{
			UIPanel kPanel = m_kUIDraggablePanel.GetComponentInChildren<UIPanel>();
			kPanel.clipRange = new Vector4(0.0f, 10000.0f,  510.0f, 350.0f );
		}
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		// Lobby buttons stay off during both show and hide, and are turned on again only in
		// OnFinishedHideAni.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public	void	HideAni()
	{
		if(AniGroup1 == null || AniGroup2 == null)
		{
			return ; 
		}
		m_bShowAni = false;
		m_bPlayAni = true;
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public	void		ResetAni()
	{
		ResetPlayControlAni(AniGroup1);
		
		TweenPosition	kTW = AniGroup2.GetComponent<TweenPosition>();
		if(kTW != null)
		{
			kTW.Reset();
		}
	}

	public  void        SetDraggablePanelEquipPage()
    {
		
    }
	
	/// <summary>
	/// Converts the panel's resting x into a column index and reports it. For example, panel x -520
	/// with grid x 10 gives -510, which is negated to 510; with cellWidth 255 the index is 2. The
	/// cast truncates, so a position between columns reports the lower column.
	/// </summary>
	public	void	OnDragFinished()
	{
		if(m_kUIDraggablePanel == null)
		{
			return ;
		}
		UIGrid		kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if(kGrid == null)
		{
			return ;
		}
		
		Vector3	kPanelPos = m_kUIDraggablePanel.transform.localPosition;
		
		kPanelPos.x = kPanelPos.x + kGrid.transform.localPosition.x;
		kPanelPos.x = (kPanelPos.x *= -1.0f) ;
		
		int		iColIndex = (int)(kPanelPos.x / kGrid.cellWidth);
		
		if(m_kPageDragDelegate != null)
		{
			m_kPageDragDelegate(iColIndex);
		}
	}

	/// <summary>
	/// Ends either animation: it turns lobby buttons back on, clears the input block, then runs the
	/// show or hide delegate. After the first finished show, it hands the page snap to Update
	/// through m_bSetEquipPage2.
	/// </summary>
	private void OnFinishedHideAni()
    {
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		m_bPlayAni = false;
		if(m_bShowAni == true)
		{
			if(m_kShowAniDelegate != null)
			{
				m_kShowAniDelegate();
			}
			
			if(m_bSetEquipPage == true)
			{
				m_bSetEquipPage = false;
				m_bSetEquipPage2 = true;
			}
		}
		else
		{
			if(m_kHideAniDelegate != null)
			{
				m_kHideAniDelegate();
			}
		}
    }
	
	/// <summary>
	/// Ignored while the back button object is inactive, so the Android back key does nothing when
	/// that button is hidden. The delegate runs before the sound.
	/// </summary>
	private	void	OnBackBtn()
	{
		if(ABtn_Back.activeSelf == false)
		{
			return ;
		}
		
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kBackBtnDelegate != null)
		{
			m_kBackBtnDelegate();
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick,false,0,0);
	}
	
	/// <summary>
	/// Unlike the other buttons, the click sound plays before the delegate.
	/// </summary>
	private	void	OnSkillInfo()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
		
		if(m_kSkillInfoDelegate != null)
		{
			m_kSkillInfoDelegate();
		}
	}
	
	private	void	OnCreateBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kCreateBtnDelegate != null)
		{
			m_kCreateBtnDelegate();
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}

    private  void   OnJoinBtn()
    {
        if (m_bPlayAni == true)
        {
            return;
        }

        if (m_kJoinBtnDelegate != null)
        {
            m_kJoinBtnDelegate();
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0, 0);
    }
	
	private	void	OnOptionBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kOptionBtnDelegate != null)
		{
			m_kOptionBtnDelegate();
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	
	/// <summary>
	/// Scrolls one page left by setting a target x and letting Update animate it. Column 0 is the
	/// left limit. Dragging is turned off during the move, and Update turns it back on when the
	/// target is reached.
	/// </summary>
	private	void	OnLeftBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kUIDraggablePanel == null)
		{
			return ;
		}
		
		UIGrid		kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if(kGrid == null)
		{
			return ;
		}
		
		Vector3	kPanelPos = m_kUIDraggablePanel.transform.localPosition;
		
		kPanelPos.x = kPanelPos.x + kGrid.transform.localPosition.x;
		kPanelPos.x = (kPanelPos.x *= -1.0f) ;
		
		int		iColIndex = (int)(kPanelPos.x / kGrid.cellWidth);
		
		if(iColIndex == 0)
		{
			return ;
		}
		
		if(m_bPageBtnAni == true)
		{
			return ;
		}
		
		m_bPageBtnAni = true;
		
		
		// Target x for the previous column, in the same form as the index formula. From column 2
		// with cellWidth 255 and grid x 10, the target is -255 - 10 = -265.
		m_fMoveTo = (iColIndex - 1) * kGrid.cellWidth * -1.0f - kGrid.transform.localPosition.x;
		
		this.m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = false;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	
	/// <summary>
	/// Same as OnLeftBtn but toward the next column. Column 4, the last of the five drag items, is
	/// the right limit.
	/// </summary>
	private	void	OnRightBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kUIDraggablePanel == null)
		{
			return ;
		}
		
		UIGrid		kGrid = m_kUIDraggablePanel.GetComponentInChildren<UIGrid>();
		if(kGrid == null)
		{
			return ;
		}
		
		Vector3	kPanelPos = m_kUIDraggablePanel.transform.localPosition;
		
		kPanelPos.x = kPanelPos.x + kGrid.transform.localPosition.x;
		kPanelPos.x = (kPanelPos.x *= -1.0f) ;
		
		int		iColIndex = (int)(kPanelPos.x / kGrid.cellWidth);
		
		if(iColIndex == 4)
		{
			return ;
		}
		
		if(m_bPageBtnAni == true)
		{
			return ;
		}
		
		m_bPageBtnAni = true;
		
		m_fMoveTo = (iColIndex + 1) * kGrid.cellWidth * -1.0f - kGrid.transform.localPosition.x;
		this.m_kUIDraggablePanel.GetComponent<UIDraggablePanel>().enabled = false;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	
	/// <summary>
	/// Each page slot button sends a fixed slot number to the equip-icon delegate: weapon 0, head
	/// 1, body 2, pants 3 and first pet 4.
	/// </summary>
	private	void	OnPageWeaponBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kEquipIconDelegate != null)
		{
			m_kEquipIconDelegate(0);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}

    private void OnPageHeadBtn()
    {
        if (m_bPlayAni == true)
        {
            return;
        }

        if (m_kEquipIconDelegate != null)
        {
            m_kEquipIconDelegate(1);
        }
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0, 0);
    }
	
	private	void	OnPageBodyBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kEquipIconDelegate != null)
		{
			m_kEquipIconDelegate(2);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	
	private	void	OnPagePantsBtn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kEquipIconDelegate != null)
		{
			m_kEquipIconDelegate(3);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	
	private	void	OnPagePet_1Btn()
	{
		if(m_bPlayAni == true)
		{
			return ;
		}
		
		if(m_kEquipIconDelegate != null)
		{
			m_kEquipIconDelegate(4);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick,false,0,0);
	}
	

}
