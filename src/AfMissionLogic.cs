/*
 * Runs the home screen's mission dialog, which shows two tabbed lists: one-day missions and
 * accumulate missions. SetLogic must supply the home logic and the protocol before any other call,
 * because every path reaches the dialog and the send methods through them. ShowUI wires the
 * dialog's callbacks and builds both lists from the mission maps in the global home data, joined
 * with the mission and reward data tables. A claim, from a row button or the claim-all button,
 * stores the mission guid in a field and starts a protocol request. The public Ret methods later
 * read that guid to mark the mission rewarded, refresh its row and reset the guid to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AfMissionLogic : MonoBehaviour 
{
	//====================================================================
	// private
	//====================================================================
	private AfHome m_kLogic;
	/// <summary>
	/// Sends the reward requests for the claim handlers in this class.
	/// </summary>
	private AfHomeProtocol m_kProtocol;
	/// <summary>
	/// Selected tab: 0 for one-day missions, 1 for accumulate missions. The claim-all coroutine
	/// reads it to decide which list to claim.
	/// </summary>
	private int m_iTab;
	/// <summary>
	/// Guid of the one-day mission whose reward request was last sent. It is set before each send,
	/// read by RetOneDayMissionReward and then reset to 0.
	/// </summary>
	private int m_iRewardOneDayMissionGuid;
	/// <summary>
	/// Same role for accumulate missions; RetAccumulateMissionReward reads it.
	/// </summary>
	private int m_iRewardAccumulateMissionGuid;
	
	//====================================================================
	// public
	//====================================================================
	
	public void SetLogic(AfHome a_kLogic, AfHomeProtocol a_kProtocol)
	{
		m_kLogic = a_kLogic;
		m_kProtocol = a_kProtocol;
	}
	
	/// <summary>
	/// Returns the dialog held by the home logic, or null while m_kLogic is null. Each call also
	/// activates the dialog and runs its SetUp again, so every handler that fetches the dialog
	/// through here repeats those two steps.
	/// </summary>
	private AfDialogMissionList GetDialogMissionList()
	{
		AfDialogMissionList kUI = null;
		
		if(m_kLogic == null){return kUI;}
		
		kUI = m_kLogic.m_kDialogMissionList;
		kUI.SetActive(true);
		kUI.SetUp();
		
		return kUI;
	}
	
	//===========================================================================
	// ShowUI
	//===========================================================================
	public void ShowUI()
	{

		AfDialogMissionList kUI = GetDialogMissionList();
		// Stops when no home logic has been set, since m_kLogic is used on the next line.
		if(kUI == null){return;}
		m_kLogic.m_eType = AfHome.eHomoType.eMission;
		kUI.SetActive(true);
		
		//set delegate
		SetMissionListDelegate();

		// The dialog always opens on the one-day tab.
		m_iTab = 0;
		kUI.SetBtnType(m_iTab);

		// Both list areas stay active while the lists are cleared and rebuilt; afterwards the area
		// that is not on the current tab is hidden.
		kUI.ActiveOneDayInfo(true);
		kUI.ActiveAccumulateInfo(true);
		
		kUI.RemoveOneDayMissionDragglePanel();
		kUI.RemoveAccumlateMissionDragglePanel();

		//OneDayMission
		SetOneDayMissionInfo();
		kUI.AllOneDayMissionInfoAdd();

		//Accumulate
		SetAccumulateMissionInfo();
		kUI.AllAccumlateMissionInfoAdd();

		// m_iTab was set to 0 above, so the accumulate area is the one hidden here.
		if (m_iTab == 0)
		{
			kUI.ActiveAccumulateInfo(false);
		}
		else
		{
			kUI.ActiveOneDayInfo(false);
		}

		// The badge counts come from the home data, not from the rows just built.
		kUI.SetAccumlateRewardCount(MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetAccumMissionRewardCount());
		kUI.SetOneDayRewardCount(MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOnDayMissionRewardCount());
		
		kUI.ShowAni();
	}

	//===========================================================================
	// delegate
	//===========================================================================
	private void SetMissionListDelegate()
	{
		// Routes dialog events back to this class: the end of the hide animation, the back and tab
		// buttons, the claim-all button, and the per-row claim buttons, whose int argument the
		// handlers treat as the mission guid.
		AfDialogMissionList kUI = GetDialogMissionList();


		//hide delegate
		kUI.SetHideAniDelegate(OnFinishedMissionHideAni);
		
		//btn delegate
		kUI.SetBtnDelegate(OnMissionBackBtn,
		                      OnOneDayMissionBtn,
		                      OnAccumulateMissionBtn);
		
		kUI.SetAllGetBtnDelegate(OnAllGetBtn);

		kUI.SetOneDayListDelegate(OnOneDayMissionListBtn);
		kUI.SetAccumulateListDelegate(OnAccumulateMissionListBtn);
	}
	
	//===========================================================================
	// SetInfo
	//===========================================================================
	private void SetOneDayMissionInfo()
	{
		AfDialogMissionList kUI = GetDialogMissionList();
		// Clears the old rows before rebuilding, so calling ShowUI again does not stack
		// duplicates.
		kUI.RemoveOneDayMissionInfoList();
		kUI.RemoveOneDayMissionDragglePanel();
		
		
		Dictionary<long, AfOneDayMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kOneDayMissionMap;
		// Two passes over the same map set the row order. Pass 0 adds only missions that are
		// complete but unclaimed, and pass 1 adds every other mission, so claimable rows sit at
		// the top. Within a pass, rows follow the dictionary's enumeration order.
		for(int j=0; j<2; ++j)
		{
			foreach (KeyValuePair<long, AfOneDayMissionInfo> kTempData in kMap)
			{
				AfOneDayMissionInfo kMissionInfo = kTempData.Value;
				if(j == 0)
				{
					if(kMissionInfo.bSuccess == false){continue;}
					if(kMissionInfo.bReward == true){continue;}
				}
				else
				{
					// Pass 1 skips exactly the missions that pass 0 already added.
					if(kMissionInfo.bSuccess == true  && kMissionInfo.bReward == false){continue;}
				}

				AfOneDayMissionData kData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetOneDayMissionData(kMissionInfo.iIndex);
				//checking
				if(kData == null)
				{
					// A mission whose index or reward is missing from the data tables gets no row.
					continue;
				}
				//get reward data
				AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kData.iRewardIndex);
				if(kRewardData == null){continue;}
					
				AfOneDayMissionControlInfo kControlInfo = new AfOneDayMissionControlInfo();
					
				//info
				kControlInfo.m_iIndex = kMissionInfo.iGuid;
				//icon설정
				if (kRewardData.iCoin > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eCoin;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(163);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iCoin.ToString());
				}
				else if (kRewardData.iJewel > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eCash;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(164);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iJewel.ToString());
				}
				else if (kRewardData.iFriendPoint > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eFriendShipPoint;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(165);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iFriendPoint.ToString());
				}
				else if (kRewardData.iItemIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eItem;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(5);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}
				else if (kRewardData.iPetIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.ePet;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}
				else if (kRewardData.iEvolutionStoneIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eItem;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(239);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}
		        else if (kRewardData.iMaterialIndex > 0)
		        {
			        kControlInfo.m_eIconType = eGMRewardType.eEnhaceMaterials;
			        string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(5);
			        kControlInfo.m_kGetItemLabel = code + " x 1";
		        }

				// These defaults fit an incomplete mission: not claimable, and no title is set.
				kControlInfo.m_kDesc = kData.kDesc;
				kControlInfo.m_bGetItem = false;
				kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);

				// A claimed mission shows string 10162 and hides all its buttons. A complete but
				// unclaimed mission shows string 10152 with "1%" replaced by iRewardDay and is
				// flagged claimable.
				if (kMissionInfo.bSuccess == true)
				{
					if (kMissionInfo.bReward == true)
					{
						string strSuccessCode = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10162);
						kControlInfo.m_kTitle = strSuccessCode;
						kControlInfo.m_bAllHideBtn = true;
					}
					else
					{
						kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
						string strSuccessCode	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10152);
						strSuccessCode			= strSuccessCode.Replace("1%", kMissionInfo.iRewardDay.ToString());
						kControlInfo.m_kTitle	= strSuccessCode;
						kControlInfo.m_bGetItem = true;
					}
				}

				kUI.AddOneDayMissionInfo(kControlInfo);
			}
		}
	}
	
	private void SetAccumulateMissionInfo()
	{
		AfDialogMissionList kUI = GetDialogMissionList();
		kUI.RemoveAccumlateMissionInfoList();
		kUI.RemoveAccumlateMissionDragglePanel();
		
		Dictionary<long, AfAccumulateMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAccumulateMissionMap;
		// Uses the same two-pass ordering as the one-day list: claimable missions first, then the
		// rest.
		for(int j=0; j<2; ++j)
		{
			foreach (KeyValuePair<long, AfAccumulateMissionInfo> kTempData in kMap)
			{
				AfAccumulateMissionInfo kMissionInfo = kTempData.Value;
		
		
				if(j == 0)
				{
					if(kMissionInfo.bSuccess == false){continue;}
					if(kMissionInfo.bReward == true){continue;}
				}
				else
				{
					if(kMissionInfo.bSuccess == true  && kMissionInfo.bReward == false){continue;}
				}

				AfAccumulateMissionData kData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateMissionData(kMissionInfo.iIndex);
				//checking
				if(kData == null)
				{
					continue;
				}
				
				//get reward data
				AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kData.iRewardIndex);
				if(kRewardData == null){continue;}
					
				AfAccumulateMissionControlInfo kControlInfo = new AfAccumulateMissionControlInfo();
					
				//info
				kControlInfo.m_iIndex = kMissionInfo.iGuid;
				//icon설정
				if (kRewardData.iCoin > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eCoin;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(163);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iCoin.ToString());
				}
				else if (kRewardData.iJewel > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eCash;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(164);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iJewel.ToString());
				}
				else if (kRewardData.iFriendPoint > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eFriendShipPoint;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(165);
					kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iFriendPoint.ToString());
				}
				else if (kRewardData.iItemIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eItem;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(5);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}
				else if (kRewardData.iPetIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.ePet;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}
				else if (kRewardData.iEvolutionStoneIndex > 0)
				{
					kControlInfo.m_eIconType = eGMRewardType.eItem;
					string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(239);
					kControlInfo.m_kGetItemLabel = code + " x 1";
				}

				// Rounds the stage index down to a multiple of 100, so every stage in the same
				// hundred shares one description template. For example, index 1203 reads
				// description 1200, and the "1%" in it becomes the stage's target count.
				int iDescIndex = kMissionInfo.iIndex / 100;
				iDescIndex *= 100;
				string strDesc = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateDesc(iDescIndex);
				kControlInfo.m_kDesc = strDesc.Replace("1%", kData.iAccumulateCount.ToString());
				kControlInfo.m_bGetItem = false;
				
				kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);

				//success
				kControlInfo.m_iMaxCount = kData.iAccumulateCount;
				kControlInfo.m_iCount = kMissionInfo.iAccumulateCount;
				kControlInfo.m_fRatio = (float)kControlInfo.m_iCount / (float)kControlInfo.m_iMaxCount;
		
				if (kMissionInfo.bSuccess == true)
				{
					if (kMissionInfo.bReward == true)
					{
						// For a claimed stage, the displayed count is set to the target so the
						// numbers read as complete.
						kControlInfo.m_iMaxCount = kData.iAccumulateCount;
						kControlInfo.m_iCount = kData.iAccumulateCount;
						kControlInfo.m_bAllHideBtn = true;
					}
					else
					{
						kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
						kControlInfo.m_bGetItem = true;
					}
				}

				kUI.AddAccumlateMissionInfo(kControlInfo);
			}
		}
	}
	
	//===========================================================================
	// Delegate
	//===========================================================================
	private void OnFinishedMissionHideAni()
	{
		// Runs after the dialog's hide animation. It closes the dialog, returns to the home main
		// screen and points the Android back button at the game-quit prompt again.
		// GetDialogMissionList reactivates the dialog first, so the SetActive(false) here is what
		// leaves it hidden.
		AfDialogMissionList kUI = GetDialogMissionList();
		kUI.SetActive(false);
		
		
		m_kLogic.ShowHomeMain();
		
		//여기로 들어온다.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = m_kLogic.ShowGameQuitMsgBox;
	}
	
	
	//===========================================================================
	// Top Bar
	//===========================================================================
	private void OnMissionBackBtn()
	{
		// The back button just starts the hide animation; the cleanup runs in
		// OnFinishedMissionHideAni, which is registered as the hide delegate.
		AfDialogMissionList kUI = GetDialogMissionList();
		kUI.HideAni();
	}
	
	private void OnOneDayMissionBtn()
	{
		AfDialogMissionList kUI = GetDialogMissionList();
		
		// Tab switches only toggle which list area is visible and do not rebuild any rows. They
		// also set m_iTab, which the claim-all coroutine reads.
		m_iTab = 0;
		kUI.SetBtnType(m_iTab);
		kUI.ActiveAccumulateInfo(false);
		kUI.ActiveOneDayInfo(true);
	}
	
	private void OnAccumulateMissionBtn()
	{
		AfDialogMissionList kUI = GetDialogMissionList();
		
		m_iTab = 1;
		kUI.SetBtnType(m_iTab);
		kUI.ActiveAccumulateInfo(true);
		kUI.ActiveOneDayInfo(false);
	}
	
	
	//===========================================================================
	// btn
	//===========================================================================
	private void OnAllGetBtn()
	{
		// Runs as a coroutine so that each claim waits for its protocol request before the next
		// one starts.
		StartCoroutine(AllGetMissionReward());
	}

	private IEnumerator AllGetMissionReward()
	{
		// Set when any claim is skipped for exceeding the friend point cap, which changes the
		// final message.
		bool m_bMaxOverFriendPoint = false; //우정포인트 넘는 경우 체크
		if (m_iTab == 0)
		{
			// With no claimable one-day missions, no request is sent and string 10206 is shown.
			int iDayRewardCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOnDayMissionRewardCount();
			if (iDayRewardCount > 0)
			{
				Dictionary<long, AfOneDayMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kOneDayMissionMap;
				foreach (KeyValuePair<long, AfOneDayMissionInfo> kTempData in kMap)
				{
					AfOneDayMissionInfo kMissionInfo = kTempData.Value;
					// A while instead of an if: after each request the mission is checked again,
					// and the loop ends once bReward becomes true, which RetOneDayMissionReward
					// sets for the stored guid. The break leaves only this while, so the remaining
					// missions are still tried.
					while (kMissionInfo.bSuccess == true  && kMissionInfo.bReward == false)
					{
						AfOneDayMissionData kData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetOneDayMissionData(kMissionInfo.iIndex);
						AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kData.iRewardIndex);
						if (CheckGetFriendPoint(kRewardData.iFriendPoint) == false)
						{
							m_bMaxOverFriendPoint = true;
							break;
						}
						else
						{
							// Stored so that RetOneDayMissionReward knows which mission the
							// response belongs to.
							m_iRewardOneDayMissionGuid = kMissionInfo.iGuid;
							yield return StartCoroutine(m_kProtocol.SendMissionReward(m_iRewardOneDayMissionGuid));
						}
					}
				}

				// One summary box after the loop: string 10260 if any claim was skipped for the
				// cap, otherwise string 10259.
				string kMsg = string.Empty;
				if (m_bMaxOverFriendPoint == true)
				{
					kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10260);
				}
				else
				{
					kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10259);
				}
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
			}
			else 
			{
				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10206);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
			}
		}
		else
		{
			int iAccumRewardCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetAccumMissionRewardCount();
			if (iAccumRewardCount > 0)
			{
				Dictionary<long, AfAccumulateMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAccumulateMissionMap;
				foreach (KeyValuePair<long, AfAccumulateMissionInfo> kTempData in kMap)
				{
					AfAccumulateMissionInfo kMissionInfo = kTempData.Value;
					// This loop can claim several stages of one mission in a row.
					// RetAccumulateMissionReward may move the mission to its next stage and set
					// bSuccess again when the stored count already meets the new target, so the
					// condition stays true. For example, with a count of 25 and a next target of
					// 20 a second request follows; with a next target of 30 the loop ends.
					while (kMissionInfo.bSuccess == true  && kMissionInfo.bReward == false)
					{
						AfAccumulateMissionData kData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateMissionData(kMissionInfo.iIndex);
						AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kData.iRewardIndex);
						// A skipped claim ends this mission's loop without sending a request.
						if (CheckGetFriendPoint(kRewardData.iFriendPoint) == false)
						{
							m_bMaxOverFriendPoint = true;
							break;
						}
						else
						{
							m_iRewardAccumulateMissionGuid = kMissionInfo.iGuid;
							yield return StartCoroutine(m_kProtocol.SendAccumulateMissionReward(m_iRewardAccumulateMissionGuid));
						}
					}
				}

				string kMsg = string.Empty;
				if (m_bMaxOverFriendPoint == true)
				{
					kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10260);
				}
				else
				{
					kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10259);
				}
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
			}
			else 
			{
				string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10206);
				MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsg);
			}
		}
	}


	private void OnOneDayMissionListBtn(int a_iIndex)
	{
		// Any lookup that misses ends the handler quietly, with no request sent.
		AfOneDayMissionInfo kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOneDayMission(a_iIndex);
		if (kData == null)
		{
			return;
		}

		AfOneDayMissionData kOneDayData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetOneDayMissionData(kData.iIndex);
		if (kOneDayData == null)
		{
			return;
		}

		AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kOneDayData.iRewardIndex);
		if (kRewardData == null)
		{
			return;
		}


		// A reward that would push friend points past the cap is refused with string 10011, and no
		// request is sent.
		if(CheckGetFriendPoint(kRewardData.iFriendPoint) == false)
		{
			string strCode = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10011);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strCode);
			return;
		}

		// Must be stored before sending, because RetOneDayMissionReward reads it.
		m_iRewardOneDayMissionGuid = a_iIndex;
		StartCoroutine(m_kProtocol.SendMissionReward(m_iRewardOneDayMissionGuid));
	}

	/// <summary>
	/// Applies a successful one-day claim to the mission whose guid the claim handler stored. It
	/// marks the mission rewarded in the home data, switches its row to the claimed title with
	/// every button hidden, refreshes the list and the unclaimed badge, and clears the stored guid.
	/// The guid must still be set when this runs, because both the map scan and the row lookup use
	/// it.
	/// </summary>
	public void RetOneDayMissionReward()
	{
		AfDialogMissionList kUI = GetDialogMissionList();

		Dictionary<long, AfOneDayMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kOneDayMissionMap;
		foreach(KeyValuePair<long, AfOneDayMissionInfo> kData in kMap)
		{		
			if(m_iRewardOneDayMissionGuid == kData.Value.iGuid){
				kData.Value.bReward = true;
				break;
			}
		}
		AfOneDayMissionControlInfo kControlInfo = kUI.GetOneDayMissionControlInfo(m_iRewardOneDayMissionGuid);
		string strSuccessCode = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10162);
		kControlInfo.m_kTitle = strSuccessCode;
		kControlInfo.m_bAllHideBtn = true;
		kControlInfo.m_bGetItem = false;
		kUI.RefreshOneDayMissionInfo();

		int iDayRewardCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetOnDayMissionRewardCount();
		m_iRewardOneDayMissionGuid = 0;
		kUI.SetOneDayRewardCount(iDayRewardCount);
	}
	
	private void OnAccumulateMissionListBtn(int a_iIndex)
	{
		// Runs the same checks as the one-day handler, against the accumulate map and tables.
		AfAccumulateMissionInfo kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetAccumMission(a_iIndex);
		if (kData == null)
		{
			return;
		}
		
		AfAccumulateMissionData kAccumData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateMissionData(kData.iIndex);
		if (kAccumData == null)
		{
			return;
		}
		
		AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kAccumData.iRewardIndex);
		if (kRewardData == null)
		{
			return;
		}


		if(CheckGetFriendPoint(kRewardData.iFriendPoint) == false)
		{
			string strCode = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10011);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(strCode);
			return;
		}

		// Must be stored before sending, because RetAccumulateMissionReward reads it.
		m_iRewardAccumulateMissionGuid = a_iIndex;
		StartCoroutine(m_kProtocol.SendAccumulateMissionReward(m_iRewardAccumulateMissionGuid));
	}
	
	/// <summary>
	/// Applies a successful accumulate claim. A positive a_iNextIndex moves the same mission,
	/// keeping its guid and accumulated count, to that next stage and rebuilds its row the way
	/// SetAccumulateMissionInfo does. Zero or less means there is no further stage, so the mission
	/// is marked claimed and its row shows the full count with the buttons hidden. In both cases
	/// the list and the badge are refreshed and the stored guid resets to 0.
	/// </summary>
	public void RetAccumulateMissionReward(int a_iNextIndex)
	{
		AfDialogMissionList kUI = GetDialogMissionList();
		int iCount = 0;
		AfAccumulateMissionInfo kData = null;
		Dictionary<long, AfAccumulateMissionInfo> kMap = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.m_kAccumulateMissionMap;
		foreach(KeyValuePair<long, AfAccumulateMissionInfo> kTempData in kMap)
		{		
			if(m_iRewardAccumulateMissionGuid == kTempData.Value.iGuid)
			{
				kData = kTempData.Value;
				break;
			}
			
			++iCount;
		}
		
		AfAccumulateMissionControlInfo kControlInfo = kUI.GetAccumlateMissionControlInfo(m_iRewardAccumulateMissionGuid);
		if (0 < a_iNextIndex)
		{
			kData.iIndex = a_iNextIndex;
			
			AfAccumulateMissionData kMissionData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateMissionData(kData.iIndex);
			AfRewardData kRewardData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(kMissionData.iRewardIndex);


			// The new stage is claimable at once when the count already reaches its target. For
			// example, a target of 20 with a count of 25 sets bSuccess, while a target of 30
			// leaves the stage incomplete. Both cases start unclaimed.
			if (kMissionData.iAccumulateCount <= kData.iAccumulateCount)
			{
				kData.bSuccess = true;
				kData.bReward = false;
			}
			else
			{
				kData.bSuccess = false;
				kData.bReward = false;
			}
			
			// The row keeps the mission guid, so later clicks and responses still find it.
			kControlInfo.m_iIndex = kData.iGuid;
			
			//icon설정
			if (kRewardData.iCoin > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.eCoin;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(163);
				kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iCoin.ToString());
			}
			else if (kRewardData.iJewel > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.eCash;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(164);
				kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iJewel.ToString());
			}
			else if (kRewardData.iFriendPoint > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.eFriendShipPoint;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(165);
				kControlInfo.m_kGetItemLabel = code.Replace("1%", kRewardData.iFriendPoint.ToString());
			}
			else if (kRewardData.iItemIndex > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.eItem;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(5);
				kControlInfo.m_kGetItemLabel = code + " x 1";
			}
			else if (kRewardData.iPetIndex > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.ePet;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(32);
				kControlInfo.m_kGetItemLabel = code + " x 1";
			}
			else if (kRewardData.iEvolutionStoneIndex > 0)
			{
				kControlInfo.m_eIconType = eGMRewardType.eItem;
				string code = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(239);
				kControlInfo.m_kGetItemLabel = code + " x 1";
			}
			
			
			// Uses the same hundred-based description lookup as SetAccumulateMissionInfo, with the
			// new stage's index and target.
			int iDescIndex = kData.iIndex / 100;
			iDescIndex = iDescIndex * 100;
			string strDesc = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateDesc(iDescIndex);
			kControlInfo.m_kDesc = strDesc.Replace("1%", kMissionData.iAccumulateCount.ToString());
			kControlInfo.m_bGetItem = false;
			
			kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
			
			//success
			kControlInfo.m_iMaxCount = kMissionData.iAccumulateCount;
			kControlInfo.m_iCount = kData.iAccumulateCount;
			kControlInfo.m_fRatio = (float)kControlInfo.m_iCount / (float)kControlInfo.m_iMaxCount;
			if (kData.bSuccess == true)
			{
				if (kData.bReward == true)
				{
					kControlInfo.m_bAllHideBtn = true;
				}
				else
				{
					kControlInfo.m_kGetBtnLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(191);
					kControlInfo.m_bGetItem = true;
				}
			}
		}
		else
		{
			// Final stage: marked complete and claimed in the home data as well as on the row.
			kData.bSuccess = true;
			kData.bReward = true;
			
			AfAccumulateMissionData kMissionData = MonoSingletonPersistent<AfMissionDataTable>.Instance.GetAccumulateMissionData(kData.iIndex);
			
			kControlInfo.m_iMaxCount = kMissionData.iAccumulateCount;
			kControlInfo.m_iCount = kMissionData.iAccumulateCount;
			kControlInfo.m_bGetItem = false;
			kControlInfo.m_bAllHideBtn = true;
		}
		// Redraws the list after the control info has been edited in place.
		kUI.RefreshAccumlateMissionInfo();
		
		m_iRewardAccumulateMissionGuid = 0;
		int iAccumRewardCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetAccumMissionRewardCount();
		kUI.SetAccumlateRewardCount(iAccumRewardCount);
	}

	/// <summary>
	/// Returns false when adding a reward's friend points would exceed the cap. For example, 950
	/// held plus 100 against a cap of 1000 gives 1050 and fails, while 900 plus 100 equals the cap
	/// and passes. A reward with no friend points passes unless the amount held is already over the
	/// cap.
	/// </summary>
	private bool CheckGetFriendPoint(int a_iFriendPoint)
	{
		int iFriendPoint = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint + a_iFriendPoint;
		int iMaxFriendPoint = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendPoint;
		if (iFriendPoint > iMaxFriendPoint)
		{
			return false;
		}

		return true;
	}

}
