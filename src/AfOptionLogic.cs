/*
 * Runs the options scene as a chain of dialogs, where each dialog plays a show animation and the
 * next one opens only when the current dialog's hide animation finishes. A click stores a choice
 * in a field (m_iSceneType, m_iBookMenuType, one of the m_b…Btn flags) and starts the hide
 * animation. The hide-finished callback then reads that field to choose the next dialog, or falls
 * back to the parent menu. Sound and display toggles persist as 0/1 ints through
 * PlayerPrefsManager. The pet and item books are built by checking the data tables against the
 * inventory. Nickname, recommend-code and account requests go through m_kProtocol, and results
 * return through the public Ret methods. ChangeScene and PlayHideAni make the active dialog's hide
 * animation end in a scene load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfOptionLogic : MonoBehaviour
{
	/// <summary>
	/// The code compares raw ints rather than these members, but m_iSceneType uses the same
	/// numbering: -1 while the main menu is up, 0 opens game options, 1 the book menu, 3 the
	/// account menu.
	/// </summary>
	public enum eOptionType
	{
		eMenu = -1,
		eGameOption,
		eBook,
		eCoupon,
		eUserInfo
	}

	/// <summary>
	/// Matches the raw m_iBookMenuType values: 0 builds the pet book, 1 the item book.
	/// </summary>
	public enum eBookType
	{
		ePet,
		eItem
	}

	/// <summary>
	/// Book entries for pets use m_iEquipType 4, one past the last member here.
	/// </summary>
	public enum eItemBookType
	{
		eWeapon,
		eHead,
		eBody,
		ePant
	}

	/// <summary>
	/// Linked back to this logic in Awake. Nickname, recommend and account requests, and the book
	/// identify coroutines, all go through it.
	/// </summary>
	public AfOptionProtocol m_kProtocol;

	public bool m_bChangeFriendList;

	public AfDialogOptionMenu m_kDialogOptionMenu;

	public AfDialogOption m_kDialogOption;

	public AfDialogOptionBookMenu m_kDialogOptionBookMenu;

	public AfDialogBookList m_kDialogBookList;

	public AfDialogPetInfo m_kDialogPetInfo;

	public AfDialogPetZoom m_kDialogPetZoom;

	public AfDialogItemInfo m_kDialogItemInfo;

	public AfDialogOptionAccountMenu m_kDialogOptionAccountMenu;

	public AfDialogUserInfo m_kDialogUserInfo;

	public AfDialogConponInput m_kDialogConponInput;

	public AfDialogOptionAccount m_kDialogOptionAccount;

	/// <summary>
	/// Set when a book type is picked, so that the book menu's hide-finished callback opens the
	/// book list instead of returning to the main menu. It is cleared as soon as it is read.
	/// </summary>
	private bool m_bBookMenuBtn;

	/// <summary>
	/// Pet icon clicked: OnBookListHideAni opens pet info. It is tested before the item flag.
	/// </summary>
	private bool m_bBookListIconBtn;

	/// <summary>
	/// Item icon clicked: OnBookListHideAni opens item info when the pet flag is not set.
	/// </summary>
	private bool m_bBookListItemIconBtn;

	/// <summary>
	/// Item book tab. 0 lists items with m_iEquipType 0; any other value lists the remaining items.
	/// It keeps its value between visits, so reopening the item book returns to the last tab.
	/// </summary>
	private int m_iItemTabIndex;

	/// <summary>
	/// Holds the table m_iIndex of the clicked entry, not its list position. ShowPetInfo and
	/// ShowItemInfo look their data up with it.
	/// </summary>
	private int m_iBookListIconIndex;

	/// <summary>
	/// Account menu choice, read and cleared in OnFinishedAccountMenuHideAni.
	/// </summary>
	private bool m_bUserInfoBtn;

	private bool m_bRegisterAccountBtn;

	/// <summary>
	/// -1 while the main menu is shown. OnMenuBtn overwrites it and OnFinishedMenuHideAni routes on
	/// it.
	/// </summary>
	public int m_iSceneType = -1;

	/// <summary>
	/// 0 is the pet book, anything else is handled as item only where the code tests for 1 or "not
	/// 0".
	/// </summary>
	public int m_iBookMenuType = 1;

	/// <summary>
	/// Blocks a second nickname or recommend request while one is pending. It is set just before
	/// the confirm box or the send, and cleared by the Ret methods or by cancel.
	/// </summary>
	public bool m_bSend;

	/// <summary>
	/// Kept between the confirm box and the reply so that RetChangeNickName can write the accepted
	/// name into m_kCharInfo.
	/// </summary>
	private string m_kChangeNickName = string.Empty;

	/// <summary>
	/// An empty value means no scene change is pending. FinishedHideAni loads the named scene and
	/// resets this field to empty.
	/// </summary>
	private string m_kChangeScenesName = string.Empty;

	/// <summary>
	/// Before the first frame, the lobby button, every loading overlay and every dialog are turned
	/// off. Start then re-enables the lobby button and opens the menu, so no dialog flashes before
	/// its show animation.
	/// </summary>
	private void Awake()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		m_kProtocol.SetLogic(this);
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		HideAllDialog();
	}

	private void Start()
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager(7);
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		ShowMenu();
	}

	/// <summary>
	/// Each dialog is null-checked, so a scene without some of these dialogs still starts.
	/// </summary>
	private void HideAllDialog()
	{
		if (m_kDialogOptionMenu != null)
		{
			m_kDialogOptionMenu.SetActive(false);
		}
		if (m_kDialogOption != null)
		{
			m_kDialogOption.SetActive(false);
		}
		if (m_kDialogOptionBookMenu != null)
		{
			m_kDialogOptionBookMenu.SetActive(false);
		}
		if (m_kDialogBookList != null)
		{
			m_kDialogBookList.SetActive(false);
		}
		if (m_kDialogPetInfo != null)
		{
			m_kDialogPetInfo.SetActive(false);
		}
		if (m_kDialogPetZoom != null)
		{
			m_kDialogPetZoom.SetActive(false);
		}
		if (m_kDialogItemInfo != null)
		{
			m_kDialogItemInfo.SetActive(false);
		}
		if (m_kDialogUserInfo != null)
		{
			m_kDialogUserInfo.SetActive(false);
		}
		if (m_kDialogConponInput != null)
		{
			m_kDialogConponInput.SetActive(false);
		}
		if (m_kDialogOptionAccountMenu != null)
		{
			m_kDialogOptionAccountMenu.SetActive(false);
		}
		if (m_kDialogOptionAccount != null)
		{
			m_kDialogOptionAccount.SetActive(false);
		}
	}

	/// <summary>
	/// Resets m_iSceneType to -1 and re-registers all three menu delegates each time it runs.
	/// PlayHideAni may have pointed the hide delegate at FinishedHideAni, and without
	/// re-registering, the next menu close would not reach OnFinishedMenuHideAni.
	/// </summary>
	private void ShowMenu()
	{
		if (!(m_kDialogOptionMenu == null))
		{
			HideAllDialog();
			m_iSceneType = -1;
			m_kDialogOptionMenu.SetActive(true);
			m_kDialogOptionMenu.ShowAniDelegates(OnFinishedMenuShowAni);
			m_kDialogOptionMenu.HideAniDelegates(OnFinishedMenuHideAni);
			m_kDialogOptionMenu.MenuBtnDelegates(OnMenuBtn);
			// While the menu is up, the Android back button goes to the home scene.
			// OnFinishedMenuShowAni sets this again once the show animation ends.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
			m_kDialogOptionMenu.ShowAni();
		}
	}

	private void HideMenu()
	{
		if (!(m_kDialogOptionMenu == null))
		{
			m_kDialogOptionMenu.SetActive(false);
		}
	}

	/// <summary>
	/// Index 2 opens the help page in the web view with no close event, and the menu stays visible.
	/// Every other index starts the menu's hide animation, and the routing happens in
	/// OnFinishedMenuHideAni.
	/// </summary>
	private void OnMenuBtn(int a_iIndex)
	{
		if (m_kDialogOptionMenu != null)
		{
			m_iSceneType = a_iIndex;
			if (m_iSceneType == 2)
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.closeEvent = null;
				MonoSingletonPersistent<AfGlobalUI>.Instance.m_webView.ShowHelpUrl();
			}
			else
			{
				m_kDialogOptionMenu.HideAni();
			}
		}
	}

	private void OnFinishedMenuShowAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
	}

	/// <summary>
	/// Reads the m_iSceneType stored by OnMenuBtn. 0 opens game options, 1 the book menu, 3 the
	/// account menu.
	/// </summary>
	private void OnFinishedMenuHideAni()
	{
		if (m_kDialogOptionMenu != null)
		{
			m_kDialogOptionMenu.SetActive(false);
		}
		switch (m_iSceneType)
		{
		case 0:
			ShowOption();
			break;
		case 1:
			ShowBookMenu();
			break;
		case 3:
			ShowAccountMenu();
			break;
		}
	}

	/// <summary>
	/// Only a stored 1 counts as on. Any other stored value shows the toggle as off.
	/// </summary>
	public void ShowOption()
	{
		if (m_kDialogOption == null)
		{
			return;
		}
		m_kDialogOption.SetActive(true);
		// Delegates are registered before the toggles are filled and the dialog animates in, so
		// the toggles respond as soon as they appear.
		SetOptionDelegate();
		int @int = PlayerPrefsManager.GetInt("Option_BGM");
		bool bon = ((@int == 1) ? true : false);
		int int2 = PlayerPrefsManager.GetInt("Option_FX");
		bool bon2 = ((int2 == 1) ? true : false);
		int int3 = PlayerPrefsManager.GetInt("Option_Push");
		bool bon3 = ((int3 == 1) ? true : false);
		int int4 = PlayerPrefsManager.GetInt("Option_Element");
		bool bon4 = ((int4 == 1) ? true : false);
		m_kDialogOption.SetBGM(bon);
		m_kDialogOption.SetFX(bon2);
		m_kDialogOption.SetPush(bon3);
		m_kDialogOption.SetElement(bon4);
		m_kDialogOption.ShowAni();
	}

	private void SetOptionDelegate()
	{
		if (!(m_kDialogOption == null))
		{
			m_kDialogOption.HideAniDelegates(OnFinishedOptionUI);
			m_kDialogOption.BackBtnDelegates(OnOptionBackBtn);
			m_kDialogOption.BGMBtnDelegates(OnOptionBGMBtn);
			m_kDialogOption.FxBtnDelegates(OnOptionFxBtn);
			m_kDialogOption.PushBtnDelegates(OnOptionPushBtn);
			m_kDialogOption.ElementBtnDelegates(OnOptionElementBtn);
		}
	}

	private void OnOptionBackBtn()
	{
		if (m_kDialogOption != null)
		{
			m_kDialogOption.HideAni();
		}
	}

	/// <summary>
	/// Closing game options always returns to the main menu.
	/// </summary>
	private void OnFinishedOptionUI()
	{
		if (m_kDialogOption != null)
		{
			m_kDialogOption.SetActive(false);
		}
		ShowMenu();
	}

	/// <summary>
	/// Applies the volume at once, updates the toggle, and stores 1 or 0. Save is called on every
	/// toggle rather than when the dialog closes.
	/// </summary>
	private void OnOptionBGMBtn(bool a_bOn)
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.SetBGMVolume(a_bOn);
		m_kDialogOption.SetBGM(a_bOn);
		int value = (a_bOn ? 1 : 0);
		PlayerPrefsManager.SetInt("Option_BGM", value);
		PlayerPrefsManager.Save();
	}

	private void OnOptionFxBtn(bool a_bOn)
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.SetEffectVolume(a_bOn);
		m_kDialogOption.SetFX(a_bOn);
		int value = (a_bOn ? 1 : 0);
		PlayerPrefsManager.SetInt("Option_FX", value);
		PlayerPrefsManager.Save();
	}

	/// <summary>
	/// Push and element toggles only update the toggle and the stored pref. No other system is told
	/// here.
	/// </summary>
	private void OnOptionPushBtn(bool a_bOn)
	{
		m_kDialogOption.SetPush(a_bOn);
		int value = (a_bOn ? 1 : 0);
		PlayerPrefsManager.SetInt("Option_Push", value);
		PlayerPrefsManager.Save();
	}

	private void OnOptionElementBtn(bool a_bOn)
	{
		m_kDialogOption.SetElement(a_bOn);
		int value = (a_bOn ? 1 : 0);
		PlayerPrefsManager.SetInt("Option_Element", value);
		PlayerPrefsManager.Save();
	}

	/// <summary>
	/// New counts are re-read every time this runs. After ReadTakeItem clears flags in the book
	/// list, returning here shows updated badges.
	/// </summary>
	private void ShowBookMenu()
	{
		if (!(m_kDialogOptionBookMenu == null))
		{
			m_kDialogOptionBookMenu.SetActive(true);
			m_kDialogOptionBookMenu.BackBtnDelegates(OnBookMenuBackBtn);
			m_kDialogOptionBookMenu.HideAniDelegates(OnFinishedBookMenuHideAni);
			m_kDialogOptionBookMenu.MenuBtnDelegates(OnBookMenuBtn);
			int takePetNewCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetTakePetNewCount();
			int takeItemNewCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetTakeItemNewCount();
			m_kDialogOptionBookMenu.SetItemBookNewCount(takeItemNewCount);
			m_kDialogOptionBookMenu.SetPetBookNewCount(takePetNewCount);
			m_kDialogOptionBookMenu.ShowAni();
		}
	}

	private void OnBookMenuBackBtn()
	{
		if (!(m_kDialogOptionBookMenu == null))
		{
			m_kDialogOptionBookMenu.HideAni();
		}
	}

	/// <summary>
	/// If a book type was chosen, the list opens through a coroutine; otherwise control goes back
	/// to the main menu.
	/// </summary>
	private void OnFinishedBookMenuHideAni()
	{
		if (m_kDialogOptionBookMenu != null)
		{
			m_kDialogOptionBookMenu.SetActive(false);
		}
		if (m_bBookMenuBtn)
		{
			m_bBookMenuBtn = false;
			StartCoroutine(ShowBookList());
		}
		else
		{
			ShowMenu();
		}
	}

	/// <summary>
	/// Stores the chosen type and flag first, so OnFinishedBookMenuHideAni can route once the
	/// animation ends.
	/// </summary>
	private void OnBookMenuBtn(int a_iIndex)
	{
		if (m_kDialogOptionBookMenu != null)
		{
			m_iBookMenuType = a_iIndex;
			m_bBookMenuBtn = true;
			m_kDialogOptionBookMenu.HideAni();
		}
	}

	/// <summary>
	/// WaitForSeconds(0) puts off the build until a later frame. The list is cleared, refilled and
	/// delegates set, and any identify request is awaited before ShowAni, so the list animates in
	/// only after the request completes.
	/// </summary>
	private IEnumerator ShowBookList()
	{
		yield return new WaitForSeconds(0f);
		if (m_kDialogBookList == null)
		{
			yield break;
		}
		m_kDialogBookList.SetActive(true);
		m_kDialogBookList.gameObject.SetActive(true);
		m_kDialogBookList.RemoveAllBookInfo();
		SetBookListDelegates();
		string text = string.Empty;
		bool bIsRead;
		switch (m_iBookMenuType)
		{
		case 0:
			text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(182);
			m_kDialogBookList.SetTabBtnType(AfDialogBookList.eTabType.ePet);
			AddDialogPetBookInfo();
			// When inventory flag 4 reports true, the pet identify request must finish before
			// ReadTakeItem(4) clears the flag locally.
			bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(4);
			if (bIsRead)
			{
				yield return StartCoroutine(m_kProtocol.SendIdentifyPetBookAll());
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(4);
			}
			break;
		case 1:
			text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(183);
			m_kDialogBookList.SetTabBtnType(AfDialogBookList.eTabType.eItem, m_iItemTabIndex);
			AddDialogItemBookInfo();
			if (m_iItemTabIndex == 0)
			{
				// On item tab 0 only flag 0 is checked, and the request is sent with argument 1.
				bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(0);
				if (bIsRead)
				{
					yield return StartCoroutine(m_kProtocol.SendIdentifyItemBookAll(1));
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(0);
				}
			}
			else
			{
				// On any other item tab, any one of flags 1, 2 or 3 triggers a single request with
				// argument 2. All three flags are then cleared together.
				bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(1);
				if (!bIsRead)
				{
					bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(2);
				}
				if (!bIsRead)
				{
					bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(3);
				}
				if (bIsRead)
				{
					yield return StartCoroutine(m_kProtocol.SendIdentifyItemBookAll(2));
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(1);
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(2);
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(3);
				}
			}
			break;
		}
		// For an m_iBookMenuType other than 0 or 1, the switch adds nothing, so the list opens
		// empty under an empty title.
		m_kDialogBookList.UpdateScroll();
		m_kDialogBookList.SetTitle(text);
		m_kDialogBookList.AllBookAdd();
		m_kDialogBookList.ShowAni();
	}

	/// <summary>
	/// Reshows the list without rebuilding it, so entries and scroll position stay as they were
	/// when an info dialog was opened.
	/// </summary>
	private void ShowOnlyAniBookList()
	{
		m_kDialogBookList.SetActive(true);
		m_kDialogBookList.ShowAni();
	}

	/// <summary>
	/// Keeps only items that match the current tab and are not base items. Owned items get icon,
	/// grade and new-state; unowned items become question marks. num counts every listed entry and
	/// num2 counts owned ones. For example, 10 tab items with 2 base items and 3 owned give
	/// SetHaveCount(3, 8).
	/// </summary>
	private void AddDialogItemBookInfo()
	{
		int num = 0;
		int num2 = 0;
		foreach (KeyValuePair<int, AfItemData> item in MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemMap())
		{
			if (m_iItemTabIndex == 0)
			{
				if (item.Value.m_iEquipType != 0)
				{
					continue;
				}
			}
			else if (item.Value.m_iEquipType == 0)
			{
				continue;
			}
			if (!MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(item.Value.m_iIndex))
			{
				AfBookInfo afBookInfo = new AfBookInfo();
				if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(item.Key))
				{
					afBookInfo.m_bNew = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItemNew(item.Key);
					afBookInfo.m_kIconName = item.Value.m_kIconName;
					afBookInfo.m_kIconBgName = item.Value.m_kIconBgName;
					if (item.Value.m_iEquipType == 0)
					{
						// Only equip type 0 records an attribute, and it reads the first entry, so
						// such items need a non-empty attribute list.
						afBookInfo.m_iAttribute = item.Value.m_iAttributeTypeList[0];
					}
					afBookInfo.m_iEquipType = item.Value.m_iEquipType;
					afBookInfo.m_iGrade = item.Value.m_iGradeType;
					num2++;
				}
				else
				{
					afBookInfo.m_bQuestionMark = true;
				}
				num++;
				m_kDialogBookList.AddBookInfo(afBookInfo);
			}
		}
		m_kDialogBookList.SetHaveCount(num2, num);
	}

	/// <summary>
	/// Same pattern as the item book, but every pet in the table is listed, with no base filter,
	/// and each entry's attribute is read from its first list element.
	/// </summary>
	private void AddDialogPetBookInfo()
	{
		int num = 0;
		int num2 = 0;
		foreach (KeyValuePair<int, AfPetData> item in MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetMap())
		{
			AfBookInfo afBookInfo = new AfBookInfo();
			if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(item.Key))
			{
				afBookInfo.m_bNew = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItemNew(item.Key);
				afBookInfo.m_kIconName = item.Value.m_kIconName;
				afBookInfo.m_kIconBgName = item.Value.m_kIconBgName;
				afBookInfo.m_iAttribute = item.Value.m_iAttributeTypeList[0];
				afBookInfo.m_iEquipType = 4;
				afBookInfo.m_iGrade = item.Value.m_iGradeType;
				num2++;
			}
			else
			{
				afBookInfo.m_bQuestionMark = true;
			}
			num++;
			m_kDialogBookList.AddBookInfo(afBookInfo);
		}
		m_kDialogBookList.SetHaveCount(num2, num);
	}

	private void SetBookListDelegates()
	{
		if (!(m_kDialogBookList == null))
		{
			m_kDialogBookList.TabBtnDelegates(OnBookListTabBtn);
			m_kDialogBookList.BackBtnDelegates(OnBookListBackBtn);
			m_kDialogBookList.IconBtnDelegates(OnBookListIconBtn);
			m_kDialogBookList.FinishedHideAniDelegates(OnBookListHideAni);
		}
	}

	private void OnBookListBackBtn()
	{
		if (!(m_kDialogBookList == null))
		{
			m_kDialogBookList.HideAni();
		}
	}

	private void OnBookListHideAni()
	{
		if (m_kDialogBookList != null)
		{
			m_kDialogBookList.SetActive(false);
		}
		if (m_bBookListIconBtn)
		{
			m_bBookListIconBtn = false;
			ShowPetInfo();
		}
		else if (m_bBookListItemIconBtn)
		{
			m_bBookListItemIconBtn = false;
			ShowItemInfo();
		}
		else
		{
			ShowBookMenu();
		}
	}

	/// <summary>
	/// Ignored in the pet book. The list is rebuilt synchronously and the identify request runs
	/// alongside, so unlike ShowBookList, the new tab shows before the request returns.
	/// </summary>
	private void OnBookListTabBtn(int a_iIndex)
	{
		if (m_iBookMenuType != 0)
		{
			m_iItemTabIndex = a_iIndex;
			ReflashBookList();
			StartCoroutine(UpdateBookRead());
		}
	}

	/// <summary>
	/// Same flag checks as in ShowBookList, keyed on the new tab. A tab index other than 0 or 1
	/// sends nothing.
	/// </summary>
	private IEnumerator UpdateBookRead()
	{
		bool bIsRead = false;
		switch (m_iItemTabIndex)
		{
		case 0:
			bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(0);
			if (bIsRead)
			{
				yield return StartCoroutine(m_kProtocol.SendIdentifyItemBookAll(1));
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(0);
			}
			break;
		case 1:
			bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(1);
			if (!bIsRead)
			{
				bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(2);
			}
			if (!bIsRead)
			{
				bIsRead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsReadTakeItem(3);
			}
			if (bIsRead)
			{
				yield return StartCoroutine(m_kProtocol.SendIdentifyItemBookAll(2));
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(1);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(2);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.ReadTakeItem(3);
			}
			break;
		}
	}

	/// <summary>
	/// Always rebuilds as the item book for the current m_iItemTabIndex.
	/// </summary>
	private void ReflashBookList()
	{
		if (!(m_kDialogBookList == null))
		{
			m_kDialogBookList.RemoveAllBookInfo();
			m_kDialogBookList.SetTabBtnType(AfDialogBookList.eTabType.eItem, m_iItemTabIndex);
			AddDialogItemBookInfo();
			m_kDialogBookList.AllBookAdd();
			m_kDialogBookList.UpdateScroll();
		}
	}

	/// <summary>
	/// Turns a list position back into a table index. It replays the same map iteration and filters
	/// used to build the list, so these filters must stay in step with AddDialogItemBookInfo for
	/// the same tab, or a click resolves to a different item. For example, on tab 0 with weapons A
	/// (base), B and C, positions are B=0 and C=1; clicking 1 skips A, counts B as 0, then matches
	/// C. If no position matches, m_iBookListIconIndex keeps its previous value.
	/// </summary>
	private void OnBookListIconBtn(int a_iIndex)
	{
		int num = 0;
		switch (m_iBookMenuType)
		{
		case 0:
		{
			foreach (KeyValuePair<int, AfPetData> pet in MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetMap())
			{
				if (num == a_iIndex)
				{
					m_iBookListIconIndex = pet.Value.m_iIndex;
					break;
				}
				num++;
			}
			// Sets the flag before hiding, so OnBookListHideAni opens pet info once the list's
			// animation ends.
			m_bBookListIconBtn = true;
			m_kDialogBookList.HideAni();
			break;
		}
		case 1:
		{
			foreach (KeyValuePair<int, AfItemData> item in MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemMap())
			{
				if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.IsBaseItem(item.Value.m_iIndex))
				{
					continue;
				}
				if (m_iItemTabIndex == 0)
				{
					if (item.Value.m_iEquipType != 0)
					{
						continue;
					}
				}
				else if (m_iItemTabIndex == 1 && item.Value.m_iEquipType == 0)
				{
					continue;
				}
				if (num == a_iIndex)
				{
					m_iBookListIconIndex = item.Value.m_iIndex;
					break;
				}
				num++;
			}
			m_bBookListItemIconBtn = true;
			m_kDialogBookList.HideAni();
			break;
		}
		}
	}

	/// <summary>
	/// Shows the item as a book entry: level 1 of its max level, zero experience, and only an OK
	/// button.
	/// </summary>
	public void ShowItemInfo()
	{
		if (m_kDialogItemInfo == null)
		{
			return;
		}
		AfItemData itemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(m_iBookListIconIndex);
		if (itemData == null)
		{
			return;
		}
		m_kDialogItemInfo.SetActive(true);
		m_kDialogItemInfo.SetUp();
		m_kDialogItemInfo.ResetDialog();
		m_kDialogItemInfo.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
		// These callbacks are registered by method name on this GameObject, so renaming
		// OnFinishedItemInfoHideAni or OnItemInfoOkBtn breaks them without a compile error.
		m_kDialogItemInfo.HideAniDelegates(base.gameObject, "OnFinishedItemInfoHideAni");
		m_kDialogItemInfo.OkBtnDelegates(base.gameObject, "OnItemInfoOkBtn");
		m_kDialogItemInfo.SetItemName(itemData.m_kName);
		m_kDialogItemInfo.SetItemLv(1, itemData.m_iMaxLv);
		m_kDialogItemInfo.SetGrade(itemData.m_iGradeType);
		m_kDialogItemInfo.SetItemDesc(itemData.m_kDesc);
		m_kDialogItemInfo.SetCost(itemData.m_iCost);
		int num = 0;
		if (itemData.m_iEquipType == 0)
		{
			num = itemData.m_iAttributeTypeList[0];
		}
		m_kDialogItemInfo.SetItemIcon(itemData.m_iEquipType, itemData.m_iGradeType, itemData.m_kIconName, itemData.m_kIconBgName, num);
		m_kDialogItemInfo.SetNextLvUpExp(0);
		m_kDialogItemInfo.SetProgressBarExp(0f);
		m_kDialogItemInfo.ShowMaxLv(false);
		if (itemData.m_iEquipType == 0)
		{
			SetItemInfoWeaponValus(itemData);
		}
		else
		{
			SetItemInfoDefenseValus(itemData);
		}
		// Both skill slots start hidden. Each skill found in AfSkillTable reveals its own slot, so
		// a skill with no table entry leaves its slot hidden.
		m_kDialogItemInfo.ShowNotSkill(0, true);
		m_kDialogItemInfo.ShowNotSkill(1, true);
		for (int i = 0; i < itemData.m_kSkillList.Count; i++)
		{
			int a_iIndex = (int)itemData.m_kSkillList[i].iIndex;
			AfSkillInfo skillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(a_iIndex);
			if (skillInfo != null)
			{
				m_kDialogItemInfo.ShowNotSkill(i, false);
				m_kDialogItemInfo.SetSkill(i, skillInfo.kName, skillInfo.kDesc, (int)itemData.m_kSkillList[i].iLv, (int)skillInfo.iMaxLv);
				// At max level the bar is full. Otherwise the ratio is exp / (exp + remaining),
				// for example 30 / (30 + 70) = 0.3. A remaining value of 0 or less leaves the bar
				// at 0 and skips the division.
				bool flag = (((int)itemData.m_kSkillList[i].iLv == (int)skillInfo.iMaxLv) ? true : false);
				m_kDialogItemInfo.ShowSkillMaxLv(i, flag);
				m_kDialogItemInfo.ShowSkillProgressBar(i, true);
				if (!flag)
				{
					float a_fProgressRatio = 0f;
					if ((int)itemData.m_kSkillList[i].iRamainExp > 0)
					{
						float num2 = (int)itemData.m_kSkillList[i].iExp;
						float num3 = (int)itemData.m_kSkillList[i].iExp + (int)itemData.m_kSkillList[i].iRamainExp;
						a_fProgressRatio = num2 / num3;
					}
					m_kDialogItemInfo.SetSkillProgressBar(i, a_fProgressRatio);
				}
				else
				{
					m_kDialogItemInfo.SetSkillProgressBar(i, 1f);
				}
			}
		}
		m_kDialogItemInfo.ShowAni();
	}

	/// <summary>
	/// Weapons fill slot 0 with base attack and slot 1 with critical.
	/// </summary>
	private void SetItemInfoWeaponValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null || m_kDialogItemInfo == null)
		{
			return;
		}
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		m_kDialogItemInfo.SetItemValue(0, outputWords, (int)a_kItemData.m_svAttack.m_iBase);
		outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		m_kDialogItemInfo.SetItemValue(1, outputWords, (int)a_kItemData.m_iCritcal);
	}

	/// <summary>
	/// Non-weapon items fill only slot 0, with base HP.
	/// </summary>
	private void SetItemInfoDefenseValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null || m_kDialogItemInfo == null)
		{
			return;
		}
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		m_kDialogItemInfo.SetItemValue(0, outputWords, (int)a_kItemData.m_svHp.m_iBase);
	}

	private void HideItemInfo()
	{
		if (!(m_kDialogItemInfo == null))
		{
			m_kDialogItemInfo.SetActive(false);
		}
	}

	/// <summary>
	/// Returns to the book list without rebuilding it.
	/// </summary>
	private void OnFinishedItemInfoHideAni()
	{
		HideItemInfo();
		ShowOnlyAniBookList();
	}

	private void OnItemInfoOkBtn()
	{
		m_kDialogItemInfo.HideAni();
	}

	/// <summary>
	/// SetUp runs before the data is filled in. This dialog uses a position animation instead of
	/// ShowAni.
	/// </summary>
	public void ShowPetInfo()
	{
		if (!(m_kDialogPetInfo == null))
		{
			m_kDialogPetInfo.SetActive(true);
			m_kDialogPetInfo.SetUp();
			SetPetInfo();
			SetPetInfoDeletes();
			m_kDialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
			m_kDialogPetInfo.ShowPositionAni();
		}
	}

	/// <summary>
	/// Besides filling the text, this spawns the 3D pet through ShowPet. Friendly level, ratio and
	/// text come from the friendly table, using the pet's friendly ID and count. Skill bars and
	/// max-level marks stay hidden; only names and levels show.
	/// </summary>
	private void SetPetInfo()
	{
		AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_iBookListIconIndex);
		if (petData == null)
		{
			return;
		}
		ShowPet(petData.m_iIndex);
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		m_kDialogPetInfo.SetTitle(outputWords);
		m_kDialogPetInfo.SetElement(petData.m_iAttributeTypeList[0]);
		m_kDialogPetInfo.SetName(petData.m_kName);
		m_kDialogPetInfo.SetCost(petData.m_iCost);
		m_kDialogPetInfo.SetGrade(petData.m_iGradeType);
		m_kDialogPetInfo.ShowMaxLv(false);
		m_kDialogPetInfo.SetLv(1, petData.m_iMaxLv);
		m_kDialogPetInfo.SetNextLvUpExp(0);
		m_kDialogPetInfo.SetProgressBarExp(0f);
		string friendlyLvToString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(petData.m_iFriendlyID, petData.m_iFriendlyCount);
		float friendlyExpToRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(petData.m_iFriendlyID, petData.m_iFriendlyCount);
		string friendlyExpToString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(petData.m_iFriendlyID, petData.m_iFriendlyCount);
		m_kDialogPetInfo.SetFriendly(friendlyLvToString, friendlyExpToRatio, friendlyExpToString);
		m_kDialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(petData.m_iIndex));
		string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		m_kDialogPetInfo.SetValue(0, outputWords2, (int)petData.m_svAddCharHp.m_iBase);
		string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		m_kDialogPetInfo.SetValue(1, outputWords3, (int)petData.m_svAttack.m_iBase);
		string outputWords4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		m_kDialogPetInfo.SetValue(2, outputWords4, (int)petData.m_iCritcal);
		m_kDialogPetInfo.SetPetDesc(petData.m_kDesc);
		m_kDialogPetInfo.ShowNotSkill(0, true);
		m_kDialogPetInfo.ShowNotSkill(1, true);
		for (int i = 0; i < petData.m_kSkillList.Count; i++)
		{
			int a_iIndex = (int)petData.m_kSkillList[i].iIndex;
			AfSkillInfo skillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(a_iIndex);
			if (skillInfo != null)
			{
				m_kDialogPetInfo.ShowNotSkill(i, false);
				m_kDialogPetInfo.SetSkillInfo(i, skillInfo.kName, (int)petData.m_kSkillList[i].iLv, (int)skillInfo.iMaxLv, skillInfo.kDesc);
				m_kDialogPetInfo.ShowSkillMaxLv(i, false);
				m_kDialogPetInfo.ShowSkillProgressBar(i, false);
			}
		}
	}

	/// <summary>
	/// Back and OK both start the hide. Equip, like and unlike are registered with null because the
	/// book view offers no such actions.
	/// </summary>
	private void SetPetInfoDeletes()
	{
		if (!(m_kDialogPetInfo == null))
		{
			m_kDialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
			m_kDialogPetInfo.BackBtnDeletes(OnPetInfoBackBtn);
			m_kDialogPetInfo.OkBtnDeletes(OnPetInfoBackBtn);
			m_kDialogPetInfo.EquipBtnDeletes(null);
			m_kDialogPetInfo.LikeBtnDeletes(null);
			m_kDialogPetInfo.UnLikeBtnDeletes(null);
		}
	}

	private void HidePetInfo()
	{
		if (!(m_kDialogPetInfo == null))
		{
			m_kDialogPetInfo.SetActive(false);
		}
	}

	/// <summary>
	/// GameObject.Find needs an active object named exactly "3D_PetObject" in the scene. If none
	/// exists, Find returns null and the GetComponent call throws.
	/// </summary>
	private void ShowPet(int a_iPetIndex)
	{
		AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if (petData != null)
		{
			MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
			MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
		}
	}

	public void HidePet()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	/// <summary>
	/// The mannequin is hidden before the list comes back, so the 3D pet does not stay on screen
	/// behind it.
	/// </summary>
	private void OnFinishedPetInfoHideAni()
	{
		HidePet();
		ShowOnlyAniBookList();
	}

	private void OnPetInfoBackBtn()
	{
		m_kDialogPetInfo.HidePositionAni();
	}

	/// <summary>
	/// Delegates are registered again on every show, because PlayHideAni can replace the hide
	/// delegate.
	/// </summary>
	private void ShowAccountMenu()
	{
		m_kDialogOptionAccountMenu.SetActive(true);
		m_kDialogOptionAccountMenu.BackBtnDelegates(OnAccountMenuBackBtn);
		m_kDialogOptionAccountMenu.HideAniDelegates(OnFinishedAccountMenuHideAni);
		m_kDialogOptionAccountMenu.MenuBtnDelegates(OnAccountMenuMenuBtn);
		m_kDialogOptionAccountMenu.ShowAni();
	}

	/// <summary>
	/// Routes on the flag set by OnAccountMenuMenuBtn, clearing it first. With neither flag set,
	/// control returns to the main menu.
	/// </summary>
	private void OnFinishedAccountMenuHideAni()
	{
		m_kDialogOptionAccountMenu.SetActive(false);
		if (m_bUserInfoBtn)
		{
			m_bUserInfoBtn = false;
			ShowUserInfo();
		}
		else if (m_bRegisterAccountBtn)
		{
			m_bRegisterAccountBtn = false;
			ShowOptionAccount();
		}
		else
		{
			ShowMenu();
		}
	}

	private void OnAccountMenuBackBtn()
	{
		m_kDialogOptionAccountMenu.HideAni();
	}

	/// <summary>
	/// Index 0 opens user info; any other index opens account registration.
	/// </summary>
	private void OnAccountMenuMenuBtn(int a_iIndex)
	{
		if (a_iIndex == 0)
		{
			m_bUserInfoBtn = true;
		}
		else
		{
			m_bRegisterAccountBtn = true;
		}
		m_kDialogOptionAccountMenu.HideAni();
	}

	private void ShowUserInfo()
	{
		m_kDialogUserInfo.SetActive(true);
		m_kDialogUserInfo.SetCount(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRecommendedCount);
		m_kDialogUserInfo.ShowAniDelegates(null);
		m_kDialogUserInfo.HideAniDelegates(onFinishedHideUserInfoAni);
		m_kDialogUserInfo.BackBtnDelegates(onUserInfoBackBtn);
		m_kDialogUserInfo.CopyBtnDelegates(onUserInfoCopyBtn);
		m_kDialogUserInfo.ChangeBtnDelegates(onUserInfoChangeNickNameBtn);
		m_kDialogUserInfo.SendCodeBtnDelegates(onUserInfoSendCodeOkBtn);
		m_kDialogUserInfo.ShowAni();
	}

	private void onFinishedHideUserInfoAni()
	{
		m_kDialogUserInfo.SetActive(false);
		ShowAccountMenu();
	}

	private void onUserInfoBackBtn()
	{
		m_kDialogUserInfo.HideAni();
	}

	private void onUserInfoCopyBtn()
	{
		// Copies the numeric UID as text, which is the same form onUserInfoSendCodeOkBtn compares
		// codes against.
		MonoSingleton<Clipboard>.Instance.ExportString(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID.ToString());
	}

	/// <summary>
	/// Checks run in this order: pending request, empty name, more than 8 UTF-16 characters,
	/// rejection by CheckNGWord, and a name equal to the current one. Each failure shows a message
	/// and returns. On success, m_bSend is set before the confirm box, so further presses are
	/// ignored until the reply or a cancel.
	/// </summary>
	private void onUserInfoChangeNickNameBtn(string a_kNickName)
	{
		if (m_bSend)
		{
			return;
		}
		if (string.IsNullOrEmpty(a_kNickName))
		{
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10234);
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
			return;
		}
		if (a_kNickName.Length > 8)
		{
			string outputString2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10237);
			string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString2, outputWords2);
			return;
		}
		if (!MonoSingletonPersistent<AfNGWordTable>.Instance.CheckNGWord(a_kNickName))
		{
			string outputString3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10233);
			string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString3, outputWords3);
			return;
		}
		if (a_kNickName == MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName)
		{
			string outputString4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10239);
			string outputWords4 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString4, outputWords4);
			return;
		}
		m_bSend = true;
		m_kChangeNickName = a_kNickName;
		string outputString5 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10231);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(outputString5, OnMsgBoxOkBtn, OnMsgBoxCancelBtn);
	}

	/// <summary>
	/// m_bSend stays true after sending and is cleared only in RetChangeNickName.
	/// </summary>
	private void OnMsgBoxOkBtn()
	{
		m_kProtocol.SendChangeNickName(m_kChangeNickName);
	}

	/// <summary>
	/// Clears the pending state and hands the Android back button back to the user info dialog.
	/// </summary>
	private void OnMsgBoxCancelBtn()
	{
		m_bSend = false;
		m_kDialogUserInfo.SetAndroidBackBtnDelegate();
	}

	/// <summary>
	/// Public reply handler. It clears m_bSend, shows the result message, and only then stores
	/// m_kChangeNickName as the character name and refreshes the lobby character display.
	/// </summary>
	public void RetChangeNickName()
	{
		m_bSend = false;
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10232);
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = m_kChangeNickName;
		MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
	}

	/// <summary>
	/// A stored "Recommended" value of 1 ends this silently, so only one successful code is
	/// accepted per stored preferences. The player's own UID is rejected before the empty check,
	/// then the NG-word check runs, and only then is the request marked pending and sent.
	/// </summary>
	private void onUserInfoSendCodeOkBtn(string a_kCode)
	{
		if (m_bSend)
		{
			return;
		}
		int @int = PlayerPrefsManager.GetInt("Recommended");
		bool flag = ((@int == 1) ? true : false);
		if (flag)
		{
			return;
		}
		string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID.ToString();
		if (string.Equals(text, a_kCode))
		{
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10236);
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
			return;
		}
		if (string.IsNullOrEmpty(a_kCode))
		{
			string outputString2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10246);
			string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString2, outputWords2);
			return;
		}
		if (!MonoSingletonPersistent<AfNGWordTable>.Instance.CheckNGWord(a_kCode))
		{
			string outputString3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10177);
			string outputWords3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString3, outputWords3);
			return;
		}
		m_bSend = true;
		m_kProtocol.SendAddRecommend(a_kCode);
	}

	/// <summary>
	/// Clears the input and stores "Recommended" = 1, which blocks later codes in
	/// onUserInfoSendCodeOkBtn.
	/// </summary>
	public void RetAddRecommend()
	{
		m_bSend = false;
		m_kDialogUserInfo.SetRecommend(string.Empty);
		PlayerPrefsManager.SetInt("Recommended", 1);
		PlayerPrefsManager.Save();
		string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10178);
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
	}

	private void ShowOptionAccount()
	{
		m_kDialogOptionAccount.SetActive(true);
		m_kDialogOptionAccount.SetAccountDelegate(OnRegisterAccountBtn);
		m_kDialogOptionAccount.SetHideAniDelegate(OnFinishedOptionAccountHideAni);
		m_kDialogOptionAccount.ShowAni();
	}

	/// <summary>
	/// Closing registration returns to the account menu, not the main menu.
	/// </summary>
	private void OnFinishedOptionAccountHideAni()
	{
		m_kDialogOptionAccount.SetActive(false);
		ShowAccountMenu();
	}

	/// <summary>
	/// An empty mail address is reported first, then an empty password. The protocol receives the
	/// mail address and the password passed through FileHashUtil.ComputeMD5ByString, not the
	/// password as typed.
	/// </summary>
	private void OnRegisterAccountBtn(string a_kMail, string a_kPass)
	{
		if (string.IsNullOrEmpty(a_kMail))
		{
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10222);
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, outputWords);
		}
		else if (string.IsNullOrEmpty(a_kPass))
		{
			string outputString2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10223);
			string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString2, outputWords2);
		}
		else
		{
			m_kProtocol.SendAddGarrezaAccount(a_kMail, FileHashUtil.ComputeMD5ByString(a_kPass));
		}
	}

	private void ShowCouponInput()
	{
		m_kDialogConponInput.SetActive(true);
		m_kDialogConponInput.ShowAniDelegates(null);
		m_kDialogConponInput.HideAniDelegates(OnFinishedCouponInputHideAni);
		m_kDialogConponInput.BackBtnDelegates(OnCouponInputBackBtn);
		m_kDialogConponInput.SendCodeBtnDelegates(OnCouponInputSendCodeBtn);
		m_kDialogConponInput.ShowAni();
	}

	private void OnCouponInputBackBtn()
	{
		m_kDialogConponInput.HideAni();
	}

	private void OnCouponInputSendCodeBtn(string a_kCode)
	{
	}

	/// <summary>
	/// Only deactivates the dialog; no other dialog is opened afterward.
	/// </summary>
	private void OnFinishedCouponInputHideAni()
	{
		m_kDialogConponInput.SetActive(false);
	}

	/// <summary>
	/// "Home" skips the dialog animations: black loading is shown and the scene loads after a short
	/// wait. Any other name first plays the active dialog's hide animation, and FinishedHideAni
	/// loads the scene.
	/// </summary>
	public void ChangeScene(string a_kChangeScenesName)
	{
		m_kChangeScenesName = a_kChangeScenesName;
		if (m_kChangeScenesName == "Home")
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			StartCoroutine(WaitAndLoad(m_kChangeScenesName));
		}
		else
		{
			PlayHideAni();
		}
	}

	/// <summary>
	/// Waits half a second of scaled time before starting the asynchronous load.
	/// </summary>
	public IEnumerator WaitAndLoad(string a_kScenes)
	{
		yield return new WaitForSeconds(0.5f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(a_kScenes);
	}

	/// <summary>
	/// Only the first active dialog in this fixed order is hidden. Its hide callback is replaced
	/// with FinishedHideAni, so that dialog's normal routing does not run. If no dialog is active,
	/// nothing is hidden and the scene name stays pending.
	/// </summary>
	public void PlayHideAni()
	{
		if (!string.IsNullOrEmpty(m_kChangeScenesName))
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		}
		if (m_kDialogOptionMenu != null && m_kDialogOptionMenu.gameObject.activeSelf)
		{
			m_kDialogOptionMenu.HideAniDelegates(FinishedHideAni);
			m_kDialogOptionMenu.HideAni();
		}
		else if (m_kDialogOption != null && m_kDialogOption.gameObject.activeSelf)
		{
			m_kDialogOption.HideAniDelegates(FinishedHideAni);
			m_kDialogOption.HideAni();
		}
		else if (m_kDialogOptionBookMenu != null && m_kDialogOptionBookMenu.gameObject.activeSelf)
		{
			m_kDialogOptionBookMenu.HideAniDelegates(FinishedHideAni);
			m_kDialogOptionBookMenu.HideAni();
		}
		else if (m_kDialogBookList != null && m_kDialogBookList.gameObject.activeSelf)
		{
			m_kDialogBookList.FinishedHideAniDelegates(FinishedHideAni);
			m_kDialogBookList.HideAni();
		}
		else if (m_kDialogPetInfo != null && m_kDialogPetInfo.gameObject.activeSelf)
		{
			m_kDialogPetInfo.FinishedHideAniDeletes(FinishedHideAni);
			m_kDialogPetInfo.HidePositionAni();
		}
		else if (m_kDialogItemInfo != null && m_kDialogItemInfo.gameObject.activeSelf)
		{
			// Registered by method name, like ShowItemInfo's callbacks, so FinishedHideAni must
			// keep this exact name.
			m_kDialogItemInfo.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogItemInfo.HideAni();
		}
		else if (m_kDialogUserInfo != null && m_kDialogUserInfo.gameObject.activeSelf)
		{
			m_kDialogUserInfo.HideAniDelegates(FinishedHideAni);
			m_kDialogUserInfo.HideAni();
		}
		else if (m_kDialogConponInput != null && m_kDialogConponInput.gameObject.activeSelf)
		{
			m_kDialogConponInput.HideAniDelegates(FinishedHideAni);
			m_kDialogConponInput.HideAni();
		}
		else if (m_kDialogOptionAccount != null && m_kDialogOptionAccount.gameObject.activeSelf)
		{
			m_kDialogOptionAccount.SetHideAniDelegate(FinishedHideAni);
			m_kDialogOptionAccount.HideAni();
		}
		else if (m_kDialogOptionAccountMenu != null && m_kDialogOptionAccountMenu.gameObject.activeSelf)
		{
			m_kDialogOptionAccountMenu.HideAniDelegates(FinishedHideAni);
			m_kDialogOptionAccountMenu.HideAni();
		}
	}

	/// <summary>
	/// With no pending scene, control returns to the main menu. Otherwise the scene loads and the
	/// name is reset, so a later hide does not load it again.
	/// </summary>
	private void FinishedHideAni()
	{
		if (m_kChangeScenesName == string.Empty)
		{
			ShowMenu();
			return;
		}
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(m_kChangeScenesName);
		m_kChangeScenesName = string.Empty;
	}
}
