/*
 * Shows a scrolling list of item icons with up to three tabs, a sort button, an OK button and
 * optional exp and coin labels. Callers register a target GameObject and method name for each
 * event, and items are held in an AfItemInfoList. AllItemAdd adds one panel cell per stored item,
 * and the panel fills each cell through OnSetValue, which reads the item at that index. Button and
 * icon events from the cells come back into this component's own handlers. Each handler does
 * nothing while m_bPlayAni is set, otherwise it forwards through SendMessage to the registered
 * target and plays a click sound. ShowAni and HideAni set that flag, and FinishedAniGroup2 clears
 * it and calls the show or hide target.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class AfDialogMateriaList : AfDialog 
{
	
	//--- Parameter -------------------------
	public enum eTabType
	{
		eEquipment,
		ePet,
		eAll,
	}
	/// <summary>
	/// Chooses which handler a cell icon calls and what gets forwarded: this dialog (eNomal), the
	/// cell index (eIndex) or a GameObject (eGameObject).
	/// </summary>
	public enum eDelegatesType
	{
		eNomal,
		eIndex,
		eGameObject,
	}
	
	//--- Event Object ----------------------
    public GameObject AniGroup1;
    public GameObject ABtn_Back;
    public GameObject AImgLabel_Title;
    public GameObject AniGroup2;
    public GameObject ABtnLabel_Ok;
    public GameObject ABtnLabel_Sort;
    public GameObject ABtnLabel_Tab0;
    public GameObject ABtnLabel_Tab1;
    public GameObject ABtnLabel_Tab2;
    public GameObject AImg_BG;
    public GameObject DraggablePanel;
	public GameObject Label_GetExp;
	public GameObject Label_NeedCoin;
	
	//--- Property --------------------------
	string ShowFunctionName = string.Empty;
	string HideFunctionName = string.Empty;
	string ReleaseFunctionName = string.Empty;
	string TabBtnFunctionName = string.Empty;
	string SortBtnFunctionName = string.Empty;
	string OkBtnFunctionName = string.Empty;
	string IconBtnFunctionName = string.Empty;
	string IconBtnPressFunctionName = string.Empty;
	GameObject ShowTarget;
	GameObject HideTarget;
	GameObject ReleaseTarget;
	GameObject TabBtnTarget;
	GameObject SortBtnTarget;
	GameObject OkBtnTarget;
	GameObject IconBtnTarget;
	GameObject IconBtnPressTarget;
	/// <summary>
	/// Both start as eNomal, the first enum member, until IconBtnDelegates or IconBtnPressDelegates
	/// sets them. They are read when a cell is filled, so they must be set before AllItemAdd or a
	/// refresh to take effect.
	/// </summary>
	eDelegatesType m_eDelegateType;
	eDelegatesType m_ePressDelegateType;
	
	AfUIDraggablePanel				m_kDragglePanel;
	AfItemInfoList					m_kItemInfoList = new AfItemInfoList();
	/// <summary>
	/// Holds the direction passed to the last StartAniGroup2 call; FinishedAniGroup2 uses it to
	/// pick the show or the hide callback.
	/// </summary>
	bool							m_bStartAni;
	/// <summary>
	/// Stays true from ShowAni or HideAni until FinishedAniGroup2, and every input handler returns
	/// early while it is set.
	/// </summary>
	bool							m_bPlayAni;
	List<GameObject>				m_kTabBtnList = new List<GameObject>();
	
	//---------------------------------------
	protected override void Init()
	{
		// List order defines the tab indexes 0 to 2 used by SetTabBtnName and SetTabSelete.
		m_kTabBtnList.Add( ABtnLabel_Tab0 );
		m_kTabBtnList.Add( ABtnLabel_Tab1 );
		m_kTabBtnList.Add( ABtnLabel_Tab2 );
		
		if( DraggablePanel != null )
		{
			m_kDragglePanel 			= DraggablePanel.GetComponent<AfUIDraggablePanel>();
			// The panel calls OnSetValue back with a cell index and cell object whenever a cell
			// needs its contents.
			m_kDragglePanel.onSetValue 	= OnSetValue;
		}
		
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = kText;
	}
	
	public void SetTitle(string a_kTitle)
	{
		if( AImgLabel_Title == null )
			return;
		
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if( kLabel == null )
			return;
			
		kLabel.text = a_kTitle;
	}
	
	public void ReleaseBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ReleaseTarget 		= a_kTarget;
		ReleaseFunctionName = a_kFunctionName;
	}
	
	public void TabBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		TabBtnTarget 		= a_kTarget;
		TabBtnFunctionName 	= a_kFunctionName;
	}
	
	public void SortBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SortBtnTarget 		= a_kTarget;
		SortBtnFunctionName = a_kFunctionName;
	}
	
	public void OkBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		OkBtnTarget 		= a_kTarget;
		OkBtnFunctionName 	= a_kFunctionName;
	}
	
	public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType )
	{
		IconBtnTarget 		= a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
		
		m_eDelegateType = eType;
	}
	
	public void IconBtnPressDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType )
	{
		IconBtnPressTarget 			= a_kTarget;
		IconBtnPressFunctionName 	= a_kFunctionName;
		
		m_ePressDelegateType = eType;
		
	}
	
	public void FinishedShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowTarget 		= a_kTarget;
		ShowFunctionName 	= a_kFunctionName;
	}
	
	public void FinishedHideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideTarget 		= a_kTarget;
		HideFunctionName 	= a_kFunctionName;
	}
	
	public void SetSortBtnName(string a_kName)
	{
		if( ABtnLabel_Sort == null )
			return;
		
		UILabel kLabel = ABtnLabel_Sort.GetComponentInChildren<UILabel>();
		if( kLabel == null )
			return;
			
		kLabel.text = a_kName;
	}
	
	/// <summary>
	/// Hides every tab, then SetTabBtnName reactivates only the tabs it names, so ePet shows two
	/// tabs and the other types show three; the selection highlight is applied last.
	/// </summary>
	public void SetTabBtnType( eTabType eType, int a_iSeleteTab )
	{
		if( ABtnLabel_Tab0 == null || ABtnLabel_Tab1 == null || ABtnLabel_Tab2 == null )
			return;

		// Hiding first keeps a tab left over from an earlier call with more tabs from staying
		// visible.
		for( int i = 0; i < m_kTabBtnList.Count; i++)
			m_kTabBtnList[i].SetActive(false);
		
		string kTabName = string.Empty;
		switch( eType )
		{
		case eTabType.eEquipment:
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
			SetTabBtnName( 0, kTabName );
			
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
			SetTabBtnName( 1, kTabName );
			
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(269);
			SetTabBtnName( 2, kTabName );
			break;
		case eTabType.ePet:
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
			SetTabBtnName( 0, kTabName );
			
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(269);
			SetTabBtnName( 1, kTabName );
			break;
		case eTabType.eAll:
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
			SetTabBtnName( 0, kTabName );
			
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
			SetTabBtnName( 1, kTabName );
			
			kTabName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
			SetTabBtnName( 2, kTabName );
			break;
		}
		
		SetTabSelete( a_iSeleteTab );
	}
	
	/// <summary>
	/// An index past the end falls back to 0, and a negative index matches no tab, so none is
	/// highlighted. The selected tab gets the choice sprite, is lowered 3 units and gets depth 3.
	/// The other tabs get depths 2, 1, 0 in list order, so earlier tabs draw over later ones and
	/// the selected tab draws over all. For example, selecting 1 gives depths 2, 3, 1.
	/// </summary>
	void SetTabSelete( int a_iIndex )
	{
		if( m_kTabBtnList.Count == 0 )
			return;
		
		if( m_kTabBtnList.Count <= a_iIndex )
			a_iIndex = 0;
		
		int iDepth = 2;		
		for( int i = 0; i < m_kTabBtnList.Count; i++ )
		{
			UISlicedSprite kSprite = m_kTabBtnList[i].GetComponentInChildren<UISlicedSprite>();
			if( kSprite == null )
				continue;
			
			if( a_iIndex == i )
            {
                kSprite.gameObject.transform.localPosition = new Vector3( 0f, -3f, 0f );
                kSprite.gameObject.transform.localScale = new Vector3( 163f, 65, 0f );
                kSprite.spriteName = "storage_choice-_tap";
                kSprite.depth = 3;
            }
			else
			{
                kSprite.gameObject.transform.localPosition = new Vector3( 0f, 0f, 0f );
                kSprite.gameObject.transform.localScale = new Vector3( 163f, 65, 0f );
                kSprite.spriteName = "storage_tap";
                kSprite.depth = iDepth;
				iDepth--;
            }
		}
	}
	
	/// <summary>
	/// An index at or past the count is ignored. The tab is activated even when it has no label to
	/// set.
	/// </summary>
	public void SetTabBtnName( int a_iIndex, string a_kName )
	{
		if( m_kTabBtnList.Count <= a_iIndex )
			return;
		
		m_kTabBtnList[a_iIndex].SetActive(true);
		
		UILabel kLabel = m_kTabBtnList[a_iIndex].GetComponentInChildren<UILabel>();
		if( kLabel == null )
			return;
			
		kLabel.text = a_kName;
	}
	
	/// <summary>
	/// Builds "word : value" from word-table entry 64, for example "&lt;word&gt; : 120" for 120;
	/// SetNeedCoin does the same with entry 79.
	/// </summary>
	public void SetGetExp(int a_iExp)
	{
		if( Label_GetExp == null )
			return;
		
		string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(64);
		kString += " : ";
		kString += a_iExp.ToString();	
		Label_GetExp.GetComponentInChildren<UILabel>().text = kString;
	}
	
	public void SetNeedCoin(int a_iCoin)
	{
		if( Label_NeedCoin == null )
			return;
		
		string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(79);
		kString += " : ";
		kString += a_iCoin.ToString();	
		Label_NeedCoin.GetComponentInChildren<UILabel>().text = kString;
	}
	
	public void AddItemInfo(AfItemInfo a_kInfo)
	{
		m_kItemInfoList.AddItemInfo( a_kInfo );
	}
	
	/// <summary>
	/// Returns null for an index at or past the count instead of indexing the list.
	/// </summary>
	public AfItemInfo GetItemInfo(int a_iIndex)
	{
		AfItemInfo kInfo = null;
		
		if( m_kItemInfoList.GetItemInfoCount() > a_iIndex )
			kInfo = m_kItemInfoList.GetItemInfo( a_iIndex );
		
		return kInfo;
	}
	
	/// <summary>
	/// Passing false clears only the data and leaves the existing panel cells in place until the
	/// caller rebuilds them.
	/// </summary>
	public void RemoveAllItemInfo(bool a_bDraggleRemove)
	{
		m_kItemInfoList.RemoveAllItemInfo();
		if( m_kDragglePanel != null && a_bDraggleRemove )
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}
	
	public void RefreshItemIcon(int a_iIndex)
	{
		if( m_kDragglePanel == null )
			return;
		
		m_kDragglePanel.RefreshCellValue( a_iIndex );
	}
	
	/// <summary>
	/// Appends cells without removing existing ones, so a rebuild needs RemoveAllItemInfo(true)
	/// first or the panel ends up with extra cells.
	/// </summary>
	public void AllItemAdd()
	{
		if( m_kDragglePanel == null )
			return;
		
		for( int i = 0; i < m_kItemInfoList.GetItemInfoCount(); i++ )
		{
			m_kDragglePanel.AddCell();	
		}
		
		// With more than 15 items the drag scale is (0,1,0), which allows vertical dragging only,
		// so 16 items scroll. With 15 or fewer the scale is zero and the list does not drag.
		if( m_kItemInfoList.GetItemInfoCount() > 15 )
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3( 0, 1, 0 );
		}
		else
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3( 0, 0, 0 );
		}
	}
	
	public void AllItemReflash()
	{
		if( m_kDragglePanel == null )
			return;
		
		m_kDragglePanel.RefreshCellValue();
	}

	/// <summary>
	/// An index with no item info leaves the cell untouched.
	/// </summary>
	void OnSetValue( int index, GameObject cell )
	{
		AfItemInfo kInfo = m_kItemInfoList.GetItemInfo( index );
		if( kInfo == null )
			return;

		OnSetValueWithItemInfo(index, kInfo, cell);
	}

	/// <summary>
	/// Public so a caller can fill a cell from an item info that is not in this dialog's list. The
	/// cell is activated, then its control is initialized and reset before any flag from the info
	/// is applied.
	/// </summary>
	public void OnSetValueWithItemInfo( int index, AfItemInfo kInfo, GameObject cell )
	{
		cell.SetActive(true);
		
		AfUIItemIconBtnControl kBtnControl = cell.GetComponent<AfUIItemIconBtnControl>();
		if( kBtnControl == null )
			return;
		
		kBtnControl.Init();
		kBtnControl.Reset();
		
		// A release entry shows only the release button, routed to OnRelease. It returns before
		// icon, click targets, badges and labels are set.
		if( kInfo.m_bRelease )
		{
			kBtnControl.ShowReleaseBtn();
			kBtnControl.SetReleaseTarget( gameObject, "OnRelease" );
			
			kBtnControl.SetBtnActive(kInfo.m_bEquipActive);
			
			return;
		}
		
		kBtnControl.HideReleaseBtn();
		
		// The type picked by IconBtnDelegates decides which of this dialog's handlers the cell
		// calls, and that handler forwards the matching argument to the registered target.
		switch( m_eDelegateType )
		{
		case eDelegatesType.eNomal:
			kBtnControl.SetTarget( gameObject, "OnIconClick", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
			break;
		case eDelegatesType.eIndex:
			kBtnControl.SetTarget( gameObject, "OnIconClickIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);	
			break;
		case eDelegatesType.eGameObject:
			kBtnControl.SetTarget( gameObject, "OnIconClickGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
			break;
		}
		
		switch( m_ePressDelegateType )
		{
		case eDelegatesType.eNomal:
			kBtnControl.SetPressTarget( gameObject, "OnIconPress", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
			break;
		case eDelegatesType.eIndex:
			kBtnControl.SetPressTarget( gameObject, "OnIconPressIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);	
			break;
		case eDelegatesType.eGameObject:
			kBtnControl.SetPressTarget( gameObject, "OnIconPressGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
			break;
		}
		
		kBtnControl.SetIcon( index, kInfo.m_kIconName, kInfo.m_kIconBgName, kInfo.m_iEquipType, kInfo.m_iGrade, kInfo.m_iAttribute);			
		
		// A zero or negative count hides the number. A positive count shows the number and marks
		// the icon as selected for its equip type.
		if( kInfo.m_iSeleteNumber <= 0 )
		{
			kBtnControl.HideNumber();
		}
		else
		{
			kBtnControl.ShowNumber(kInfo.m_iSeleteNumber);
			kBtnControl.SetSeleteIcon(kInfo.m_iEquipType);
		}

		if( kInfo.m_bNew )
		{
			kBtnControl.ShowNew();
		}
		
		if( kInfo.m_bPlusUp )
		{
			kBtnControl.ShowPlusUp();	
		}
		
		if( kInfo.m_bSkillUp )
		{
			kBtnControl.ShowSkillUp();	
		}
		
		if( kInfo.m_bEquip )
		{
			kBtnControl.ShowEquip();	
		}
		
		if( kInfo.m_bBase )
		{
			kBtnControl.ShowBase();	
		}
		
		if( kInfo.m_bLike )
		{
			kBtnControl.ShowLike();	

		}
		// The equip-grid flag sets the base tint (0.4 grey or white). When the evolution flag is
		// set, types 2, 1 and 0 then replace that tint with 0.2, 0.6 or white, and any other type
		// keeps it. For example, an equip-grid item with evolution type 0 ends up white.
		if (kInfo.m_bEquipGrid)
		{
			kBtnControl.SetIconColor(new Color(0.4f, 0.4f, 0.4f, 1.0f));
		}
		else
		{
			kBtnControl.SetIconColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));

		}

		if (kInfo.m_bEvolution)
		{
			switch (kInfo.m_iEvolutionType)
			{
			case 2:
				kBtnControl.SetIconColor(new Color(0.2f, 0.2f, 0.2f, 1.0f));
				break;
			case 1:
				kBtnControl.SetIconColor(new Color(0.6f, 0.6f, 0.6f, 1.0f));
				break;
			case 0:
				kBtnControl.SetIconColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				break;
			default:
				break;
			}
		}
		
		kBtnControl.SetBtnActive(kInfo.m_bEquipActive);		
		
		kBtnControl.SetLabel1( kInfo.m_kText1 );
		
		// eLvType and eValus both show text 0, eGrade shows stars instead, and any other label
		// type shows neither.
		switch( kInfo.m_eLabelType )
		{
		case AfItemInfo.eLabelType.eLvType:
			kBtnControl.SetLabel0(kInfo.m_kText0);
			break;
		case AfItemInfo.eLabelType.eValus:
			kBtnControl.SetLabel0(kInfo.m_kText0);
			break;
		case AfItemInfo.eLabelType.eGrade:
			kBtnControl.ShowStar(kInfo.m_iGrade);
			break;
		}
	}
	
	/// <summary>
	/// Points the global Android back-key delegate at this dialog. ShowAni calls it, so each newly
	/// shown dialog takes over the back key.
	/// </summary>
	public void SetAndroidBackBrnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate	= OnBackBtnClick;	
	}
	
	/// <summary>
	/// Hides the lobby buttons and blocks input until FinishedAniGroup2 runs after the animation.
	/// </summary>
	public void ShowAni()
	{
		SetAndroidBackBrnDelegate();
		StartAniGroup1(true);
		StartAniGroup2(true);
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	/// <summary>
	/// Unlike ShowAni, this leaves the Android back-key delegate unchanged.
	/// </summary>
	public void HideAni()
	{
		StartAniGroup1(false);
		StartAniGroup2(false);
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// Does not touch m_bStartAni; only group 2's direction picks the finish callback.
	/// </summary>
	void StartAniGroup1(bool a_bStart)
	{
		if( AniGroup1 == null )
			return;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);		
	}
	
	/// <summary>
	/// If AniGroup2 is null, m_bStartAni keeps its previous value.
	/// </summary>
	void StartAniGroup2(bool a_bStart)
	{
		if( AniGroup2 == null )
			return;
		
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(a_bStart);					
		m_bStartAni = a_bStart;
	}

	/// <summary>
	/// Restores the lobby buttons and unblocks input. It then sends this dialog to the show target
	/// after an opening animation, or to the hide target after a closing one.
	/// </summary>
	void FinishedAniGroup2()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		m_bPlayAni = false;
		if( m_bStartAni )
		{
			if( ShowTarget != null && !string.IsNullOrEmpty( ShowFunctionName ) )
				 ShowTarget.SendMessage( ShowFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
		else
		{
			if( HideTarget != null && !string.IsNullOrEmpty( HideFunctionName ) )
				 HideTarget.SendMessage( HideFunctionName, this, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// Ignored while the back button is hidden or an animation is running.
	/// </summary>
	void OnBackBtnClick()
	{
		if( ABtn_Back.activeSelf == false )
			return;
		
		if (m_bPlayAni)
			return;

		HideAni();
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );
	}
	
	void OnSortBtnClick()
	{
		if (m_bPlayAni)
			return;
		
		if( SortBtnTarget != null && !string.IsNullOrEmpty( SortBtnFunctionName ) )
			 SortBtnTarget.SendMessage( SortBtnFunctionName, this, SendMessageOptions.DontRequireReceiver );
				
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Forwards to the OK target before starting the hide animation, so the hide callback arrives
	/// later, after the animation ends.
	/// </summary>
	void OnOkBtnClick()
	{
		if (m_bPlayAni)
			return;
		
		if( OkBtnTarget != null && !string.IsNullOrEmpty( OkBtnFunctionName ) )
			 OkBtnTarget.SendMessage( OkBtnFunctionName, this, SendMessageOptions.DontRequireReceiver );

		HideAni();
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Uses SendMessage's default receiver requirement, unlike the forwards that pass this dialog,
	/// so Unity reports an error if the target lacks the method. The highlight is not moved here;
	/// it changes only through SetTabBtnType.
	/// </summary>
	void OnTabBtnClick(int a_iIndex)
	{		
		if (m_bPlayAni)
			return;
		
		if( TabBtnTarget != null && !string.IsNullOrEmpty( TabBtnFunctionName ) )
			 TabBtnTarget.SendMessage( TabBtnFunctionName, a_iIndex );
				
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Reached from release-type cells set up in OnSetValueWithItemInfo.
	/// </summary>
	void OnRelease()
	{
		if (m_bPlayAni)
			return;
		
		if( ReleaseTarget != null && !string.IsNullOrEmpty( ReleaseFunctionName ) )
			 ReleaseTarget.SendMessage( ReleaseFunctionName, this, SendMessageOptions.DontRequireReceiver );
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Used when cells were set up with eNomal, and forwards this dialog to the icon target.
	/// </summary>
	void OnIconClick()
	{
		if (m_bPlayAni)
			return;
		
		if( IconBtnTarget != null && !string.IsNullOrEmpty( IconBtnFunctionName ) )
			 IconBtnTarget.SendMessage( IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver );
				
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Used with eIndex, and forwards the cell index.
	/// </summary>
	void OnIconClickIndex(int a_iIndex)
	{
		if (m_bPlayAni)
			return;
		
		if( IconBtnTarget != null && !string.IsNullOrEmpty( IconBtnFunctionName ) )
			 IconBtnTarget.SendMessage( IconBtnFunctionName, a_iIndex );

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// Used with eGameObject, and forwards the GameObject passed in by the cell control.
	/// </summary>
	void OnIconClickGameObject(GameObject a_kGameObject)
	{
		if (m_bPlayAni)
			return;
		
		if( IconBtnTarget != null && !string.IsNullOrEmpty( IconBtnFunctionName ) )
			 IconBtnTarget.SendMessage( IconBtnFunctionName, a_kGameObject );
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	/// <summary>
	/// The press variants mirror the click ones but use the press target, chosen by
	/// m_ePressDelegateType when each cell was set up.
	/// </summary>
	void OnIconPress()
	{
		if (m_bPlayAni)
			return;

		if( IconBtnPressTarget != null && !string.IsNullOrEmpty( IconBtnPressFunctionName ) )
			 IconBtnPressTarget.SendMessage( IconBtnPressFunctionName, this, SendMessageOptions.DontRequireReceiver );
				
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	void OnIconPressIndex(int a_iIndex)
	{
		if (m_bPlayAni)
			return;
		
		if( IconBtnPressTarget != null && !string.IsNullOrEmpty( IconBtnPressFunctionName ) )
			 IconBtnPressTarget.SendMessage( IconBtnPressFunctionName, a_iIndex );

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
	
	void OnIconPressGameObject(GameObject a_kGameObject)
	{
		if (m_bPlayAni)
			return;
		
		if( IconBtnPressTarget != null && !string.IsNullOrEmpty( IconBtnPressFunctionName ) )
			 IconBtnPressTarget.SendMessage( IconBtnPressFunctionName, a_kGameObject );
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false, 0.0f, 0.0f );
	}
}
