/*
 * Runs an inventory scene in Unity. After a short delay it hands itself and a shared protocol
 * object to each sub-screen controller, then shows either the menu or the item inventory. It also
 * snapshots the current equip page and five pages of six equipped item ids. A menu choice stores a
 * screen index and plays the menu's hide animation, and the hide-finished callback opens that
 * screen. On leaving, the scene sends only the equip page or lists that differ from the snapshot,
 * then loads the next scene or plays hide animations. A send error shows a message box whose
 * callback tears down global objects and loads "DataDownLoad".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfInventoryLogic : MonoBehaviour
{
	public GameObject m_kPetCamera;

	public GameObject m_kPetZoomCamera;

	/// <summary>
	/// Current screen index: -1 is the menu, and 0 to 6 pick the screen opened in
	/// OnFinishedMenuHideAni, matching the values of eInventoryType.
	/// </summary>
	public int m_iInventorySceneType = -1;

	/// <summary>
	/// Equip page in use when SetUp ran (or the page set by ChangeBeginningEquipPage).
	/// CheckChangeEquipInfo sends a page change only when the manager's page differs from it.
	/// </summary>
	private int m_iBeginningPage;

	/// <summary>
	/// Baseline per equip page index 0 to 4, each a new list holding copied item ids, so later
	/// edits to the manager's lists do not change it.
	/// </summary>
	private Dictionary<int, List<long>> m_kBeginningEquipPageMap = new Dictionary<int, List<long>>();

	public AfEquip m_kEquip;

	public AfItemInventory m_kItemInventory;

	public AfItemSynthesis m_kItemSynthesis;

	public AfItemEvolution m_kItemEvolution;

	public AfPetSynthesis m_kPetSynthesis;

	public AfPetEvolution m_kPetEvolution;

	public AfEvolutionStone m_kEvolutionStone;

	public AfTutorialStartInventoryLogic m_kTutorialStartLogic;

	public AfInventoryProtocol m_kInventoryProtocol;

	public AfDialogInventoryBG m_kDialogBG;

	public AfDialogInventoryMenu m_kDialogMenu;

	public AfDialogSNSMsg m_kDialogSNSMsg;

	public AfDialogEquip m_kDialogEquip;

	public AfDialogInventory m_kDialogInventory;

	public AfDialogSynthesis m_kDialogSynthesis;

	public AfDialogSynthesisReward m_kDialogSynthesisReward;

	public AfDialogEvolution m_kDialogEvolution;

	public AfDialogItemList m_kDialogItemList;

	public AfDialogMateriaList m_kDialogMateriaList;

	public AfDialogItemInfo m_kDialogItemInfo;

	public AfDialogPetInfo m_kDialogPetInfo;

	public AfDialogSell m_kDialogSell;

	public AfDialogSkillInfo m_kDialogSkillInfo;

	public AfDialogEnforceProduction m_kDialogEnforceProduction;

	public AfDialogEvolutionStone m_kDialogEvolutionStone;

	public AfDialogMaterialsDesc m_kDialogMaterialsDesc;

	/// <summary>
	/// Target scene set by ChangeScene. FinishedHideAni loads it unless it equals string.Empty, and
	/// clears it after loading.
	/// </summary>
	public string m_kChangeScenesName;

	/// <summary>
	/// Checked after each send in CheckChangeEquipInfo and reset to false before the error box is
	/// shown.
	/// </summary>
	public bool m_bSendError;

	private void Awake()
	{
		// The lobby button stays disabled until SetUp re-enables it after wiring the controllers.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}

	private void Start()
	{
		StartCoroutine(SetUp());
	}

	private IEnumerator SetUp()
	{
		yield return new WaitForSeconds(0.5f);
		SetActivePetCamera(false);
		SetActivePetZoomCamera(false);
		// The protocol is initialised before any controller receives it through SetLogic.
		m_kInventoryProtocol.Init(this);
		m_kEquip.SetLogic(this, m_kInventoryProtocol);
		m_kItemInventory.SetLogic(this, m_kInventoryProtocol);
		m_kPetSynthesis.SetLogic(this, m_kInventoryProtocol);
		m_kPetEvolution.SetLogic(this, m_kInventoryProtocol);
		m_kItemSynthesis.SetLogic(this, m_kInventoryProtocol);
		m_kItemEvolution.SetLogic(this, m_kInventoryProtocol);
		m_kEvolutionStone.SetLogic(this, m_kInventoryProtocol);
		m_kTutorialStartLogic.SetLogic(this);
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		// One-shot flag: it is cleared here and opens the item inventory (type 1) directly,
		// skipping the menu.
		if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = false;
			m_iInventorySceneType = 1;
			ShowInventoryUI();
		}
		else
		{
			ShowInventoryMenu();
		}
		// Snapshot taken after the first screen is shown. Indexing j up to 5 requires every page
		// list to have at least six entries.
		m_iBeginningPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPage();
		for (int i = 0; i < 5; i++)
		{
			List<long> kEquipDataList = new List<long>();
			List<long> kTemp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(i);
			for (int j = 0; j < 6; j++)
			{
				kEquipDataList.Add(kTemp[j]);
			}
			m_kBeginningEquipPageMap.Add(i, kEquipDataList);
		}
	}

	public void SetActivePetCamera(bool a_bActive)
	{
		m_kPetCamera.SetActive(a_bActive);
	}

	public void SetActivePetZoomCamera(bool a_bActive)
	{
		m_kPetZoomCamera.SetActive(a_bActive);
	}

	/// <summary>
	/// Each dialog is null-checked, so unassigned dialogs are skipped. The two list dialogs are
	/// hidden through their gameObject instead of their own SetActive.
	/// </summary>
	public void AllHideDialog()
	{
		if (m_kDialogSynthesis != null)
		{
			m_kDialogSynthesis.SetActive(false);
		}
		if (m_kDialogSynthesisReward != null)
		{
			m_kDialogSynthesisReward.SetActive(false);
		}
		if (m_kDialogEvolution != null)
		{
			m_kDialogEvolution.SetActive(false);
		}
		if (m_kDialogPetInfo != null)
		{
			m_kDialogPetInfo.SetActive(false);
		}
		if (m_kDialogSell != null)
		{
			m_kDialogSell.SetActive(false);
		}
		if (m_kDialogItemList != null)
		{
			m_kDialogItemList.gameObject.SetActive(false);
		}
		if (m_kDialogMateriaList != null)
		{
			m_kDialogMateriaList.gameObject.SetActive(false);
		}
		if (m_kDialogItemInfo != null)
		{
			m_kDialogItemInfo.SetActive(false);
		}
		if (m_kDialogMenu != null)
		{
			m_kDialogMenu.SetActive(false);
		}
		if (m_kDialogSNSMsg != null)
		{
			m_kDialogSNSMsg.SetActive(false);
		}
		if (m_kDialogEquip != null)
		{
			m_kDialogEquip.SetActive(false);
		}
		if (m_kDialogInventory != null)
		{
			m_kDialogInventory.SetActive(false);
		}
		if (m_kDialogSkillInfo != null)
		{
			m_kDialogSkillInfo.SetActive(false);
		}
		if (m_kDialogEnforceProduction != null)
		{
			m_kDialogEnforceProduction.SetActive(false);
		}
		if (m_kDialogEvolutionStone != null)
		{
			m_kDialogEvolutionStone.SetActive(false);
		}
		if (m_kDialogMaterialsDesc != null)
		{
			m_kDialogMaterialsDesc.SetActive(false);
		}
	}

	/// <summary>
	/// Does nothing when the menu dialog is unassigned. The animation and button callbacks are
	/// registered by method name on this object, so renaming OnFinishedMenuShowAni,
	/// OnFinishedMenuHideAni or OnSelectInventory breaks them.
	/// </summary>
	public void ShowInventoryMenu()
	{
		if (!(m_kDialogMenu == null))
		{
			m_kEquip.HidePet();
			AllHideDialog();
			m_kDialogMenu.SetActive(true);
			int newItemCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewItemCount();
			int newPetCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewPetCount();
			int enhanceMaterialsNewCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsNewCount();
			// The badge shows the sum, e.g. 2 new items, 1 new pet and 3 new materials give 6.
			m_kDialogMenu.SetInventoryCount(newItemCount + newPetCount + enhanceMaterialsNewCount);
			int evolutionStoneCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneCount();
			m_kDialogMenu.SetEvolutionStoneCount(evolutionStoneCount);
			m_kDialogMenu.ShowAniDelegates(base.gameObject, "OnFinishedMenuShowAni");
			m_kDialogMenu.HideAniDelegates(base.gameObject, "OnFinishedMenuHideAni");
			m_kDialogMenu.MenuBtnDelegates(base.gameObject, "OnSelectInventory");
			m_kDialogMenu.ShowAni();
			// Resetting to -1 means a later hide-finished callback opens no screen until
			// OnSelectInventory sets a new index.
			m_iInventorySceneType = -1;
			m_kDialogSNSMsg.SetActive(true);
			m_kDialogSNSMsg.ShowAni();
			// On the menu, the Android back button goes to the home scene.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = MonoSingletonPersistent<AfGlobalData>.Instance.ChangeHomeScene;
		}
	}

	private void OnFinishedMenuShowAni()
	{
		// The start tutorial runs only while it has not been completed.
		if (!MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial)
		{
			m_kTutorialStartLogic.TutorialStart();
		}
	}

	private void HideInventoryMenu()
	{
		if (!(m_kDialogMenu == null))
		{
			m_kDialogMenu.SetActive(false);
			m_kDialogSNSMsg.SetActive(false);
		}
	}

	private void ShowEquipUI()
	{
		AllHideDialog();
		m_kEquip.ShowUI();
	}

	private void ShowInventoryUI()
	{
		AllHideDialog();
		m_kItemInventory.ShowUI();
	}

	private void ShowItemSynthesisUI()
	{
		AllHideDialog();
		m_kItemSynthesis.ShowUI();
	}

	private void ShowItemEvolutionUI()
	{
		AllHideDialog();
		m_kItemEvolution.ShowUI();
	}

	private void ShowPetSynthesisUI()
	{
		AllHideDialog();
		m_kPetSynthesis.ShowUI();
	}

	private void ShowPetEvolutionUI()
	{
		AllHideDialog();
		m_kPetEvolution.ShowUI();
	}

	private void ShowEvolutionStone()
	{
		AllHideDialog();
		m_kEvolutionStone.ShowUI();
		// Opening the evolution stone screen also sends an update for its new markers.
		m_kInventoryProtocol.SendUpdateEvolutionStoneNew();
	}

	private void OnFinishedMenuHideAni()
	{
		HideInventoryMenu();
		// Values outside 0 to 6, including -1, only hide the menu and open nothing.
		switch (m_iInventorySceneType)
		{
		case 0:
			ShowEquipUI();
			break;
		case 1:
			ShowInventoryUI();
			break;
		case 2:
			ShowItemSynthesisUI();
			break;
		case 3:
			ShowItemEvolutionUI();
			break;
		case 4:
			ShowPetSynthesisUI();
			break;
		case 5:
			ShowPetEvolutionUI();
			break;
		case 6:
			ShowEvolutionStone();
			break;
		}
	}

	public void OnSelectInventory(int a_iIndex)
	{
		// Stored before the hide animations start, because OnFinishedMenuHideAni reads it when
		// they finish.
		m_iInventorySceneType = a_iIndex;
		if (m_kDialogMenu != null)
		{
			m_kDialogMenu.HideAni();
		}
		if (m_kDialogSNSMsg != null)
		{
			m_kDialogSNSMsg.HideAni();
		}
	}

	public void ChangeScene(string a_kChangeScenesName)
	{
		m_kChangeScenesName = a_kChangeScenesName;
		// The cost check applies only while the equip dialog is active. For example, a character
		// cost of 30 against an equipped total of 35 shows the box. OK proceeds anyway, and Cancel
		// sets the lobby's m_iCurrScenes to 4 without sending anything.
		if (m_kDialogEquip != null && m_kDialogEquip.gameObject.activeSelf)
		{
			int equipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage;
			int allEquipCost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllEquipCost(equipPage);
			if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost < allEquipCost)
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowCostOverMsgBox(CostOverMsgBoxOkBtn, CostOverMsgBoxCancelBtn);
			}
			else
			{
				StartCoroutine(CheckChangeEquipInfo());
			}
		}
		else
		{
			StartCoroutine(CheckChangeEquipInfo());
		}
	}

	private void CostOverMsgBoxOkBtn()
	{
		StartCoroutine(CheckChangeEquipInfo());
	}

	private void CostOverMsgBoxCancelBtn()
	{
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.m_iCurrScenes = 4;
			}
		}
	}

	private IEnumerator CheckChangeEquipInfo()
	{
		// Going Home uses the black loading screen. Other targets use the protocol loading screen.
		if (m_kChangeScenesName == "Home")
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		}
		else
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		}
		int iEquipPage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage;
		// Each send runs to completion before the next step, because it is yielded as a nested
		// coroutine.
		if (m_iBeginningPage != iEquipPage)
		{
			yield return StartCoroutine(m_kInventoryProtocol.SendChangeEquipPage(iEquipPage));
		}
		if (m_bSendError)
		{
			m_bSendError = false;
			string kErrorMsg2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorMsg2, OnError);
			yield break;
		}
		// For each page, the first differing slot sends the whole current list once, then the loop
		// breaks. If page 2 slot 4 changed, one SendChangeEquipData(2, list) goes out. The
		// snapshot is indexed by the current list's Count, so a current list longer than six
		// entries goes past the snapshot.
		for (int i = 0; i < 5; i++)
		{
			List<long> kBeginningData = m_kBeginningEquipPageMap[i];
			List<long> kEquipDataList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(i);
			for (int j = 0; j < kEquipDataList.Count; j++)
			{
				if (kEquipDataList[j] != kBeginningData[j])
				{
					yield return StartCoroutine(m_kInventoryProtocol.SendChangeEquipData(i, kEquipDataList));
					break;
				}
			}
			// The error check runs after every page, so a failure stops any later pages from being
			// sent.
			if (!m_bSendError)
			{
				continue;
			}
			m_bSendError = false;
			string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorMsg, OnError);
			yield break;
		}
		// Home releases the mannequin and loads at once. Other targets go through PlayUIHideAni,
		// and FinishedHideAni then loads the scene.
		if (m_kChangeScenesName == "Home")
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			yield return new WaitForSeconds(0.5f);
			MonoSingleton<AfMannequinManager>.Instance.ReleaseMannequin();
			LoadLevelAsync(m_kChangeScenesName);
		}
		else
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
			PlayUIHideAni();
		}
	}

	/// <summary>
	/// Moves the baseline so CheckChangeEquipInfo compares against this page.
	/// </summary>
	public void ChangeBeginningEquipPage(int a_iEquipPage)
	{
		m_iBeginningPage = a_iEquipPage;
	}

	/// <summary>
	/// Overwrites the existing snapshot list in place with the current ids. The page must be a key
	/// from 0 to 4, and the current list must not be longer than six entries.
	/// </summary>
	public void ChangeBeginningEquipData(int a_iEquipPage)
	{
		List<long> list = m_kBeginningEquipPageMap[a_iEquipPage];
		List<long> equipItemList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList(a_iEquipPage);
		for (int i = 0; i < equipItemList.Count; i++)
		{
			list[i] = equipItemList[i];
		}
	}

	/// <summary>
	/// Registers FinishedHideAni as the completion callback on every active dialog and plays its
	/// hide or end animation. A non-empty target scene also shows the loading screen.
	/// </summary>
	private void PlayUIHideAni()
	{
		if (!string.IsNullOrEmpty(m_kChangeScenesName))
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		}
		if (m_kDialogMenu != null && m_kDialogMenu.gameObject.activeSelf)
		{
			m_kDialogMenu.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogMenu.HideAni();
			if (m_kDialogSNSMsg != null)
			{
				m_kDialogSNSMsg.HideAni();
			}
		}
		if (m_kDialogEquip != null && m_kDialogEquip.gameObject.activeSelf)
		{
			// Before the equip dialog hides, the inventory is sorted and the player quads are
			// turned off.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
			m_kEquip.AllActivePlayerQuad(false);
			m_kDialogEquip.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogEquip.HideAni();
		}
		if (m_kDialogInventory != null && m_kDialogInventory.gameObject.activeSelf)
		{
			m_kDialogInventory.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogInventory.HideAni();
		}
		if (m_kDialogSynthesis != null && m_kDialogSynthesis.gameObject.activeSelf)
		{
			m_kDialogSynthesis.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogSynthesis.EndAni();
		}
		if (m_kDialogItemList != null && m_kDialogItemList.gameObject.activeSelf)
		{
			m_kDialogItemList.FinishedHideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogItemList.HideAni();
		}
		if (m_kDialogMateriaList != null && m_kDialogMateriaList.gameObject.activeSelf)
		{
			m_kDialogMateriaList.FinishedHideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogMateriaList.HideAni();
		}
		if (m_kDialogSynthesisReward != null && m_kDialogSynthesisReward.gameObject.activeSelf)
		{
			m_kDialogSynthesisReward.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogSynthesisReward.EndAni();
		}
		if (m_kDialogEvolution != null && m_kDialogEvolution.gameObject.activeSelf)
		{
			m_kDialogEvolution.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogEvolution.EndAni();
		}
		if (m_kDialogPetInfo != null && m_kDialogPetInfo.gameObject.activeSelf)
		{
			m_kDialogPetInfo.FinishedHideAniDeletes(FinishedHideAni);
			m_kDialogPetInfo.HidePositionAni();
		}
		if (m_kDialogItemInfo != null && m_kDialogItemInfo.gameObject.activeSelf)
		{
			m_kDialogItemInfo.HideAniDelegates(base.gameObject, "FinishedHideAni");
			m_kDialogItemInfo.HideAni();
		}
		if (m_kDialogSkillInfo != null && m_kDialogSkillInfo.gameObject.activeSelf)
		{
			m_kDialogSkillInfo.HideAniDelegates(FinishedHideAni);
			m_kDialogSkillInfo.HideAni();
		}
		if (m_kDialogEvolutionStone != null && m_kDialogEvolutionStone.gameObject.activeSelf)
		{
			m_kDialogEvolutionStone.HideAniDelegates(FinishedHideAni);
			m_kDialogEvolutionStone.HideAni();
		}
	}

	private void FinishedHideAni()
	{
		// An empty target means staying in the scene. A pending item-sell flag reopens the item
		// inventory, and otherwise the player cameras are turned off and the menu returns.
		if (m_kChangeScenesName == string.Empty)
		{
			if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = false;
				m_iInventorySceneType = 1;
				ShowInventoryUI();
			}
			else
			{
				m_kEquip.AllActivePlayerCamera(false);
				m_kEquip.AllActivePlayerZoomCamera(false);
				ShowInventoryMenu();
			}
		}
		else
		{
			MonoSingleton<AfMannequinManager>.Instance.ReleaseMannequin();
			LoadLevelAsync(m_kChangeScenesName);
			// The name is cleared after the load starts, so a repeated callback takes the
			// stay-in-scene branch.
			m_kChangeScenesName = string.Empty;
		}
	}

	private void LoadLevelAsync(string scene)
	{
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(scene);
	}

	/// <summary>
	/// Only the local page changes here. The server learns of it in CheckChangeEquipInfo, when it
	/// differs from m_iBeginningPage.
	/// </summary>
	public void OnChangeEquipPage(int a_iPage)
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage = a_iPage;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_EquipPageSlide, false, 0f, 0f);
	}

	/// <summary>
	/// Recovery after a failed send: it releases the lobby, destroys the global data and UI
	/// objects, stops all sounds, and reloads from the "DataDownLoad" scene.
	/// </summary>
	private void OnError()
	{
		m_bSendError = false;
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.Release();
			}
		}
		UnityEngine.Object.Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		UnityEngine.Object.Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}

	private enum eInventorySceneType
	{
		IST_Selete = 0,
		IST_Equip = 1
	}

	/// <summary>
	/// These values are the ones stored in m_iInventorySceneType and matched by the switch in
	/// OnFinishedMenuHideAni.
	/// </summary>
	public enum eInventoryType
	{
		IT_Menu = -1,
		IT_Equip = 0,
		IT_Inventory = 1,
		IT_ItemSynthesis = 2,
		IT_ItemEvolution = 3,
		IT_PetSynthesis = 4,
		IT_PetEvolution = 5,
		IT_EvolutionStone = 6,
		eMax_InventoryType = 7
	}
}
