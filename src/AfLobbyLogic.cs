/*
 * Runs the persistent lobby shell that sits above the lobby's content scenes. It keeps itself, its
 * protocol component and the UI_Lobby object alive across scene loads, picks the first content
 * scene from global battle flags, and routes menu buttons to scene changes. m_iCurrScenes holds a
 * numeric code for the active content scene, and ChangeScene reads it to find the current scene's
 * controller, so callers update the code only after calling ChangeScene. Stamina shows as a
 * one-second countdown that asks the server for fresh values at each cycle boundary and on resume;
 * a pause longer than two hours tears everything down and loads DataDownLoad.
 */
using System;
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AfLobbyLogic : MonoBehaviour
{
	/// <summary>
	/// Awake passes this logic to it so the reply to SendChargeStamina can call back
	/// RetChargeStamina. It is kept alive across loads and destroyed by Release.
	/// </summary>
	public AfLobbyProtocol m_kProtocol;
	
	/// <summary>
	/// Found by name in Awake; if no UI_Lobby object exists it stays null, and Release skips it.
	/// </summary>
	private GameObject m_kUI;

	public AfDialog m_kDialogBlack = null;
	public AfDialogCharInfo m_kDialogCharInfo = null;
	public AfDialogLobbyMenu m_kDialogLobbyMenu = null;
	public AfDialogBG m_kDialogBG = null;

	/// <summary>
	/// Set by SetStaminaInfo each time it runs, true when stamina equals its maximum;
	/// OnApplicationPause reads it on resume to decide whether to ask the server again.
	/// </summary>
	private bool m_bfullStamina = false;
	/// <summary>
	/// Seconds in one countdown cycle. The remaining time is taken modulo this value, so 600 shows
	/// at most 9:59 and triggers a server request whenever the remainder reaches zero.
	/// </summary>
	private float m_fRecoveryStaminaTime = 600;
	
	/// <summary>
	/// Code of the active content scene: 1 Home, 3 DungeonList, 4 Inventory, 5 Messenger, 6 Gacha,
	/// 7 Option, 9 Shop, 10 BattleReward, 11 MultiReward. OnMenuBtn ignores every button while it
	/// is 8.
	/// </summary>
	public int m_iCurrScenes;
	
	/// <summary>
	/// Menu index saved by OnMenuBtn before CheckInventoryCount, so the target survives while the
	/// lack-of-space popup is open and its callbacks still know where to go.
	/// </summary>
	private int m_iBtnIndex = 0;

	// Use this for initialization
	private void Awake()
	{
		// These objects outlive the async scene loads started below; Release is what destroys them
		// again.
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(m_kProtocol); 
		m_kProtocol.SetLogic(this);
		m_kUI = GameObject.Find("UI_Lobby");
		if(m_kUI != null)
		{
			DontDestroyOnLoad(m_kUI);
		}

		if(m_kDialogCharInfo != null)
		{
			m_kDialogCharInfo.SetActive(false);
		}
		
		if(m_kDialogLobbyMenu != null)
		{
			m_kDialogLobbyMenu.SetActive(false);
			m_kDialogLobbyMenu.SetLogic(this);
		}	
		
		if(m_kDialogBlack != null)
		{
			m_kDialogBlack.SetActive(false);
		}
		
		// 안드로이드 뒤로 가기 버튼 활성화
		MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox.m_bAndroidBackBtnDelegate = true;
		// Runs after the dialogs are hidden. m_kDialogBG is used there without a null check, so it
		// has to be assigned.
		AddScenes();
	}
	
	private void AddScenes()
	{
		// Checks run in priority order: a cleared battle beats a cleared multi battle, which beats
		// a give-up. With none set, Home opens with the home background; every other case keeps
		// the base background.
		eBGType kBGType = eBGType.eBase;
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear == true)
		{
			m_iCurrScenes = 10; //보상연출
			
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("BattleReward");
		}
		else if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bMultiBattleClear == true)
		{
			m_iCurrScenes = 11;  //멀티보상연출
			
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("MultiReward");
		}
		else if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleGiveUp == true)
		{
			// Only the give-up flag is cleared here. The two clear flags stay set, and Start reads
			// them to hold back the world music.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleGiveUp = false;
			m_iCurrScenes = 3;
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DungeonList");
		}
		else
		{
			m_iCurrScenes = 1;  
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Home");
			kBGType = eBGType.eHome;
		}
		
		m_kDialogBG.ShowBG(kBGType);
	}

	// Use this for initialization
	private void Start()
	{
		MonoSingletonPersistent<AfSoundManager>.Instance.InitSoundManager((int)eSceneType.eST_Lobby);
		
		// 배경음악 출력
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear == false && 
		   MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bMultiBattleClear == false)
		{
			// Played only when neither clear flag is set, so it does not start while BattleReward
			// or MultiReward is loading.
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0.5f, 0.5f);
		}
		
		// The char info and menu dialogs are shown first, so the stamina reply has a dialog to
		// update. Index 0 is the Home entry in OnMenuBtn.
		ShowCharInfo();
		ShowMenu();
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(0);
		
		// First stamina request; its reply reaches RetChargeStamina through the protocol and
		// starts the countdown.
		SendChargeStamina();
	}
	
	public void ShowLobbyMenu()
	{
		if(m_kDialogLobbyMenu == null)
		{
			return;
		}
		
		m_kDialogLobbyMenu.SetActive(true);
	}
	
	public void HideLobbyMenu()
	{
		if(m_kDialogLobbyMenu == null)
		{
			return;
		}
		
		m_kDialogLobbyMenu.SetActive(false);
	}
	
	public void Release()
	{
		if(m_kUI != null)
		{
			Destroy(m_kUI);
		}
		
		Destroy(m_kProtocol);
		
		Destroy(this);
	}
	
	public void SendChargeStamina()
	{
		// The loading overlay stays up until RetChargeStamina hides it. The protocol calls that
		// method on success and on error codes alike.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1f);
		m_kProtocol.SendChargeStamina();
	}
	
	public void RetChargeStamina()
	{
		// SetStaminaInfo already takes one second off the fresh remain time and may start a
		// countdown coroutine itself.
		SetStaminaInfo();
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		//시간 갱신
		StopAllCoroutines();
		StartCoroutine("UpdataStamina");
	}
	
	// AfDialogCharInfo -----------------------------------------------------------
	public void ShowCharInfo()
	{
		if(m_kDialogCharInfo == null)
		{
			return;
		}
		
		m_kDialogCharInfo.SetActive(true);
		
		m_kDialogCharInfo.SetName(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName);		
		m_kDialogCharInfo.SetLv(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
		m_kDialogCharInfo.SetCoin(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin);
		m_kDialogCharInfo.SetCash(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel);
		
		// The option button on this dialog goes through OnOptionBtn, which takes the same path as
		// menu index 6.
		m_kDialogCharInfo.SetOptionBtn(OnOptionBtn);
		
		UpdataCharExp();
	}
	
	public void HideCharInfo()
	{
		if(m_kDialogCharInfo == null)
		{
			return;
		}
		
		m_kDialogCharInfo.SetActive(false);
	}

	void UpdataCharExp()
	{
		if(m_kDialogCharInfo == null)
		{
			return;
		}
		
		// Progress is current exp over current plus remaining exp. For example, 300 exp with 700
		// still to go gives 300 / 1000 = 0.3.
		float fExp = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / 
					 (float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + 
					 MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp);
		
		m_kDialogCharInfo.SetExpProgress(fExp);
	}
	
	/// <summary>
	/// One tick of the countdown: it waits a second, then SetStaminaInfo decides whether to start
	/// the next tick.
	/// </summary>
	public IEnumerator UpdataStamina()
	{
		// 1초 기달
		yield return new WaitForSeconds(1.0f);
		SetStaminaInfo();
	}
	
	private void SetStaminaInfo()
	{
		if(m_kDialogCharInfo != null)
		{
			string sTime = string.Empty;
			
			int iCurrStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina;
			int iMaxStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
			float fMod = 0;
			
			if(iCurrStamina == iMaxStamina)
			{
				m_bfullStamina = true;
				// When full, the time label gets output word 96 and the remaining time is zeroed.
				// No tick is scheduled, so the countdown stops until the next server request.
				sTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(96);
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime = 0;
			}
			else
			{
				m_bfullStamina = false;
				// Each call takes one second off the stored remaining time, so the global value
				// itself is the countdown.
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime -= 1;
				
				// Example: remaining 725 drops to 724, and 724 % 600 = 124, shown as 2:04.
				// Remaining 601 drops to 600, the remainder is 0, and a server request replaces
				// the next tick.
				fMod = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime % m_fRecoveryStaminaTime;
				
				int iMin =  (int)(fMod / 60f);					// 분
				int iSec =  (int)(fMod % 60f);					// 초
				
				// Minutes are unpadded and seconds are padded to two digits, e.g. 0:07.
				string sMin = iMin.ToString("0");
				string sSec = iSec.ToString("00");
				
				sTime = sMin +":"+ sSec;
			}
			
			m_kDialogCharInfo.SetMovementTime(sTime);
			m_kDialogCharInfo.SetMovement(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina, 
										  MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina);
			
			float fMoveProgress = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina / 
								  (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
			
			m_kDialogCharInfo.SetMovementProgress(fMoveProgress);
			
			// Nothing is scheduled when full. Otherwise a zero remainder marks a cycle boundary,
			// so the server is asked for new values instead of ticking on; SendChargeStamina
			// brings the loading overlay back.
			if(m_bfullStamina == false)
			{
				if (fMod == 0)
				{
					SendChargeStamina();
				}
				else
				{
					StartCoroutine("UpdataStamina");
				}
			}
		}
	}
	
	public void PlayStaminaAni(int a_iBeforStamina, int a_iCurrStamina)
	{
		if(m_kDialogCharInfo == null)
		{
			return;
		}

		// Both raw values become fractions of the current maximum. For example, 30 to 50 of 100
		// animates from 0.3 to 0.5.
		float fFinishedPrev = (float)a_iBeforStamina / MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
		float fFinished = (float)a_iCurrStamina / MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
		
		m_kDialogCharInfo.PlayStaminaAni(fFinishedPrev, fFinished);
		
		// Reaching the maximum shows the same word-96 label that SetStaminaInfo uses for the full
		// state.
		if (a_iCurrStamina == MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina)
		{
			string sMin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(96);
			m_kDialogCharInfo.SetMovementTime(sMin);
		}
	}
	
	public void ShowOptionBtn(bool a_bShow)
	{
		if(m_kDialogCharInfo == null)
		{
			return;
		}
		
		m_kDialogCharInfo.ShowOptionBtn(a_bShow);
	}
	
	// AfDialogLobbyMenu ---------------------------------------------------------
	public void ShowMenu()
	{
		if(m_kDialogLobbyMenu == null)
		{
			return;
		}
		
		m_kDialogLobbyMenu.SetActive(true);
		// Icon backgrounds are reset each time the menu is shown, then the badge counts are
		// refreshed.
		m_kDialogLobbyMenu.ResetIconBG();
		
		UpdataMenuUI();
	}
	
	public void UpdataMenuUI()
	{
		if(m_kDialogLobbyMenu == null)
		{
			return;
		}
		
		int iFriend = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendCount();
		int iRequest = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewFriendRequestCount();
		int iInbox = MonoSingletonPersistent<AfGlobalData>.Instance.m_kMessengerData.GetNewInBoxCount();
		// The messenger badge sums new friends, new requests and new inbox entries; the inventory
		// badge below sums four counters the same way.
		int iMessenger = iFriend + iRequest + iInbox;
		
		int iItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewItemCount();
		int iPet = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewPetCount();
		int iStone = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEvolutionStoneCount();
		int iMaterials = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEnhanceMaterialsNewCount();
		int iInventory = iItem + iPet + iStone + iMaterials;
		
		int iFriendGacha = 0;
		int iPremiumGacha = 0;
		
		// The gacha badge counts how many pulls the balances afford, using integer division: 250
		// friend points at 100 per pull gives 2. A balance of zero or less skips the division and
		// counts 0.
		if(0 < MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint)
		{
			iFriendGacha = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint / 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendPoint;
		}
		
		if(0 < MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel)
		{
			iPremiumGacha = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel / 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
		}
		
		// 집 우편
		int iHome = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetNewMailCount();
		// The home badge adds new mail and daily missions not yet succeeded.
		iHome += MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOnDayMissionNotSuccessCount();

		m_kDialogLobbyMenu.SetMenuCount(AfDialogLobbyMenu.eUiType.eUI_Home, iHome);
		m_kDialogLobbyMenu.SetMenuCount(AfDialogLobbyMenu.eUiType.eUI_Messenger, iMessenger);
		m_kDialogLobbyMenu.SetMenuCount(AfDialogLobbyMenu.eUiType.eUI_Inventory, iInventory);
		m_kDialogLobbyMenu.SetMenuCount(AfDialogLobbyMenu.eUiType.eUI_Gacha, iFriendGacha + iPremiumGacha);
	}
	
	//-----------------------------------------------------------------------------
	public void OnMenuBtn(int a_iIndex)
	{
		if(m_iCurrScenes == 8)
		{
			return;
		}
		
		// 던젼에서 이동할때 컴넷 사용중지
		if(m_iCurrScenes == 3)
		{
			// This runs before the switch, so any button pressed in DungeonList disconnects the
			// socket, even when the switch then stays in that scene.
			MonoSingletonPersistent<ClientSocketProcess>.Instance.Disconnect();
		}
		
		// The selection is recorded before the switch, so it changes even on paths that return
		// early.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(a_iIndex);
		
		switch(a_iIndex)
		{
		case 0:
			// Pressing Home inside Home acts only when CheckHomeType is false, and then passes an
			// empty name to AfHome; the scene code stays 1.
			if(m_iCurrScenes == 1)
			{
				GameObject kHome = GameObject.Find("AfHome");
				if(kHome != null)
				{
					bool bSceneType = kHome.GetComponent<AfHome>().CheckHomeType();
					if(bSceneType == false)
					{
						kHome.GetComponent<AfHome>().ChangeScene(string.Empty);
					}
				}
			}
			else
			{
				// ChangeScene reads the old code to find the controller, so the code is updated
				// only after the call.
				ChangeScene("Home");
				m_iCurrScenes= 1;
			}
			break;
		case 1:
			// In DungeonList, the button passes an empty name to the dungeon controller, unless
			// that controller is missing or already at eWorld.
			if(m_iCurrScenes == 3)
			{
				GameObject kDungeonList = GameObject.Find("AfDungeonListLogic");
				
				if(kDungeonList == null)
				{
					return;
				}
				
				AfDungeonListLogic kLogic = kDungeonList.GetComponent<AfDungeonListLogic>();
				if(kLogic.m_eSceneType == AfDungeonListLogic.eDungeonType.eWorld)
				{
					return;
				}
				
				kLogic.ChangeScene(string.Empty);
			}
			else if(m_iCurrScenes == 5 || m_iCurrScenes == 6 || m_iCurrScenes == 1 || m_iCurrScenes == 9 || m_iCurrScenes == 4 || m_iCurrScenes == 7)
			{
				// From codes 1, 4, 5, 6, 7 and 9, the dungeon button first checks inventory space;
				// from any other code, such as 10 or 11, it does nothing.
				m_iBtnIndex = a_iIndex;
				
				CheckInventoryCount();
			}
			break;
		case 2:
			if(m_iCurrScenes == 4)
			{
				AfInventoryLogic kLogic = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>();
				// A sub-scene type of -1 makes the button do nothing. Gacha (0), messenger (-1)
				// and option (-1) below follow the same pattern.
				if(kLogic.m_iInventorySceneType == -1)
				{
					return;
				}
				
				kLogic.ChangeScene(string.Empty);
			}
			else
			{
				ChangeScene("Inventory");
				m_iCurrScenes= 4;
			}
			break;
		case 3:
			if(m_iCurrScenes == 9)
			{
				AfShop kShop = GameObject.Find("AfShop").GetComponent<AfShop>();
				// In Shop, the controller is told to change only when it is not already at eMenu.
				if(kShop._eSceneType != AfShop.eSceneType.eMenu)
				{
					kShop.ChangeScene(string.Empty);
				}
			}
			else
			{
				ChangeScene("Shop");
				m_iCurrScenes = 9;
			}
			break;
		case 4:
			if(m_iCurrScenes == 6)
			{
				AfGachaLogic kLogic = GameObject.Find("AfGachaLogic").GetComponent<AfGachaLogic>();
				if(kLogic.m_iSceneType == 0)
				{
					return;
				}
				kLogic.ChangeScene(string.Empty);
			}
			else if(m_iCurrScenes == 5 || m_iCurrScenes == 3 || 
				m_iCurrScenes == 1 || m_iCurrScenes == 9 || m_iCurrScenes == 4 || m_iCurrScenes == 7)
			{
				// Gacha is entered only from codes 1, 3, 4, 5, 7 and 9, and without the inventory
				// check the dungeon button uses.
				ChangeScene("Gacha");
				m_iCurrScenes = 6;
			}		
			
			break;
		case 5:
			if(m_iCurrScenes == 5)
			{
				AfMessengerLogic kLogic = GameObject.Find("AfMessengerLogic").GetComponent<AfMessengerLogic>();
				
				// Types 0 to 3 all pass an empty name to the messenger controller; -1 or any other
				// value leaves it as it is.
				if(kLogic.m_iSceneType == -1)
				{
					return;
				}
				else if(kLogic.m_iSceneType == 0)
				{
					kLogic.ChangeScene(string.Empty);
				}
				else if(kLogic.m_iSceneType == 1 || 
						kLogic.m_iSceneType == 2 ||
						kLogic.m_iSceneType == 3)
				{
					kLogic.ChangeScene(string.Empty);
				}
			} 
			else
			{
				ChangeScene("Messenger");
				m_iCurrScenes = 5;
			}
			break;
		case 6:
			if(m_iCurrScenes == 7)
			{
				AfOptionLogic kLogic = GameObject.Find("OptionLogic").GetComponent<AfOptionLogic>();
				if(kLogic.m_iSceneType == -1)
				{
					return;
				}
				kLogic.ChangeScene(string.Empty);
			}
			else
			{
				ChangeScene("Option");
				m_iCurrScenes= 7;
			}
			break;
		}
	}
	
	private void CheckInventoryCount()
	{
		// The test is strictly greater than the maximum: with a maximum of 100, 101 items open the
		// lack-of-space popup, while exactly 100 go straight on.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < 
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
		{
			// Shows a black overlay under the popup, which ChangeScene hides again. AfBuyInventory
			// runs one of the three callbacks after the matching button's hide animation.
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
			MonoSingletonPersistent<AfBuyInventory>.Instance.SetLackHideAniDelegate(OnFinishedExpansionBtnHideAni, 
				OnFinishedSellBtnHideAni, OnFinishedSynthesisBtnHideAni);
			MonoSingletonPersistent<AfBuyInventory>.Instance.ShowLackInventory();
		}
		else
		{
			string sScneName = string.Empty;
			int iSceneNumber = 0;
			// Maps the saved menu index to a scene name and code. An index outside 0 to 6 leaves
			// an empty name and code 0.
			switch(m_iBtnIndex)
			{
			case 0:
				sScneName = "Home";
				iSceneNumber = 1; 
				break;
			case 1:
				sScneName = "DungeonList";
				iSceneNumber = 3;
				break;
			case 2:
				sScneName = "Inventory";
				iSceneNumber = 4;
				break;
			case 3:
				sScneName = "Shop";
				iSceneNumber = 9;
				break;
				
			case 4:
				sScneName = "Gacha";
				iSceneNumber = 6;
				break;
				
			case 5:
				sScneName = "Messenger";
				iSceneNumber = 5; 
				break;
				
			case 6:
				sScneName = "Option";
				iSceneNumber = 7;
				break;
			}
			
			ChangeScene(sScneName);
			m_iCurrScenes = iSceneNumber;
		}
	}
	
	private void OnFinishedExpansionBtnHideAni()
	{
		string sScneName = string.Empty;
		int iSceneNumber = 0;
		// Index 1 goes to DungeonList with world, zone and stage reset to 0; any other index goes
		// to Gacha.
		if(m_iBtnIndex == 1)
		{
			sScneName = "DungeonList";
			iSceneNumber = 3;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = 0;	
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = 0;	
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex = 0;
		}
		else
		{
			sScneName = "Gacha";
			iSceneNumber = 6;
		}
		
		ChangeScene(sScneName);
		m_iCurrScenes = iSceneNumber;
	}
	
	private void OnFinishedSellBtnHideAni()
	{
		// Outside Inventory, the sell flag is set and Inventory is loaded. Inside Inventory, the
		// overlay is hidden here because ChangeScene is not called, and the flag is set only when
		// the sub-scene type is not 1.
		if(m_iCurrScenes != 4)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
			ChangeScene("Inventory");
			m_iCurrScenes = 4;
		}
		else
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
			AfInventoryLogic kLogic = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>();
			if(kLogic.m_iInventorySceneType != 1)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
				kLogic.ChangeScene(string.Empty);
			}
		}
	}
	
	private void OnFinishedSynthesisBtnHideAni()
	{
		// Works like the sell path but without the flag; inside Inventory, a sub-scene type of -1
		// leaves it unchanged.
		if(m_iCurrScenes != 4)
		{
			ChangeScene("Inventory");
			m_iCurrScenes = 4;
		}
		else
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
			AfInventoryLogic kLogic = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>();
			if(kLogic.m_iInventorySceneType != -1)
			{
				kLogic.ChangeScene(string.Empty);
			}
		}
	}
	
	private void ChangeScene(string a_kSceneName)
	{
		// Hidden on every scene change, including the popup callbacks above.
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	
		// Dispatches on the scene being left: that scene's controller, found by object name, does
		// the actual change. Codes 8, 10, 11 and any unlisted code hit no case, so only the
		// overlay is hidden.
		switch(m_iCurrScenes)
		{
		case 1:
			AfHome kHome = GameObject.Find("AfHome").GetComponent<AfHome>();
			kHome.ChangeScene(a_kSceneName);
			break;
		case 3:
			AfDungeonListLogic kDungeonList = GameObject.Find("AfDungeonListLogic").GetComponent<AfDungeonListLogic>();
			kDungeonList.ChangeScene(a_kSceneName);
			break;
		case 4:
			AfInventoryLogic kInventoryList = GameObject.Find("AfInventoryLogic").GetComponent<AfInventoryLogic>();
			kInventoryList.ChangeScene(a_kSceneName);
			break;
		case 9:
			AfShop kShop = GameObject.Find("AfShop").GetComponent<AfShop>();
			kShop.ChangeScene(a_kSceneName);
			break;
		case 6:
			AfGachaLogic kGacha = GameObject.Find("AfGachaLogic").GetComponent<AfGachaLogic>();
			kGacha.ChangeScene(a_kSceneName);
			break;
		case 5:
			AfMessengerLogic kMessenger = GameObject.Find("AfMessengerLogic").GetComponent<AfMessengerLogic>();
			kMessenger.ChangeScene(a_kSceneName);
			break;
		case 7:
			AfOptionLogic kOption = GameObject.Find("OptionLogic").GetComponent<AfOptionLogic>();
			kOption.ChangeScene(a_kSceneName);
			break;
		}
	}
	
	private void OnOptionBtn()
	{
		OnMenuBtn(6);
	}
	
	public IEnumerator WaitAndLoad(string a_kSceneName) 
	{
		// A zero-second wait still yields, so the load starts on a later frame rather than inside
		// the caller's frame.
		yield return new WaitForSeconds(0);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync(a_kSceneName);
	}
	
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            /// 게임을 Pause 시키는 코드
			PlayerPrefsManager.SetString("PauseDate", System.DateTime.Now.ToString());
			PlayerPrefsManager.Save();
        }
        else
        {
			// Asks the server again unless the last SetStaminaInfo saw full stamina and stamina is
			// still at the maximum.
			if (m_bfullStamina == false || 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina != MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina)
			{
				SendChargeStamina();
			}
			
            /// 게임 Pause를 푸는 코드
			string sDate = PlayerPrefsManager.GetString("PauseDate", string.Empty);
			
			DateTime kDate;
			// A missing or unparsable date leaves the running session as it is.
			if (DateTime.TryParse(sDate, out kDate))
			{
				// 게임 재시작 코드 
				TimeSpan spanTime = DateTime.Now.Subtract(kDate);
				// For example, a 3-hour pause gives 3.0 > 2.0 and a restart, while 1.5 hours keeps
				// the session.
				if (spanTime.TotalHours > 2.0) 
				{
					
					MonoSingletonPersistent<AFServerLog>.Instance.EventLog(new object[]{"Restart game", sDate, spanTime.TotalHours});
					
					// Release destroys this lobby, its protocol and its UI. The global data and UI
					// singletons are destroyed too, and sound stops before DataDownLoad loads.
					Release();
					Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
                    Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
                    MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll(0f);
					MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
				}
			}
			
        }
    }
}
