/*
 * Drives a scrollable item-list dialog with up to three tabs, a sort button, a back button and two
 * slide-in animation groups. Owners register a target object and a method name for each event; the
 * dialog forwards clicks and animation completions to that target with SendMessage. Item data is
 * buffered in an AfItemInfoList, and AllItemAdd creates one draggable-panel cell per entry. The
 * panel then calls OnSetValue for each cell to fill it and to wire its click and press messages
 * back to this dialog. While a show or hide animation runs, m_bPlayAni is set and the click
 * handlers that check it drop input.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfDialogItemList : AfDialog
{
	/// <summary>
	/// Selects how icon clicks or presses reach the registered target: with this dialog, with the
	/// cell index, or with a GameObject.
	/// </summary>
	public enum eDelegatesType
	{
		eNomal = 0,
		eIndex = 1,
		eGameObject = 2
	}

	public enum eTabType
	{
		eEquipment = 0,
		ePet = 1,
		eAll = 2
	}

	public GameObject AniGroup1;

	public GameObject ABtn_Back;

	public GameObject AImgLabel_Title;

	public GameObject AniGroup2;

	public GameObject ABtnLabel_Sort;

	public GameObject ABtnLabel_Tab0;

	public GameObject ABtnLabel_Tab1;

	public GameObject ABtnLabel_Tab2;

	public GameObject AImg_BG;

	public GameObject DraggablePanel;

	private AfUIDraggablePanel m_kDragglePanel;

	/// <summary>
	/// Holds the item data; cell indices from the draggable panel are looked up here.
	/// </summary>
	private AfItemInfoList m_kItemInfoList = new AfItemInfoList();

	/// <summary>
	/// Direction of the last group 2 animation: true for show, false for hide. FinishedAniGroup2
	/// uses it to pick which message to send.
	/// </summary>
	private bool m_bStartAni;

	/// <summary>
	/// True from ShowAni or HideAni until FinishedAniGroup2 runs. Most click handlers ignore input
	/// while it is set.
	/// </summary>
	private bool m_bPlayAni;

	/// <summary>
	/// Tab buttons in order Tab0, Tab1, Tab2. The tab index in SetTabBtnName and SetTabSelete is an
	/// index into this list.
	/// </summary>
	private List<GameObject> m_kTabBtnList = new List<GameObject>();

	private GameObject ShowTarget;

	private GameObject HideTarget;

	private GameObject ReleaseTarget;

	private GameObject TabBtnTarget;

	private GameObject SortBtnTarget;

	private GameObject IconBtnTarget;

	private GameObject IconBtnPressTarget;

	private string ShowFunctionName = string.Empty;

	private string HideFunctionName = string.Empty;

	private string ReleaseFunctionName = string.Empty;

	private string TabBtnFunctionName = string.Empty;

	private string SortBtnFunctionName = string.Empty;

	private string IconBtnFunctionName = string.Empty;

	private string IconBtnPressFunctionName = string.Empty;

	private eDelegatesType m_eDelegateType;

	private eDelegatesType m_ePressDelegateType;

	/// <summary>
	/// Runs only once, guarded by m_bSetUp. Until it runs the tab list is empty, so SetTabBtnName
	/// and SetTabSelete do nothing.
	/// </summary>
	public void SetUp()
	{
		if (!m_bSetUp)
		{
			m_kTabBtnList.Add(ABtnLabel_Tab0);
			m_kTabBtnList.Add(ABtnLabel_Tab1);
			m_kTabBtnList.Add(ABtnLabel_Tab2);
			if (DraggablePanel != null)
			{
				m_kDragglePanel = DraggablePanel.GetComponent<AfUIDraggablePanel>();
				// The panel calls OnSetValue back whenever it needs a cell filled.
				m_kDragglePanel.onSetValue = OnSetValue;
			}
			m_bSetUp = true;
		}
	}

	public void SetTitle(string a_kTitle)
	{
		if (AImgLabel_Title == null)
		{
			return;
		}
		UILabel componentInChildren = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if (!(componentInChildren == null))
		{
			componentInChildren.text = a_kTitle;
		}
	}

	public void ReleaseBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ReleaseTarget = a_kTarget;
		ReleaseFunctionName = a_kFunctionName;
	}

	public void TabBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		TabBtnTarget = a_kTarget;
		TabBtnFunctionName = a_kFunctionName;
	}

	public void SortBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SortBtnTarget = a_kTarget;
		SortBtnFunctionName = a_kFunctionName;
	}

	/// <summary>
	/// The type is read when a cell is filled, so call this before AllItemAdd or refresh the cells
	/// afterwards.
	/// </summary>
	public void IconBtnDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
		m_eDelegateType = eType;
	}

	public void IconBtnPressDelegates(GameObject a_kTarget, string a_kFunctionName, eDelegatesType eType)
	{
		IconBtnPressTarget = a_kTarget;
		IconBtnPressFunctionName = a_kFunctionName;
		m_ePressDelegateType = eType;
	}

	public void FinishedShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowTarget = a_kTarget;
		ShowFunctionName = a_kFunctionName;
	}

	public void FinishedHideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideTarget = a_kTarget;
		HideFunctionName = a_kFunctionName;
	}

	public void SetSortBtnName(string a_kName)
	{
		if (!(ABtnLabel_Sort == null))
		{
			UILabel componentInChildren = ABtnLabel_Sort.GetComponentInChildren<UILabel>();
			if (!(componentInChildren == null))
			{
				componentInChildren.text = a_kName;
			}
		}
	}

	/// <summary>
	/// Hides all three tabs, then SetTabBtnName shows only the ones it names: two for equipment,
	/// one for pet and three for all. In eAll the first tab gets the text that eEquipment puts on
	/// its first tab, shifted one slot to the right.
	/// </summary>
	public void SetTabBtnType(eTabType eType, int a_iSeleteTab)
	{
		if (ABtnLabel_Tab0 == null || ABtnLabel_Tab1 == null || ABtnLabel_Tab2 == null)
		{
			return;
		}
		for (int i = 0; i < m_kTabBtnList.Count; i++)
		{
			m_kTabBtnList[i].SetActive(false);
		}
		switch (eType)
		{
		case eTabType.eEquipment:
		{
			string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
			SetTabBtnName(0, outputWords2);
			outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
			SetTabBtnName(1, outputWords2);
			break;
		}
		case eTabType.ePet:
		{
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
			SetTabBtnName(0, outputWords);
			break;
		}
		case eTabType.eAll:
		{
			string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
			SetTabBtnName(0, outputWords2);
			outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(28);
			SetTabBtnName(1, outputWords2);
			outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(83);
			SetTabBtnName(2, outputWords2);
			break;
		}
		}
		SetTabSelete(a_iSeleteTab);
	}

	/// <summary>
	/// An index past the end falls back to 0. The selected tab sits 3 units lower with the choice
	/// sprite at depth 3, and unselected tabs take depths 2, 1, 0 in list order. For example,
	/// selecting 1 of 3 gives depths 2, 3, 1. A negative index selects no tab.
	/// </summary>
	private void SetTabSelete(int a_iIndex)
	{
		if (m_kTabBtnList.Count == 0)
		{
			return;
		}
		if (m_kTabBtnList.Count <= a_iIndex)
		{
			a_iIndex = 0;
		}
		int num = 2;
		for (int i = 0; i < m_kTabBtnList.Count; i++)
		{
			UISlicedSprite componentInChildren = m_kTabBtnList[i].GetComponentInChildren<UISlicedSprite>();
			if (!(componentInChildren == null))
			{
				if (a_iIndex == i)
				{
					componentInChildren.gameObject.transform.localPosition = new Vector3(0f, -3f, 0f);
					componentInChildren.gameObject.transform.localScale = new Vector3(163f, 65f, 0f);
					componentInChildren.spriteName = "storage_choice-_tap";
					componentInChildren.depth = 3;
				}
				else
				{
					componentInChildren.gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
					componentInChildren.gameObject.transform.localScale = new Vector3(163f, 65f, 0f);
					componentInChildren.spriteName = "storage_tap";
					componentInChildren.depth = num;
					num--;
				}
			}
		}
	}

	/// <summary>
	/// Also makes the tab active, which is how SetTabBtnType reveals only the named tabs.
	/// </summary>
	public void SetTabBtnName(int a_iIndex, string a_kName)
	{
		if (m_kTabBtnList.Count <= a_iIndex)
		{
			return;
		}
		m_kTabBtnList[a_iIndex].SetActive(true);
		UILabel componentInChildren = m_kTabBtnList[a_iIndex].GetComponentInChildren<UILabel>();
		if (!(componentInChildren == null))
		{
			componentInChildren.text = a_kName;
		}
	}

	public void AddItemInfo(AfItemInfo a_kInfo)
	{
		m_kItemInfoList.AddItemInfo(a_kInfo);
	}

	/// <summary>
	/// Returns null when the index is at or past the item count.
	/// </summary>
	public AfItemInfo GetItemInfo(int a_iIndex)
	{
		AfItemInfo result = null;
		if (m_kItemInfoList.GetItemInfoCount() > a_iIndex)
		{
			result = m_kItemInfoList.GetItemInfo(a_iIndex);
		}
		return result;
	}

	/// <summary>
	/// The data is always cleared. Panel cells are removed and repositioned only when the flag is
	/// true and a panel exists.
	/// </summary>
	public void RemoveAllItemInfo(bool a_bDraggleRemove)
	{
		m_kItemInfoList.RemoveAllItemInfo();
		if (m_kDragglePanel != null && a_bDraggleRemove)
		{
			m_kDragglePanel.RemoveAll();
			m_kDragglePanel.Reposition();
		}
	}

	public void RefreshItemIcon(int a_iIndex)
	{
		if (!(m_kDragglePanel == null))
		{
			m_kDragglePanel.RefreshCellValue(a_iIndex);
		}
	}

	/// <summary>
	/// Adds one cell per buffered item. Calling it again without clearing the panel adds a second
	/// set.
	/// </summary>
	public void AllItemAdd()
	{
		if (!(m_kDragglePanel == null))
		{
			for (int i = 0; i < m_kItemInfoList.GetItemInfoCount(); i++)
			{
				m_kDragglePanel.AddCell();
			}
			// NGUI applies this scale to drag movement. With 21 or more items only vertical
			// dragging is allowed; with 20 or fewer the panel does not move.
			if (m_kItemInfoList.GetItemInfoCount() > 20)
			{
				m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);
			}
			else
			{
				m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 0f, 0f);
			}
		}
	}

	public void AllItemReflash()
	{
		if (!(m_kDragglePanel == null))
		{
			m_kDragglePanel.RefreshCellValue();
		}
	}

	/// <summary>
	/// Cells whose index yields no item info are left untouched.
	/// </summary>
	private void OnSetValue(int index, GameObject cell)
	{
		AfItemInfo itemInfo = m_kItemInfoList.GetItemInfo(index);
		if (itemInfo != null)
		{
			OnSetValueWithItemInfo(index, itemInfo, cell);
		}
	}

	/// <summary>
	/// Fills one cell from an item and routes its button messages to this dialog's handlers, which
	/// forward them to the registered targets.
	/// </summary>
	public void OnSetValueWithItemInfo(int index, AfItemInfo kInfo, GameObject cell)
	{
		cell.SetActive(true);
		AfUIItemIconBtnControl component = cell.GetComponent<AfUIItemIconBtnControl>();
		if (!(component == null))
		{
			// Init and Reset run on every fill, before any of this item's state is applied.
			component.Init();
			component.Reset();
			// A release entry shows only the release button and active state, then returns. It
			// gets no icon, labels or click targets.
			if (kInfo.m_bRelease)
			{
				component.ShowReleaseBtn();
				component.SetReleaseTarget(base.gameObject, "OnRelease");
				component.SetBtnActive(kInfo.m_bEquipActive);
				return;
			}
			component.HideReleaseBtn();
			switch (m_eDelegateType)
			{
			case eDelegatesType.eNomal:
				component.SetTarget(base.gameObject, "OnIconClick", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
				break;
			case eDelegatesType.eIndex:
				component.SetTarget(base.gameObject, "OnIconClickIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);
				break;
			case eDelegatesType.eGameObject:
				component.SetTarget(base.gameObject, "OnIconClickGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
				break;
			}
			switch (m_ePressDelegateType)
			{
			case eDelegatesType.eNomal:
				component.SetPressTarget(base.gameObject, "OnIconPress", AfUIItemIconBtnControl.eButtonMsgType.eNomal);
				break;
			case eDelegatesType.eIndex:
				component.SetPressTarget(base.gameObject, "OnIconPressIndex", AfUIItemIconBtnControl.eButtonMsgType.eIndex);
				break;
			case eDelegatesType.eGameObject:
				component.SetPressTarget(base.gameObject, "OnIconPressGameObject", AfUIItemIconBtnControl.eButtonMsgType.eGameObject);
				break;
			}
			component.SetIcon(index, kInfo.m_kIconName, kInfo.m_kIconBgName, kInfo.m_iEquipType, kInfo.m_iGrade, kInfo.m_iAttribute);
			// Zero or negative hides the number. A positive count also shows the selection icon
			// for the equipment type.
			if (kInfo.m_iSeleteNumber <= 0)
			{
				component.HideNumber();
			}
			else
			{
				component.ShowNumber(kInfo.m_iSeleteNumber);
				component.SetSeleteIcon(kInfo.m_iEquipType);
			}
			if (kInfo.m_bNew)
			{
				component.ShowNew();
			}
			if (kInfo.m_bPlusUp)
			{
				component.ShowPlusUp();
			}
			if (kInfo.m_bSkillUp)
			{
				component.ShowSkillUp();
			}
			if (kInfo.m_bEquip)
			{
				component.ShowEquip();
			}
			if (kInfo.m_bBase)
			{
				component.ShowBase();
			}
			if (kInfo.m_bLike)
			{
				component.ShowLike();
			}
			// Equip-grid items are dimmed to 0.4.
			if (kInfo.m_bEquipGrid)
			{
				component.SetIconColor(new Color(0.4f, 0.4f, 0.4f, 1f));
			}
			else
			{
				component.SetIconColor(new Color(1f, 1f, 1f, 1f));
			}
			// Evolution overrides the earlier color. For example, an equip-grid item with
			// evolution type 0 ends up white, while type 1 gives 0.6 and type 2 gives 0.2. Any
			// other type keeps the earlier color.
			if (kInfo.m_bEvolution)
			{
				switch (kInfo.m_iEvolutionType)
				{
				case 0:
					component.SetIconColor(new Color(1f, 1f, 1f, 1f));
					break;
				case 1:
					component.SetIconColor(new Color(0.6f, 0.6f, 0.6f, 1f));
					break;
				case 2:
					component.SetIconColor(new Color(0.2f, 0.2f, 0.2f, 1f));
					break;
				}
			}
			component.SetBtnActive(kInfo.m_bEquipActive);
			// Label 1 is always set. Label 0 is set only for the level and value types; the grade
			// type shows stars instead.
			component.SetLabel1(kInfo.m_kText1);
			switch (kInfo.m_eLabelType)
			{
			case AfItemInfo.eLabelType.eLvType:
				component.SetLabel0(kInfo.m_kText0);
				break;
			case AfItemInfo.eLabelType.eValus:
				component.SetLabel0(kInfo.m_kText0);
				break;
			case AfItemInfo.eLabelType.eGrade:
				component.ShowStar(kInfo.m_iGrade);
				break;
			}
		}
	}

	public void ShowAni()
	{
		// Sends the Android back key to this dialog while it is shown.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtnClick;
		StartAniGroup1(true);
		StartAniGroup2(true);
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	public void HideAni()
	{
		StartAniGroup1(false);
		StartAniGroup2(false);
		// Sets the playing flag just as ShowAni does, so input is blocked until FinishedAniGroup2.
		m_bPlayAni = true;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	private void StartAniGroup1(bool a_bStart)
	{
		if (!(AniGroup1 == null))
		{
			AfTweenPosAniControl component = AniGroup1.GetComponent<AfTweenPosAniControl>();
			component.PlayAni(a_bStart);
		}
	}

	/// <summary>
	/// Only group 2 records the direction, so the show or hide message depends on AniGroup2 being
	/// assigned.
	/// </summary>
	private void StartAniGroup2(bool a_bStart)
	{
		if (!(AniGroup2 == null))
		{
			AfTweenPosAniControl component = AniGroup2.GetComponent<AfTweenPosAniControl>();
			component.PlayAni(a_bStart);
			m_bStartAni = a_bStart;
		}
	}

	/// <summary>
	/// Re-enables the lobby buttons, clears the playing flag and sends ShowFunctionName or
	/// HideFunctionName to the matching target, with this dialog as the argument.
	/// </summary>
	private void FinishedAniGroup2()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		m_bPlayAni = false;
		if (m_bStartAni)
		{
			if (ShowTarget != null && !string.IsNullOrEmpty(ShowFunctionName))
			{
				ShowTarget.SendMessage(ShowFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else if (HideTarget != null && !string.IsNullOrEmpty(HideFunctionName))
		{
			HideTarget.SendMessage(HideFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Ignored while animating or when the back button is inactive. Otherwise it starts the hide
	/// animation.
	/// </summary>
	private void OnBackBtnClick()
	{
		if (ABtn_Back.activeSelf && !m_bPlayAni)
		{
			HideAni();
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false);
		}
	}

	private void OnSortBtnClick()
	{
		if (SortBtnTarget != null && !string.IsNullOrEmpty(SortBtnFunctionName))
		{
			SortBtnTarget.SendMessage(SortBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	/// <summary>
	/// Passes the tab index itself, not the dialog.
	/// </summary>
	private void OnTabBtnClick(int a_iIndex)
	{
		if (!m_bPlayAni)
		{
			if (TabBtnTarget != null && !string.IsNullOrEmpty(TabBtnFunctionName))
			{
				TabBtnTarget.SendMessage(TabBtnFunctionName, a_iIndex);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	private void OnRelease()
	{
		if (!m_bPlayAni)
		{
			if (ReleaseTarget != null && !string.IsNullOrEmpty(ReleaseFunctionName))
			{
				ReleaseTarget.SendMessage(ReleaseFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	private void OnIconClick()
	{
		if (!m_bPlayAni)
		{
			if (IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
			{
				IconBtnTarget.SendMessage(IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	private void OnIconClickIndex(int a_iIndex)
	{
		if (!m_bPlayAni)
		{
			if (IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
			{
				IconBtnTarget.SendMessage(IconBtnFunctionName, a_iIndex);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	private void OnIconClickGameObject(GameObject a_kGameObject)
	{
		if (!m_bPlayAni)
		{
			if (IconBtnTarget != null && !string.IsNullOrEmpty(IconBtnFunctionName))
			{
				IconBtnTarget.SendMessage(IconBtnFunctionName, a_kGameObject);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	/// <summary>
	/// Unlike the other press handlers, this one plays no click sound.
	/// </summary>
	private void OnIconPress()
	{
		if (!m_bPlayAni && IconBtnPressTarget != null && !string.IsNullOrEmpty(IconBtnPressFunctionName))
		{
			IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnIconPressIndex(int a_iIndex)
	{
		if (!m_bPlayAni)
		{
			if (IconBtnPressTarget != null && !string.IsNullOrEmpty(IconBtnPressFunctionName))
			{
				IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, a_iIndex);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}

	private void OnIconPressGameObject(GameObject a_kGameObject)
	{
		if (!m_bPlayAni)
		{
			if (IconBtnPressTarget != null && !string.IsNullOrEmpty(IconBtnPressFunctionName))
			{
				IconBtnPressTarget.SendMessage(IconBtnPressFunctionName, a_kGameObject);
			}
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
		}
	}
}
