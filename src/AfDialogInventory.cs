/*
 * Drives the inventory dialog: its item grid, tab strip, sort and sell labels, and its slide-in
 * and slide-out tweens, and it passes button events to whatever object a caller registers. SetUp
 * must run first, because it fills the tab list, binds the panel's onSetValue hook to OnSetValue
 * and writes the localized captions. Callers load entries with AddItemInfo, then AllItemAdd
 * creates grid cells, and OnSetValue paints a cell from the entry at the same index. Each
 * *Delegates method stores a target object and a method name, and the On* handlers forward events
 * there with SendMessage. Most handlers are ignored while m_bPlayAni is set, which lasts from
 * ShowAni or HideAni until FinishedAniGroup2 clears it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 사용자 인터페이스 인벤토리 다이얼로그 - 내용물
/// </summary>
public class AfDialogInventory : AfDialog
{
	#region [INNER] [ENUM] 델리게이트 타입
	/// <summary>
	/// Chooses what icon click and press events carry to the registered receiver: this dialog, the
	/// cell index, or a GameObject. OnSetValue maps each value to the matching On* handler.
	/// </summary>
	public enum eDelegatesType
	{
		eNomal,							// NOMAL

		eIndex,							// INDEX

		eGameObject,					// GAMEOBJECT
	}
	#endregion

	#region Public Method - Inspector
	public GameObject AniGroup1;		// AFTweenPosAniControl

	public GameObject ABtn_Back;		// Btn_Inven_Back

	public GameObject AImgLabel_Title;	// Img_ToggleTitle

	public GameObject AniGroup2;		// AFTweenPosAniControl

	public GameObject AImg_BG;			// Img_RowSortBg

	public GameObject ABtnLabel_Sort;	// Btn_Sort

	public GameObject ABtnLabel_Tab0;	// Btn_Inven_Choice_Tap0

	public GameObject ABtnLabel_Tab1;	// Btn_Inven_Choice_Tap1

	public GameObject ABtnLabel_Tab2;	// Btn_Inven_Choice_Tap2

	public GameObject ABtnLabel_Tab3;	// Btn_Inven_Choice_Tap3

	public GameObject ABtnLabel_Cancel;	// Btn_SellCancel

	public GameObject ABtnLabel_Sell;	// Btn_SellOK

	public GameObject AImg_LabelBG;		// Img_LabelSellBg

	public GameObject Label_CountName;	// Label_LabelSelect

	public GameObject Label_Count;		// Label_SelectCount

	public GameObject Label_SellName;	// Label_LabelPrice

	public GameObject Label_Sell;		// Label_SelectPrice

	public GameObject DraggablePanel;	// DraggablePanel
	#endregion

	#region Private Method - Member
	/// <summary>
	/// Set by SetUp from DraggablePanel and stays null when that field is unassigned; the
	/// panel-facing methods below then return without effect.
	/// </summary>
	private AfUIDraggablePanel m_kDragglePanel = null;

	private List<GameObject> m_kTabBtnList = new List<GameObject>();

	/// <summary>
	/// Backing data for the grid: a cell index given by the panel selects the entry at the same
	/// position here.
	/// </summary>
	private AfItemInfoList m_kItemInfoList = new AfItemInfoList();

	/// <summary>
	/// Direction of the last Group 2 tween, true for show and false for hide; FinishedAniGroup2
	/// reads it to decide whether the hide callback fires.
	/// </summary>
	private bool m_bStartAni = false;
	/// <summary>
	/// True from ShowAni or HideAni until FinishedAniGroup2; while it is set, most button handlers
	/// return at once.
	/// </summary>
	private bool m_bPlayAni = false;
	#endregion
	
	#region Private Method - Delegates
	/// <summary>
	/// Each Target and FunctionName pair below is one callback registered through a *Delegates
	/// method; a handler sends only when the target is non-null and the name is non-empty.
	/// </summary>
	private GameObject HideAniTarget = null;
	private GameObject BackBtnTarget = null;
	private GameObject SortBtnTarget = null;
	private GameObject TabBtnTarget = null;
	private GameObject IconBtnTarget = null;
	private GameObject IconBtnPressTarget = null;
	private GameObject SellBtnTarget = null;
	private GameObject SellCancelBtnTarget = null;

	private string HideAniFunctionName = string.Empty;
	private string BackBtnFunctionName = string.Empty;
	private string SortBtnFunctionName = string.Empty;
	private string TabBtnFunctionName = string.Empty;
	private string IconBtnFunctionName = string.Empty;
	private string IconBtnPressFunctionName = string.Empty;
	private string SellBtnFunctionName = string.Empty;
	private string SellCancelBtnFunctionName = string.Empty;

	/// <summary>
	/// Read by OnSetValue when a cell is painted, so a change made after cells exist reaches only
	/// cells painted later, for example through AllItemReflash.
	/// </summary>
	private eDelegatesType m_eDelegateType = eDelegatesType.eNomal;
	private eDelegatesType m_ePressDelegateType = eDelegatesType.eNomal;
	#endregion

	#region Public Method - Set
	/// <summary>
	/// 기본적인 설정
	/// </summary>
	public void SetUp()
	{
		// Makes SetUp run once; a second pass would append the four tabs again, and SetTabSelete
		// would then loop over eight entries.
		if(m_bSetUp == true)
		{
			return;
		}

		m_kTabBtnList.Add (ABtnLabel_Tab0);
		m_kTabBtnList.Add (ABtnLabel_Tab1);
		m_kTabBtnList.Add (ABtnLabel_Tab2);
		m_kTabBtnList.Add (ABtnLabel_Tab3);

		if(DraggablePanel != null)
		{
			m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
			// This binding is how the panel hands each cell index and cell object to this dialog
			// for painting.
			m_kDragglePanel.onSetValue = OnSetValue;
		}

		// 라벨 값 설정하기
		SetLabel();
		
		m_bSetUp = true;
	}

	/// <summary>
	/// 라벨 값 설정하기
	/// </summary>
	private void SetLabel()
	{
		// Reads each caption from the global output word table by its numeric key and writes it to
		// the matching object; the keys are fixed table entries and are not computed here.
		string kWord = string.Empty;

		// 장착
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
		SetObjLabel(ABtnLabel_Tab0, kWord);

		// 무기
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
		SetObjLabel(ABtnLabel_Tab1, kWord);

		// 방어구
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
		SetObjLabel(ABtnLabel_Tab2, kWord);
		
		// 기타
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(269);
		SetObjLabel(ABtnLabel_Tab3, kWord);

		// 타이틀
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords (101);
		SetObjLabel(AImgLabel_Title, kWord);


		// 보유 수량
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords (122);
		SetObjLabel (Label_CountName, kWord);

		// 판매 금액
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords (121);
		SetObjLabel (Label_SellName, kWord);

		// 취소
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords (266);
		SetObjLabel(ABtnLabel_Cancel, kWord);

		// 판매
		kWord = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords (123);
		SetObjLabel(ABtnLabel_Sell, kWord);
	}
	#endregion

	#region Publibc Method - Delegates
	/// <summary>
	/// Hide 애니매이션이 끝난후 호출을 받을 딜리게이트
	/// </summary>
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 뒤로 가기
	/// </summary>
	public void BackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Also makes the platform back key call OnBackBtn, replacing any back handler already
		// stored in the global data, so registering a back target takes over the hardware key too.
		SetAndroidBackBtnDelegate();

		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 안드로이드 뒤로 가기 버튼 설정
	/// </summary>
	public void SetAndroidBackBtnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
	}

	/// <summary>
	/// 정렬 버튼
	/// </summary>
	public void SortBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SortBtnTarget = a_kTarget;
		SortBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 탭 버튼
	/// </summary>
	public void TabBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		TabBtnTarget = a_kTarget;
		TabBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
		// Selects the OnIconClick* variant that OnSetValue wires into each cell, and so the
		// argument the receiver gets.
		m_eDelegateType = eType;
	}

	/// <summary>
	/// 아이콘 누르기 버튼
	/// </summary>
	public void IconBtnPressDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType)
	{
		IconBtnPressTarget = a_kTarget;
		IconBtnPressFunctionName = a_kFunctionName;
		m_ePressDelegateType = eType;
	}

	/// <summary>
	/// 판매 버튼
	/// </summary>
	public void SellBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SellBtnTarget = a_kTarget;
		SellBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// 판매 취소 버튼
	/// </summary>
	public void SellCancelBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SellCancelBtnTarget = a_kTarget;
		SellCancelBtnFunctionName = a_kFunctionName;
	}
	#endregion

	#region Public Method - Set
	/// <summary>
	/// 정렬 버튼의 이름 세팅
	/// </summary>
	public void SetSortBtnName(string a_kName)
	{
		if(ABtnLabel_Sort == null)
		{
			return;
		}
		
		// Writes to the first UILabel on the sort button or its children; nothing happens if the
		// button or the label is missing.
		UILabel kLabel = ABtnLabel_Sort.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}
		
		kLabel.text = a_kName;
	}

	/// <summary>
	/// 판매의 판매 수량 셋팅하기
	/// </summary>
	public void SetSellSelectCount(int a_iCount)
	{
		if(Label_Count == null)
		{
			return;
		}
		
		UILabel kLabel = Label_Count.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}

		// Builds "count / 10" with a fixed maximum of 10; for example, 3 gives "3 / 10".
		string kLabelStrint = a_iCount.ToString() + " / ";
		int kMaxCount = 10;
		kLabelStrint += kMaxCount.ToString();

		kLabel.text = kLabelStrint;
	}

	/// <summary>
	/// 판매의 금액 셋팅하기
	/// </summary>
	public void SetSellPrice(int a_iPrice)
	{
		if(Label_Sell == null)
		{
			return;
		}
		
		UILabel kLabel = Label_Sell.GetComponentInChildren<UILabel>();
		if(kLabel == null)
		{
			return;
		}
		
		kLabel.text = a_iPrice.ToString();
	}

	/// <summary>
	/// 탭 버튼 셋팅하기
	/// </summary>
	public void SetTabSelete(int a_iIndex)
	{
		// Empty until SetUp runs, so before that call the method does nothing.
		if(m_kTabBtnList.Count == 0)
		{
			return;
		}

		// An index at or past the list length falls back to the first tab; with four tabs, 4 or 7
		// selects tab 0.
		if(m_kTabBtnList.Count <= a_iIndex)
		{
			a_iIndex = 0;
		}

		// Unselected tabs get falling depths from 2 in list order, and the selected tab gets 4 so
		// it sits on top; selecting index 2 gives tabs 0 to 3 the depths 2, 1, 4 and 0.
		int kDepthIndex = 2;

		for(int i = 0; i < m_kTabBtnList.Count; i++)
		{
			// A tab without a UISlicedSprite is skipped and uses up no depth value.
			UISlicedSprite kObj = m_kTabBtnList[i].GetComponentInChildren<UISlicedSprite>();
			if(kObj == null)
			{
				continue;
			}

			if(a_iIndex == i)
			{
				// The selected tab moves down 2 units and is 4 units taller than the others, 69
				// against 65.
				kObj.gameObject.transform.localPosition = new Vector3(0.0f, -2.0f, 0.0f);
				kObj.gameObject.transform.localScale = new Vector3(163.0f, 69.0f, 0.0f);
				
				kObj.spriteName = "storage_choice-_tap";
				kObj.depth = 4;
			}
			else
			{
				kObj.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				kObj.gameObject.transform.localScale = new Vector3(163.0f, 65.0f, 0.0f);

				kObj.spriteName = "storage_tap";
				kObj.depth = kDepthIndex;

				kDepthIndex--;
			}
		}
	}
	#endregion

	#region Public Method - Item
	/// <summary>
	/// 아이콘 리스트 셋팅
	/// </summary>
	public void AddItemInfo(AfItemInfo a_kInfo)
	{
		m_kItemInfoList.AddItemInfo(a_kInfo);
	}

	/// <summary>
	/// 아이콘 정보 가져오기
	/// </summary>
	public AfItemInfo GetItemInfo(int a_iIndex)
	{
		AfItemInfo kItemInfo = null;

		// Returns null when the index is at or past the count.
		if(m_kItemInfoList.GetItemInfoCount() > a_iIndex)
		{
			kItemInfo = m_kItemInfoList.GetItemInfo(a_iIndex);
		}

		return kItemInfo;
	}

	/// <summary>
	/// 아이콘 리스트 비우기
	/// </summary>
	public void RemoveAllItemInfo(bool a_bDraggleRemove)
	{
		// The data is always cleared; the panel's cells are removed and laid out again only when
		// a_bDraggleRemove is true, so passing false leaves the existing cells on screen.
		m_kItemInfoList.RemoveAllItemInfo();

		if(m_kDragglePanel != null && a_bDraggleRemove == true)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}

	/// <summary>
	/// 아이콘을 하나 갱신한다.
	/// </summary>
	public void RefreshItemIcon(int a_iIndex)
	{
		if(m_kDragglePanel == null)
		{
			return;
		}

		m_kDragglePanel.RefreshCellValue(a_iIndex);
	}

	/// <summary>
	/// 전체 아아템 디스플레이
	/// </summary>
	public void AllItemAdd()
	{
		if(m_kDragglePanel == null)
		{
			return;
		}

		// Adds one cell for each stored entry.
		for(int i = 0; i < m_kItemInfoList.GetItemInfoCount(); i++)
		{
			m_kDragglePanel.AddCell();
		}

		// 20개 초과인 경우만 스크롤 허용, 아니면 허용 안함.
		if (m_kItemInfoList.GetItemInfoCount() > 20)
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel> ().scale = new Vector3 (0, 1, 0);
		else
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel> ().scale = new Vector3 (0, 0, 0);
	}

	/// <summary>
	/// 전체 아아템 갱신
	/// </summary>
	public void AllItemReflash()
	{
		if(m_kDragglePanel == null)
		{
			return;
		}

		m_kDragglePanel.RefreshCellValue();
	}

	/// <summary>
	/// 아이템 정보 셋팅
	/// </summary> // index는 현재 아이콘 순서
	private void OnSetValue(int index, GameObject cell)
	{
		// index is the cell's position in the grid; a null entry leaves the cell exactly as it
		// was, without activating it.
		AfItemInfo kInfo = m_kItemInfoList.GetItemInfo(index);
		if(kInfo == null)
		{
			return;
		}

		cell.SetActive(true);

		AfUIItemIconBtnControl kControl = cell.GetComponent<AfUIItemIconBtnControl>();
		if(kControl == null)
		{
			return;
		}

		// 초기화 한다.
		kControl.Init();
		
		kControl.Reset();

		// 해체
		if(kInfo.m_bRelease == true)
		{
			// A release entry gets only the release button, sent by name to "OnRelease", plus its
			// active state, and returns before any icon, label or mark is set.
			kControl.ShowReleaseBtn();
			kControl.SetReleaseTarget(this.gameObject, "OnRelease");
			kControl.SetBtnActive(kInfo.m_bEquipActive);

			return;
		}
		else
		{
			kControl.HideReleaseBtn();
		}

		// 버튼 딜리게이트 설정
		switch(m_eDelegateType)
		{
		// Each mode routes clicks back to this dialog's matching OnIconClick* handler, which then
		// forwards them to IconBtnTarget.
		case eDelegatesType.eNomal:
			kControl.SetTarget(this.gameObject, "OnIconClick", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
			break;
			
		case eDelegatesType.eIndex:
			kControl.SetTarget(this.gameObject, "OnIconClickIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);
			break;

		case eDelegatesType.eGameObject:
			kControl.SetTarget(this.gameObject, "OnIconClickGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
			break;
		}

		// 버튼 딜리게이트 설정
		switch(m_ePressDelegateType)
		{
		// Press routing follows m_ePressDelegateType and is separate from the click mode.
		case eDelegatesType.eNomal:
			kControl.SetPressTarget(this.gameObject, "OnIconPress", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
			break;
			
		case eDelegatesType.eIndex:
			kControl.SetPressTarget(this.gameObject, "OnIconPressIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);
			break;

		case eDelegatesType.eGameObject:
			kControl.SetPressTarget(this.gameObject, "OnIconPressGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
			break;
		}

		// 라벨의 정보
		kControl.SetLabel1(kInfo.m_kText1);

		// 아이콘
		kControl.SetIcon(index, kInfo.m_kIconName, kInfo.m_kIconBgName, kInfo.m_iEquipType, kInfo.m_iGrade, kInfo.m_iAttribute);

		// 선택 카운트
		if(kInfo.m_iSeleteNumber <= 0)
		{
			kControl.HideNumber();
		}
		else
		{
			kControl.ShowNumber(kInfo.m_iSeleteNumber);
			kControl.SetSeleteIcon(kInfo.m_iEquipType);
		}

		// new아이콘
		if(kInfo.m_bNew == true)
		{
			kControl.ShowNew();
		}

		// 장착 여부를 표시한다.
		if(kInfo.m_bEquip == true)
		{
			// Equipped entries with m_bEquipGrid set are tinted 0.4 grey; other equipped entries,
			// and all unequipped ones, get full white.
			if(kInfo.m_bEquipGrid == true)
			{
				kControl.SetIconColor(new Color(0.4f, 0.4f, 0.4f, 1.0f));
			}
			else
			{
				kControl.SetIconColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
			}

			kControl.ShowEquip();
		}
		else
		{
			kControl.SetIconColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		}

		// 진화 여부를 표시한다.
		if(kInfo.m_bEvolution == true)
		{
			// A later tint overrides an earlier one: evolution type 2, 1 or 0 replaces the equip
			// tint and any other type keeps it, and a base entry below then forces 0.4 grey over
			// both.
			switch(kInfo.m_iEvolutionType)
			{
			case 2:
				kControl.SetIconColor(new Color(0.2f, 0.2f, 0.2f, 1.0f));
				break;

			case 1:
				kControl.SetIconColor(new Color(0.6f, 0.6f, 0.6f, 1.0f));
				break;

			case 0:
				kControl.SetIconColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
				break;
			}
		}

		// 베이스 장비 여부를 표시한다.
		if(kInfo.m_bBase == true)
		{
			kControl.SetIconColor(new Color(0.4f, 0.4f, 0.4f, 1.0f));
			kControl.ShowBase();
		}

		// 버튼 활성화를 표시한다.
		kControl.SetBtnActive(kInfo.m_bEquipActive);
		
		// 호감도 표시
		if (kInfo.m_bLike == true)
		{
			kControl.ShowLike();
		}

		// 좌측하단 라벨 - 레벨 또는 가치/판매금액 표시
		switch(kInfo.m_eLabelType)
		{
		// eLvType and eValus both show m_kText0, eGrade shows stars from m_iGrade instead, and any
		// other value leaves the lower-left label untouched.
		case AfItemInfo.eLabelType.eLvType:
			kControl.SetLabel0(kInfo.m_kText0);
			break;
			
		case AfItemInfo.eLabelType.eValus:
			kControl.SetLabel0(kInfo.m_kText0);
			break;
			
		case AfItemInfo.eLabelType.eGrade:
			kControl.ShowStar(kInfo.m_iGrade);
			break;
		}
	}
	#endregion

	#region Public Method - Ani
	/// <summary>
	/// 애니를 보여 준다.
	/// </summary>
	public void ShowAni()
	{
		// Both groups start together, but only the end of Group 2 (FinishedAniGroup2) clears
		// m_bPlayAni and turns the lobby buttons back on, which stay disabled until then.
		StartAniGroup1(true);
		StartAniGroup2(true);

		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	/// <summary>
	/// 애니를 숨긴다.
	/// </summary>
	public void HideAni()
	{
		StartAniGroup1(false);
		StartAniGroup2(false);

		// Hiding also sets m_bPlayAni, which blocks the buttons until the hide tween finishes.
		m_bPlayAni = true;

		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	#endregion

	#region Private Method - Ani
	/// <summary>
	/// 애니매이션 실행
	/// </summary>
	private void StartAniGroup1(bool a_bStart)
	{
		if(AniGroup1 == null)
		{
			return;
		}

		AfTweenPosAniControl kAni = AniGroup1.GetComponent<AfTweenPosAniControl>();

		kAni.PlayAni(a_bStart);
	}

	/// <summary>
	/// 애니매이션 실행
	/// </summary>
	private void StartAniGroup2(bool a_bStart)
	{
		if(AniGroup2 == null)
		{
			return;
		}

		AfTweenPosAniControl kAni = AniGroup2.GetComponent<AfTweenPosAniControl>();
		kAni.PlayAni(a_bStart);

		// Only Group 2 records its direction, so whether the hide callback fires depends on this
		// group's last call.
		m_bStartAni = a_bStart;
	}
	#endregion

	#region Private Method - Ani2
	/// <summary>
	/// 애니매이션이 끝났다.
	/// </summary>
	private void FinishedAniGroup2()
	{
		// Private and never called in this class; Unity's SendMessage can reach private methods by
		// name, so it can be triggered as a message.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		m_bPlayAni = false;

		// The hide callback fires only after a hide run; after a show run the dialog is only
		// unlocked.
		if(m_bStartAni == false)
		{
			if(HideAniTarget != null && string.IsNullOrEmpty(HideAniFunctionName) == false)
			{
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	#endregion

	#region Private Method - Button
	/// <summary>
	/// 뒤로 가기 버튼
	/// </summary>
	private void OnBackBtn()
	{
		// Ignored while the back button object is inactive, so the hardware back key does nothing
		// when the button is hidden.
		if(ABtn_Back.activeSelf == false)
		{
			return;
		}

		if(m_bPlayAni == true)
		{
			return;
		}

		if(BackBtnTarget != null && string.IsNullOrEmpty(BackBtnFunctionName) == false)
		{
			BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
	}

	/// <summary>
	/// 정렬 버튼
	/// </summary>
	private void OnSortBtn()
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(SortBtnTarget != null && string.IsNullOrEmpty(SortBtnFunctionName) == false)
		{
			SortBtnTarget.SendMessage(SortBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 탭 버튼
	/// </summary>
	private void OnTabBtn(int a_iIndex)
	{
		if(m_bPlayAni == true)
		{
			return;
		}
		
		if(TabBtnTarget != null && string.IsNullOrEmpty(TabBtnFunctionName) == false)
		{
			// Sends the tab index with the default SendMessage options, so Unity reports an error
			// when the target lacks that method, unlike handlers that pass DontRequireReceiver.
			TabBtnTarget.SendMessage(TabBtnFunctionName, a_iIndex);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 판매 취소 버튼
	/// </summary>
	private void OnSellCancelBtn()
	{
		// Has no m_bPlayAni check, so cancel is forwarded even while a tween runs.
		if(SellCancelBtnTarget != null && string.IsNullOrEmpty(SellCancelBtnFunctionName) == false)
		{
			SellCancelBtnTarget.SendMessage(SellCancelBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 판매 버튼
	/// </summary>
	private void OnSellOkBtn()
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(SellBtnTarget != null && string.IsNullOrEmpty(SellBtnFunctionName) == false)
		{
			SellBtnTarget.SendMessage(SellBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconClick()
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnTarget != null && string.IsNullOrEmpty(IconBtnFunctionName) == false)
		{
			IconBtnTarget.SendMessage(IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconClickIndex(int a_iIndex)
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnTarget != null && string.IsNullOrEmpty(IconBtnFunctionName) == false)
		{
			// Forwards the clicked cell's index rather than this dialog, with default SendMessage
			// options.
			IconBtnTarget.SendMessage(IconBtnFunctionName, a_iIndex);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconClickGameObject(GameObject a_kGameObject)
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnTarget != null && string.IsNullOrEmpty(IconBtnFunctionName) == false)
		{
			// Forwards the GameObject supplied by the cell rather than this dialog.
			IconBtnTarget.SendMessage(IconBtnFunctionName, a_kGameObject);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconPress()
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnPressTarget != null && string.IsNullOrEmpty(IconBtnPressFunctionName) == false)
		{
			// A plain-mode press is forwarded without a click sound; the index and GameObject
			// press variants play one.
			IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconPressIndex(int a_iIndex)
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnPressTarget != null && string.IsNullOrEmpty(IconBtnPressFunctionName) == false)
		{
			IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, a_iIndex);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	/// <summary>
	/// 아이콘 버튼
	/// </summary>
	private void OnIconPressGameObject(GameObject a_kGameObject)
	{
		if(m_bPlayAni == true)
		{
			return;
		}

		if(IconBtnPressTarget != null && string.IsNullOrEmpty(IconBtnPressFunctionName) == false)
		{
			IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, a_kGameObject);
		}

		// 스운드
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}
	#endregion
}
