/*
 * Runs the post-battle reward screen. A protocol object is registered in Start and receives reward
 * data through the public setters: a reward summary, earned item entries and bonus-box candidates.
 * ShowGetItem fills the get-item dialog and wires its animation callbacks. Those callbacks then
 * walk m_iShowItemProductionIndex through the earned items. When an item or pet index has not been
 * taken before, a full-screen 3D production runs, followed by an item or pet info dialog, and the
 * walk pauses on m_bNewItem until that dialog closes. The bonus boxes are then opened through
 * server round trips guarded by m_bSend. A second chain runs from stage clear through friendly
 * rewards, friend request, event popup and inventory check, and ends by loading the DungeonList or
 * Inventory scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AnimationOrTween;

public class AfBattleRewardLogic : MonoBehaviour {
	/// <summary>
	/// Network side of the screen. Start registers this component on it with SetLogic. Bonus picks,
	/// bonus retries and friend invites are sent through it, and SendGetBonusItem waits on its
	/// bonus coroutine before reading the result.
	/// </summary>
	public AfBattleRewardProtocol m_kProtocol;
	/// <summary>
	/// Server reward summary stored by SetRewardInfo. Coin, exp, level, jewel and pet flags are
	/// read from it. Only ShowRewardInfoUI checks it for null; FinishedGetCoinAni,
	/// ShowStageClearUI, ShowFriendlyReward and the bonus coin update dereference it directly, so
	/// it must be set before they run.
	/// </summary>
	public AfRewardInfo m_kRewardInfo;
	
	/// <summary>
	/// Every dialog below is dereferenced in Start to hide it, so each must be assigned in the
	/// scene before the component starts.
	/// </summary>
	public AfDialogBase m_kDialogBase;
	public AfUIDialogRewardInfo m_kDialogRewardInfo;
	public AfDialogRankUp m_kDialogRankUp;
	public AfDialogStageClear m_kDialogStageClear;
	public AfDialogZoneClear m_kDialogZoneClear;
	public AfDialogGetItemList m_kDialogGetItemList;
	public AfDialogItemInfo m_kDialogItemInfo;
	public AfDialogPetInfo m_kDialogPetInfo;
	public AfDialogFriendRequest m_kDialogFriendRequest;
	public AfDialogFriendlyLevelUp m_kDialogFriendlyLevelUp;
	public AfDialogGrade m_kDialogGrade;
	public GameObject m_k3DCamera;
	public GameObject m_kGetItemCamera;
	
	/// <summary>
	/// Pools of 3D box and egg objects used by MakeGetItemObj. GetBoxObjPool and GetEggObjPool pick
	/// the normal, rare or gold pool by grade threshold.
	/// </summary>
	public AfObjectPool m_kBoxObjPool_Gold;
	public AfObjectPool m_kBoxObjPool_Normal;
	public AfObjectPool m_kBoxObjPool_Rare;
	public AfObjectPool m_kEggObjPool_Gold;
	public AfObjectPool m_kEggObjPool_Normal;
	public AfObjectPool m_kEggObjPool_Rare;
	
	public GameObject m_kProduction;
	
	/// <summary>
	/// Start collects these six objects into m_kProduction3DObjList in the order gold, rare, normal
	/// box, then gold, rare, normal egg.
	/// </summary>
	public GameObject m_kProduction3DBox_Gold;
	public GameObject m_kProduction3DBox_Rare;
	public GameObject m_kProduction3DBox_Nornal;
	public GameObject m_kProduction3DEgg_Gold;
	public GameObject m_kProduction3DEgg_Rare;
	public GameObject m_kProduction3DEgg_Nornal;
	public GameObject m_kPetCamera;
	public GameObject m_kPetZoomCamera;
	
	/// <summary>
	/// Earned rewards in arrival order, filled by AddRewardGetItemInfo. An entry's position is also
	/// its slot in the get-item dialog and the suffix of its render texture. An entry counts as
	/// item, pet or materials by the first non-null data field. Otherwise it is treated as an
	/// evolution stone looked up by m_kEvolutionStoneIndex.
	/// </summary>
	private List<AfRewardItemInfo> m_kRewardItemDataList = new List<AfRewardItemInfo>();
	/// <summary>
	/// Bonus-box candidates. A nonzero m_iCoin makes an entry a coin reward; otherwise m_iIndex is
	/// looked up in the item, pet, evolution stone and materials tables. Entries are removed as
	/// boxes open: the matched one in SendGetBonusItem, and from the front in AllOpenBoundsItem.
	/// </summary>
	private List<AfRewardBonusItemInfo> m_kRewardBonusDataList = new List<AfRewardBonusItemInfo>();
	/// <summary>
	/// Result of the latest bonus pick, stored by SetSeletcedBonusInfo. SendGetBonusItem reads it
	/// right after the protocol's SendSelectBonusReward coroutine returns, so it must be filled by
	/// then.
	/// </summary>
	private AfRewardBonusItemInfo m_kSelectedBounsData;
	
	private List<GameObject> m_kProduction3DObjList = new List<GameObject>();
	
	/// <summary>
	/// Cursor into m_kRewardItemDataList for the reveal sequence. PlayIconAni advances it for items
	/// that are not new, and ShowGetItemInfo advances it after a first-acquisition production. When
	/// it equals the list Count, the bonus phase starts.
	/// </summary>
	private int m_iShowItemProductionIndex = 0;
	/// <summary>
	/// Slot of the last clicked bonus box. It indexes m_bGetBonunsItemList, which has three
	/// entries, so it must stay in 0..2.
	/// </summary>
	private int m_iBonusBoxClickIndex = 0;
	/// <summary>
	/// Number of bonus picks requested so far. Each pick is sent to the server with this count, so
	/// the first pick is 1 and the second is 2. Once it reaches 2, ShowGetItemBtn no longer offers
	/// the continue button.
	/// </summary>
	private int m_iBonusCount = 0;
	/// <summary>
	/// True while a first-acquisition production and its info dialog are running.
	/// OnFinishedGetItemBoxAni returns immediately while it is set, which pauses the reveal until
	/// ShowGetItemInfo clears it.
	/// </summary>
	private bool m_bNewItem = false;
	/// <summary>
	/// Set when a retry request succeeds and consumed by the next box click. Every click after the
	/// first needs it.
	/// </summary>
	private bool m_bBoundsAgain = false;
	/// <summary>
	/// Set once by OnEndBtn. After that, both the continue and end buttons do nothing.
	/// </summary>
	private bool m_bBoundsEnd = false;
	
	/// <summary>
	/// One opened flag per bonus box slot; Start creates three. AllOpenBoundsItem fills only the
	/// slots still false.
	/// </summary>
	private List<bool> m_bGetBonunsItemList = new List<bool>();
	
	/// <summary>
	/// Blocks overlapping server requests for bonus pick, bonus retry and friend invite. It is set
	/// before a send and cleared when the response handling runs. For invites, RetFriendRequest
	/// clears it.
	/// </summary>
	private bool m_bSend = false;
	
	/// <summary>
	/// SetLogic runs first so the protocol has this logic registered before SendToDayEventPopup
	/// goes out at the end of Start. All dialogs and both pet cameras start hidden, and the reward
	/// flow reveals them one at a time.
	/// </summary>
	void Start () {
		m_kProtocol.SetLogic(this);
		m_kDialogBase.SetActive(false);
		m_kDialogRewardInfo.SetActive(false);
		m_kDialogRankUp.SetActive(false);
		m_kDialogStageClear.SetActive(false);
		m_kDialogZoneClear.SetActive(false);
		m_kDialogItemInfo.SetActive(false);
		m_kDialogGetItemList.SetActive(false);
		m_kDialogPetInfo.SetActive(false);
		m_kDialogFriendRequest.SetActive(false);
		m_kDialogFriendlyLevelUp.SetActive(false);
		m_kDialogGrade.SetActive(false);
		
		m_kProduction3DObjList.Add(m_kProduction3DBox_Gold);
		m_kProduction3DObjList.Add(m_kProduction3DBox_Rare);
		m_kProduction3DObjList.Add(m_kProduction3DBox_Nornal);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Gold);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Rare);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Nornal);
		
		// Exactly three slot flags are created, one per bonus box. AllOpenBoundsItem loops over
		// this count.
		for(int i = 0 ; i < 3; ++i)
		{
			m_bGetBonunsItemList.Add(false);
		}
		
		m_kPetCamera.SetActive(false);
		m_kPetZoomCamera.SetActive(false);
		
		// The lobby menu and option button are hidden for the whole reward screen. ResetBattleInfo
		// shows the option button again before any scene change.
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobby)
		{
			kLobby.HideLobbyMenu();
			kLobby.ShowOptionBtn(false);
		}
		
		m_kProtocol.SendToDayEventPopup();
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
	}
	
	// 서버에서 받은 정보 확인
	public void SetRewardInfo(AfRewardInfo a_kInfo)
	{
		m_kRewardInfo = a_kInfo;
	}
	
	public void AddRewardGetItemInfo(AfRewardItemInfo a_kInfo)
	{
		// Null entries are dropped, so every index in the list points at a real reward.
		if(a_kInfo == null) return;
		m_kRewardItemDataList.Add(a_kInfo);
	}
	
	public void AddRewardBonusItemInfo(AfRewardBonusItemInfo a_kInfo)
	{
		if(a_kInfo == null) return;
		
		m_kRewardBonusDataList.Add(a_kInfo);
	}
	
	public void SetSeletcedBonusInfo(AfRewardBonusItemInfo a_kInfo)
	{
		m_kSelectedBounsData = a_kInfo;
	}
	
	/// <summary>
	/// Toggles the lobby's character-info and background dialogs together. They are hidden during
	/// the 3D production and shown again when the item or pet info dialog closes, or when the pet
	/// info opens.
	/// </summary>
	private void SetActiveBGDialog(bool a_bShow)
	{
		// BG, 캐릭터 정보
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobby)
		{
			kLobby.m_kDialogCharInfo.SetActive(a_bShow);
			kLobby.m_kDialogBG.SetActive(a_bShow);
		}
	}
	
	// 얻은 아이템 오브젝트 생성 및 카메라 렌더링
	public void MakeGetItemObj()
	{
		// Takes one pooled box or egg per earned reward and parents it under the get-item camera
		// at x = 100 * (i + 1), so slots do not overlap: entry 0 sits at x = 100 and entry 2 at x
		// = 300. Pets use eggs; items, materials and evolution stones use boxes.
		for(int i = 0 ; i < m_kRewardItemDataList.Count; ++i)
		{
			AfObjectPool kObj = null;
			if(m_kRewardItemDataList[i].m_kItemData != null)
			{
				kObj = GetBoxObjPool(m_kRewardItemDataList[i].m_kItemData.m_iGradeType);
			}
			else if(m_kRewardItemDataList[i].m_kPetData != null)
			{
				kObj = GetEggObjPool(m_kRewardItemDataList[i].m_kPetData.m_iGradeType);
			}
			else if(m_kRewardItemDataList[i].m_kMaterialsData != null)
			{
				kObj = GetBoxObjPool(m_kRewardItemDataList[i].m_kMaterialsData.m_iGrade);
			}
			else
			{
				// Evolution stones have no grade of their own. Type 1 is placed with grade eGreat
				// - 1, which is below the gold threshold of GetBoxObjPool. Any other type uses
				// eMax - 1.
				AfEvolutionStoneData kData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(m_kRewardItemDataList[i].m_kEvolutionStoneIndex);
				if(kData.iType == 1)	// 축진
					kObj = GetBoxObjPool((int)AfUserGradeInfo.eGrdade.eGreat - 1);
				else
					kObj = GetBoxObjPool((int)AfUserGradeInfo.eGrdade.eMax - 1);
			}
			
			GameObject Obj = kObj.GetObject();
			Obj.transform.parent = m_kGetItemCamera.transform;
			Obj.transform.localPosition = new Vector3(100.0f * (i + 1), 0.0f, 0.0f);
			
			Camera kCamera = Obj.GetComponent<Camera>();
			if(kCamera != null)
			{
				// Each slot renders into its own texture, Gacha_0, Gacha_1 and so on, matched to
				// the entry index. If the texture does not load, the camera keeps its current
				// target.
				string strPath = "Prefabs/UI/GachaRenderTexture/Gacha_";
				strPath += i.ToString();
				RenderTexture kTexture = Resources.Load(strPath) as RenderTexture;
				if(kTexture != null)
				{
					kCamera.targetTexture = kTexture;
				}

				// The camera is switched off and back on right after its target texture is
				// assigned.
				kCamera.enabled = false;
				kCamera.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Grade thresholds: below eRare gives the normal pool, below eGreat gives rare, and anything
	/// else gives gold. A grade equal to eRare therefore lands in the rare pool. GetEggObjPool and
	/// the production model choice use the same thresholds.
	/// </summary>
	private AfObjectPool GetBoxObjPool(int a_iGrade)
	{
		AfObjectPool kObj = null;
		
		if(a_iGrade < (int)AfUserGradeInfo.eGrdade.eRare)		// Normal
			kObj = m_kBoxObjPool_Normal;
		else if(a_iGrade < (int)AfUserGradeInfo.eGrdade.eGreat)	// Rare
			kObj = m_kBoxObjPool_Rare;
		else													// Gold
			kObj = m_kBoxObjPool_Gold;
		
		return kObj;
	}
	
	private AfObjectPool GetEggObjPool(int a_iGrade)
	{
		AfObjectPool kObj = null;
		
		if(a_iGrade < (int)AfUserGradeInfo.eGrdade.eRare)		// Normal
			kObj = m_kEggObjPool_Normal;
		else if(a_iGrade < (int)AfUserGradeInfo.eGrdade.eGreat)	// Rare
			kObj = m_kEggObjPool_Rare;
		else													// Gold
			kObj = m_kEggObjPool_Gold;
		
		return kObj;
	}
	
	// 확인 받은 정보 등장 시키기
	public void ShowGetItem()
	{
		// 획득 아이템 다이얼로그
		m_kDialogGetItemList.SetActive(true);
		
		// 아이템 획득 처리
		for(int i = 0 ; i < m_kRewardItemDataList.Count; ++i)
		{
			// 아이템 아이콘 정보 입력
			AfGetItemInfo kIconInfo = new AfGetItemInfo();
			
			// Each earned entry becomes icon info in slot i. Only weapons carry an attribute for
			// items, while pets always take their first attribute. Materials get equip type 7 and
			// no grade. Evolution stones get the normal-grade background, a type-based grade, and
			// the extra true flag.
			if(m_kRewardItemDataList[i].m_kItemData != null)
			{
				kIconInfo.m_kIconName = m_kRewardItemDataList[i].m_kItemData.m_kIconName;
				kIconInfo.m_kIconBgName = m_kRewardItemDataList[i].m_kItemData.m_kIconBgName;
				kIconInfo.m_iEquipType = m_kRewardItemDataList[i].m_kItemData.m_iEquipType;
				kIconInfo.m_iGradeType = m_kRewardItemDataList[i].m_kItemData.m_iGradeType;
				
				if(kIconInfo.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
				{
					kIconInfo.m_iAttributeType = m_kRewardItemDataList[i].m_kItemData.m_iAttributeTypeList[0];
				}
				
				m_kDialogGetItemList.SetItemIconListInfo(i, kIconInfo);
			}
			else if(m_kRewardItemDataList[i].m_kPetData != null)
			{
				kIconInfo.m_kIconName = m_kRewardItemDataList[i].m_kPetData.m_kIconName;
				kIconInfo.m_kIconBgName = m_kRewardItemDataList[i].m_kPetData.m_kIconBgName;
				kIconInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.ePet;
				kIconInfo.m_iGradeType = m_kRewardItemDataList[i].m_kPetData.m_iGradeType;
				kIconInfo.m_iAttributeType = m_kRewardItemDataList[i].m_kPetData.m_iAttributeTypeList[0];
				
				m_kDialogGetItemList.SetItemIconListInfo(i, kIconInfo);
			}
			else if(m_kRewardItemDataList[i].m_kMaterialsData != null)
			{
				kIconInfo.m_kIconName = m_kRewardItemDataList[i].m_kMaterialsData.m_kIconName;
				kIconInfo.m_kIconBgName = m_kRewardItemDataList[i].m_kMaterialsData.m_kIconNameBG;
				kIconInfo.m_iEquipType = 7;//강화재
				
				m_kDialogGetItemList.SetItemIconListInfo(i, kIconInfo);
			}
			else
			{
				AfEvolutionStoneData kData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(m_kRewardItemDataList[i].m_kEvolutionStoneIndex);
				
				kIconInfo.m_kIconName = kData.kIconName;
				kIconInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)AfUserGradeInfo.eGrdade.eNormal);
				kIconInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.eEvolutionStone;
				
				if(kData.iType == 1)	// 축진
					kIconInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eGreat - 1;
				else
					kIconInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eMax - 1;
				
				m_kDialogGetItemList.SetItemIconListInfo(i, kIconInfo, true);
			}
		}
		
		// 보너스 아이템 획득 처리
		for(int i = 0; i < m_kRewardBonusDataList.Count; ++i)
		{
			// 보너스 아이템 아이콘 정보 입력
			AfGetBonusItemInfo kIconInfo = new AfGetBonusItemInfo();
			
			// A candidate with coin 0 is looked up in all four tables by the same index. The first
			// match in the order item, pet, evolution stone, materials is used. If no table
			// matches, slot i is left unset.
			if(m_kRewardBonusDataList[i].m_iCoin == 0)
			{
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(m_kRewardBonusDataList[i].m_iIndex);
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_kRewardBonusDataList[i].m_iIndex);	
				AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(m_kRewardBonusDataList[i].m_iIndex);
				AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(m_kRewardBonusDataList[i].m_iIndex);
				
				if(kItemData != null)
				{
					kIconInfo.m_kIconName = kItemData.m_kIconName;
					kIconInfo.m_kIconBgName = kItemData.m_kIconBgName;
					kIconInfo.m_iEquipType = kItemData.m_iEquipType;
					kIconInfo.m_iGradeType = kItemData.m_iGradeType;
					
					if(kIconInfo.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
					{
						kIconInfo.m_iAttributeType = kItemData.m_iAttributeTypeList[0];
					}
					
					m_kDialogGetItemList.SetBonusItemInfo(i, kIconInfo);
				}
				else if(kPetData != null)
				{
					kIconInfo.m_kIconName = kPetData.m_kIconName;
					kIconInfo.m_kIconBgName = kPetData.m_kIconBgName;
					kIconInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.ePet;
					kIconInfo.m_iGradeType = kPetData.m_iGradeType;
					kIconInfo.m_iAttributeType = kPetData.m_iAttributeTypeList[0];
					
					m_kDialogGetItemList.SetBonusItemInfo(i, kIconInfo);
				}
				else if(kStoneData != null)
				{
					kIconInfo.m_kIconName = kStoneData.kIconName;
					kIconInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)AfUserGradeInfo.eGrdade.eNormal);
					kIconInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.eEvolutionStone;
					
					if(kStoneData.iType == 1)	// 축진
						kIconInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eGreat - 1;
					else
						kIconInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eMax - 1;
					
					m_kDialogGetItemList.SetBonusItemInfo(i, kIconInfo, true);
				}else if(kData != null)
				{
					kIconInfo.m_kIconName = kData.m_kIconName;
					kIconInfo.m_kIconBgName = kData.m_kIconNameBG;
					kIconInfo.m_iEquipType = 7;//강화재
						
					m_kDialogGetItemList.SetBonusItemInfo(i, kIconInfo,true);
				}
			}
			else
			{
				// Coin candidates carry only the amount; no icon or grade is set.
				kIconInfo.m_iCoin = m_kRewardBonusDataList[i].m_iCoin;
				m_kDialogGetItemList.SetBonusItemInfo(i, kIconInfo);	
			}
		}
		
		// 와르륵 애니메이션
		m_kDialogGetItemList.AniDelegates(OnFinishedGetItemShowAni, OnFinishedGetItemHideAni);
		// All dialog callbacks are wired before ShowAni starts. The show finish goes to
		// OnFinishedGetItemShowAni. The box and icon animation finishes both go to
		// OnFinishedGetItemBoxAni, which drives the reveal. The no-icon finish goes to the bonus
		// phase.
		m_kDialogGetItemList.ShowBoxAniDelegates(OnFinishedGetBoxAni);
		m_kDialogGetItemList.ShowNotIconAniDelegates(OnFinishedNotIconAni);
		m_kDialogGetItemList.ShowIconAniDelegates(OnFinishedGetItemBoxAni);
		// 보너스 아이템 삭션!!!!
		m_kDialogGetItemList.BonusBoxDelegates(OnBonusBoxBtn);
		// Continue asks for another bonus pick for jewels, and End opens the remaining boxes and
		// closes the dialog.
		m_kDialogGetItemList.BtnDelegates(OnContinuationBtn, OnEndBtn);
		
		// 아이템 획득 창 보여주기
		m_kDialogGetItemList.ShowAni();
	}
	
	private void OnFinishedGetItemShowAni()
	{
		// With no earned items, the empty-state display is shown instead of the box animation. The
		// no-icon path then leads to the bonus phase through OnFinishedNotIconAni.
		if(m_kRewardItemDataList.Count == 0)		// 획득 아이템 없음
			m_kDialogGetItemList.ShowNotItem();
		else
			StartCoroutine(m_kDialogGetItemList.ShowGetItemBox(m_kRewardItemDataList.Count));
	}
	
	private void OnFinishedNotIconAni()
	{
		// 보스 아이템 보여주기 연출 시작
		PlayBonusGetItem();
	}
	
	// 박스 튀어 오르기 애니, 박스 대신에 아이콘 애니시작
	private void OnFinishedGetBoxAni()
	{
		// A box animation finishing is treated the same as an icon animation finishing.
		OnFinishedGetItemBoxAni();
	}
	
	// 아이콘 튀어 오르기 끝난 후 해당 기능 생산
	private void OnFinishedGetItemBoxAni()
	{
		// One step of the reveal. It returns while a production is active. At the end of the list
		// it starts the bonus phase. Otherwise it reveals the entry at the cursor. Example with
		// three entries, none new: each call shows the entry, PlayIconAni moves the cursor on, and
		// OnFinishedIconAni calls back after 1 s. After the third call the cursor is 3, so the
		// next call starts the bonus phase.
		if(m_bNewItem == true)
			return;

		if(m_kRewardItemDataList.Count == m_iShowItemProductionIndex)
		{
			PlayBonusGetItem();
		}
		else
		{
			// Only items and pets have first-acquisition productions; evolution stones and
			// materials skip this check. If neither item nor pet data is present, index 0 is
			// checked.
			if(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kEvolutionStoneIndex == 0 && m_kRewardItemDataList[m_iShowItemProductionIndex].m_kMaterialsData == null)
			{
				int iItemIndex = 0;
				if(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData != null)
				{
					iItemIndex = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData.m_iIndex;
				}
				else if(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kPetData != null)
				{
					iItemIndex = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kPetData.m_iIndex;
				}

				// The index is recorded as taken right away, so a later entry with the same index
				// is checked against the updated record.
				bool bTakeItem = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(iItemIndex);
				if(bTakeItem == false)
				{
					m_bNewItem = true;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(iItemIndex);
					StartCoroutine(PlayNewItemProduction());
				}
			}
			
			// Entries flagged m_bBounds also play their extra image animation. The last argument
			// is false when a production is starting.
			if(m_kRewardItemDataList[m_iShowItemProductionIndex].m_bBounds)
			{
				StartCoroutine(m_kDialogGetItemList.ShowPlayBoundsImgAni(m_iShowItemProductionIndex, m_bNewItem == false));
			}
			
			if(m_bNewItem == false)
			{
				StartCoroutine(OnFinishedIconAni());
			}

			// For a new item, the slot's icon and box animations are delayed by 1 s. Otherwise
			// they start immediately.
			float fWaitTime = m_bNewItem == true ? 1.0f : 0.0f;
			PlayIconAni(fWaitTime);
		}
	}
	
	private void PlayIconAni(float a_fWaitTime)
	{
		// Plays the slot effect, then the icon and box animations for the current slot after the
		// given delay. The cursor moves only when no production is pending, because the production
		// and the info dialog still read the current index; ShowGetItemInfo advances it for them.
		m_kDialogGetItemList.ShowEffect(m_iShowItemProductionIndex);
		StartCoroutine(m_kDialogGetItemList.PlayIconAni(a_fWaitTime, m_iShowItemProductionIndex));
		StartCoroutine(m_kDialogGetItemList.PlayBoxAni(a_fWaitTime, m_iShowItemProductionIndex, false));
		
		if(m_bNewItem == false)
			m_iShowItemProductionIndex++;
	}
	
	private IEnumerator OnFinishedIconAni()
	{
		// Waits 1 s after an entry is revealed, then triggers the next reveal step; this keeps the
		// walk going for entries that are not new.
		yield return new WaitForSeconds(1.0f);
		OnFinishedGetItemBoxAni();
	}
	
	// 최초 획득 생산
	private IEnumerator PlayNewItemProduction()
	{
		// Waiting zero seconds still yields at least one frame. The white fade then runs for 0.5
		// s, and ShowGetItemProduction waits the same 0.5 s before swapping in the 3D scene.
		yield return new WaitForSeconds(0.0f);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		StartCoroutine(ShowGetItemProduction());
	}
	
	// 생산 시작 하기
	private IEnumerator ShowGetItemProduction()
	{
		yield return new WaitForSeconds(0.5f);
		
		// The production prefab is loaded asynchronously while the screen is white. The fade-out
		// starts only after loading completes.
		ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/Gacha_BG_3D", typeof(GameObject));
		yield return resourcesRequest;
		
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		
		// Play Sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GachaStart);
		
		// The current slot's icon is changed, and the get-item list and lobby dialogs are hidden
		// so only the 3D production shows.
		m_kDialogGetItemList.ChangeIcon(m_iShowItemProductionIndex);
		// 겟아이템 보스트에 안보이게 하던가
		m_kDialogGetItemList.SetActive(false);
		
		SetActiveBGDialog(false);
		
        // Hide Dialog
        AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
        // The lobby menu is hidden here as well as the two dialogs SetActiveBGDialog handles. This
        // lobby lookup has no null check.
        kLobby.m_kDialogCharInfo.SetActive(false);
        kLobby.m_kDialogLobbyMenu.SetActive(false);
        kLobby.m_kDialogBG.SetActive(false);
		
		GameObject Obj = resourcesRequest.asset as GameObject;
		// The production control calls ShowDialogGrade at its grade moment and
		// OnFinishedGachaProduction when done. The prefab copy is placed at y = 10.
		Obj = Instantiate(Obj) as GameObject;
		
		// 연출 컨트롤 스크립트
		AfGachaProductionControl kControl = Obj.GetComponent<AfGachaProductionControl>();
		kControl.m_kShowGradeDelegate = ShowDialogGrade;
		kControl.m_kFinishedDelegate = OnFinishedGachaProduction;
		Obj.transform.localPosition = new Vector3(0.0f, 10.0f, 0.0f);
		
		// 연출 등급 정보
		int iGrade = 0;
		// The grade comes from the item, else the pet, else stays 0. It selects the production
		// table row that drives every random choice below.
		AfItemData kItemData = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData;
		AfPetData kPetData = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kPetData;
		if(kItemData != null)
		{
			iGrade = kItemData.m_iGradeType;
		}
		else if(kPetData != null)
		{
			iGrade = kPetData.m_iGradeType;
		}
		AfGachaProductionData kData = MonoSingletonPersistent<AfGachaProductionTable>.Instance.GetGachaProductionData(iGrade);
		
		// 카펫, 상자, 팽이 설정
		GameObject objCarpet_1 = Obj.transform.Find("Carpet_1A").gameObject;
		GameObject objCarpet_2 = Obj.transform.Find("Carpet_1B").gameObject;
		
		// Random.Range with integer arguments excludes the maximum, so the roll is 1..99. A table
		// value of 30 shows carpet A on rolls 1..30 and carpet B otherwise. A value of 0 or less
		// always shows carpet B.
		if(0 < kData.Gacha_Production_1[0])
		{
			int iRandom = Random.Range(1, 100);
			if(iRandom <= kData.Gacha_Production_1[0])
				objCarpet_1.SetActive(true);
			else
				objCarpet_2.SetActive(true);
		}
		else
			objCarpet_2.SetActive(true);
		
		GameObject objLihgt_1 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2A").gameObject;
		GameObject objLihgt_2 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2B").gameObject;
		
		// Same roll rule for the two light effects: the first table value is the chance for light
		// A, and light B is shown otherwise.
		if(0 < kData.Gacha_Production_2[0])
		{
			int iRandom = Random.Range(1, 100);
			if(iRandom <= kData.Gacha_Production_2[0])
				objLihgt_1.SetActive(true);
			else
				objLihgt_2.SetActive(true);
		}
		else
			objLihgt_2.SetActive(true);
		
		// 상자 파티클
		List<GameObject> kEffectList = new List<GameObject>();
		// Stage-3 box-open particles. They line up by position with the entries of
		// Gacha_Production_3.
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3A").gameObject);
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3B").gameObject);
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3C").gameObject);
		
		List<GameObject> kList = new List<GameObject>();
		
		// 예비
		if(kItemData != null)
		{
			// Item rewards show box models and anything else shows egg models, ordered normal,
			// rare, gold to match the grade checks below.
			kList.Add(Obj.transform.Find("GP_Item_Box_Open_Normal").gameObject);
			kList.Add(Obj.transform.Find("GP_Item_Box_Open_Rare").gameObject);
			kList.Add(Obj.transform.Find("GP_Item_Box_Open_Gold").gameObject);
		}
		else
		{
			kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Normal").gameObject);
			kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Rare").gameObject);
			kList.Add(Obj.transform.Find("GP_Item_Egg_Open_Gold").gameObject);
		}
		
		if(iGrade < (int)AfUserGradeInfo.eGrdade.eRare)			// Normal
			kList[0].SetActive(true);
		else if(iGrade < (int)AfUserGradeInfo.eGrdade.eGreat)	// Rare
			kList[1].SetActive(true);
		else													// Gold
			kList[2].SetActive(true);

		// One roll is shared across all entries. Entries are scanned in order, zeros are skipped,
		// and the first entry not below the roll activates its effect. For example, [50, 80, 99]
		// with roll 65 skips 50 and activates B. If every entry is below the roll, no effect
		// shows.
		int iRandom3 = Random.Range(1, 100);
		for(int i = 0; i < kData.Gacha_Production_3.Count; ++i)
		{
			if(0 == kData.Gacha_Production_3[i])
				continue;
			
			if(iRandom3 <= kData.Gacha_Production_3[i])
			{
				kEffectList[i].SetActive(true);
				break;
			}
		}
		
		List<GameObject> kLastList = new List<GameObject>();
		kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4A").gameObject);
		kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4B").gameObject);
		kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4C").gameObject);
		kLastList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_4D").gameObject);
		
		// Same cumulative-threshold scan for the four stage-4 effects, using a fresh roll.
		int iRandom4 = Random.Range(1, 100);
		for(int i = 0; i < kData.Gacha_Production_4.Count; ++i)
		{
			if(0 == kData.Gacha_Production_4[i])
				continue;
			
			if(iRandom4 <= kData.Gacha_Production_4[i])
			{
				kLastList[i].SetActive(true);
				break;
			}
		}
	}
	
	private void ShowDialogGrade()
	{
		// Shows the grade dialog for the entry at the cursor. Weapons and pets pass their first
		// attribute and other items pass 0. If neither data field is set, nothing is shown.
		AfItemData kItemData = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData;
		AfPetData kPetData = m_kRewardItemDataList[m_iShowItemProductionIndex].m_kPetData;
		if(kItemData != null)
		{
			if(kItemData.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
				m_kDialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_iAttributeTypeList[0]);
			else
				m_kDialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, 0);
		}
		else if(kPetData != null)
		{
			m_kDialogGrade.ShowAni(kPetData.m_kIconName, kPetData.m_kIconBgName, (int)AfEquipTableInfo.eEquipType.ePet, kPetData.m_iGradeType, kPetData.m_iAttributeTypeList[0]);
		}
	}
	
	private void OnFinishedGachaProduction()
	{
		// A 1 s white fade covers the end of the production before ShowGetItemInfo swaps in the
		// info dialog.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(1.0f);
		StartCoroutine(ShowGetItemInfo());
	}
	
	// 획득 아이템 확인 팝업 보여주기
	private IEnumerator ShowGetItemInfo()
	{
		// Waits out the fade, then fades back and opens the matching info dialog. It then clears
		// m_bNewItem and advances the cursor. The reveal resumes only when that dialog's hide
		// callback calls OnFinishedGetItemBoxAni.
		yield return new WaitForSeconds(1.0f);
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(1.0f));
		
		m_kDialogGrade.SetActive(false);
		
		// Entries without item data go to the pet path. If the pet data is also null, SetPetInfo
		// returns early but the pet dialog still opens.
		if(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData != null)
			ShowItemInfo(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kItemData);
		else
			ShowPetInfo(m_kRewardItemDataList[m_iShowItemProductionIndex].m_kPetData);
		
		m_bNewItem = false;
		m_iShowItemProductionIndex++;
	}
	
	private void ShowItemInfo(AfItemData a_kData)
	{
		// Opens the item info dialog with only an OK button. Closing it runs
		// OnFinishedItemInfoHideAni, which resumes the reveal.
		if(m_kDialogItemInfo == null) return;
		if(a_kData == null) return;
		
		// Play Sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem);
		
		m_kDialogItemInfo.SetActive(true);
		m_kDialogItemInfo.SetUp();
		m_kDialogItemInfo.ResetDialog();
		
		// 다이얼로그 버튼 설정
		m_kDialogItemInfo.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
		// These callbacks are passed by method name as strings, so renaming
		// OnFinishedItemInfoHideAni or OnItemInfoOkBtn needs these strings changed too.
		m_kDialogItemInfo.HideAniDelegates(this.gameObject, "OnFinishedItemInfoHideAni");
		m_kDialogItemInfo.OkBtnDelegates(this.gameObject, "OnItemInfoOkBtn");		//취소 버튼하고 OK 버튼하고 한방에
		
		// 아이템 정보
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);
		// The plus count shown beside the name is looked up by the item's guid in the inventory.
		m_kDialogItemInfo.SetItemName(a_kData.m_kName, iPlusCount);
		m_kDialogItemInfo.SetItemLv(a_kData.m_iLv, a_kData.m_iMaxLv);
		m_kDialogItemInfo.SetGrade(a_kData.m_iGradeType);
		m_kDialogItemInfo.SetItemDesc(a_kData.m_kDesc);
		m_kDialogItemInfo.SetCost(a_kData.m_iCost);
		
		// 아이템 아이콘
		int iAttributeType = 0;
		if(a_kData.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
			iAttributeType = a_kData.m_iAttributeTypeList[0];
		m_kDialogItemInfo.SetItemIcon(a_kData.m_iEquipType, a_kData.m_iGradeType, a_kData.m_kIconName, a_kData.m_kIconBgName, iAttributeType);
		
		m_kDialogItemInfo.SetNextLvUpExp(a_kData.m_iRemainExp);
		// Below max level, the bar is exp / (exp + remaining exp). For example, 30 and 70 give
		// 0.3.
		if(a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			m_kDialogItemInfo.ShowMaxLv(true);
		}
		else
		{
			float fExp = (float)a_kData.m_iExp / (float)(a_kData.m_iExp + a_kData.m_iRemainExp);
			m_kDialogItemInfo.SetProgressBarExp(fExp);
			m_kDialogItemInfo.ShowMaxLv(false);
		}
		
		if(a_kData.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
			SetItemInfoWeaponValus(a_kData);
		else
			SetItemInfoDefenseValus(a_kData);
		
		// 스킬 정보
		m_kDialogItemInfo.ShowNotSkill(0, true);
		m_kDialogItemInfo.ShowNotSkill(1, true);
		for(int i = 0 ; i < a_kData.m_kSkillList.Count; ++i)
		{
			int iSkillIndex = a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillData = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			
			if(kSkillData == null) continue;
			
			m_kDialogItemInfo.ShowNotSkill(i, false);
			m_kDialogItemInfo.SetSkill(i, kSkillData.kName, kSkillData.kDesc, a_kData.m_kSkillList[i].iLv, kSkillData.iMaxLv);
			
			// A skill at max level shows a full bar. Otherwise its bar is exp / (exp + remaining),
			// or 0 when nothing remains. For example, 20 and 60 give 0.25.
			bool bMaxLv = a_kData.m_kSkillList[i].iLv == kSkillData.iMaxLv ? true : false;
			m_kDialogItemInfo.ShowSkillMaxLv(i, bMaxLv);
			m_kDialogItemInfo.ShowSkillProgressBar(i, true);
			
			if(bMaxLv == false)
			{
				float fProgress = 0.0f;
				if(0 < a_kData.m_kSkillList[i].iRamainExp)
				{
					fProgress = (float)a_kData.m_kSkillList[i].iExp / (float)(a_kData.m_kSkillList[i].iExp + a_kData.m_kSkillList[i].iRamainExp);
				}
				m_kDialogItemInfo.SetSkillProgressBar(i, fProgress);
			}
			else
			{
				m_kDialogItemInfo.SetSkillProgressBar(i, 1.0f);
			}
		}
		
		m_kDialogItemInfo.ShowAni();
	}
	
	/// <summary>
	/// Weapons show attack in row 0 and critical in row 1. The bonus text "+N" appears only when
	/// the plus count is positive. Attack is truncated to int and critical is printed as a float,
	/// so a plus value of 12.7 shows "+12" for attack and "+12.7" for critical.
	/// </summary>
	private void SetItemInfoWeaponValus(AfItemData a_kItemData)
	{
		if(a_kItemData == null || m_kDialogItemInfo == null)
		{
			return;
		}
		
		// 공격력
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kPlusAttack = string.Empty;
		if(0 < a_kItemData.m_iPlusAttack)
		{
			kPlusAttack = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, a_kItemData.m_iPlusAttack)).ToString();
			kPlusAttack = "+" + kPlusAttack;
		}
		m_kDialogItemInfo.SetItemValue(0, kAttack, a_kItemData.m_iAttack, kPlusAttack);
		
		// 크리티컬
		string kCritical = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		string kPlusCritical = string.Empty;
		if(0 < a_kItemData.m_iPlusCritcal)
		{
			kPlusCritical = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, a_kItemData.m_iPlusCritcal).ToString();
			kPlusCritical = "+" + kPlusCritical;
		}
		m_kDialogItemInfo.SetItemValue(1, kCritical, a_kItemData.m_iCritcal, kPlusCritical);
	}

	/// <summary>
	/// Non-weapon items show only HP in row 0, with the plus bonus truncated to int.
	/// </summary>
	private void SetItemInfoDefenseValus(AfItemData a_kItemData)
	{
		if(a_kItemData == null || m_kDialogItemInfo == null)
		{
			return;
		}
		
		// HP
		string kHP = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlusHP = string.Empty;
		if(0 < a_kItemData.m_iPlusHp)
		{
			kPlusHP = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, a_kItemData.m_iPlusHp)).ToString();
			kPlusHP = "+" + kPlusHP;
		}
		m_kDialogItemInfo.SetItemValue(0, kHP, a_kItemData.m_iHp, kPlusHP);
	}
	
	public void HideItemInfo()
	{
		m_kDialogItemInfo.SetActive(false);
	}
	
	/// <summary>
	/// Hides the item dialog, brings back the get-item list with effects cleared, and restores the
	/// lobby dialogs. It then resumes the reveal; m_bNewItem was already cleared, so the step goes
	/// ahead.
	/// </summary>
	private void OnFinishedItemInfoHideAni()
	{
		HideItemInfo();
		
		// 획득아이템 패널 보이기.
		m_kDialogGetItemList.SetActive(true);
		m_kDialogGetItemList.HideAllEffect();
		
		SetActiveBGDialog(true);
		// 현재 진행 아이템 표시 석방
		OnFinishedGetItemBoxAni();
	}
	
	private void OnItemInfoOkBtn()
	{
		// OK only starts the hide animation; the rest of closing happens in
		// OnFinishedItemInfoHideAni.
		m_kDialogItemInfo.HideAni();
	}
	
	private void ShowPetInfo(AfPetData a_kData)
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		// The pet camera is switched on to render the mannequin. Unlike the item path, the lobby
		// dialogs are restored as soon as the pet dialog opens.
		m_kPetCamera.SetActive(true);
		m_kDialogPetInfo.SetActive(true);
		m_kDialogPetInfo.SetUp();
		SetPetInfo(a_kData);
		SetPetInfoDeletes();
		m_kDialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
		m_kDialogPetInfo.ShowAlphaAni();
		
		// Play Sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem);
		
		SetActiveBGDialog(true);
	}
	
	private void ShowPetMannequin(int a_iPetIndex)
	{
		// The mannequin is built under the object named "3D_PetObject". Nothing is shown if the
		// pet index is missing from the pet table.
		AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kData == null)
		{
			return;
		}
		
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}
	
	private void SetPetInfo(AfPetData a_kData)
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		if(a_kData == null)
		{
			return;
		}
		
		// Fills the pet dialog: element from the first attribute, plus count by guid, friendly
		// level and ratio from the friendly table, master mark, and exp bar as exp / (exp +
		// remaining). Stats use rows 0 HP, 1 attack and 2 critical. The HP and attack bonuses are
		// truncated to int; the critical bonus keeps its fraction.
		ShowPetMannequin(a_kData.m_iIndex);
		
		// 타이틀
		string kTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		m_kDialogPetInfo.SetTitle(kTitle);
		
		// 속성
		m_kDialogPetInfo.SetElement(a_kData.m_iAttributeTypeList[0]);
		
		// 정보
		int iPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_kData.m_lGuid);
		m_kDialogPetInfo.SetName(a_kData.m_kName, iPlusCount);
		m_kDialogPetInfo.SetGrade(a_kData.m_iGradeType);
		m_kDialogPetInfo.SetCost(a_kData.m_iCost);
		m_kDialogPetInfo.SetLv(a_kData.m_iLv, a_kData.m_iMaxLv);
		string kFriendlyLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		float fFriendlyExpRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		string kFriendlyExpRatioText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		m_kDialogPetInfo.SetFriendly(kFriendlyLv, fFriendlyExpRatio, kFriendlyExpRatioText, false);
		
		m_kDialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex));
		
		if(a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			m_kDialogPetInfo.ShowMaxLv(true);
		}
		else
		{
			m_kDialogPetInfo.ShowMaxLv(false);
			m_kDialogPetInfo.SetNextLvUpExp(a_kData.m_iRemainExp);
			
			float fExpProgress = (float)a_kData.m_iExp / (float)(a_kData.m_iExp + a_kData.m_iRemainExp);
			m_kDialogPetInfo.SetProgressBarExp(fExpProgress);
		}
		
		// 능력치
		string kHP = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string kPlusHP= string.Empty;
		if(0 < a_kData.m_iPlusHp)
		{
			int iPlusValue = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)AfEquipTableInfo.eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eHP, a_kData.m_iPlusHp);
			kPlusHP = iPlusValue.ToString();
			kPlusHP = "+" + kPlusHP;
		}
		m_kDialogPetInfo.SetValue(0, kHP, a_kData.m_iAddCharHp, kPlusHP);
		
		string kAttack = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string kPlusAttack= string.Empty;
		if(0 < a_kData.m_iPlusAttack)
		{
			int iPlusValue = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)AfEquipTableInfo.eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eAttack, a_kData.m_iPlusAttack);
			kPlusAttack = iPlusValue.ToString();
			kPlusAttack = "+" + kPlusAttack;
		}
		m_kDialogPetInfo.SetValue(1, kAttack, a_kData.m_iAttack, kPlusAttack);
		
		string kCritical = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		string kPlusCritical= string.Empty;
		if(0 < a_kData.m_iPlusCritcal)
		{
			float iPlusValue = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus((int)AfEquipTableInfo.eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eCritical, a_kData.m_iPlusCritcal);
			kPlusCritical = iPlusValue.ToString();
			kPlusCritical = "+" + kPlusCritical;
		}
		m_kDialogPetInfo.SetValue(2, kCritical, a_kData.m_iCritcal, kPlusCritical);
		
		// 설명
		m_kDialogPetInfo.SetPetDesc(a_kData.m_kDesc);
		
		// 스킬 정보
		m_kDialogPetInfo.ShowNotSkill(0, true);
		// Skill slots follow the same rule as in ShowItemInfo: both start empty, and each skill
		// found in the table fills its slot with a level and progress bar.
		m_kDialogPetInfo.ShowNotSkill(1, true);
		for(int i = 0 ; i < a_kData.m_kSkillList.Count; ++i)
		{
			int iSkillIndex = a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillData = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			
			if(kSkillData == null)
			{
				continue;
			}
			
			m_kDialogPetInfo.ShowNotSkill(i, false);
			m_kDialogPetInfo.SetSkillInfo(i, kSkillData.kName, a_kData.m_kSkillList[i].iLv, kSkillData.iMaxLv, kSkillData.kDesc);
			
			m_kDialogPetInfo.ShowSkillProgressBar(i, true);
			bool bMaxLv = a_kData.m_kSkillList[i].iLv == kSkillData.iMaxLv ? true : false;
			if(bMaxLv)
			{
				m_kDialogPetInfo.SetSkillProgressBar(i, 1.0f);
				m_kDialogPetInfo.ShowSkillMaxLv(i, true);
			}
			else
			{
				m_kDialogPetInfo.ShowSkillMaxLv(i, false);
				float fProgress = 0.0f;
				if(0 < a_kData.m_kSkillList[i].iRamainExp)
				{
					fProgress = (float)a_kData.m_kSkillList[i].iExp / (float)(a_kData.m_kSkillList[i].iExp + a_kData.m_kSkillList[i].iRamainExp);
				}
				m_kDialogPetInfo.SetSkillProgressBar(i, fProgress);
			}
		}
	}
	
	private void SetPetInfoDeletes()
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		// Back and OK both close the dialog through OnPetInfoBack. The equip, like and unlike
		// buttons get null callbacks on this screen.
		m_kDialogPetInfo.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		m_kDialogPetInfo.BackBtnDeletes(OnPetInfoBack);
		m_kDialogPetInfo.OkBtnDeletes(OnPetInfoBack);
		m_kDialogPetInfo.EquipBtnDeletes(null);
		m_kDialogPetInfo.LikeBtnDeletes(null);
		m_kDialogPetInfo.UnLikeBtnDeletes(null);
	}
	
	private void HidePetMannequin()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}
	
	private void OnPetInfoBack()
	{
		if(m_kDialogPetInfo == null)
		{
			return;
		}
		
		// Starts the fade-out and removes the mannequin. OnFinishedPetInfoHideAni continues once
		// the fade ends.
		m_kDialogPetInfo.HideAlphaAni();
		HidePetMannequin();
	}
	
	private void OnFinishedPetInfoHideAni()
	{
		// Turns off the pet camera and dialog, brings back the get-item list, and resumes the
		// reveal at the already advanced cursor.
		m_kPetCamera.SetActive(false);
		m_kDialogPetInfo.SetActive(false);
		
		m_kDialogGetItemList.SetActive(true);
		m_kDialogGetItemList.HideAllEffect();
		SetActiveBGDialog(true);
		// 현재 진행 아이템 표시 석방
		OnFinishedGetItemBoxAni();
	}

	// 보너스 획득 함수 구간-------------------------------------
	private void PlayBonusGetItem()
	{
		// Starts the move animation that leads into the bonus boxes.
		m_kDialogGetItemList.PlayMoveAni();
	}
	
	// 간도가 나왔다!
	private void OnBonusBoxBtn(int a_iIndex)
	{
		// 보내기 중
		if(m_bSend == true)
			return;
		
		// The first box click is always accepted. Every later click needs m_bBoundsAgain, which
		// only a successful retry sets, and the click consumes it. Clicks are also ignored while a
		// request is in flight.
		if(0 < m_iBonusCount)
		{
			if(m_bBoundsAgain == false)
				return;
			m_bBoundsAgain = false;
		}
		
		// The incremented count is what the server receives: 1 for the first pick and 2 for the
		// pick after a retry.
		m_iBonusCount++;
		m_iBonusBoxClickIndex = a_iIndex;	// 보너스 일때만 쓰는 코드
		
		// The flag is set before the coroutine starts, so a second click in the same frame is
		// rejected.
		m_bSend = true;
		StartCoroutine(SendGetBonusItem(m_iBonusCount));
	}

	// 보너스 획득 셋팅
	private IEnumerator SendGetBonusItem(int a_iIndex)
	{
		// Waits for the protocol's request coroutine. After it returns, m_kSelectedBounsData is
		// read as the server's result.
		yield return StartCoroutine(m_kProtocol.SendSelectBonusReward(a_iIndex));
		
		// 보내기 종료
		m_bSend = false;
		
		// Finds the candidate that matches the result: either the same nonzero coin amount as the
		// selected m_iRewardCoin, or the same nonzero index. For example, with candidates [coin
		// 500, item 2001, coin 300] and a selected coin of 300, entry 2 matches. With no match,
		// entry 0 is used.
		int iSameIndex = 0;
		int iGetCoin = m_kSelectedBounsData.m_iRewardCoin;
		for(int i = 0 ; i < m_kRewardBonusDataList.Count; ++i)
		{
			int iCoin = m_kRewardBonusDataList[i].m_iCoin;
			if(iCoin != 0 && iCoin == iGetCoin)
			{
				iSameIndex = i;
				break;
			}
			
			int iIndex = m_kRewardBonusDataList[i].m_iIndex;
			if(iIndex != 0 && iIndex == m_kSelectedBounsData.m_iIndex)
			{
				iSameIndex = i;
				break;
			}
		}
		// 보너스 아이템 정보
		AfGetBonusItemInfo kBonusInfo = new AfGetBonusItemInfo();
		bool bStone = false;
		// Builds the icon for the picked reward. Here the table order is item, pet, materials,
		// then evolution stone. Only the stone case sets bStone.
		if(m_kSelectedBounsData.m_iCoin == 0)
		{
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(m_kSelectedBounsData.m_iIndex);
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_kSelectedBounsData.m_iIndex);
			AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(m_kSelectedBounsData.m_iIndex);
			AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(m_kSelectedBounsData.m_iIndex);
			if(kItemData != null)
			{
				kBonusInfo.m_kIconName = kItemData.m_kIconName;
				kBonusInfo.m_kIconBgName = kItemData.m_kIconBgName;
				kBonusInfo.m_iEquipType = kItemData.m_iEquipType;
				kBonusInfo.m_iGradeType = kItemData.m_iGradeType;
				if(kBonusInfo.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
				{
					kBonusInfo.m_iAttributeType = kItemData.m_iAttributeTypeList[0];
				}
			}
			else if(kPetData != null)
			{
				kBonusInfo.m_kIconName = kPetData.m_kIconName;
				kBonusInfo.m_kIconBgName = kPetData.m_kIconBgName;
				kBonusInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.ePet;
				kBonusInfo.m_iGradeType = kPetData.m_iGradeType;
				kBonusInfo.m_iAttributeType = kPetData.m_iAttributeTypeList[0];
			}
			else if(kData != null)
			{
				kBonusInfo.m_kIconName = kData.m_kIconName;
				kBonusInfo.m_kIconBgName = kData.m_kIconNameBG;
				kBonusInfo.m_iEquipType = 7;
			}
			else if(kStoneData != null)
			{
				kBonusInfo.m_kIconName = kStoneData.kIconName;
				kBonusInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)AfUserGradeInfo.eGrdade.eNormal);
				kBonusInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.eEvolutionStone;
				if(kStoneData.iType == 1)	// 축진
					kBonusInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eGreat - 1;
				else
					kBonusInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eMax - 1;
				
				bStone = true;
			}
		}
		else
		{
			kBonusInfo.m_iCoin = iGetCoin;
		}
		// For a coin pick, the stored coin total becomes the selected entry's m_iCoin minus the
		// battle's m_iCharCoin. For example, 1500 and 200 give 1300. The lobby coin display then
		// animates to that total over 0.5 s.
		if(0 < m_kSelectedBounsData.m_iCoin)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = m_kSelectedBounsData.m_iCoin - m_kRewardInfo.m_iCharCoin;		//보너스 코인 포함 코인 값 갱신
			AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
			if(kLobbyLogic)
			{
				StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
			}
		}
		
		// rewardDataList에서 position의 값을 지움
		m_kRewardBonusDataList.RemoveAt(iSameIndex);
		
		// 아이템 정보 셋팅
		m_bGetBonunsItemList[m_iBonusBoxClickIndex] = true;
		// Marks the clicked slot as opened, puts the reward in that slot, plays its scale
		// animations and flips it to the revealed side.
		m_kDialogGetItemList.SetBonusItemInfo(m_iBonusBoxClickIndex, kBonusInfo, bStone);
		m_kDialogGetItemList.PlayShowBonusIconScaleAni(m_iBonusBoxClickIndex);
		m_kDialogGetItemList.PlayShowBonusBoxScaleAni(m_iBonusBoxClickIndex);
		//뒷면 보여주기
		m_kDialogGetItemList.ShowGetImg(m_iBonusBoxClickIndex);
		
		StartCoroutine(ShowGetItemBtn());
	}
	
	private IEnumerator ShowGetItemBtn()
	{
		yield return new WaitForSeconds(0.5f);
		// Continue is offered only while fewer than two picks have been made, so a round allows at
		// most one retry. The OK button always appears.
		if(m_iBonusCount < 2)
		{
			m_kDialogGetItemList.ShowContinuanceBtn(true);
		}
		
		m_kDialogGetItemList.ShowGetLabel(false);
		m_kDialogGetItemList.ShowOkBtn(true);
	}
	
	private void OnContinuationBtn()
	{
		// Continue does nothing after End. If the player's jewels are below the bonus retry cost,
		// a two-button message offers the jewel shop instead and the black UI blocks input.
		// Otherwise the retry request is sent unless one is already in flight.
		if(m_bBoundsEnd == true)
			return;
		
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBonusRewardJewel)
		{
			string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10096);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(kMsg,OnBuyJewelMsgOkBtn,OnBuyJewelMsgCancelBtn);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		}
		else
		{
			// 보내기 중
			if(m_bSend == true)
				return;
			
			StartCoroutine(SendSelectBonusRewardAgain());
		}	
	}
	
	private void OnBuyJewelMsgOkBtn()
	{
		// Opens the jewel shop. When it closes, OnFinishedShopJewelHideAni clears the stored
		// back-button delegate and removes the black UI.
		MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(OnFinishedShopJewelHideAni);
		MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(false);
	}
	
	private void OnBuyJewelMsgCancelBtn()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}
	
	private void OnFinishedShopJewelHideAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}
	
	private IEnumerator SendSelectBonusRewardAgain()
	{
		// 보내기 시작
		m_bSend = true;
		
		yield return StartCoroutine(m_kProtocol.SendSelectBonusRewardAgain());
		
		// 보내기 종료
		m_bSend = false;
		m_bBoundsAgain = true;
		
		m_kDialogGetItemList.ShowGetLabel(true);
		m_kDialogGetItemList.ShowContinuanceBtn(false);
		m_kDialogGetItemList.ShowOkBtn(false);
	}
	
	// 이번판은 그정도로 하지 영감?!
	private void OnEndBtn()
	{
		// End 버튼 중복 방지
		if(m_bBoundsEnd == true)
			return;
		
		// Set before the boxes open, so repeated End or Continue presses during the closing
		// animation are ignored.
		m_bBoundsEnd = true;
		
		// 열때 까지의 남은 아이템 박스 열기
		AllOpenBoundsItem();
	}
	
	// 남은 아이템 보너스 획득!
	private void AllOpenBoundsItem()
	{
		// Fills each slot still closed with the front candidate and removes it, so candidates are
		// consumed in list order. For example, if slot 1 was picked, slot 0 gets the first
		// remaining candidate and slot 2 the next. The list must hold at least as many entries as
		// there are closed slots. Table order here is item, pet, stone, materials.
		for(int i = 0; i < m_bGetBonunsItemList.Count; ++i)
		{
			if(m_bGetBonunsItemList[i] == false)
			{
				bool bStone = false;
				// 보너스 아이템 정보
				AfGetBonusItemInfo kBonusInfo = new AfGetBonusItemInfo();
				if(m_kRewardBonusDataList[0].m_iCoin == 0)
				{
					AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(m_kRewardBonusDataList[0].m_iIndex);
					AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(m_kRewardBonusDataList[0].m_iIndex);	
					AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(m_kRewardBonusDataList[0].m_iIndex);
					AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(m_kRewardBonusDataList[0].m_iIndex);
					
					if(kItemData != null)
					{
						kBonusInfo.m_kIconName = kItemData.m_kIconName;
						kBonusInfo.m_kIconBgName = kItemData.m_kIconBgName;
						kBonusInfo.m_iEquipType = kItemData.m_iEquipType;
						kBonusInfo.m_iGradeType = kItemData.m_iGradeType;
						if(kBonusInfo.m_iEquipType == (int)AfEquipTableInfo.eEquipType.eWeapon)
						{
							kBonusInfo.m_iAttributeType = kItemData.m_iAttributeTypeList[0];
						}
					}
					else if(kPetData != null)
					{
						kBonusInfo.m_kIconName = kPetData.m_kIconName;
						kBonusInfo.m_kIconBgName = kPetData.m_kIconBgName;
						kBonusInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.ePet;
						kBonusInfo.m_iGradeType = kPetData.m_iGradeType;
						kBonusInfo.m_iAttributeType = kPetData.m_iAttributeTypeList[0];
					}
					else if(kStoneData != null)
					{
						kBonusInfo.m_kIconName = kStoneData.kIconName;
						kBonusInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name((int)AfUserGradeInfo.eGrdade.eNormal);
						kBonusInfo.m_iEquipType = (int)AfEquipTableInfo.eEquipType.eEvolutionStone;
						if(kStoneData.iType == 1)	// 축진
							kBonusInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eGreat - 1;
						else
							kBonusInfo.m_iGradeType = (int)AfUserGradeInfo.eGrdade.eMax - 1;
						
						m_kDialogGetItemList.SetBonusItemInfo(i, kBonusInfo, true);
						bStone = true;
					}
					else if(kData != null)
					{
						kBonusInfo.m_kIconName = kData.m_kIconName;
						kBonusInfo.m_kIconBgName = kData.m_kIconNameBG;
						kBonusInfo.m_iEquipType = 7;
					}
				}
				else
				{
					kBonusInfo.m_iCoin = m_kRewardBonusDataList[0].m_iCoin;
				}
				
				m_kDialogGetItemList.SetBonusItemInfo(i, kBonusInfo, bStone);
				m_kDialogGetItemList.PlayShowBonusIconScaleAni(i);
				m_kDialogGetItemList.PlayShowBonusBoxScaleAni(i);
				// 획득 아이템 리스트에 제거.
				m_kRewardBonusDataList.RemoveAt(0);
				//닫을 준비 하게
			}
		}
		// 코르틴으로 천천히 닫기
		StartCoroutine(OnFinishedAllOpenBoundsItem());
	}
	
	// 간만에 회포를 풀어 짐이 만족하도다 잠깐 쉬면 될지어다. 이제 나가도 좋느니라. 
	private IEnumerator OnFinishedAllOpenBoundsItem()
	{
		yield return new WaitForSeconds(1.5f);
		//다이얼로그 끄기
		m_kDialogGetItemList.HideAni();
	}
	
	// 보너스 획득 END-------------------------------
	
	// 획득 아이템 추가
	private void OnFinishedGetItemHideAni()
	{
		// Records every earned item and pet index as taken, including those that already had a
		// production. Materials and evolution stones are not recorded. The list is then hidden and
		// the base UI shown.
		for(int i = 0 ; i < m_kRewardItemDataList.Count; ++i)
		{
			if(m_kRewardItemDataList[i].m_kItemData != null)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(m_kRewardItemDataList[i].m_kItemData.m_iIndex);
			}
			else if(m_kRewardItemDataList[i].m_kPetData != null)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(m_kRewardItemDataList[i].m_kPetData.m_iIndex);
			}
		}
		
		m_kDialogGetItemList.SetActive(false);
		
		ShowBaseUI();
	}
	
	#region BaseUI
	public void ShowBaseUI()
	{
		if(m_kDialogBase == null)
		{
			return;
		}
		
		// ShowBaseUI and HideBaseUI do nothing if no base dialog is assigned.
		m_kDialogBase.SetActive(true);
		m_kDialogBase.ShowAni();
	}
	
	public void HideBaseUI()
	{
		if(m_kDialogBase == null)
		{
			return;
		}
		
		m_kDialogBase.HideAni();
	}
	#endregion
	
	#region ConfirmUI
	public void ShowRewardInfoUI()
	{
		// Needs both the dialog and the reward summary. The zone and stage names come from the
		// global zone and stage indices.
		if(m_kDialogRewardInfo == null || m_kRewardInfo == null)
		{
			return;
		}
		
		m_kDialogRewardInfo.SetActive(true);
		
		string kZoneName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex).m_kName;
		string kStageName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iStageIndex).m_kName;
		m_kDialogRewardInfo.SetZoneName(kZoneName);
		m_kDialogRewardInfo.SetStageName(kStageName);
		
		string kCoin = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(63);
		string kCharExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(64);
		m_kDialogRewardInfo.SetGetCoin(kCoin, m_kRewardInfo.m_iCharCoin);
		m_kDialogRewardInfo.SetGetExp(kCharExp, m_kRewardInfo.m_iRewardExp);

		// The next-level text is the word-table entry with a leading space, followed by the
		// remaining exp from the summary.
		string kNextText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(77);
		kNextText = " " + kNextText;
		kNextText += m_kRewardInfo.m_iCharRemainExp.ToString();
		
		m_kDialogRewardInfo.SetNextLvUp(kNextText);

		// The start value is the current exp ratio. The target is the reward exp ratio plus one
		// for each level gained. For example, with current exp 40 of 100 the start is 0.4. With
		// reward exp 30 and remaining 70 after one level up, the target is 1.3, so its whole part
		// counts levels crossed.
		float fCurrentCharExp = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / (float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp);
		float fRewardCharExp = (float)m_kRewardInfo.m_iCharExp / ((float)(m_kRewardInfo.m_iCharExp + m_kRewardInfo.m_iCharRemainExp));
		int iCharLvDiff = m_kRewardInfo.m_iCharLv - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv;
		fRewardCharExp += (float)iCharLvDiff * 1.0f;
		m_kDialogRewardInfo.SetExpProgressBar(fCurrentCharExp, fRewardCharExp);
		
		m_kDialogRewardInfo.ShowAni();
	}
	
	private void HideRewardInfoUI()
	{
		if(m_kDialogRewardInfo == null)
		{
			return;
		}
		
		m_kDialogRewardInfo.SetActive(false);
	}
	#endregion
	
	#region RewardUI
	// 재화 획득 필름 종료 후.
	public void FinishedGetCoinAni()
	{
		// Adds the battle coin reward to the stored total and animates the lobby coin display to
		// the new total over 0.5 s.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin += m_kRewardInfo.m_iCharCoin;
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobbyLogic)
		{
			StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
		}
	}
	
	// Progress 경험치 필름 종료 후
	public void FinishedProgressExpAni(bool a_bEffect)
	{
		// Called after each bar animation. When the level differs, this applies a single level-up
		// and resets exp. The stats gained come from the table entry for the new level, as
		// ShowRankUpUI reads it.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv == m_kRewardInfo.m_iCharLv)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = m_kRewardInfo.m_iCharExp;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = m_kRewardInfo.m_iCharRemainExp;
		}
		else
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv++;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = 0;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = m_kRewardInfo.m_iCharRemainExp;
			
			AfCharExpData kCharExpData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharExpTable.GetCharExpData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost += kCharExpData.m_iAddCostCount;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount += kCharExpData.m_iAddFriendCount;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina += kCharExpData.m_iAddStamina;
		}
		
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobbyLogic)
		{
			// The lobby bar uses the updated exp / (exp + remaining). With a_bEffect it animates
			// over 0.5 s; otherwise the bar and level are set at once.
			float fExp = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / ((float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp));
			if(a_bEffect)
			{
				StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeExp(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv, fExp));
			}
			else
			{
				kLobbyLogic.m_kDialogCharInfo.SetExpProgress(fExp);
				kLobbyLogic.m_kDialogCharInfo.SetLv(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
			}
			
		}
	}
	
	// 둘다 재생 시작
	public void PlayDialogRewardInfoProgressBar()
	{
		if(m_kDialogRewardInfo == null)
		{
			return;
		}
		
		// Starts the reward dialog's progress bars and enables its skip control.
		m_kDialogRewardInfo.PlayProgressBar();
		m_kDialogRewardInfo.SetSkipActive(true);
	}
	
	public void FinishRewardInfo()
	{
		// The end of the reward info dialog leads into the stage clear dialog.
		ShowStageClearUI();
	}
	#endregion
	
	#region RankUpUI
	// 레벨업 보상 보여주기
	public void ShowRankUpUI()
	{
		if(m_kDialogRankUp == null)
		{
			return;
		}
		
		// Play Sound
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_LvUp);
		
		m_kDialogRankUp.SetActive(true);
		
		// Each text has its "1%" placeholder replaced by the current total. Desc1 shows the first
		// positive gain in the order stamina, friend, cost. For Desc2, a cost gain is set after a
		// friend gain and overwrites it. If nothing was gained, both lines are cleared.
		string kDesc_Stamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10034);
		kDesc_Stamina = kDesc_Stamina.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina.ToString());
		kDesc_Stamina = kDesc_Stamina + "\n" + MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10035);
		string kDesc_Friend = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10036);
		kDesc_Friend = kDesc_Friend.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount.ToString());
		string kDesc_Cost = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10167);
		kDesc_Cost = kDesc_Cost.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost.ToString());
		
		AfCharExpData kCharExpData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharExpTable.GetCharExpData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
		if(kCharExpData.m_iAddStamina > 0)
		{
			m_kDialogRankUp.SetDesc1(kDesc_Stamina);
			if(kCharExpData.m_iAddFriendCount > 0)
			{
				m_kDialogRankUp.SetDesc2(kDesc_Friend);
			}
			if(kCharExpData.m_iAddCostCount > 0)
			{
				m_kDialogRankUp.SetDesc2(kDesc_Cost);
			}
		}
		else if(kCharExpData.m_iAddFriendCount > 0)
		{
			m_kDialogRankUp.SetDesc1(kDesc_Friend);
			if(kCharExpData.m_iAddCostCount > 0)
			{
				m_kDialogRankUp.SetDesc2(kDesc_Cost);
			}
		}
		else if(kCharExpData.m_iAddCostCount > 0)
		{
			m_kDialogRankUp.SetDesc1(kDesc_Cost);
		}
		else
		{
			m_kDialogRankUp.SetDesc1(string.Empty);
			m_kDialogRankUp.SetDesc2(string.Empty);
		}
		
		m_kDialogRankUp.ShowAni();
		
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobbyLogic)
		{
			// A rank up refills stamina to the new maximum, and the lobby stamina display is set
			// to full.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
			
			string kStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(96);
			
			kLobbyLogic.m_kDialogCharInfo.ShowEffect(3);
			kLobbyLogic.m_kDialogCharInfo.SetMovementTime(kStamina);
			kLobbyLogic.m_kDialogCharInfo.SetMovement(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina);
			kLobbyLogic.m_kDialogCharInfo.SetMovementProgress(1.0f);
		}
	}
	#endregion
	
	#region StageClearUI
	// 스테이지 클리어 정보 UI
	private void ShowStageClearUI()
	{
		if(m_kDialogStageClear == null)
		{
			return;
		}
		// A stage clear dialog that is already active is not shown again, so repeated calls do
		// nothing.
		if(m_kDialogStageClear.gameObject.activeSelf)
		{
			return;
		}
		m_kDialogStageClear.SetActive(true);
		
		string kText = string.Empty;
		int iGetJewel = 0;
		// Jewels gained are the summary total minus the stored total; for example, 120 and 100
		// give 20. That number fills the text's "1%" placeholder, and the stored total is then
		// overwritten. When the dialog finishes it calls ShowFriendlyReward.
		if(m_kRewardInfo.m_bStageClear)
		{
			iGetJewel = m_kRewardInfo.m_iCharJewel - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = m_kRewardInfo.m_iCharJewel;
			kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10037);
			kText = kText.Replace("1%", iGetJewel.ToString());
		}
		
		m_kDialogStageClear.ShowAni(m_kRewardInfo.m_bStageClear, kText, ShowFriendlyReward);
	}
	
	// 존 클리어 정보 UI
	private void ShowZoneClearUI()
	{
		if(m_kDialogZoneClear == null)
		{
			return;			
		}
		
		// 보석 반영
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = m_kRewardInfo.m_iCharJewel;
		
		m_kDialogZoneClear.SetActive(true);
		
		string kDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10037);
		kDesc = kDesc.Replace("1%", "1");
		m_kDialogZoneClear.SetDesc(kDesc);

		m_kDialogZoneClear.ShowAni();
	}
	
	// 우정 보상
	public void ShowFriendlyReward()
	{
		// Shown when either equipped pet leveled up or reached master. Level up takes precedence
		// over master for the same pet. Pet 2 uses slot 2 if pet 1 was shown, and slot 1
		// otherwise. The dialog hides itself after 5 s, and its hide callback continues to
		// ShowFriendRequest.
		if(m_kRewardInfo.m_bPet1_LvUp || m_kRewardInfo.m_bPet1_Master || m_kRewardInfo.m_bPet2_LvUp || m_kRewardInfo.m_bPet2_Master)
		{
			this.HideRewardInfoUI();
			
			if(m_kDialogBase != null)
			{
				m_kDialogBase.SetActive(false);
			}
			
			m_kDialogFriendlyLevelUp.SetActive(true);
			m_kDialogFriendlyLevelUp.SetHideAniDelegate(OnFinishedFriendlyRewardHideAni);
			
			AfPetData kPet1_Data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
			AfPetData kPet2_Data = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
			
			int iChangePet = 0;
			if(m_kRewardInfo.m_bPet1_LvUp)
			{
				iChangePet += 1;
				m_kDialogFriendlyLevelUp.SetPetInfo_1(kPet1_Data.m_kIconName, kPet1_Data.m_kIconBgName, kPet1_Data.m_iAttributeTypeList[0], kPet1_Data.m_iGradeType, false);
			}
			else if(m_kRewardInfo.m_bPet1_Master)
			{
				iChangePet += 1;
				m_kDialogFriendlyLevelUp.SetPetInfo_1(kPet1_Data.m_kIconName, kPet1_Data.m_kIconBgName, kPet1_Data.m_iAttributeTypeList[0], kPet1_Data.m_iGradeType, true);
			}

			if(m_kRewardInfo.m_bPet2_LvUp)
			{
				if(0 < iChangePet)
				{
					m_kDialogFriendlyLevelUp.SetPetInfo_2(kPet2_Data.m_kIconName, kPet2_Data.m_kIconBgName, kPet2_Data.m_iAttributeTypeList[0], kPet2_Data.m_iGradeType, false);
				}
				else
				{
					m_kDialogFriendlyLevelUp.SetPetInfo_1(kPet2_Data.m_kIconName, kPet2_Data.m_kIconBgName, kPet2_Data.m_iAttributeTypeList[0], kPet2_Data.m_iGradeType, false);
				}
				
			}
			else if(m_kRewardInfo.m_bPet2_Master)
			{
				if(0 < iChangePet)
				{
					m_kDialogFriendlyLevelUp.SetPetInfo_2(kPet2_Data.m_kIconName, kPet2_Data.m_kIconBgName, kPet2_Data.m_iAttributeTypeList[0], kPet2_Data.m_iGradeType, true);
				}
				else
				{
					m_kDialogFriendlyLevelUp.SetPetInfo_1(kPet2_Data.m_kIconName, kPet2_Data.m_kIconBgName, kPet2_Data.m_iAttributeTypeList[0], kPet2_Data.m_iGradeType, true);
				}
			}
			
			m_kDialogFriendlyLevelUp.ShowAni();
			StartCoroutine(HideFriendlyReward());
		}
		else
		{
			ShowFriendRequest();
		}
	}
	
	private IEnumerator HideFriendlyReward()
	{
		yield return new WaitForSeconds(5.0f);
		m_kDialogFriendlyLevelUp.HideAni();
	}
	
	private void OnFinishedFriendlyRewardHideAni()
	{
		m_kDialogFriendlyLevelUp.SetActive(false);
		
		ShowFriendRequest();
	}
	
	// 우정 보상 끝
	public void ShowFriendRequest()
	{
		// Without helper pet data or a friend request dialog, this method returns without calling
		// anything further.
		AfHelperPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData;
		if(kData == null)
		{
			return;
		}
		
		if(m_kDialogFriendRequest == null)
		{
			return;
		}
		
		HideRewardInfoUI();
		
		if(m_kDialogBase != null)
		{
			m_kDialogBase.SetActive(false);
		}
		
		// A helper that is already invited skips the dialog and goes straight to the next step.
		// Otherwise the dialog shows the helper's pet. Its plus count is the sum of the attack,
		// critical and HP plus values.
		if(kData.m_bInvited)
		{
			OnFinishedFriendRequestHideAni();
		}
		else
		{
			m_kDialogFriendRequest.SetActive(true);
			m_kDialogFriendRequest.ShowAni();
			
			int iPlusCount = kData.m_kPetData.m_iPlusAttack + kData.m_kPetData.m_iPlusCritcal + kData.m_kPetData.m_iPlusHp;
			m_kDialogFriendRequest.SetFriendRequestInfo(kData.m_kPetData.m_kIconName, kData.m_kCharName, kData.m_kPetData.m_iAttributeTypeList[0], kData.m_iCharLv, kData.m_kPetData.m_iLv, iPlusCount);
		}
	}
	
	public void HideFriendRequest()
	{
		if(m_kDialogFriendRequest == null)
		{
			return;
		}
		
		m_kDialogFriendRequest.HideAni();
	}
	
	public void SendFriendRequest()
	{
		// One invite at a time: m_bSend stays set until RetFriendRequest clears it. Closing the
		// result message box hides the request dialog.
		if(m_bSend == true)
		{
			return;
		}
		
		AfHelperPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData;
		if(kData == null)
		{
			return;
		}
		
		m_bSend = true;
		m_kProtocol.SendInviteFriend(kData.m_lCharGuid);
	}
	
	public void RetFriendRequest()
	{
		m_bSend = false;
		
		string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10010);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, HideFriendRequest);
	}
	
	public void OnFinishedFriendRequestHideAni()
	{
		// 이벤트 팝업 여부 확인
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup == true)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventPopup = false;
			MonoSingletonPersistent<AfEventPopup>.Instance.HideAniEventPopupDelegate(CheckInventoryCount);
			StartCoroutine(MonoSingletonPersistent<AfEventPopup>.Instance.ShowEventPopup(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventPopupIndex, true));
		}
		else
		{
			CheckInventoryCount();
		}
	}
	
	private void CheckInventoryCount()
	{
		// Only a count strictly above the maximum counts as lacking space, so a full inventory
		// still goes on to ChangeScenes. In the lacking case, the black UI blocks input and one of
		// three callbacks continues: expansion goes on to ChangeScenes, while sell and synthesis
		// open the Inventory scene.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
		{
			// UI 블락
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
			MonoSingletonPersistent<AfBuyInventory>.Instance.SetLackHideAniDelegate(OnFinishedExpansionBtnHideAni,OnFinishedSellBtnHideAni,OnFinishedSynthesisBtnHideAni);
			MonoSingletonPersistent<AfBuyInventory>.Instance.ShowLackInventory();
		}
		else
		{
			//전투 보상 완료 처리하기.
			ChangeScenes();
		}
	}
	
	private void OnFinishedExpansionBtnHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		//전투 보상 완료 처리하기.
		ChangeScenes();
	}

	private void OnFinishedSellBtnHideAni()
	{
		// ResetBattleInfo runs before leaving. Sell also sets the global m_bItemSell flag before
		// the Inventory scene loads.
		ResetBattleInfo();
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
		StartCoroutine(ChangeInventoryScenes());
	}

	private void OnFinishedSynthesisBtnHideAni()
	{
		ResetBattleInfo();
		StartCoroutine(ChangeInventoryScenes());
	}
	
	private IEnumerator ChangeInventoryScenes()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		// Switches from the reward BGM to the world BGM. It sets the lobby scene value to 4 and
		// the menu button to 2, waits 0.5 s, then shows loading and loads Inventory.
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0.0f, 0.5f);
 		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
 		kLobby.m_iCurrScenes = 4;
		kLobby.ShowMenu();
		MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(2);
		yield return new WaitForSeconds(0.5f);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Inventory");
	}
	
	public void ChangeScenes()
	{
		// Without zone data, no scene change happens. A zone whose type is eDungeonStatus.Finish
		// resets the global zone index to 0. A world index of 100000 adds the black loading screen
		// and a 0.5 s wait; any other value loads without delay.
		AfZoneData kZoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex);
		if(kZoneData == null)
		{
			return;
		}
		
		if(MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogBlackLoading.gameObject.activeSelf == true)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		}
		
		if(kZoneData.m_iType == (int)eDungeonStatus.Finish)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iZoneIndex = 0;
		}
		// 받아오는 월드 인덱스 설정. 
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex == 100000)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
			StartCoroutine(WaitChangeScenes(0.5f));
		}
		else
		{
			StartCoroutine(WaitChangeScenes(0.0f));
		}
	}
	
	private IEnumerator WaitChangeScenes(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);
		// Resets battle state, sets the lobby scene value to 3 and the menu button to 1, swaps the
		// BGM, then loads DungeonList.
		ResetBattleInfo();
		
		GameObject temp = GameObject.Find("LobbyLogic");
		if(temp)
		{
			AfLobbyLogic kLobbyLogic = temp.GetComponent<AfLobbyLogic>();
			if(kLobbyLogic != null)
			{
				kLobbyLogic.ShowMenu();
				kLobbyLogic.m_iCurrScenes = 3;
				MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(1);
			}
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0.5f, 0.5f);
		
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DungeonList");
	}
	
	// 전투 관련 리셋 값들
	private void ResetBattleInfo()
	{
		// 버프펜 제거
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData = null;
		// Clears the helper pet and the battle-clear flag, and shows the option button that Start
		// hid. Both scene paths call this before loading.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bBattleClear = false;
		
		// 일시정지 버튼 보임
		AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(kLobbyLogic)
		{
			kLobbyLogic.ShowOptionBtn(true);
		}
	}
	#endregion
}
