/*
 * Runs the post-battle reward screen of a multiplayer room as a chain of dialog callbacks and
 * coroutines. Reward boxes and eggs are revealed one by one, and a first-time item plays a 3D
 * gacha production followed by an item or pet info dialog. The room master then picks bonus boxes,
 * and the coin and experience results, rank-up, stage-clear, pet friendship and friend-request
 * dialogs follow before an inventory check and a scene change. Reward data enters through the
 * public Set and Add methods and must be in place before ShowGetItem reads it. The reveal is
 * driven by m_iShowItemProductionIndex and m_bNewItem, shared by OnFinishedGetItemBoxAni,
 * PlayIconAni and ShowGetItemInfo, and each dialog's hide callback starts the next step. Coin,
 * experience, jewel and stamina are written straight into the global character info, so the steps
 * rely on the order the callbacks give them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfMultiRewardLogic : MonoBehaviour
{
	/// <summary>
	/// Start hands this instance to the protocol. Bonus picks, re-picks and friend invites run as
	/// protocol coroutines that this class waits on before it reads the results.
	/// </summary>
	public AfMultiRewardProtocol m_kProtocol;

	public AfDialogBase m_kDialogBase;

	public AfUIDialogRewardInfo m_kDialogRewardInfo;

	public AfDialogRankUp m_kDialogRankUp;

	public AfDialogGetItemList m_kDialogGetItemList;

	public AfDialogItemInfo m_kDialogItemInfo;

	public AfDialogPetInfo m_kDialogPetInfo;

	public AfDialogFriendlyLevelUp m_kDialogFriendlyLevelUp;

	public AfDialogMultiFriendRequest m_kDialogMultiFriendRequest;

	public AfDialogStageClear m_kDialogStageClear;

	public AfDialogGrade m_kDialogGrade;

	/// <summary>
	/// Parent object for the pooled boxes and eggs that MakeGetItemObj places, each 100 units
	/// further along x than the one before.
	/// </summary>
	public GameObject m_k3DCamera;

	public GameObject m_kGetItemCamera;

	/// <summary>
	/// The three box pools and the three egg pools are chosen by grade through GetBoxObjPool and
	/// GetEggObjPool.
	/// </summary>
	public AfObjectPool m_kBoxObjPool_Gold;

	public AfObjectPool m_kBoxObjPool_Normal;

	public AfObjectPool m_kBoxObjPool_Rare;

	public AfObjectPool m_kEggObjPool_Gold;

	public AfObjectPool m_kEggObjPool_Normal;

	public AfObjectPool m_kEggObjPool_Rare;

	/// <summary>
	/// The six production objects are collected into m_kProduction3DObjList in Start: boxes first,
	/// then eggs, each in gold, rare, normal order.
	/// </summary>
	public GameObject m_kProduction;

	public GameObject m_kProduction3DBox_Gold;

	public GameObject m_kProduction3DBox_Rare;

	public GameObject m_kProduction3DBox_Nornal;

	public GameObject m_kProduction3DEgg_Gold;

	public GameObject m_kProduction3DEgg_Rare;

	public GameObject m_kProduction3DEgg_Nornal;

	public GameObject m_kPetCamera;

	public GameObject m_kPetZoomCamera;

	/// <summary>
	/// Battle result summary. It supplies coins, experience, level, jewels, pet friendship flags
	/// and friend-request uids to the later steps. Only ShowRewardInfoUI checks it for null; the
	/// coin, experience, stage-clear, friendly and friend-request code reads it directly.
	/// </summary>
	public AfMultiRewardInfo m_kRewardInfo;

	/// <summary>
	/// Rewards in reveal order. Each entry carries item, pet or materials data; when all three are
	/// null it is treated as an evolution stone looked up by m_kEvolutionStoneIndex.
	/// </summary>
	private List<AfMultiRewardItemInfo> m_kRewardItemDataList = new List<AfMultiRewardItemInfo>();

	/// <summary>
	/// Remaining bonus candidates. Entries are removed as boxes open, so whatever is left fills the
	/// unopened boxes in list order.
	/// </summary>
	private List<AfMultiRewardBonusItemInfo> m_kRewardBonusDataList = new List<AfMultiRewardBonusItemInfo>();

	/// <summary>
	/// Bonus result read after SendSelectBonusReward finishes. When its m_iCoin is non-zero it
	/// holds a coin total, and the coin gained from the pick is derived from it.
	/// </summary>
	private AfMultiRewardBonusItemInfo m_kSelectedBounsData;

	private List<GameObject> m_kProduction3DObjList = new List<GameObject>();

	/// <summary>
	/// Cursor into m_kRewardItemDataList for the reveal. PlayIconAni advances it for items already
	/// owned, and ShowGetItemInfo advances it after a new-item production. When it equals the list
	/// count, every reward has been shown.
	/// </summary>
	private int m_iShowItemProductionIndex;

	/// <summary>
	/// Box slot (0 to 2) clicked last. It is kept because SendGetBonusItem fills that slot only
	/// after the server reply arrives.
	/// </summary>
	private int m_iBonusBoxClickIndex;

	/// <summary>
	/// Number of bonus picks made so far. It is sent to the protocol as the pick number, and
	/// ShowGetItemBtn offers a further pick only while it is below 2.
	/// </summary>
	private int m_iBonusCount;

	/// <summary>
	/// True while a new item's production and info dialog are running. OnFinishedGetItemBoxAni
	/// returns early while it is set, so a box-animation callback cannot advance the reveal in the
	/// middle of that sequence.
	/// </summary>
	private bool m_bNewItem;

	/// <summary>
	/// Set when a paid re-pick succeeds. It allows exactly one more box click and is cleared by
	/// that click.
	/// </summary>
	private bool m_bBoundsAgain;

	/// <summary>
	/// Set once by the end button. After that, both the continue and end buttons do nothing.
	/// </summary>
	private bool m_bBoundsEnd;

	/// <summary>
	/// True while a bonus pick or re-pick request is in flight. Clicks and the continue button are
	/// ignored during that time.
	/// </summary>
	private bool m_bSend;

	/// <summary>
	/// One flag per bonus box. Start adds three, and a box's flag turns true when it is opened by a
	/// pick. AllOpenBoundsItem fills every box still false.
	/// </summary>
	private List<bool> m_bGetBonunsItemList = new List<bool>();

	/// <summary>
	/// Set by the "request all" button so that RetFriendRequest skips the per-request message
	/// boxes.
	/// </summary>
	private bool m_bAllRequest;

	/// <summary>
	/// Slot of the friend request sent last. RetFriendRequest uses it to relabel that slot and find
	/// the matching user.
	/// </summary>
	private int m_iRequestIndex;

	/// <summary>
	/// When set, OnFinishedStageClearHideAni skips the friendship and friend-request steps and goes
	/// straight to the inventory check.
	/// </summary>
	public bool m_bTutorial;

	public AfMultiRewardLogic()
	{
	}

	/// <summary>
	/// Puts the scene into its starting state: every dialog and pet camera is hidden, the lobby
	/// menu and option button are hidden, and the clear request is sent.
	/// </summary>
	private void Start()
	{
		// Runs before SendClearMulti at the end of Start, so the protocol already holds this
		// instance when the request goes out.
		this.m_kProtocol.SetLogic(this);
		this.m_kDialogBase.SetActive(false);
		this.m_kDialogRewardInfo.SetActive(false);
		this.m_kDialogRankUp.SetActive(false);
		this.m_kDialogItemInfo.SetActive(false);
		this.m_kDialogGetItemList.SetActive(false);
		this.m_kDialogPetInfo.SetActive(false);
		this.m_kDialogFriendlyLevelUp.SetActive(false);
		this.m_kDialogGrade.SetActive(false);
		this.m_kDialogMultiFriendRequest.SetActive(false);
		this.m_kDialogStageClear.SetActive(false);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DBox_Gold);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DBox_Rare);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DBox_Nornal);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DEgg_Gold);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DEgg_Rare);
		this.m_kProduction3DObjList.Add(this.m_kProduction3DEgg_Nornal);
		// Three entries, one per bonus box. SendGetBonusItem indexes this list by the clicked box,
		// and AllOpenBoundsItem walks it.
		for (int i = 0; i < 3; i++)
		{
			this.m_bGetBonunsItemList.Add(false);
		}
		this.m_kPetCamera.SetActive(false);
		this.m_kPetZoomCamera.SetActive(false);
		// The lobby UI stays loaded under this screen. Its option button is shown again by
		// ResetBattleInfo when the screen is left.
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			component.HideLobbyMenu();
			component.ShowOptionBtn(false);
		}
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowAllShadow(false);
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		this.SendClearMulti();
	}

	private void SendClearMulti()
	{
		// Identifies the finished room by the room ID stored in the global multiplayer room data.
		this.m_kProtocol.SendClearMulti(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_iRoomID);
	}

	public void SetRewardInfo(AfMultiRewardInfo a_kInfo)
	{
		this.m_kRewardInfo = a_kInfo;
	}

	/// <summary>
	/// Null entries are dropped, so the loops over this list can read each stored entry without a
	/// check.
	/// </summary>
	public void AddRewardGetItemInfo(AfMultiRewardItemInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}
		this.m_kRewardItemDataList.Add(a_kInfo);
	}

	/// <summary>
	/// Null entries are dropped, so the bonus slot loops can read each stored entry directly.
	/// </summary>
	public void AddRewardBonusItemInfo(AfMultiRewardBonusItemInfo a_kInfo)
	{
		if (a_kInfo == null)
		{
			return;
		}
		this.m_kRewardBonusDataList.Add(a_kInfo);
	}

	public void SetSeletcedBonusInfo(AfMultiRewardBonusItemInfo a_kInfo)
	{
		this.m_kSelectedBounsData = a_kInfo;
	}

	/// <summary>
	/// Toggles the lobby's character info and background together. They are hidden during the 3D
	/// production and shown again when an item or pet info dialog closes.
	/// </summary>
	private void SetActiveBGDialog(bool a_bShow)
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			component.m_kDialogCharInfo.SetActive(a_bShow);
			component.m_kDialogBG.SetActive(a_bShow);
		}
	}

	/// <summary>
	/// Places one pooled box or egg per reward, in the same order ShowGetItem uses for the icon
	/// slots.
	/// </summary>
	public void MakeGetItemObj()
	{
		for (int i = 0; i < this.m_kRewardItemDataList.Count; i++)
		{
			AfObjectPool boxObjPool = null;
			// Items and materials get boxes and pets get eggs, each by grade. A stone with iType 1
			// uses grade 4, giving a rare box; any other stone uses grade 6, giving a gold box.
			if (this.m_kRewardItemDataList[i].m_kItemData != null)
			{
				boxObjPool = this.GetBoxObjPool(this.m_kRewardItemDataList[i].m_kItemData.m_iGradeType);
			}
			else if (this.m_kRewardItemDataList[i].m_kPetData != null)
			{
				boxObjPool = this.GetEggObjPool(this.m_kRewardItemDataList[i].m_kPetData.m_iGradeType);
			}
			else if (this.m_kRewardItemDataList[i].m_kMaterialsData != null)
			{
				boxObjPool = this.GetBoxObjPool(this.m_kRewardItemDataList[i].m_kMaterialsData.m_iGrade);
			}
			else
			{
				AfEvolutionStoneData evolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(this.m_kRewardItemDataList[i].m_kEvolutionStoneIndex);
				if (evolutionStoneData.iType == 1)
				{
					boxObjPool = this.GetBoxObjPool(4);
				}
				else
				{
					boxObjPool = this.GetBoxObjPool(6);
				}
			}
			GameObject @object = boxObjPool.GetObject();
			@object.transform.parent = this.m_kGetItemCamera.transform;
			// Spreads the objects along x: entry 0 sits at 100, entry 1 at 200 and entry 2 at 300,
			// so each stays apart from the others.
			@object.transform.localPosition = new Vector3(100f * (float)(i + 1), 0f, 0f);
			Camera component = @object.GetComponent<Camera>();
			if (component != null)
			{
				// Each camera renders into the texture named by its entry index, for example
				// Gacha_0 for the first reward. If no texture loads for that index, the camera
				// keeps the target it already had.
				string path = "Prefabs/UI/GachaRenderTexture/Gacha_";
				path += i.ToString();
				RenderTexture renderTexture = Resources.Load(path) as RenderTexture;
				if (renderTexture != null)
				{
					component.targetTexture = renderTexture;
				}
				component.enabled = false;
				component.enabled = true;
			}
		}
	}

	/// <summary>
	/// Maps grade to pool. Grades below 3 give normal and 3 to 4 give rare; 5 and above give gold.
	/// For example, grade 4 is rare and grade 6 is gold.
	/// </summary>
	private AfObjectPool GetBoxObjPool(int a_iGrade)
	{
		AfObjectPool result = null;
		if (a_iGrade < 3)
		{
			result = this.m_kBoxObjPool_Normal;
		}
		else if (a_iGrade < 5)
		{
			result = this.m_kBoxObjPool_Rare;
		}
		else
		{
			result = this.m_kBoxObjPool_Gold;
		}
		return result;
	}

	/// <summary>
	/// Uses the same grade thresholds as GetBoxObjPool, applied to the egg pools.
	/// </summary>
	private AfObjectPool GetEggObjPool(int a_iGrade)
	{
		AfObjectPool result = null;
		if (a_iGrade < 3)
		{
			result = this.m_kEggObjPool_Normal;
		}
		else if (a_iGrade < 5)
		{
			result = this.m_kEggObjPool_Rare;
		}
		else
		{
			result = this.m_kEggObjPool_Gold;
		}
		return result;
	}

	/// <summary>
	/// Fills the reward icon slots and bonus slots, wires every dialog callback, then starts the
	/// show animation. That animation's completion calls OnFinishedGetItemShowAni.
	/// </summary>
	public void ShowGetItem()
	{
		this.m_kDialogGetItemList.SetActive(true);
		for (int i = 0; i < this.m_kRewardItemDataList.Count; i++)
		{
			if (this.m_kRewardItemDataList[i].m_kItemData != null)
			{
				AfGetItemInfo afGetItemInfo = new AfGetItemInfo();
				afGetItemInfo.m_kIconName = this.m_kRewardItemDataList[i].m_kItemData.m_kIconName;
				afGetItemInfo.m_kIconBgName = this.m_kRewardItemDataList[i].m_kItemData.m_kIconBgName;
				afGetItemInfo.m_iEquipType = this.m_kRewardItemDataList[i].m_kItemData.m_iEquipType;
				afGetItemInfo.m_iGradeType = this.m_kRewardItemDataList[i].m_kItemData.m_iGradeType;
				// The attribute is read only for equip type 0. Other equip types leave it at its
				// default.
				if (afGetItemInfo.m_iEquipType == 0)
				{
					afGetItemInfo.m_iAttributeType = this.m_kRewardItemDataList[i].m_kItemData.m_iAttributeTypeList[0];
				}
				this.m_kDialogGetItemList.SetItemIconListInfo(i, afGetItemInfo, false);
			}
			else if (this.m_kRewardItemDataList[i].m_kPetData != null)
			{
				AfGetItemInfo afGetItemInfo2 = new AfGetItemInfo();
				afGetItemInfo2.m_kIconName = this.m_kRewardItemDataList[i].m_kPetData.m_kIconName;
				afGetItemInfo2.m_kIconBgName = this.m_kRewardItemDataList[i].m_kPetData.m_kIconBgName;
				// Pets use equip type 4, materials 7 and evolution stones 3. Only the stone branch
				// passes true as the last argument.
				afGetItemInfo2.m_iEquipType = 4;
				afGetItemInfo2.m_iGradeType = this.m_kRewardItemDataList[i].m_kPetData.m_iGradeType;
				afGetItemInfo2.m_iAttributeType = this.m_kRewardItemDataList[i].m_kPetData.m_iAttributeTypeList[0];
				this.m_kDialogGetItemList.SetItemIconListInfo(i, afGetItemInfo2, false);
			}
			else if (this.m_kRewardItemDataList[i].m_kMaterialsData != null)
			{
				AfGetItemInfo afGetItemInfo3 = new AfGetItemInfo();
				afGetItemInfo3.m_kIconName = this.m_kRewardItemDataList[i].m_kMaterialsData.m_kIconName;
				afGetItemInfo3.m_kIconBgName = this.m_kRewardItemDataList[i].m_kMaterialsData.m_kIconNameBG;
				afGetItemInfo3.m_iEquipType = 7;
				this.m_kDialogGetItemList.SetItemIconListInfo(i, afGetItemInfo3, false);
			}
			else
			{
				AfGetItemInfo afGetItemInfo4 = new AfGetItemInfo();
				AfEvolutionStoneData evolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(this.m_kRewardItemDataList[i].m_kEvolutionStoneIndex);
				afGetItemInfo4.m_kIconName = evolutionStoneData.kIconName;
				afGetItemInfo4.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
				afGetItemInfo4.m_iEquipType = 3;
				if (evolutionStoneData.iType == 1)
				{
					afGetItemInfo4.m_iGradeType = 4;
				}
				else
				{
					afGetItemInfo4.m_iGradeType = 6;
				}
				this.m_kDialogGetItemList.SetItemIconListInfo(i, afGetItemInfo4, true);
			}
		}
		for (int j = 0; j < this.m_kRewardBonusDataList.Count; j++)
		{
			AfGetBonusItemInfo afGetBonusItemInfo = new AfGetBonusItemInfo();
			// A zero coin value means the entry is an index. It is looked up in the item, pet,
			// evolution stone and materials tables, and the first table that has it decides the
			// icon. If none has it, slot j is left untouched.
			if (this.m_kRewardBonusDataList[j].m_iCoin == 0)
			{
				AfItemData itemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(this.m_kRewardBonusDataList[j].m_iIndex);
				AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(this.m_kRewardBonusDataList[j].m_iIndex);
				AfEvolutionStoneData evolutionStoneData2 = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(this.m_kRewardBonusDataList[j].m_iIndex);
				AfEnhanceMaterialsData enhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(this.m_kRewardBonusDataList[j].m_iIndex);
				if (itemData != null)
				{
					afGetBonusItemInfo.m_kIconName = itemData.m_kIconName;
					afGetBonusItemInfo.m_kIconBgName = itemData.m_kIconBgName;
					afGetBonusItemInfo.m_iEquipType = itemData.m_iEquipType;
					afGetBonusItemInfo.m_iGradeType = itemData.m_iGradeType;
					if (itemData.m_iEquipType == 0)
					{
						afGetBonusItemInfo.m_iAttributeType = itemData.m_iAttributeTypeList[0];
					}
					this.m_kDialogGetItemList.SetBonusItemInfo(j, afGetBonusItemInfo, false);
				}
				else if (petData != null)
				{
					afGetBonusItemInfo.m_kIconName = petData.m_kIconName;
					afGetBonusItemInfo.m_kIconBgName = petData.m_kIconBgName;
					afGetBonusItemInfo.m_iEquipType = 4;
					afGetBonusItemInfo.m_iGradeType = petData.m_iGradeType;
					afGetBonusItemInfo.m_iAttributeType = petData.m_iAttributeTypeList[0];
					this.m_kDialogGetItemList.SetBonusItemInfo(j, afGetBonusItemInfo, false);
				}
				else if (evolutionStoneData2 != null)
				{
					afGetBonusItemInfo.m_kIconName = evolutionStoneData2.kIconName;
					afGetBonusItemInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
					afGetBonusItemInfo.m_iEquipType = 3;
					if (evolutionStoneData2.iType == 1)
					{
						afGetBonusItemInfo.m_iGradeType = 4;
					}
					else
					{
						afGetBonusItemInfo.m_iGradeType = 6;
					}
					this.m_kDialogGetItemList.SetBonusItemInfo(j, afGetBonusItemInfo, true);
				}
				else if (enhanceMaterialsData != null)
				{
					afGetBonusItemInfo.m_kIconName = enhanceMaterialsData.m_kIconName;
					afGetBonusItemInfo.m_kIconBgName = enhanceMaterialsData.m_kIconNameBG;
					afGetBonusItemInfo.m_iEquipType = 7;
					this.m_kDialogGetItemList.SetBonusItemInfo(j, afGetBonusItemInfo, true);
				}
			}
			else
			{
				// A coin bonus only carries its coin amount.
				afGetBonusItemInfo.m_iCoin = this.m_kRewardBonusDataList[j].m_iCoin;
				this.m_kDialogGetItemList.SetBonusItemInfo(j, afGetBonusItemInfo, false);
			}
		}
		// All callbacks are registered before ShowAni, so each animation stage already has its
		// handler when it completes.
		this.m_kDialogGetItemList.AniDelegates(new AfDialogGetItemList.BtnFunc(this.OnFinishedGetItemShowAni), new AfDialogGetItemList.BtnFunc(this.OnFinishedGetItemHideAni));
		this.m_kDialogGetItemList.ShowBoxAniDelegates(new AfDialogGetItemList.BtnFunc(this.OnFinishedGetBoxAni));
		this.m_kDialogGetItemList.ShowNotIconAniDelegates(new AfDialogGetItemList.BtnFunc(this.OnFinishedNotIconAni));
		this.m_kDialogGetItemList.ShowIconAniDelegates(new AfDialogGetItemList.BtnFunc(this.OnFinishedGetItemBoxAni));
		this.m_kDialogGetItemList.BonusBoxDelegates(new AfDialogGetItemList.BtnFuncIndex(this.OnBonusBoxBtn));
		this.m_kDialogGetItemList.BtnDelegates(new AfDialogGetItemList.BtnFunc(this.OnContinuationBtn), new AfDialogGetItemList.BtnFunc(this.OnEndBtn));
		this.m_kDialogGetItemList.ShowAni();
	}

	/// <summary>
	/// With no rewards, the "nothing" animation runs, and its completion goes to
	/// OnFinishedNotIconAni. Otherwise the dialog reveals one box per reward.
	/// </summary>
	private void OnFinishedGetItemShowAni()
	{
		if (this.m_kRewardItemDataList.Count == 0)
		{
			this.m_kDialogGetItemList.ShowNotItem();
		}
		else
		{
			base.StartCoroutine(this.m_kDialogGetItemList.ShowGetItemBox(this.m_kRewardItemDataList.Count));
		}
	}

	/// <summary>
	/// Only the room master gets the bonus box step. Every other player goes straight to the reward
	/// info after 1.5 s.
	/// </summary>
	private void OnFinishedNotIconAni()
	{
		if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_bMaster)
		{
			this.PlayBonusGetItem();
		}
		else
		{
			base.StartCoroutine(this.WaitShowReward());
		}
	}

	private void OnFinishedGetBoxAni()
	{
		this.OnFinishedGetItemBoxAni();
	}

	/// <summary>
	/// Central reveal step. It is re-entered 1 s after each icon animation, and again when an item
	/// or pet info dialog closes. With two owned rewards, the first call shows index 0 and moves to
	/// 1, the next shows 1 and moves to 2, and the third sees 2 equal to the count and ends the
	/// reveal.
	/// </summary>
	private void OnFinishedGetItemBoxAni()
	{
		if (this.m_bNewItem)
		{
			return;
		}
		if (this.m_kRewardItemDataList.Count == this.m_iShowItemProductionIndex)
		{
			if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_bMaster)
			{
				this.PlayBonusGetItem();
			}
			else
			{
				base.StartCoroutine(this.WaitShowReward());
			}
		}
		else
		{
			// Only items and pets can count as new; stones and materials skip this check.
			// AddTakeItem records the index at once, so a second copy later in the same list is
			// not treated as new.
			if (this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kEvolutionStoneIndex == 0 && this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kMaterialsData == null)
			{
				int num = 0;
				if (this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData != null)
				{
					num = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData.m_iIndex;
				}
				else if (this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kPetData != null)
				{
					num = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kPetData.m_iIndex;
				}
				// An item seen for the first time starts the gacha production. PlayIconAni then
				// leaves the cursor alone, because ShowGetItemInfo advances it when that
				// production ends.
				bool flag = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsTakeItem(num);
				if (!flag)
				{
					this.m_bNewItem = true;
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(num);
					base.StartCoroutine(this.PlayNewItemProduction());
				}
			}
			// Extra image animation for entries marked m_bBounds. The second argument is true only
			// when no production is running.
			if (this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_bBounds)
			{
				base.StartCoroutine(this.m_kDialogGetItemList.ShowPlayBoundsImgAni(this.m_iShowItemProductionIndex, !this.m_bNewItem));
			}
			// Only owned items schedule the next step here. A new item resumes the chain through
			// its info dialog's hide callback.
			if (!this.m_bNewItem)
			{
				base.StartCoroutine(this.OnFinishedIconAni());
			}
			// For a new item, the icon and box animations are delayed by 1 s; otherwise they start
			// at once.
			float a_fWaitTime = (!this.m_bNewItem) ? 0f : 1f;
			this.PlayIconAni(a_fWaitTime);
		}
	}

	/// <summary>
	/// Reward-info path for non-master players and for the "nothing" branch. Unlike
	/// OnFinishedGetItemHideAni, it makes no AddTakeItem calls.
	/// </summary>
	private IEnumerator WaitShowReward()
	{
		yield return new WaitForSeconds(1.5f);
		this.m_kDialogGetItemList.SetActive(false);
		this.ShowBaseUI();
		this.ShowRewardInfoUI();
		yield break;
	}

	/// <summary>
	/// Starts the effect and the icon and box animations for the slot at the cursor. The cursor
	/// moves on here only when no new-item production is running.
	/// </summary>
	private void PlayIconAni(float a_fWaitTime)
	{
		this.m_kDialogGetItemList.ShowEffect(this.m_iShowItemProductionIndex);
		base.StartCoroutine(this.m_kDialogGetItemList.PlayIconAni(a_fWaitTime, this.m_iShowItemProductionIndex));
		base.StartCoroutine(this.m_kDialogGetItemList.PlayBoxAni(a_fWaitTime, this.m_iShowItemProductionIndex, false));
		if (!this.m_bNewItem)
		{
			this.m_iShowItemProductionIndex++;
		}
	}

	/// <summary>
	/// The 1 s pause lets the current icon animation play before the next reward is taken.
	/// </summary>
	private IEnumerator OnFinishedIconAni()
	{
		yield return new WaitForSeconds(1f);
		this.OnFinishedGetItemBoxAni();
		yield break;
	}

	/// <summary>
	/// Starts a 0.5 s white fade-in. ShowGetItemProduction waits the same 0.5 s before swapping the
	/// screen content, so the swap happens while the screen is white.
	/// </summary>
	private IEnumerator PlayNewItemProduction()
	{
		yield return new WaitForSeconds(0f);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		base.StartCoroutine(this.ShowGetItemProduction());
		yield break;
	}

	/// <summary>
	/// Loads and builds the 3D gacha scene for the new reward at the cursor. The scene's control
	/// object then calls ShowDialogGrade, and later OnFinishedGachaProduction.
	/// </summary>
	private IEnumerator ShowGetItemProduction()
	{
		yield return new WaitForSeconds(0.5f);
		ResourceRequest resourcesRequest = Resources.LoadAsync("Prefabs/UI/AfUIControls/Gacha_BG_3D", typeof(GameObject));
		// The prefab is loaded before the fade-out starts, so the scene is ready when the white
		// fades away.
		yield return resourcesRequest;
		base.StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GachaStart, false, 0f, 0f);
		// The dialog and lobby panels are hidden so only the 3D production is visible.
		// OnFinishedItemInfoHideAni and OnFinishedPetInfoHideAni bring them back.
		this.m_kDialogGetItemList.ChangeIcon(this.m_iShowItemProductionIndex);
		this.m_kDialogGetItemList.SetActive(false);
		this.SetActiveBGDialog(false);
		AfLobbyLogic Lobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		Lobby.m_kDialogCharInfo.SetActive(false);
		Lobby.m_kDialogLobbyMenu.SetActive(false);
		Lobby.m_kDialogBG.SetActive(false);
		GameObject Obj = resourcesRequest.asset as GameObject;
		Obj = (UnityEngine.Object.Instantiate(Obj) as GameObject);
		AfGachaProductionControl kControl = Obj.GetComponent<AfGachaProductionControl>();
		kControl.m_kShowGradeDelegate = new AfGachaProductionControl.BtnFunc(this.ShowDialogGrade);
		kControl.m_kFinishedDelegate = new AfGachaProductionControl.BtnFunc(this.OnFinishedGachaProduction);
		Obj.transform.localPosition = new Vector3(0f, 10f, 0f);
		// Grade comes from the item or the pet. It selects the production table row and the
		// normal, rare or gold open object.
		int iGrade = 0;
		AfItemData kItemData = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData;
		AfPetData kPetData = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kPetData;
		if (kItemData != null)
		{
			iGrade = kItemData.m_iGradeType;
		}
		else if (kPetData != null)
		{
			iGrade = kPetData.m_iGradeType;
		}
		AfGachaProductionData kData = MonoSingletonPersistent<AfGachaProductionTable>.Instance.GetGachaProductionData(iGrade);
		GameObject objCarpet_1 = Obj.transform.Find("Carpet_1A").gameObject;
		GameObject objCarpet_2 = Obj.transform.Find("Carpet_1B").gameObject;
		// Random.Range with int arguments excludes the upper bound, so the roll is 1 to 99. With a
		// table value of 30, rolls 1 to 30 (30 of 99) show carpet A and the rest show B; a value
		// of 0 always shows B.
		if (0 < kData.Gacha_Production_1[0])
		{
			int iRandom = UnityEngine.Random.Range(1, 100);
			if (iRandom <= kData.Gacha_Production_1[0])
			{
				objCarpet_1.SetActive(true);
			}
			else
			{
				objCarpet_2.SetActive(true);
			}
		}
		else
		{
			objCarpet_2.SetActive(true);
		}
		GameObject objLihgt_1 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2A").gameObject;
		GameObject objLihgt_2 = Obj.transform.Find("FX_Enforce_VerticalLihgt_2B").gameObject;
		// The light effect uses the same roll rule as the carpets, against the second production
		// value.
		if (0 < kData.Gacha_Production_2[0])
		{
			int iRandom = UnityEngine.Random.Range(1, 100);
			if (iRandom <= kData.Gacha_Production_2[0])
			{
				objLihgt_1.SetActive(true);
			}
			else
			{
				objLihgt_2.SetActive(true);
			}
		}
		else
		{
			objLihgt_2.SetActive(true);
		}
		List<GameObject> kEffectList = new List<GameObject>();
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3A").gameObject);
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3B").gameObject);
		kEffectList.Add(Obj.transform.Find("FX_GP_Item_Box_Open_3C").gameObject);
		List<GameObject> kList = new List<GameObject>();
		// Items open a box and pets open an egg. Both use the same grade thresholds as the object
		// pools.
		if (kItemData != null)
		{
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
		if (iGrade < 3)
		{
			kList[0].SetActive(true);
		}
		else if (iGrade < 5)
		{
			kList[1].SetActive(true);
		}
		else
		{
			kList[2].SetActive(true);
		}
		// One roll is tested against each non-zero value in order, and the first value at or above
		// the roll turns on the matching effect. For [20, 60, 99] and a roll of 45, effect B is
		// shown. If no value reaches the roll, no effect is shown. Table positions map one to one
		// onto the three objects.
		int iRandom3 = UnityEngine.Random.Range(1, 100);
		for (int i = 0; i < kData.Gacha_Production_3.Count; i++)
		{
			if (kData.Gacha_Production_3[i] == 0)
			{
				continue;
			}
			if (iRandom3 <= kData.Gacha_Production_3[i])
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
		// The final effect is chosen the same way, with positions mapped onto the four objects 4A
		// to 4D.
		int iRandom4 = UnityEngine.Random.Range(1, 100);
		for (int i = 0; i < kData.Gacha_Production_4.Count; i++)
		{
			if (kData.Gacha_Production_4[i] == 0)
			{
				continue;
			}
			if (iRandom4 <= kData.Gacha_Production_4[i])
			{
				kLastList[i].SetActive(true);
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Called by the production's control object to show the grade dialog for the reward at the
	/// cursor. The attribute is passed only for equip type 0 items; pets always pass equip type 4
	/// and their first attribute.
	/// </summary>
	private void ShowDialogGrade()
	{
		AfItemData kItemData = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData;
		AfPetData kPetData = this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kPetData;
		if (kItemData != null)
		{
			if (kItemData.m_iEquipType == 0)
			{
				this.m_kDialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, kItemData.m_iAttributeTypeList[0]);
			}
			else
			{
				this.m_kDialogGrade.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, kItemData.m_iGradeType, 0);
			}
		}
		else if (kPetData != null)
		{
			this.m_kDialogGrade.ShowAni(kPetData.m_kIconName, kPetData.m_kIconBgName, 4, kPetData.m_iGradeType, kPetData.m_iAttributeTypeList[0]);
		}
	}

	/// <summary>
	/// Starts a 1 s white fade-in. ShowGetItemInfo waits 1 s, so the grade dialog closes and the
	/// info dialog opens behind the white.
	/// </summary>
	private void OnFinishedGachaProduction()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(1f);
		base.StartCoroutine(this.ShowGetItemInfo());
	}

	/// <summary>
	/// Shows an item info dialog, or a pet info dialog when the entry has no item data. It then
	/// clears m_bNewItem and advances the cursor. The reveal resumes only when that dialog's hide
	/// callback re-enters OnFinishedGetItemBoxAni.
	/// </summary>
	private IEnumerator ShowGetItemInfo()
	{
		yield return new WaitForSeconds(1f);
		base.StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		this.m_kDialogGrade.SetActive(false);
		if (this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData != null)
		{
			this.ShowItemInfo(this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kItemData);
		}
		else
		{
			this.ShowPetInfo(this.m_kRewardItemDataList[this.m_iShowItemProductionIndex].m_kPetData);
		}
		this.m_bNewItem = false;
		this.m_iShowItemProductionIndex++;
		yield break;
	}

	/// <summary>
	/// Fills and shows the item info dialog for a newly obtained item. Its OK button hides it, and
	/// the hide callback returns to the reveal.
	/// </summary>
	private void ShowItemInfo(AfItemData a_kData)
	{
		if (this.m_kDialogItemInfo == null)
		{
			return;
		}
		if (a_kData == null)
		{
			return;
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem, false, 0f, 0f);
		this.m_kDialogItemInfo.SetActive(true);
		this.m_kDialogItemInfo.SetUp();
		this.m_kDialogItemInfo.ResetDialog();
		this.m_kDialogItemInfo.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
		// The handlers are passed as method-name strings, so these strings must stay in step with
		// the method names below.
		this.m_kDialogItemInfo.HideAniDelegates(base.gameObject, "OnFinishedItemInfoHideAni");
		this.m_kDialogItemInfo.OkBtnDelegates(base.gameObject, "OnItemInfoOkBtn");
		int a_lPlusDefValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);
		this.m_kDialogItemInfo.SetItemName(a_kData.m_kName, a_lPlusDefValue);
		this.m_kDialogItemInfo.SetItemLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);
		this.m_kDialogItemInfo.SetGrade(a_kData.m_iGradeType);
		this.m_kDialogItemInfo.SetItemDesc(a_kData.m_kDesc);
		this.m_kDialogItemInfo.SetCost(a_kData.m_iCost);
		int a_iAttributeType = 0;
		if (a_kData.m_iEquipType == 0)
		{
			a_iAttributeType = a_kData.m_iAttributeTypeList[0];
		}
		this.m_kDialogItemInfo.SetItemIcon(a_kData.m_iEquipType, a_kData.m_iGradeType, a_kData.m_kIconName, a_kData.m_kIconBgName, a_iAttributeType);
		this.m_kDialogItemInfo.SetNextLvUpExp((int)a_kData.m_iRemainExp);
		if ((int)a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			this.m_kDialogItemInfo.ShowMaxLv(true);
		}
		else
		{
			// Experience progress is exp / (exp + remaining). For example, 30 exp with 70
			// remaining gives 0.3. At max level the max marker is shown instead of a ratio.
			float a_fProgress = (float)((int)a_kData.m_iExp) / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
			this.m_kDialogItemInfo.SetProgressBarExp(a_fProgress);
			this.m_kDialogItemInfo.ShowMaxLv(false);
		}
		if (a_kData.m_iEquipType == 0)
		{
			this.SetItemInfoWeaponValus(a_kData);
		}
		else
		{
			this.SetItemInfoDefenseValus(a_kData);
		}
		// Both skill slots start hidden. A slot is shown only for a skill that the skill table
		// knows, so an unknown skill index leaves its slot hidden.
		this.m_kDialogItemInfo.ShowNotSkill(0, true);
		this.m_kDialogItemInfo.ShowNotSkill(1, true);
		for (int i = 0; i < a_kData.m_kSkillList.Count; i++)
		{
			int iIndex = (int)a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo skillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
			if (skillInfo == null)
			{
				continue;
			}
			this.m_kDialogItemInfo.ShowNotSkill(i, false);
			this.m_kDialogItemInfo.SetSkill(i, skillInfo.kName, skillInfo.kDesc, (int)a_kData.m_kSkillList[i].iLv, (int)skillInfo.iMaxLv);
			bool flag = ((int)a_kData.m_kSkillList[i].iLv != (int)skillInfo.iMaxLv) ? false : true;
			this.m_kDialogItemInfo.ShowSkillMaxLv(i, flag);
			this.m_kDialogItemInfo.ShowSkillProgressBar(i, true);
			if (!flag)
			{
				float a_fSkillProgress = 0f;
				// Progress stays 0 when the remaining skill experience is 0 or less, which keeps
				// the divisor away from zero. A skill at max level shows a full bar.
				if ((int)a_kData.m_kSkillList[i].iRamainExp > 0)
				{
					a_fSkillProgress = (float)((int)a_kData.m_kSkillList[i].iExp) / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
				}
				this.m_kDialogItemInfo.SetSkillProgressBar(i, a_fSkillProgress);
			}
			else
			{
				this.m_kDialogItemInfo.SetSkillProgressBar(i, 1f);
			}
		}
		this.m_kDialogItemInfo.ShowAni();
	}

	/// <summary>
	/// Weapon rows: row 0 is attack and row 1 is critical. The "+n" suffix comes from the plus
	/// table and is shown only when the plus count is above 0; for example, a table value of 12
	/// gives "+12".
	/// </summary>
	private void SetItemInfoWeaponValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null || this.m_kDialogItemInfo == null)
		{
			return;
		}
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string text = string.Empty;
		if ((int)a_kItemData.m_iPlusAttack > 0)
		{
			text = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eAttack, (int)a_kItemData.m_iPlusAttack)).ToString();
			text = "+" + text;
		}
		this.m_kDialogItemInfo.SetItemValue(0, outputWords, (int)a_kItemData.m_iAttack, text);
		outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		text = string.Empty;
		if ((int)a_kItemData.m_iPlusCritcal > 0)
		{
			// Unlike attack, the critical plus value is not cast to int before formatting, so a
			// fractional value keeps its decimals.
			text = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eCritical, (int)a_kItemData.m_iPlusCritcal).ToString();
			text = "+" + text;
		}
		this.m_kDialogItemInfo.SetItemValue(1, outputWords, (int)a_kItemData.m_iCritcal, text);
	}

	/// <summary>
	/// Non-weapon items show a single HP row, with the same "+n" rule as the weapon rows.
	/// </summary>
	private void SetItemInfoDefenseValus(AfItemData a_kItemData)
	{
		if (a_kItemData == null || this.m_kDialogItemInfo == null)
		{
			return;
		}
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string text = string.Empty;
		if ((int)a_kItemData.m_iPlusHp > 0)
		{
			text = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kItemData.m_iEquipType, a_kItemData.m_iGradeType, ePlusType.eHP, (int)a_kItemData.m_iPlusHp)).ToString();
			text = "+" + text;
		}
		this.m_kDialogItemInfo.SetItemValue(0, outputWords, (int)a_kItemData.m_iHp, text);
	}

	public void HideItemInfo()
	{
		this.m_kDialogItemInfo.SetActive(false);
	}

	/// <summary>
	/// Hide callback of the item info dialog. It restores the list and lobby panels, then re-enters
	/// the reveal step.
	/// </summary>
	private void OnFinishedItemInfoHideAni()
	{
		this.HideItemInfo();
		this.m_kDialogGetItemList.SetActive(true);
		this.m_kDialogGetItemList.HideAllEffect();
		this.SetActiveBGDialog(true);
		this.OnFinishedGetItemBoxAni();
	}

	private void OnItemInfoOkBtn()
	{
		this.m_kDialogItemInfo.HideAni();
	}

	/// <summary>
	/// Turns on the pet camera, fills the pet dialog and shows the pet model.
	/// </summary>
	private void ShowPetInfo(AfPetData a_kData)
	{
		if (this.m_kDialogPetInfo == null)
		{
			return;
		}
		this.m_kPetCamera.SetActive(true);
		this.m_kDialogPetInfo.SetActive(true);
		this.m_kDialogPetInfo.SetUp();
		this.SetPetInfo(a_kData);
		this.SetPetInfoDeletes();
		this.m_kDialogPetInfo.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
		this.m_kDialogPetInfo.ShowAlphaAni();
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GetItem, false, 0f, 0f);
		this.SetActiveBGDialog(true);
	}

	private void ShowPetMannequin(int a_iPetIndex)
	{
		AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if (petData == null)
		{
			return;
		}
		// The model is placed under the scene object named 3D_PetObject. If the pet index is not
		// in the pet table, no model is shown.
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}

	private void SetPetInfo(AfPetData a_kData)
	{
		if (this.m_kDialogPetInfo == null)
		{
			return;
		}
		if (a_kData == null)
		{
			return;
		}
		this.ShowPetMannequin(a_kData.m_iIndex);
		// Pet plus values are looked up with equip type 4. Rows are HP, attack and critical in
		// that order, and the HP row shows m_iAddCharHp.
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x15);
		this.m_kDialogPetInfo.SetTitle(outputWords);
		this.m_kDialogPetInfo.SetElement(a_kData.m_iAttributeTypeList[0]);
		int a_lPlusDefValue = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_kData.m_lGuid);
		this.m_kDialogPetInfo.SetName(a_kData.m_kName, a_lPlusDefValue);
		this.m_kDialogPetInfo.SetGrade(a_kData.m_iGradeType);
		this.m_kDialogPetInfo.SetCost(a_kData.m_iCost);
		this.m_kDialogPetInfo.SetLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);
		string friendlyLvToString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		float friendlyExpToRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		string friendlyExpToString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		this.m_kDialogPetInfo.SetFriendly(friendlyLvToString, friendlyExpToRatio, friendlyExpToString, false);
		this.m_kDialogPetInfo.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex));
		if ((int)a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			this.m_kDialogPetInfo.ShowMaxLv(true);
		}
		else
		{
			this.m_kDialogPetInfo.ShowMaxLv(false);
			this.m_kDialogPetInfo.SetNextLvUpExp((int)a_kData.m_iRemainExp);
			// Uses the same exp / (exp + remaining) ratio as the item dialog, and is computed only
			// below max level.
			float a_fProgress = (float)((int)a_kData.m_iExp) / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
			this.m_kDialogPetInfo.SetProgressBarExp(a_fProgress);
		}
		string outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string text = string.Empty;
		if ((int)a_kData.m_iPlusHp > 0)
		{
			int num = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp);
			text = num.ToString();
			text = "+" + text;
		}
		this.m_kDialogPetInfo.SetValue(0, outputWords2, (int)a_kData.m_iAddCharHp, text);
		outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		text = string.Empty;
		if ((int)a_kData.m_iPlusAttack > 0)
		{
			int num2 = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack);
			text = num2.ToString();
			text = "+" + text;
		}
		this.m_kDialogPetInfo.SetValue(1, outputWords2, (int)a_kData.m_iAttack, text);
		outputWords2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		text = string.Empty;
		if ((int)a_kData.m_iPlusCritcal > 0)
		{
			float num3 = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4, a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal);
			text = num3.ToString();
			text = "+" + text;
		}
		this.m_kDialogPetInfo.SetValue(2, outputWords2, (int)a_kData.m_iCritcal, text);
		this.m_kDialogPetInfo.SetPetDesc(a_kData.m_kDesc);
		this.m_kDialogPetInfo.ShowNotSkill(0, true);
		this.m_kDialogPetInfo.ShowNotSkill(1, true);
		for (int i = 0; i < a_kData.m_kSkillList.Count; i++)
		{
			int iIndex = (int)a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo skillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iIndex);
			if (skillInfo == null)
			{
				continue;
			}
			this.m_kDialogPetInfo.ShowNotSkill(i, false);
			this.m_kDialogPetInfo.SetSkillInfo(i, skillInfo.kName, (int)a_kData.m_kSkillList[i].iLv, (int)skillInfo.iMaxLv, skillInfo.kDesc);
			this.m_kDialogPetInfo.ShowSkillProgressBar(i, true);
			bool flag = (int)a_kData.m_kSkillList[i].iLv == (int)skillInfo.iMaxLv;
			if (flag)
			{
				this.m_kDialogPetInfo.SetSkillProgressBar(i, 1f);
				this.m_kDialogPetInfo.ShowSkillMaxLv(i, true);
			}
			else
			{
				this.m_kDialogPetInfo.ShowSkillMaxLv(i, false);
				float a_fSkillProgress = 0f;
				if ((int)a_kData.m_kSkillList[i].iRamainExp > 0)
				{
					a_fSkillProgress = (float)((int)a_kData.m_kSkillList[i].iExp) / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
				}
				this.m_kDialogPetInfo.SetSkillProgressBar(i, a_fSkillProgress);
			}
		}
	}

	/// <summary>
	/// Back and OK both go to OnPetInfoBack. Equip, like and unlike get no handler on this screen.
	/// </summary>
	private void SetPetInfoDeletes()
	{
		if (this.m_kDialogPetInfo == null)
		{
			return;
		}
		this.m_kDialogPetInfo.FinishedHideAniDeletes(new AfDialogPetInfo.BtnFunc(this.OnFinishedPetInfoHideAni));
		this.m_kDialogPetInfo.BackBtnDeletes(new AfDialogPetInfo.BtnFunc(this.OnPetInfoBack));
		this.m_kDialogPetInfo.OkBtnDeletes(new AfDialogPetInfo.BtnFunc(this.OnPetInfoBack));
		this.m_kDialogPetInfo.EquipBtnDeletes(null);
		this.m_kDialogPetInfo.LikeBtnDeletes(null);
		this.m_kDialogPetInfo.UnLikeBtnDeletes(null);
	}

	private void HidePetMannequin()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}

	/// <summary>
	/// Starts the fade-out and removes the model. The fade's completion calls
	/// OnFinishedPetInfoHideAni.
	/// </summary>
	private void OnPetInfoBack()
	{
		if (this.m_kDialogPetInfo == null)
		{
			return;
		}
		this.m_kDialogPetInfo.HideAlphaAni();
		this.HidePetMannequin();
	}

	/// <summary>
	/// Hide callback of the pet dialog. Like the item info close, it restores the list and lobby
	/// panels and re-enters the reveal step.
	/// </summary>
	private void OnFinishedPetInfoHideAni()
	{
		this.m_kPetCamera.SetActive(false);
		this.m_kDialogPetInfo.SetActive(false);
		this.m_kDialogGetItemList.SetActive(true);
		this.m_kDialogGetItemList.HideAllEffect();
		this.SetActiveBGDialog(true);
		this.OnFinishedGetItemBoxAni();
	}

	/// <summary>
	/// Moves the list to show the bonus boxes. Their clicks arrive at OnBonusBoxBtn, which
	/// ShowGetItem registered.
	/// </summary>
	private void PlayBonusGetItem()
	{
		this.m_kDialogGetItemList.PlayMoveAni();
	}

	/// <summary>
	/// The first click is always accepted. Later clicks are accepted only when a paid re-pick has
	/// set m_bBoundsAgain, and the click clears it. For example, clicking box 2 sends pick 1; after
	/// a successful continue, clicking box 0 sends pick 2.
	/// </summary>
	private void OnBonusBoxBtn(int a_iIndex)
	{
		if (this.m_bSend)
		{
			return;
		}
		if (this.m_iBonusCount > 0)
		{
			if (!this.m_bBoundsAgain)
			{
				return;
			}
			this.m_bBoundsAgain = false;
		}
		this.m_iBonusCount++;
		this.m_iBonusBoxClickIndex = a_iIndex;
		this.m_bSend = true;
		base.StartCoroutine(this.SendGetBonusItem(this.m_iBonusCount));
	}

	/// <summary>
	/// Waits for the server's pick, works out what it gave, removes that candidate from the bonus
	/// list and reveals it in the clicked box.
	/// </summary>
	private IEnumerator SendGetBonusItem(int a_iIndex)
	{
		yield return base.StartCoroutine(this.m_kProtocol.SendSelectBonusReward(a_iIndex));
		this.m_bSend = false;
		int iSameIndex = 0;
		// The selected coin value is a total. The gain is that total minus (current coins + battle
		// coins). For example, 5300 − (5000 + 200) gives a gain of 100.
		int iGetCoin = this.m_kSelectedBounsData.m_iCoin - (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin + this.m_kRewardInfo.m_iCharCoin);
		int i = 0;
		// Finds the candidate that matches the coin gain or the item index. If nothing matches,
		// iSameIndex stays 0 and the first candidate is the one removed.
		while (i < this.m_kRewardBonusDataList.Count)
		{
			int iCoin = this.m_kRewardBonusDataList[i].m_iCoin;
			if (iCoin != 0 && iCoin == iGetCoin)
			{
				iSameIndex = i;
				break;
			}
			int iIndex = this.m_kRewardBonusDataList[i].m_iIndex;
			if (iIndex != 0 && iIndex == this.m_kSelectedBounsData.m_iIndex)
			{
				iSameIndex = i;
				break;
			}
			i++;
		}
		AfGetBonusItemInfo kBonusInfo = new AfGetBonusItemInfo();
		bool bStone = false;
		// The index is looked up in item, pet, materials and evolution stone order. Only the stone
		// branch sets the stone flag passed to SetBonusItemInfo.
		if (this.m_kSelectedBounsData.m_iCoin == 0)
		{
			AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(this.m_kSelectedBounsData.m_iIndex);
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(this.m_kSelectedBounsData.m_iIndex);
			AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(this.m_kSelectedBounsData.m_iIndex);
			AfEnhanceMaterialsData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(this.m_kSelectedBounsData.m_iIndex);
			if (kItemData != null)
			{
				kBonusInfo.m_kIconName = kItemData.m_kIconName;
				kBonusInfo.m_kIconBgName = kItemData.m_kIconBgName;
				kBonusInfo.m_iEquipType = kItemData.m_iEquipType;
				kBonusInfo.m_iGradeType = kItemData.m_iGradeType;
				if (kItemData.m_iEquipType == 0)
				{
					kBonusInfo.m_iAttributeType = kItemData.m_iAttributeTypeList[0];
				}
			}
			else if (kPetData != null)
			{
				kBonusInfo.m_kIconName = kPetData.m_kIconName;
				kBonusInfo.m_kIconBgName = kPetData.m_kIconBgName;
				kBonusInfo.m_iEquipType = 4;
				kBonusInfo.m_iGradeType = kPetData.m_iGradeType;
				kBonusInfo.m_iAttributeType = kPetData.m_iAttributeTypeList[0];
			}
			else if (kData != null)
			{
				kBonusInfo.m_kIconName = kData.m_kIconName;
				kBonusInfo.m_kIconBgName = kData.m_kIconNameBG;
				kBonusInfo.m_iEquipType = 7;
			}
			else if (kStoneData != null)
			{
				kBonusInfo.m_kIconName = kStoneData.kIconName;
				kBonusInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
				kBonusInfo.m_iEquipType = 3;
				if (kStoneData.iType == 1)
				{
					kBonusInfo.m_iGradeType = 4;
				}
				else
				{
					kBonusInfo.m_iGradeType = 6;
				}
				bStone = true;
			}
		}
		else
		{
			kBonusInfo.m_iCoin = iGetCoin;
		}
		if (0 < this.m_kSelectedBounsData.m_iCoin)
		{
			// Global coins become total − battle coins, 5300 − 200 = 5100 in the example.
			// FinishedGetCoinAni later adds the 200, which ends at the total.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = this.m_kSelectedBounsData.m_iCoin - this.m_kRewardInfo.m_iCharCoin;
			AfLobbyLogic kLobbyLogic = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
			if (kLobbyLogic)
			{
				base.StartCoroutine(kLobbyLogic.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
			}
		}
		// Removing the matched candidate leaves only the unpicked ones for AllOpenBoundsItem.
		this.m_kRewardBonusDataList.RemoveAt(iSameIndex);
		this.m_bGetBonunsItemList[this.m_iBonusBoxClickIndex] = true;
		this.m_kDialogGetItemList.SetBonusItemInfo(this.m_iBonusBoxClickIndex, kBonusInfo, bStone);
		this.m_kDialogGetItemList.PlayShowBonusIconScaleAni(this.m_iBonusBoxClickIndex);
		this.m_kDialogGetItemList.PlayShowBonusBoxScaleAni(this.m_iBonusBoxClickIndex);
		this.m_kDialogGetItemList.ShowGetImg(this.m_iBonusBoxClickIndex);
		base.StartCoroutine(this.ShowGetItemBtn());
		yield break;
	}

	/// <summary>
	/// After 0.5 s the OK button appears. The continue button is offered only after the first pick,
	/// so at most two picks are made.
	/// </summary>
	private IEnumerator ShowGetItemBtn()
	{
		yield return new WaitForSeconds(0.5f);
		if (this.m_iBonusCount < 2)
		{
			this.m_kDialogGetItemList.ShowContinuanceBtn(true);
		}
		this.m_kDialogGetItemList.ShowGetLabel(false);
		this.m_kDialogGetItemList.ShowOkBtn(true);
		yield break;
	}

	/// <summary>
	/// A re-pick costs jewels. Below the table's bonus price, a buy-or-cancel box is shown over a
	/// black overlay; otherwise the re-pick request is sent unless one is already in flight.
	/// </summary>
	private void OnContinuationBtn()
	{
		if (this.m_bBoundsEnd)
		{
			return;
		}
		if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iBonusRewardJewel)
		{
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10096);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(outputString, new AfDialogMsgBox.BtnFunc(this.OnBuyJewelMsgOkBtn), new AfDialogMsgBox.BtnFunc(this.OnBuyJewelMsgCancelBtn));
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		}
		else
		{
			if (this.m_bSend)
			{
				return;
			}
			base.StartCoroutine(this.SendSelectBonusRewardAgain());
		}
	}

	/// <summary>
	/// Opens the jewel shop, and the overlay is removed when the shop closes. Nothing is retried;
	/// the player presses continue again.
	/// </summary>
	private void OnBuyJewelMsgOkBtn()
	{
		MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(new AfBuyJewel.DelegateFunc(this.OnFinishedShopJewelHideAni));
		MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(false);
	}

	/// <summary>
	/// Clears the global back-button delegate and removes the overlay.
	/// </summary>
	private void OnBuyJewelMsgCancelBtn()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}

	private void OnFinishedShopJewelHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}

	/// <summary>
	/// After the server accepts, one more box click is allowed, the prompt label is shown, and both
	/// buttons are hidden until the next pick's reply.
	/// </summary>
	private IEnumerator SendSelectBonusRewardAgain()
	{
		this.m_bSend = true;
		yield return base.StartCoroutine(this.m_kProtocol.SendSelectBonusRewardAgain());
		this.m_bSend = false;
		this.m_bBoundsAgain = true;
		this.m_kDialogGetItemList.ShowGetLabel(true);
		this.m_kDialogGetItemList.ShowContinuanceBtn(false);
		this.m_kDialogGetItemList.ShowOkBtn(false);
		yield break;
	}

	/// <summary>
	/// Runs once and opens every remaining box.
	/// </summary>
	private void OnEndBtn()
	{
		if (this.m_bBoundsEnd)
		{
			return;
		}
		this.m_bBoundsEnd = true;
		this.AllOpenBoundsItem();
	}

	/// <summary>
	/// Each unopened box takes the front of the remaining candidate list, which is then removed.
	/// For example, if box 1 was picked from three candidates, box 0 gets the first of the two left
	/// and box 2 the second. There must be a candidate for every unopened box.
	/// </summary>
	private void AllOpenBoundsItem()
	{
		for (int i = 0; i < this.m_bGetBonunsItemList.Count; i++)
		{
			if (!this.m_bGetBonunsItemList[i])
			{
				bool a_bStone = false;
				AfGetBonusItemInfo a_kBonusInfo = new AfGetBonusItemInfo();
				// Lookup order here is item, pet, evolution stone, materials; a coin candidate
				// shows its stored coin amount.
				if (this.m_kRewardBonusDataList[0].m_iCoin == 0)
				{
					AfItemData itemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(this.m_kRewardBonusDataList[0].m_iIndex);
					AfPetData petData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(this.m_kRewardBonusDataList[0].m_iIndex);
					AfEvolutionStoneData evolutionStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(this.m_kRewardBonusDataList[0].m_iIndex);
					AfEnhanceMaterialsData enhanceMaterialsData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kEnhanceMaterialsTable.GetEnhanceMaterialsData(this.m_kRewardBonusDataList[0].m_iIndex);
					if (itemData != null)
					{
						a_kBonusInfo.m_kIconName = itemData.m_kIconName;
						a_kBonusInfo.m_kIconBgName = itemData.m_kIconBgName;
						a_kBonusInfo.m_iEquipType = itemData.m_iEquipType;
						a_kBonusInfo.m_iGradeType = itemData.m_iGradeType;
						if (itemData.m_iEquipType == 0)
						{
							a_kBonusInfo.m_iAttributeType = itemData.m_iAttributeTypeList[0];
						}
					}
					else if (petData != null)
					{
						a_kBonusInfo.m_kIconName = petData.m_kIconName;
						a_kBonusInfo.m_kIconBgName = petData.m_kIconBgName;
						a_kBonusInfo.m_iEquipType = 4;
						a_kBonusInfo.m_iGradeType = petData.m_iGradeType;
						a_kBonusInfo.m_iAttributeType = petData.m_iAttributeTypeList[0];
					}
					else if (evolutionStoneData != null)
					{
						a_kBonusInfo.m_kIconName = evolutionStoneData.kIconName;
						a_kBonusInfo.m_kIconBgName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
						a_kBonusInfo.m_iEquipType = 3;
						if (evolutionStoneData.iType == 1)
						{
							a_kBonusInfo.m_iGradeType = 4;
						}
						else
						{
							a_kBonusInfo.m_iGradeType = 6;
						}
						this.m_kDialogGetItemList.SetBonusItemInfo(i, a_kBonusInfo, true);
						a_bStone = true;
					}
					else if (enhanceMaterialsData != null)
					{
						a_kBonusInfo.m_kIconName = enhanceMaterialsData.m_kIconName;
						a_kBonusInfo.m_kIconBgName = enhanceMaterialsData.m_kIconNameBG;
						a_kBonusInfo.m_iEquipType = 7;
					}
				}
				else
				{
					a_kBonusInfo.m_iCoin = this.m_kRewardBonusDataList[0].m_iCoin;
				}
				this.m_kDialogGetItemList.SetBonusItemInfo(i, a_kBonusInfo, a_bStone);
				this.m_kDialogGetItemList.PlayShowBonusIconScaleAni(i);
				this.m_kDialogGetItemList.PlayShowBonusBoxScaleAni(i);
				this.m_kRewardBonusDataList.RemoveAt(0);
			}
		}
		base.StartCoroutine(this.OnFinishedAllOpenBoundsItem());
	}

	/// <summary>
	/// Gives the scale animations 1.5 s, then hides the list. The hide completion goes to
	/// OnFinishedGetItemHideAni.
	/// </summary>
	private IEnumerator OnFinishedAllOpenBoundsItem()
	{
		yield return new WaitForSeconds(1.5f);
		this.m_kDialogGetItemList.HideAni();
		yield break;
	}

	/// <summary>
	/// Records every item and pet reward with AddTakeItem, then opens the base and reward info
	/// dialogs.
	/// </summary>
	private void OnFinishedGetItemHideAni()
	{
		for (int i = 0; i < this.m_kRewardItemDataList.Count; i++)
		{
			if (this.m_kRewardItemDataList[i].m_kItemData != null)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(this.m_kRewardItemDataList[i].m_kItemData.m_iIndex);
			}
			else if (this.m_kRewardItemDataList[i].m_kPetData != null)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem(this.m_kRewardItemDataList[i].m_kPetData.m_iIndex);
			}
		}
		this.m_kDialogGetItemList.SetActive(false);
		this.ShowBaseUI();
		this.ShowRewardInfoUI();
	}

	public void ShowBaseUI()
	{
		if (this.m_kDialogBase == null)
		{
			return;
		}
		this.m_kDialogBase.SetActive(true);
		this.m_kDialogBase.ShowAni();
	}

	public void HideBaseUI()
	{
		if (this.m_kDialogBase == null)
		{
			return;
		}
		this.m_kDialogBase.HideAni();
	}

	/// <summary>
	/// Stage and zone names come from the room's stage index. Coin, experience and the "next level"
	/// text come from the battle result.
	/// </summary>
	public void ShowRewardInfoUI()
	{
		if (this.m_kDialogRewardInfo == null || this.m_kRewardInfo == null)
		{
			return;
		}
		this.m_kDialogRewardInfo.SetActive(true);
		AfStageData stageData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetStageData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_iStageIndex);
		AfZoneData zoneData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kDungeonDataTable.GetZoneData((int)stageData.m_iZoneIndex);
		this.m_kDialogRewardInfo.SetZoneName(zoneData.m_kName);
		this.m_kDialogRewardInfo.SetStageName(stageData.m_kName);
		string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x3F);
		string text2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x40);
		this.m_kDialogRewardInfo.SetGetCoin(text, this.m_kRewardInfo.m_iCharCoin);
		this.m_kDialogRewardInfo.SetGetExp(text2, this.m_kRewardInfo.m_iRewardExp);
		string text3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x4D);
		text3 = " " + text3;
		text3 += this.m_kRewardInfo.m_iCharRemainExp.ToString();
		this.m_kDialogRewardInfo.SetNextLvUp(text3);
		// The bar runs from the current ratio to the result ratio plus the number of levels
		// gained. For example, 40/100 now and 20/100 one level higher gives 0.4 to 1.2; whole
		// units above 1 stand for full bars crossed.
		float charProgress = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / (float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp);
		float num = (float)this.m_kRewardInfo.m_iCharExp / (float)(this.m_kRewardInfo.m_iCharExp + this.m_kRewardInfo.m_iCharRemainExp);
		int num2 = this.m_kRewardInfo.m_iCharLv - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv;
		num += (float)num2 * 1f;
		this.m_kDialogRewardInfo.SetExpProgressBar(charProgress, num);
		this.m_kDialogRewardInfo.ShowAni();
	}

	private void HideRewardInfoUI()
	{
		if (this.m_kDialogRewardInfo == null)
		{
			return;
		}
		this.m_kDialogRewardInfo.SetActive(false);
	}

	/// <summary>
	/// Adds the battle coins to the global coin count and animates the lobby coin display.
	/// </summary>
	public void FinishedGetCoinAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin += this.m_kRewardInfo.m_iCharCoin;
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			base.StartCoroutine(component.m_kDialogCharInfo.ShowEffectChangeCoin(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin));
		}
	}

	/// <summary>
	/// Each call moves the global character at most one level. While levels remain, it sets exp to
	/// 0 and adds that level's cost, friend and stamina gains; at the result's level it copies the
	/// final experience. The lobby bar is then updated with exp / (exp + remaining).
	/// </summary>
	public void FinishedProgressExpAni(bool a_bEffect)
	{
		if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv == this.m_kRewardInfo.m_iCharLv)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = this.m_kRewardInfo.m_iCharExp;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = this.m_kRewardInfo.m_iCharRemainExp;
		}
		else
		{
			// The exp table is read at the new rank, as ShowRankUpUI reads it; both lookups depend
			// on this increment running first.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv++;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = 0;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = this.m_kRewardInfo.m_iCharRemainExp;
			AfCharExpData charExpData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharExpTable.GetCharExpData((int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost += charExpData.m_iAddCostCount;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount += charExpData.m_iAddFriendCount;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina += charExpData.m_iAddStamina;
		}
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			float num = (float)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / (float)(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp);
			if (a_bEffect)
			{
				base.StartCoroutine(component.m_kDialogCharInfo.ShowEffectChangeExp(0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv, num));
			}
			else
			{
				component.m_kDialogCharInfo.SetExpProgress(num);
				component.m_kDialogCharInfo.SetLv(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
			}
		}
	}

	/// <summary>
	/// Starts the reward dialog's experience bar and enables its skip control.
	/// </summary>
	public void PlayDialogRewardInfoProgressBar()
	{
		if (this.m_kDialogRewardInfo == null)
		{
			return;
		}
		this.m_kDialogRewardInfo.PlayProgressBar();
		this.m_kDialogRewardInfo.SetSkipActive(true);
	}

	/// <summary>
	/// The rank-up texts have their "1%" placeholder replaced with the new max stamina, friend
	/// count and cost. The new level's experience row chooses which texts are shown, checking
	/// stamina first, then friends, then cost.
	/// </summary>
	public void ShowRankUpUI()
	{
		if (this.m_kDialogRankUp == null)
		{
			return;
		}
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_LvUp, false, 0f, 0f);
		this.m_kDialogRankUp.SetActive(true);
		string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10034);
		text = text.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina.ToString());
		text = text + "\n" + MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10035);
		string text2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10036);
		text2 = text2.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount.ToString());
		string text3 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10167);
		text3 = text3.Replace("1%", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost.ToString());
		AfCharExpData charExpData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharExpTable.GetCharExpData((int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv);
		if (charExpData != null && charExpData.m_iAddStamina > 0)
		{
			this.m_kDialogRankUp.SetDesc1(text);
			if (charExpData.m_iAddFriendCount > 0)
			{
				this.m_kDialogRankUp.SetDesc2(text2);
			}
			if (charExpData.m_iAddCostCount > 0)
			{
				this.m_kDialogRankUp.SetDesc2(text3);
			}
		}
		else if (charExpData != null && charExpData != null && charExpData.m_iAddFriendCount > 0)
		{
			this.m_kDialogRankUp.SetDesc1(text2);
			if (charExpData.m_iAddCostCount > 0)
			{
				this.m_kDialogRankUp.SetDesc2(text3);
			}
		}
		else if (charExpData != null && charExpData.m_iAddCostCount > 0)
		{
			this.m_kDialogRankUp.SetDesc1(text3);
		}
		else
		{
			this.m_kDialogRankUp.SetDesc1(string.Empty);
			this.m_kDialogRankUp.SetDesc2(string.Empty);
		}
		this.m_kDialogRankUp.ShowAni();
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			// Stamina is refilled to the new maximum, and the lobby movement display shows it
			// full. This happens only when the lobby object has its component.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
			string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x60);
			component.m_kDialogCharInfo.ShowEffect(3);
			component.m_kDialogCharInfo.SetMovementTime(outputWords);
			component.m_kDialogCharInfo.SetMovement(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina);
			component.m_kDialogCharInfo.SetMovementProgress(1f);
		}
	}

	private void HideRankUpUI()
	{
		if (this.m_kDialogRankUp == null)
		{
			return;
		}
		this.m_kDialogRankUp.HideAni();
	}

	public void FinishRewardInfo()
	{
		this.ShowStageClearUI();
	}

	/// <summary>
	/// On a stage clear, the jewel gain is the result's total minus the current jewels; for
	/// example, 120 − 100 shows 20. The global jewels are set to the total, and the gain panel is
	/// flagged only when the gain is above 0.
	/// </summary>
	private void ShowStageClearUI()
	{
		if (this.m_kDialogStageClear == null)
		{
			return;
		}
		this.m_kDialogStageClear.SetActive(true);
		string description = string.Empty;
		int num = 0;
		if (this.m_kRewardInfo.m_bStageClear)
		{
			num = this.m_kRewardInfo.m_iCharJewel - MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = this.m_kRewardInfo.m_iCharJewel;
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
			description = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10037);
			description = description.Replace("1%", num.ToString());
		}
		this.m_kDialogStageClear.ShowAni((0 >= num) ? false : true, description, new AfDialogStageClear.Func(this.OnFinishedStageClearHideAni));
	}

	/// <summary>
	/// Stage-clear hide callback. It closes the result dialogs and continues to the friendship
	/// step, or to the inventory check in the tutorial.
	/// </summary>
	private void OnFinishedStageClearHideAni()
	{
		this.m_kDialogRewardInfo.SetActive(false);
		this.m_kDialogBase.SetActive(false);
		if (this.m_bTutorial)
		{
			this.CheckInventoryCount();
		}
		else
		{
			this.ShowFriendlyReward();
		}
	}

	/// <summary>
	/// Shows up to two equipped pets whose friendship rose. For each pet, a level-up takes
	/// precedence over a master. Pet 2 uses slot 2 only when pet 1 filled slot 1; otherwise it uses
	/// slot 1. The dialog closes by itself after 5 s.
	/// </summary>
	public void ShowFriendlyReward()
	{
		if (this.m_kRewardInfo.m_bPet1_LvUp || this.m_kRewardInfo.m_bPet1_Master || this.m_kRewardInfo.m_bPet2_LvUp || this.m_kRewardInfo.m_bPet2_Master)
		{
			this.HideRewardInfoUI();
			if (this.m_kDialogBase != null)
			{
				this.m_kDialogBase.SetActive(false);
			}
			this.m_kDialogFriendlyLevelUp.SetActive(true);
			this.m_kDialogFriendlyLevelUp.SetHideAniDelegate(new AfDialogFriendlyLevelUp.BtnFunc(this.OnFinishedFriendlyRewardHideAni));
			AfPetData petData1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
			AfPetData petData2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
			int num = 0;
			if (this.m_kRewardInfo.m_bPet1_LvUp)
			{
				num++;
				this.m_kDialogFriendlyLevelUp.SetPetInfo_1(petData1.m_kIconName, petData1.m_kIconBgName, petData1.m_iAttributeTypeList[0], petData1.m_iGradeType, false);
			}
			else if (this.m_kRewardInfo.m_bPet1_Master)
			{
				num++;
				this.m_kDialogFriendlyLevelUp.SetPetInfo_1(petData1.m_kIconName, petData1.m_kIconBgName, petData1.m_iAttributeTypeList[0], petData1.m_iGradeType, true);
			}
			if (this.m_kRewardInfo.m_bPet2_LvUp)
			{
				if (0 < num)
				{
					this.m_kDialogFriendlyLevelUp.SetPetInfo_2(petData2.m_kIconName, petData2.m_kIconBgName, petData2.m_iAttributeTypeList[0], petData2.m_iGradeType, false);
				}
				else
				{
					this.m_kDialogFriendlyLevelUp.SetPetInfo_1(petData2.m_kIconName, petData2.m_kIconBgName, petData2.m_iAttributeTypeList[0], petData2.m_iGradeType, false);
				}
			}
			else if (this.m_kRewardInfo.m_bPet2_Master)
			{
				if (0 < num)
				{
					this.m_kDialogFriendlyLevelUp.SetPetInfo_2(petData2.m_kIconName, petData2.m_kIconBgName, petData2.m_iAttributeTypeList[0], petData2.m_iGradeType, true);
				}
				else
				{
					this.m_kDialogFriendlyLevelUp.SetPetInfo_1(petData2.m_kIconName, petData2.m_kIconBgName, petData2.m_iAttributeTypeList[0], petData2.m_iGradeType, true);
				}
			}
			this.m_kDialogFriendlyLevelUp.ShowAni();
			base.StartCoroutine(this.HideFriendlyReward());
		}
		else
		{
			this.ShowFriendRequest();
		}
	}

	private IEnumerator HideFriendlyReward()
	{
		yield return new WaitForSeconds(5f);
		this.m_kDialogFriendlyLevelUp.HideAni();
		yield break;
	}

	private void OnFinishedFriendlyRewardHideAni()
	{
		this.m_kDialogFriendlyLevelUp.SetActive(false);
		this.ShowFriendRequest();
	}

	/// <summary>
	/// Lists each uid from the result's friend requests by finding that user in the room's user map
	/// and showing their first pet. The score is the sum of the pet's three plus counts; for
	/// example, 3 + 2 + 1 = 6.
	/// </summary>
	private void ShowFriendRequest()
	{
		if (0 < this.m_kRewardInfo.m_kFriendRequestList.Count)
		{
			this.m_kDialogMultiFriendRequest.SetActive(true);
			this.m_kDialogMultiFriendRequest.ResetDialog();
			this.m_kDialogMultiFriendRequest.HideAniDelegates(new AfDialogMultiFriendRequest.BtnFunc(this.OnFinishedFriendRequestHideAni));
			this.m_kDialogMultiFriendRequest.AllBtnDelegates(new AfDialogMultiFriendRequest.BtnFunc(this.OnAllRequestBtn));
			this.m_kDialogMultiFriendRequest.UserRequestBtnDelegates(new AfDialogMultiFriendRequest.BtnFuncIndex(this.OnRequestBtn));
			int num = 0;
			for (int i = 0; i < this.m_kRewardInfo.m_kFriendRequestList.Count; i++)
			{
				AfMultiRoomUserData afMultiRoomUserData = null;
				Dictionary<int, AfMultiRoomUserData> userMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_kUserMap;
				foreach (KeyValuePair<int, AfMultiRoomUserData> keyValuePair in userMap)
				{
					if (keyValuePair.Value.m_uid == this.m_kRewardInfo.m_kFriendRequestList[i])
					{
						afMultiRoomUserData = keyValuePair.Value;
						break;
					}
				}
				AfPetData petData = afMultiRoomUserData.m_kPetData_1;
				int iScore = (int)petData.m_iPlusAttack + (int)petData.m_iPlusCritcal + (int)petData.m_iPlusHp;
				this.m_kDialogMultiFriendRequest.SetFriendRequestInfo(num, petData.m_kIconName, petData.m_kIconBgName, afMultiRoomUserData.m_kName, (int)petData.m_iAttributeTypeList[0], (int)afMultiRoomUserData.m_iRank, (int)petData.m_iLv, iScore);
				num++;
			}
			this.m_kDialogMultiFriendRequest.ShowAni();
		}
		else
		{
			this.CheckInventoryCount();
		}
	}

	private void OnFinishedFriendRequestHideAni()
	{
		this.m_kDialogMultiFriendRequest.SetActive(false);
		this.CheckInventoryCount();
	}

	private void OnAllRequestBtn()
	{
		this.m_bAllRequest = true;
		base.StartCoroutine(this.AllSendFriendRequest());
	}

	/// <summary>
	/// Requests are awaited one at a time. Because m_iRequestIndex holds only one slot, overlapping
	/// sends would share it.
	/// </summary>
	private IEnumerator AllSendFriendRequest()
	{
		for (int i = 0; i < this.m_kRewardInfo.m_kFriendRequestList.Count; i++)
		{
			yield return base.StartCoroutine(this.SendFriendRequest(i));
		}
		// A single summary message replaces the per-request ones, which m_bAllRequest suppresses.
		// Its OK closes the dialog.
		string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10279);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg, new AfDialogMsgBox.BtnFunc(this.OnMsgBoxOkBtn));
		yield break;
	}

	private void OnMsgBoxOkBtn()
	{
		this.m_kDialogMultiFriendRequest.HideAni();
	}

	/// <summary>
	/// Sends a request for one slot without waiting for earlier ones.
	/// </summary>
	private void OnRequestBtn(int a_iIndex)
	{
		base.StartCoroutine(this.SendFriendRequest(a_iIndex));
	}

	public IEnumerator SendFriendRequest(int a_iIndex)
	{
		this.m_iRequestIndex = a_iIndex;
		yield return base.StartCoroutine(this.m_kProtocol.SendInviteFriend(this.m_kRewardInfo.m_kFriendRequestList[a_iIndex]));
		yield break;
	}

	/// <summary>
	/// Handles the reply for the slot in m_iRequestIndex. The slot's button is relabelled and its
	/// collider updated in every case, and in bulk mode nothing else happens.
	/// </summary>
	public void RetFriendRequest(bool success, int reason)
	{
		string outputWords = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(0x120);
		this.m_kDialogMultiFriendRequest.SetBtnOkLabel(this.m_iRequestIndex, outputWords);
		this.m_kDialogMultiFriendRequest.SetActiveBoxCollider(this.m_iRequestIndex);
		if (this.m_bAllRequest)
		{
			return;
		}
		// On success the user is marked as requested, and the message's OK checks whether every
		// listed user is now done.
		if (success)
		{
			Dictionary<int, AfMultiRoomUserData> userMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_kUserMap;
			foreach (KeyValuePair<int, AfMultiRoomUserData> keyValuePair in userMap)
			{
				if (keyValuePair.Value.m_uid == this.m_kRewardInfo.m_kFriendRequestList[this.m_iRequestIndex])
				{
					keyValuePair.Value.m_bFriendRequest = true;
					break;
				}
			}
			string outputString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(0x271A);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(outputString, new AfDialogMsgBox.BtnFunc(this.CheckAllFriendRequest));
		}
		else
		{
			string text = string.Empty;
			// The listed reason codes each map to their own message. Any other code shows a
			// message whose OK releases the lobby, destroys the global data and UI objects, stops
			// all sound and loads the DataDownLoad scene.
			if (reason == 100024)
			{
				text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10199);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(text);
			}
			else if (reason == 150200)
			{
				text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10002);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(text);
			}
			else if (reason == 150201)
			{
				text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10198);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(text);
			}
			else if (reason == 150203)
			{
				text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(0x2710);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(text);
			}
			else
			{
				text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(text, new AfDialogMsgBox.BtnFunc(delegate()
				{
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
				}));
			}
		}
	}

	/// <summary>
	/// Closes the dialog only when no listed user in the room map is still unrequested. A uid
	/// missing from the map does not block closing.
	/// </summary>
	private void CheckAllFriendRequest()
	{
		bool flag = true;
		for (int i = 0; i < this.m_kRewardInfo.m_kFriendRequestList.Count; i++)
		{
			Dictionary<int, AfMultiRoomUserData> userMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kMultiRoomData.m_kUserMap;
			foreach (KeyValuePair<int, AfMultiRoomUserData> keyValuePair in userMap)
			{
				if (keyValuePair.Value.m_uid == this.m_kRewardInfo.m_kFriendRequestList[i] && !keyValuePair.Value.m_bFriendRequest)
				{
					flag = false;
					break;
				}
			}
			if (!flag)
			{
				break;
			}
		}
		if (flag)
		{
			this.m_kDialogMultiFriendRequest.HideAni();
		}
	}

	/// <summary>
	/// When the inventory holds more than its maximum, the shortage dialog offers expansion,
	/// selling or synthesis, each with its own hide callback. Otherwise the scene changes to the
	/// dungeon list.
	/// </summary>
	private void CheckInventoryCount()
	{
		if ((int)MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount < MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAllInventoryCount())
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
			MonoSingletonPersistent<AfBuyInventory>.Instance.SetLackHideAniDelegate(new AfBuyInventory.DelegateFunc(this.OnFinishedExpansionBtnHideAni), new AfBuyInventory.DelegateFunc(this.OnFinishedSellBtnHideAni), new AfBuyInventory.DelegateFunc(this.OnFinishedSynthesisBtnHideAni));
			MonoSingletonPersistent<AfBuyInventory>.Instance.ShowLackInventory();
		}
		else
		{
			this.ChangeScenes();
		}
	}

	/// <summary>
	/// After expansion, the normal scene change runs.
	/// </summary>
	private void OnFinishedExpansionBtnHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		this.ChangeScenes();
	}

	/// <summary>
	/// Selling sets the global item-sell flag, switches to world music, marks lobby scene 4 with
	/// menu button 2, and loads the Inventory scene.
	/// </summary>
	private void OnFinishedSellBtnHideAni()
	{
		this.ResetBattleInfo();
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bItemSell = true;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0f, 0.5f);
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		component.m_iCurrScenes = 4;
		component.ShowMenu();
		MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(2);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Inventory");
	}

	/// <summary>
	/// Same path as selling, except the item-sell flag is not set.
	/// </summary>
	private void OnFinishedSynthesisBtnHideAni()
	{
		this.ResetBattleInfo();
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0f, 0.5f);
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		component.m_iCurrScenes = 4;
		component.ShowMenu();
		MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(2);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Inventory");
	}

	/// <summary>
	/// A loading screen already shown is hidden first, so showing it again starts it fresh. The
	/// scene loads 0.5 s later.
	/// </summary>
	public void ChangeScenes()
	{
		if (MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogBlackLoading.gameObject.activeSelf)
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		}
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		base.StartCoroutine(this.WaitChangeScenes(0.5f));
	}

	/// <summary>
	/// Marks lobby scene 3 with menu button 1, resets the world index to 0, switches to world music
	/// and loads the DungeonList scene.
	/// </summary>
	private IEnumerator WaitChangeScenes(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);
		this.ResetBattleInfo();
		GameObject temp = GameObject.Find("LobbyLogic");
		if (temp)
		{
			AfLobbyLogic kLobbyLogic = temp.GetComponent<AfLobbyLogic>();
			if (kLobbyLogic != null)
			{
				kLobbyLogic.ShowMenu();
				kLobbyLogic.m_iCurrScenes = 3;
				MonoSingletonPersistent<AfGlobalData>.Instance.SetLobbyMenuSelectBtn(1);
			}
		}
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iWorldIndex = 0;
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSound(SoundIndex.BGM_BattleReward, 0.5f);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.BGM_World, true, 0.5f, 0.5f);
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DungeonList");
		yield break;
	}

	/// <summary>
	/// Clears the helper pet and the multi-clear flag, and shows the lobby option button again
	/// after Start hid it.
	/// </summary>
	private void ResetBattleInfo()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kHelperPetData = null;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bMultiBattleClear = false;
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			component.ShowOptionBtn(true);
		}
	}
}
