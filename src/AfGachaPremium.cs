/*
 * Runs a premium draw screen as a Unity component. Show sends an entrance request, builds pooled
 * box or egg preview objects that each render into their own texture, and opens the premium dialog
 * with callbacks wired back into this class. Picking a slot checks the jewel balance, confirms the
 * cost, sends select and continue requests, then plays an instantiated 3D production whose carpet,
 * light and opening effects are rolled from a table keyed by the won entry's grade. Closing the
 * won item or pet dialog recycles the previews, promotes the next draw info to current and reopens
 * the dialog. Backing out asks for confirmation, sends an exit request and returns to the lobby
 * menus.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class AfGachaPremium : MonoBehaviour {

	/// <summary>
	/// Values double as indexes into m_kNpcAniNameList, so their order must match the order of the
	/// names added in Start.
	/// </summary>
	public enum eNPCAniType
	{
		eIdle = 0,
		eJump,
		eTurn,
		eEnd
	}
	
	private AfGachaLogic m_kLogic;
	private AfGachaProtocol m_kProtocol;
	/// <summary>
	/// Starts as an empty instance rather than null, so the first SetGachaInfo stores a non-null
	/// previous info. It must stay the info the previews were built from until RemoveGachaObj has
	/// run, because pool choice depends on its star level.
	/// </summary>
	private AfPremiumGachaInfo m_kGachaInfo = new AfPremiumGachaInfo();
	/// <summary>
	/// Info for the draw that follows the current one. It becomes current only when an item or pet
	/// info dialog finishes hiding.
	/// </summary>
	private AfPremiumGachaInfo m_kNextGachaInfo;
	/// <summary>
	/// Info that was current before the last SetGachaInfo. It is passed with the current info to
	/// the dialog's SetGachInfo.
	/// </summary>
	private AfPremiumGachaInfo m_kBeforGachaInfo;
	
	public GameObject m_k3DCamera;
	public GameObject m_kPetCamera;
	public GameObject m_kPetZoomCamera;
	public GameObject m_kNPCCamera;
	public GameObject m_kPetNPC;
	
	public GameObject m_kGachaObjCamera;
	public AfObjectPool m_kGachaBoxObjPool_Gold;
	public AfObjectPool m_kGachaBoxObjPool_Normal;
	public AfObjectPool m_kGachaBoxObjPool_Rare;
	public AfObjectPool m_kGachaEggObjPool_Gold;
	public AfObjectPool m_kGachaEggObjPool_Normal;
	public AfObjectPool m_kGachaEggObjPool_Rare;
	
	/// <summary>
	/// Preview objects taken from the pools, in slot order. RemoveGachaObj only returns them when
	/// this list has one entry per index-list entry.
	/// </summary>
	public List<GameObject> m_kShowGachaObjList = new List<GameObject>();
	
	public GameObject m_kGachaProduction;
	public GameObject m_kProduction3DBox_Gold;
	public GameObject m_kProduction3DBox_Rare;
	public GameObject m_kProduction3DBox_Nornal;
	public GameObject m_kProduction3DEgg_Gold;
	public GameObject m_kProduction3DEgg_Rare;
	public GameObject m_kProduction3DEgg_Nornal;
	
	/// <summary>
	/// Filled in Start with the six production objects, in the order gold, rare and normal box,
	/// then gold, rare and normal egg. ShowPremiumGacha deactivates all of them.
	/// </summary>
	public List<GameObject> m_kProduction3DObjList = new List<GameObject>();
	
	/// <summary>
	/// Guid of the won entry. ShowGachaProduction, ShowDialogGrade and ShowGetItemInfo look it up
	/// first as an item, then as a pet.
	/// </summary>
	private long m_lGetGuid;
	
	/// <summary>
	/// Set just before the dialog is hidden after a successful select. OnFinishedHideAni then
	/// leaves the previews in place for the production instead of returning to the menus.
	/// </summary>
	private bool m_bSelectGacha;
	/// <summary>
	/// Slot chosen in OnGachaItemClick. It stays -1 until a click passes the jewel check, and it is
	/// sent when the cost is confirmed.
	/// </summary>
	private int m_iSelectIndex = -1;
	private List<string> m_kNpcAniNameList = new List<string>();
	
	public bool m_bEventGach;
	
	public bool m_bJewelError;
	/// <summary>
	/// True while SendSelectGacha is waiting on its requests. OnGachaItemClick ignores clicks in
	/// that time so that no second select is sent.
	/// </summary>
	private bool m_bSend;
	
	// Use this for initialization
	void Start()
	{		
		// The names are stored in eNPCAniType order. Index 3 has no idle, jump or turn meaning and
		// is played by OnBackBtn.
		m_kNpcAniNameList.Add("P_MERIBEL_01_STAND");
		m_kNpcAniNameList.Add("P_MERIBEL_01_NPC_JUMP");	
		m_kNpcAniNameList.Add("P_MERIBEL_01_NPC_TURN");
		m_kNpcAniNameList.Add("P_MERIBEL_01_SKILL1");
	
		m_kProduction3DObjList.Add(m_kProduction3DBox_Gold);
		m_kProduction3DObjList.Add(m_kProduction3DBox_Rare);
		m_kProduction3DObjList.Add(m_kProduction3DBox_Nornal);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Gold);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Rare);
		m_kProduction3DObjList.Add(m_kProduction3DEgg_Nornal);
		
		// Each camera is checked before use here, but later methods call SetActive on m_kNPCCamera
		// and m_kPetCamera directly, so those must be assigned in the scene.
		if(m_kNPCCamera != null)
		{
			m_kNPCCamera.SetActive(false);	
		}
		
		if(m_kPetCamera != null)
		{
			m_kPetCamera.SetActive(false);
		}
		
		if(m_kPetZoomCamera != null)
		{
			m_kPetZoomCamera.SetActive(false);	
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetLogic(AfGachaLogic a_kLogic)
	{
		m_kLogic = a_kLogic;
	}
	
	public void SetProtocol(AfGachaProtocol a_kProtocol)
	{
		// The first non-null protocol is kept and later calls are ignored. Passing null while none
		// is set leaves the field open for a later call.
		if(m_kProtocol == null)
		{
			m_kProtocol = a_kProtocol;
		}
	}
	
	private AfDialogPremiumGacha GetDialogPremiumGacha()
	{
		// GetDialogPremiumGacha and GetDialogPetInfo re-activate the dialog and re-run its SetUp
		// on every call, so every caller also resets it. They read the dialog field without a null
		// check once m_kLogic is set.
		AfDialogPremiumGacha kDiaolg = null;
		if(m_kLogic != null)
		{
			kDiaolg = m_kLogic.m_kDialogPremiumGacha;
			kDiaolg.SetActive(true);
			kDiaolg.SetUp();
		}
		
		return kDiaolg;
	}
	
	private AfDialogItemInfo GetDialogItemInfo()
	{
		AfDialogItemInfo kDiaolg = null;
		if(m_kLogic == null)
		{
			return kDiaolg;
		}
		
		// Unlike the other getters, this one also returns null when the logic has no item info
		// dialog assigned.
		if(m_kLogic.m_kDialogItemInfo == null)
		{
			return kDiaolg;
		}
		
		kDiaolg = m_kLogic.m_kDialogItemInfo;
		kDiaolg.SetActive(true);
		kDiaolg.SetUp();

		return kDiaolg;
	}
	
	private AfDialogPetInfo GetDialogPetInfo()
	{
		AfDialogPetInfo kDiaolg = null;
		if(m_kLogic != null)
		{
			kDiaolg = m_kLogic.m_kDialogPetInfo;
			kDiaolg.SetActive(true);
			kDiaolg.SetUp();
		}
		
		return kDiaolg;
	}
	
	private AfDialogGrade GetDialogGrade()
	{
		// Unlike the other getters, this one neither activates nor sets up the dialog.
		// ShowGetItemInfo uses it only to hide the dialog.
		AfDialogGrade kDialog = null;
		if(m_kLogic != null)
		{
			kDialog = m_kLogic.m_kDialogGrade;
		}
		
		return kDialog;
	}

	public void SetGachaInfo(AfPremiumGachaInfo a_kInfo)
	{
		// The outgoing info is kept as the previous one, so the dialog can receive both the old
		// and the new info.
		m_kBeforGachaInfo = m_kGachaInfo;
		m_kGachaInfo = a_kInfo;
	}
	
	public void SetNextGachaInfo(AfPremiumGachaInfo a_kInfo)
	{
		m_kNextGachaInfo = a_kInfo;
	}

	public void SetGetItem(long a_lGuid)
	{
		m_lGetGuid = a_lGuid;
	}

	public IEnumerator Show()
	{
		// Previews from an earlier visit are pooled before the entrance request, while
		// m_kGachaInfo still matches them.
		RemoveGachaObj();
		
		// The global event flag is cleared before the request, so only this one entrance takes the
		// event path. Its level and lucky values come from the event popup row at the stored popup
		// index.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventGacha == true)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bEventGacha = false;
			
			AfEventPopupData kData =  MonoSingletonPersistent<AfEventPopupDataTable>.Instance.GetEventPopupData(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iEventPopupIndex);			
			yield return StartCoroutine(m_kProtocol.SendEntranceGachaEvent(kData.iLv, kData.bLucky));
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		}
		else
		{
			yield return StartCoroutine(m_kProtocol.SendEntranceGacha());
		}
		
		// A friend draw that comes back neither lucky nor HyPer skips the draw screen entirely and
		// restores the lobby and menu. The flag is cleared either way.
		if(true == m_kLogic.m_bFriendGacha)
		{
			m_kLogic.m_bFriendGacha = false;
			if(false == m_kGachaInfo.m_bLucky && false == m_kGachaInfo.m_bHyPer)
			{
				m_kLogic.ShowLobbyMenu();
				m_kLogic.ShowMenu();
				yield break;
			}
		}
		
		// Runs only after the entrance request has finished, so previews and the dialog use
		// whatever m_kGachaInfo holds at that point.
		MakeGachaObj();
		ShowPremiumGacha();
	}
	
	private void RemoveGachaObj()
	{
		if(m_kGachaInfo == null)
		{
			return;	
		}
		
		int iCount = m_kShowGachaObjList.Count;
		int iInfoCount = m_kGachaInfo.m_iIndexList.Count;
		// An empty index list, an empty preview list or a length mismatch leaves the previews
		// untouched. For example, three indexes with two previews returns without pooling or
		// clearing.
		if(iInfoCount == 0 || iCount == 0 || iCount != iInfoCount)
		{
			return;	
		}
		
		// The pool is chosen from the current star level, so this must run before SetGachaInfo
		// replaces the info. Otherwise objects could be returned to a pool of another tier.
		AfObjectPool kBoxObjPool = GetGachaBoxObjPool(m_kGachaInfo.m_iStarLv);
		AfObjectPool kEggObjPool = GetGachaEggObjPool(m_kGachaInfo.m_iStarLv);	
		for(int i = 0; i< iInfoCount; ++i)
		{
			Camera kCamera = m_kShowGachaObjList[i].GetComponent<Camera>();
			if(kCamera != null)
			{
				// Detaches the render texture that MakeGachaObj assigned, so the pooled camera no
				// longer draws into that slot's texture.
				kCamera.targetTexture = null;
			}
			
			// Index value 1 marks a box slot and any other value an egg slot, the same rule
			// MakeGachaObj used when taking the object.
			if(m_kGachaInfo.m_iIndexList[i] == 1)
			{
				kBoxObjPool.PoolObject(m_kShowGachaObjList[i]);
			}
			else
			{
				kEggObjPool.PoolObject(m_kShowGachaObjList[i]);
			}
		}
		
		m_kShowGachaObjList.Clear();
	}
	
	private void MakeGachaObj()
	{
		if(m_kGachaObjCamera == null || m_kGachaInfo == null)
		{
			return;	
		}
		
		// Builds one preview per index-list entry. The slot position i fixes both the object's
		// offset and its render texture.
		int iCount = m_kGachaInfo.m_iIndexList.Count;
		AfObjectPool kBoxObjPool = GetGachaBoxObjPool(m_kGachaInfo.m_iStarLv);
		AfObjectPool kEggObjPool = GetGachaEggObjPool(m_kGachaInfo.m_iStarLv);	
		for(int i = 0; i< iCount; ++i)
		{
			GameObject kGameObject = null;
			if(m_kGachaInfo.m_iIndexList[i] == 1)
			{
				kGameObject = kBoxObjPool.GetObject();
			}
			else
			{
				kGameObject = kEggObjPool.GetObject();
			}
			
			// Each preview is parented under the gacha object camera and spaced 100 units apart
			// along x. Slot 0 sits at 100 and slot 2 at 300.
			kGameObject.transform.parent = m_kGachaObjCamera.transform;
			kGameObject.transform.localPosition = new Vector3((100.0f) * (i + 1), 0.0f, 0.0f);
			
			Camera kCamera = kGameObject.GetComponent<Camera>();
			if(kCamera != null)
			{
				// The texture is loaded by slot, so slot 0 uses Gacha_0 and slot 1 uses Gacha_1.
				// When no asset exists for a slot, the camera keeps its current target.
				string strPath = "Prefabs/UI/GachaRenderTexture/Gacha_";
				strPath += i.ToString();
				RenderTexture kRenderTexture = Resources.Load(strPath) as RenderTexture;
				if(kRenderTexture != null)
				{
					kCamera.targetTexture = kRenderTexture;
				}
				
				// Switching the component off and on after the target is set leaves the camera
				// enabled, whatever state the pooled object came back in.
				kCamera.enabled = false;
				kCamera.enabled = true;
			}
			
			m_kShowGachaObjList.Add(kGameObject);
		}
	}
	
	private AfObjectPool GetGachaBoxObjPool(int a_iLv)
	{
		AfObjectPool kObjPool = null;
		// Star levels map to tiers: below 4 is normal, 4 to 9 is rare and 10 or more is gold. For
		// example, 3 gives Normal, 4 gives Rare and 10 gives Gold. GetGachaEggObjPool and
		// ShowGachaProduction use the same bounds.
		if(a_iLv < 4)
		{
			kObjPool = m_kGachaBoxObjPool_Normal;
		}
		else if(a_iLv < 10)
		{
			kObjPool = m_kGachaBoxObjPool_Rare;	
		}
		else
		{
			kObjPool = m_kGachaBoxObjPool_Gold;		
		}
		
		return kObjPool;
	}
	
	private AfObjectPool GetGachaEggObjPool(int a_iLv)
	{
		AfObjectPool kObjPool = null;
		if(a_iLv < 4)
		{
			kObjPool = m_kGachaEggObjPool_Normal;
		}
		else if(a_iLv < 10)
		{
			kObjPool = m_kGachaEggObjPool_Rare;	
		}
		else
		{
			kObjPool = m_kGachaEggObjPool_Gold;		
		}
		
		return kObjPool;
	}
	
	private void ShowPremiumGacha()
	{
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog == null || m_kGachaInfo == null)
		{
			return;
		}
		
		// Looks up the lobby by the scene object name "LobbyLogic". GetComponent is called on the
		// Find result without a null check, so that object must exist.
		AfLobbyLogic pkLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if(pkLobby)
		{
			pkLobby.ShowOptionBtn(false);
		}
		
		if(m_kLogic != null)
		{
			m_kLogic.HideLobbyMenu();
		}

		// Switches from the 3D camera to the NPC camera for the duration of the dialog.
		// OnFinishedHideAni and ShowGachaProduction turn the NPC camera off again.
		m_k3DCamera.SetActive(false);
		m_kNPCCamera.SetActive(true);
		
		kDialog.SetActive(true);
		kDialog.ResetDialog();
		// Each dialog event is routed back here: hiding ends in OnFinishedHideAni, back in
		// OnBackBtn, a slot click in OnGachaItemClick and NPC animation requests in PlayNPCAni.
		kDialog.HideAniDelegates(OnFinishedHideAni);
		kDialog.BackBtnDelegates(OnBackBtn);
		kDialog.GachaIconBtnDelegates(OnGachaItemClick);
		kDialog.GachaPetAniDelegates(PlayNPCAni);
		kDialog.SetGachInfo(m_kGachaInfo, m_kBeforGachaInfo);
		kDialog.ShowAni();

		// Hides every production object each time the dialog is shown, so none is left visible
		// from an earlier draw.
		for(int i = 0; i< m_kProduction3DObjList.Count; ++i)
		{
			m_kProduction3DObjList[i].SetActive(false);
		}
	}
	
	private void OnFinishedHideAni()
	{
		m_kNPCCamera.SetActive(false);
		
		// After a select, the flag is only consumed, and the production coroutine takes over the
		// scene. Any other hide, such as an exit, pools the previews and restores the menus.
		if(m_bSelectGacha)
		{
			m_bSelectGacha = false;
		}
		else
		{
			if(m_kLogic == null)
			{
				return;
			}
			
			RemoveGachaObj();
			m_kLogic.ShowMenu();
			m_kLogic.ShowLobbyMenu();
		}
	}
	
	private void OnBackBtn()
	{
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog != null)
		{
			string strBackMessage = string.Empty;
			// The integer overload of Random.Range excludes its upper bound, so iMsg is 0 or 1,
			// and each case is picked about half the time.
			int iMsg = Random.Range(0, 2);
			switch(iMsg)
			{
			case 0:
				strBackMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10081);
				break;
			case 1:
				strBackMessage = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10082);
				break;
			}
			kDialog.SetMsgDesc(strBackMessage);
		}
		
		string strDesc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10060);
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(strDesc, OnBackMsgBoxOkBtn, OnBackMsgBoxCancelBtn);
		// Plays index 3 of the name list, the position equal to eEnd. PlayNPCAni then returns the
		// NPC to idle after that clip's length.
		PlayNPCAni(3);
	}
	
	private void OnBackMsgBoxOkBtn()
	{
		// The exit request runs as a coroutine, and its hide animation ends in OnFinishedHideAni
		// with m_bSelectGacha false, which returns to the lobby.
		StartCoroutine(SendExitGacha());
		return;
	}
	
	private void OnBackMsgBoxCancelBtn()
	{
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog == null)
		{
			return;
		}

		// Cancelling re-registers the dialog's back-button delegate and puts the selection message
		// back on it.
		kDialog.SetAndroidBackBtnDelegate();		
		kDialog.SetItemSelectMsg();
	}
	
	private IEnumerator SendExitGacha()
	{
		yield return StartCoroutine(m_kProtocol.SendExitGacha());
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog != null)
		{
			kDialog.HideAni();
		}
	}
	
	private void OnGachaItemClick(int a_iIndex)
	{
		if(m_bSend == true)
		{
			return;
		}
		
		string strMsg = string.Empty;
		// When the jewel count is below the premium price, a purchase prompt is shown and no slot
		// is stored. For example, 30 jewels with a price of 50 opens the shop prompt.
		if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel < MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel)
		{
			strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10059);
			string strPurchase = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
			string strCancel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox(strMsg, strPurchase, strCancel, OnBuyJewelMsgBoxOkBtn, OnBuyJewelMsgBoxCancelBtn);	
			return;
		}

		// The slot is remembered here because the confirm button callback receives no index.
		// SendSelectGacha reads it after OK.
		m_iSelectIndex = a_iIndex;
		strMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10058);
		// The string table text holds the two characters backslash and n. They are turned into a
		// real line break before display.
		strMsg = strMsg.Replace(@"\n", "\n");
		
		int iNowJewel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel;
		// The box shows the balance before and after the price. For example, 80 jewels with a
		// price of 50 shows 80 and 30.
		int iAfterJewel = iNowJewel - MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowJewelMsgBox(strMsg, iNowJewel, iAfterJewel, OnMsgBoxOkBtn, OnMsgBoxCancelBtn);
		
		
	}
	
	private void OnBuyJewelMsgBoxOkBtn()
	{
		// The black UI stays up while the jewel shop is open, and it is removed in
		// OnFinishedShopJewelHideAni when the shop's hide animation ends.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		MonoSingletonPersistent<AfBuyJewel>.Instance.SetHideAniDelegate(OnFinishedShopJewelHideAni);
		MonoSingletonPersistent<AfBuyJewel>.Instance.ShowShopJewel(false);
	}
	
	private void OnBuyJewelMsgBoxCancelBtn()
	{
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog != null)
		{
			kDialog.SetAndroidBackBtnDelegate();
		}
	}
	
	private void OnFinishedShopJewelHideAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackUI();
	}
	
	private void OnMsgBoxOkBtn()
	{
		StartCoroutine(SendSelectGacha());	
	}
	
	private void OnMsgBoxCancelBtn()
	{
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog == null)
		{
			return;
		}
		
		kDialog.SetItemSelectMsg();
	}
	
	private IEnumerator SendSelectGacha()
	{
		// Blocks further slot clicks until both requests finish or the jewel error branch returns.
		m_bSend = true;
		yield return StartCoroutine(m_kProtocol.SendSelectGacha(m_iSelectIndex));
		
		// m_bJewelError is a public flag read once the select request has finished. When it is
		// set, it is cleared, an error box is shown and no continue request is sent.
		if(m_bJewelError)
		{
			m_bJewelError = false;
			string kErrorMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10210);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kErrorMsg);
			m_bSend = false;
			yield break;
		}
		
		yield return StartCoroutine(m_kProtocol.SendContinueGacha());
		m_bSend = false;
		
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog != null)
		{
			// The flag must be set before HideAni, so that OnFinishedHideAni keeps the previews
			// instead of returning to the lobby.
			m_bSelectGacha = true;
			kDialog.HideAni();
		}
		
		// The screen fades to white over 0.5 seconds. ShowGachaProduction waits the same 0.5
		// seconds before swapping the scene, so the swap happens under the full white.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		StartCoroutine(ShowGachaProduction());
	}
	
	private IEnumerator ShowGachaProduction()
	{

		yield return new WaitForSeconds(0.5f);
		
		ResourceRequest resourcesRequest =  Resources.LoadAsync("Prefabs/UI/AfUIControls/Gacha_BG_3D", typeof(GameObject));
		// The production prefab loads asynchronously, and the fade out starts only after it has
		// arrived.
		yield return resourcesRequest;
		
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_GachaStart, false, 0.0f, 0.0f);

		// Hides the NPC camera, the lobby's character info, menu and background, and the premium
		// dialog, so the instantiated production fills the view.
		m_kNPCCamera.SetActive(false);
		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(false);
		kLobby.m_kDialogLobbyMenu.SetActive(false);
		kLobby.m_kDialogBG.SetActive(false);
		
		AfDialogPremiumGacha kDialog = GetDialogPremiumGacha();
		if(kDialog != null)
		{
			kDialog.SetActive(false);
		}

		GameObject Obj = resourcesRequest.asset as GameObject;
		
		Obj = Instantiate(Obj) as GameObject;
		AfGachaProductionControl kControl = Obj.GetComponent<AfGachaProductionControl>();
		// The production calls back into ShowDialogGrade to show the grade, and into
		// OnFinishedGachaProduction when it ends.
		kControl.m_kShowGradeDelegate = ShowDialogGrade;
		kControl.m_kFinishedDelegate = OnFinishedGachaProduction;
		Obj.transform.localPosition = new Vector3(0.0f, 0.0f + 10.0f, 0.0f);
		
		int iGrade = 0;
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lGetGuid);
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lGetGuid);
		// The grade comes from the item when the guid is an item, otherwise from the pet, and
		// defaults to 0 when it is neither. It selects the production table row.
		if(kItemData != null)
		{
			iGrade = kItemData.m_iGradeType;	
		}
		else if(kPetData != null)
		{
			iGrade = kPetData.m_iGradeType;
		}
		
		AfGachaProductionData kData = MonoSingletonPersistent<AfGachaProductionTable>.Instance.GetGachaProductionData(iGrade);
		GameObject objCarpet_1 = Obj.transform.Find("Carpet_1A").gameObject;
		GameObject objCarpet_2 = Obj.transform.Find("Carpet_1B").gameObject;
		// Carpet roll: Random.Range(1, 100) gives 1 to 99. With a table value of 30, a roll of 25
		// shows Carpet_1A and a roll of 60 shows Carpet_1B. A value of 0 always shows Carpet_1B.
		if(0 < kData.Gacha_Production_1[0])
		{
			int iRandom = Random.Range(1, 100);
			if(iRandom <= kData.Gacha_Production_1[0])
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
		// The light follows the same rule as the carpet: the 2A light when the roll is at most the
		// table value, otherwise the 2B light, and always 2B for a value of 0.
		if(0 < kData.Gacha_Production_2[0])
		{
			int iRandom = Random.Range(1, 100);
			if(iRandom <= kData.Gacha_Production_2[0])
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
		// Opening objects are boxes when the guid is an item and eggs otherwise. Their tier
		// follows the star level of the current draw info, not the item's grade.
		if(kItemData != null)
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

		if(m_kGachaInfo.m_iStarLv < 4)
		{
			kList[0].SetActive(true);
		}
		else if(m_kGachaInfo.m_iStarLv < 10)
		{
			kList[1].SetActive(true);	
		}
		else
		{
			kList[2].SetActive(true);		
		}
		
		int iRandom3 = Random.Range(1, 100);
		// Entries are single thresholds, not cumulative ranges: zero entries are skipped, and the
		// first entry that is at least the roll wins. With [0, 30, 100] and a roll of 45, index 1
		// fails and index 2 is shown. Entry i picks the i-th of the three effects found above.
		for(int i = 0; i< kData.Gacha_Production_3.Count; ++i)
		{
			if(kData.Gacha_Production_3[i] == 0)
			{
				continue;	
			}
			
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

		int iRandom4 = Random.Range(1, 100);
		// Uses the same first-match rule as the previous roll, with its own roll, over the four
		// final effects. When no entry reaches the roll, no final effect is shown.
		for(int i = 0; i< kData.Gacha_Production_4.Count; ++i)
		{
			if(kData.Gacha_Production_4[i] == 0)
			{
				continue;	
			}
			
			if(iRandom4 <= kData.Gacha_Production_4[i])
			{
				kLastList[i].SetActive(true);
				break;
			}
		}
	}
	
	private void ShowDialogGrade()
	{
		AfDialogGrade kDialog = GetDialogGrade();
		if(kDialog == null)
		{
			return;	
		}
		
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lGetGuid);
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lGetGuid);
		if(kItemData != null)
		{
			// Equip type 0 passes its first attribute to the grade animation, and other equip
			// types pass 0. Pets pass type 4 with their first attribute.
			if(kItemData.m_iEquipType == 0)
			{
				kDialog.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName, kItemData.m_iEquipType, 
								kItemData.m_iGradeType, kItemData.m_iAttributeTypeList[0]);	
			}
			else
			{
				kDialog.ShowAni(kItemData.m_kIconName, kItemData.m_kIconBgName,
								kItemData.m_iEquipType, kItemData.m_iGradeType, 0);
			}
		}
		else if(kPetData != null)
		{
			kDialog.ShowAni(kPetData.m_kIconName, kPetData.m_kIconBgName, 
							4, kPetData.m_iGradeType, kPetData.m_iAttributeTypeList[0]);
		}
	}
	
	private void OnFinishedGachaProduction()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn(0.5f);
		StartCoroutine(ShowGetItemInfo());
	}
	
	private IEnumerator ShowGetItemInfo()
	{
		yield return new WaitForSeconds(0.5f);
		
		// The fade out starts once the 0.5 second wait that matches the fade in has passed. Only
		// the character info and background are restored, and the lobby menu stays hidden.
		StartCoroutine(MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide(0.5f));

		AfDialogGrade kDialog = GetDialogGrade();		
		kDialog.SetActive(false);

		AfLobbyLogic kLobby = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		kLobby.m_kDialogCharInfo.SetActive(true);
		kLobby.m_kDialogBG.SetActive(true);

		int iGrade = 0;
		
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData(m_lGetGuid);
		// An item guid opens the item info dialog, and otherwise a pet guid opens the pet dialog.
		// With neither, no dialog opens and grade 0 plays the normal sound.
		if(kItemData != null)
		{
			iGrade = kItemData.m_iGradeType;
			ShowItemInfo(kItemData);
		}
		else 
		{
			AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData(m_lGetGuid);
			if(kPetData != null)
			{
				iGrade = kPetData.m_iGradeType;
				ShowPetInfo(kPetData);
			}
		}
		
		// Success sound tiers: grade below 3 is normal, 3 or 4 is rare and 5 or more is gold. For
		// example, grade 4 plays the rare sound.
		if(iGrade < 3)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Normal, false, 0.0f, 0.0f);	
		}
		else if(iGrade < 5)
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Rare, false, 0.0f, 0.0f);				
		}
		else
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_Gacha_Success_Gold, false, 0.0f, 0.0f);	
		}
	}
	
	public void ShowItemInfo(AfItemData a_kData)
	{
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null || a_kData == null)
		{
			return;
		}
		
		kDialog.gameObject.SetActive(true);
		kDialog.ResetDialog();
		kDialog.SetShowBtnType(AfDialogItemInfo.eBtnType.eOk);
		// The callbacks are given as method names on this game object. Renaming
		// OnFinishedItemInfoHideAni or OnItemInfoOkBtn would cut them off without a compile error.
		kDialog.HideAniDelegates(gameObject, "OnFinishedItemInfoHideAni");
		kDialog.OkBtnDelegates(gameObject, "OnItemInfoOkBtn");
		
		int iPlus = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemPlusCount(a_kData.m_lGuid);
		kDialog.SetItemName(a_kData.m_kName, iPlus);
		kDialog.SetItemLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);
		kDialog.SetGrade(a_kData.m_iGradeType);
		kDialog.SetItemDesc(a_kData.m_kDesc);
		kDialog.SetCost(a_kData.m_iCost);
		
		int iAttriIndex = 0;
		// Only equip type 0 shows an attribute on its icon, taken from the first attribute entry.
		// Other types pass 0.
		if(a_kData.m_iEquipType == 0)
		{
			iAttriIndex = a_kData.m_iAttributeTypeList[0];
		}
		
		kDialog.SetItemIcon(a_kData.m_iEquipType, a_kData.m_iGradeType,
							a_kData.m_kIconName, a_kData.m_kIconBgName, iAttriIndex);
		
		kDialog.SetNextLvUpExp((int)a_kData.m_iRemainExp);
		 
		if((int)a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			kDialog.ShowMaxLv(true);
		}
		else
		{
			// The bar fill is the experience held divided by the experience for the whole level.
			// For example, 30 held with 70 remaining gives 0.3.
			float fCurrentRatio = (float)((int)a_kData.m_iExp) / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
			kDialog.SetProgressBarExp(fCurrentRatio);
			kDialog.ShowMaxLv(false);
		}
		
		if(a_kData.m_iEquipType == 0)
		{
			SetItemInfoWeaponValus(a_kData);
		}
		else
		{
			SetItemInfoDefenseValus(a_kData);
		}
		
		
		// Both skill slots start hidden. A slot is revealed only when the entry's skill id is
		// found in the skill table, so unknown skills leave their slot hidden.
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);	
		for(int i = 0; i < a_kData.m_kSkillList.Count; ++i)
		{
			int iSkillIndex = (int)a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			kDialog.ShowNotSkill(i, false);
			kDialog.SetSkill(i, kSkillInfo.kName, kSkillInfo.kDesc, (int)a_kData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv);

			bool bIsMaxLv = ((int)a_kData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
			kDialog.ShowSkillMaxLv(i, bIsMaxLv);
			kDialog.ShowSkillProgressBar(i, true);
			if(bIsMaxLv == false)
			{
				float fSkillRatio = 0.0f;
				// The skill bar stays at 0 unless some experience remains, and a skill at its
				// maximum level shows a full bar.
				if((int)a_kData.m_kSkillList[i].iRamainExp > 0)
				{
					fSkillRatio = (float)((int)a_kData.m_kSkillList[i].iExp) / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
				}
				
				kDialog.SetSkillProgressBar(i, fSkillRatio);
			}
			else
			{
				kDialog.SetSkillProgressBar(i, 1.0f);	
			}
		}
		
		kDialog.ShowAni();
	}
	
	private void SetItemInfoWeaponValus(AfItemData a_kData)
	{
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(a_kData == null || kDialog == null)
		{
			return;	
		}
		
		string strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		string strDownText = string.Empty;
		// The bonus text is "+N" only when the plus count is above 0. The attack bonus is
		// truncated to an int, so 12.5 shows as "+12", while the critical bonus below keeps its
		// decimals.
		if((int)a_kData.m_iPlusAttack > 0)
		{
			strDownText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack)).ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetItemValue(0, strUpText, (int)a_kData.m_iAttack, strDownText);
		
		strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		strDownText = string.Empty;
		if((int)a_kData.m_iPlusCritcal > 0)
		{			
			strDownText = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal).ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetItemValue(1, strUpText, (int)a_kData.m_iCritcal, strDownText);
	}
	
	private void SetItemInfoDefenseValus(AfItemData a_kData)
	{
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(a_kData == null || kDialog == null)
		{
			return;
		}
		
		string strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string strDownText = string.Empty;
		// Types other than 0 show a single row, in slot 0, with the base HP and the plus bonus.
		if((int)a_kData.m_iPlusHp > 0)
		{
			strDownText = ((int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(a_kData.m_iEquipType, a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp)).ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetItemValue(0, strUpText, (int)a_kData.m_iHp, strDownText);

	}
	
	private void HideItemInfo()
	{
		// GetDialogItemInfo activates the dialog before this deactivates it, so the net result is
		// an inactive dialog.
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null)
		{
			return;
		}
		
		kDialog.gameObject.SetActive(false);
	}
	
	private void OnFinishedItemInfoHideAni()
	{
		HideItemInfo();
		// Previews must be pooled before SetGachaInfo, since the pool is chosen from the current
		// star level. The next info then becomes current, and the screen is rebuilt for another
		// draw.
		RemoveGachaObj();
		SetGachaInfo(m_kNextGachaInfo);
		MakeGachaObj();
		ShowPremiumGacha();		
	}
	
	private void OnItemInfoOkBtn()
	{
		AfDialogItemInfo kDialog = GetDialogItemInfo();
		if(kDialog == null)
		{
			return;
		}
		
		kDialog.HideAni();
	}
	
	public void ShowPetInfo(AfPetData a_kData)
	{
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null)
		{
			return;
		}

		// The pet camera is switched on before the dialog is filled. OnFinishedPetInfoHideAni
		// switches it off again.
		m_kPetCamera.SetActive(true);
		kDialog.SetActive(true);
		SetPetInfo(a_kData);
		SetPetInfoDeletes();
		kDialog.ShowBtnType(AfDialogPetInfo.eBtnType.eNormal);
		kDialog.ShowAlphaAni();
	}
	
	public void PlayNPCAni(int a_iAniType)
	{
		if(m_kPetNPC == null)
		{
			return;	
		}
		
		Animation kAni = m_kPetNPC.GetComponent<Animation>();
		if(kAni == null)
		{
			return;	
		}
		
		// a_iAniType indexes the name list directly, so it must lie from 0 to 3.
		kAni.Play(m_kNpcAniNameList[a_iAniType]);
		
		string strState = m_kNpcAniNameList[a_iAniType];
		float fWaitTime = 0.0f;
		// A non-idle clip returns to idle after its own length. For example, a 1.2 second jump
		// returns to idle after 1.2 seconds. Idle itself waits 0.
		if(eNPCAniType.eIdle != (eNPCAniType)a_iAniType)
		{
			fWaitTime = kAni[strState].length;	
		}
		
		StartCoroutine(PlayNPCIdleAni(fWaitTime));
	}
	
	public IEnumerator PlayNPCIdleAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);	
		if(m_kPetNPC != null)
		{
			Animation kAni = m_kPetNPC.GetComponent<Animation>();
			if(kAni != null)
			{
				kAni.Play(m_kNpcAniNameList[(int)eNPCAniType.eIdle]);	
			}
		}
	}
	
	public void ShowPet(int a_iPetIndex)
	{
		AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(a_iPetIndex);
		if(kData == null)
		{
			return;	
		}
		
		// The mannequin is re-initialized under the scene object named "3D_PetObject" on every
		// call, and that object must exist. Nothing is shown when the pet index has no table
		// entry.
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin(GameObject.Find("3D_PetObject").GetComponent<Transform>());
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin(a_iPetIndex);
	}
	
	public void HidePet()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();	
	}

	private void SetPetInfo(AfPetData a_kData)
	{	
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null)
		{
			return;	
		}
		
		ShowPet(a_kData.m_iIndex);
		
		string strIndexText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(21);
		kDialog.SetTitle(strIndexText);
		
		// The element shown is the pet's first attribute, so the attribute list must not be empty.
		kDialog.SetElement(a_kData.m_iAttributeTypeList[0]);
		int iPetPlusCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount(a_kData.m_lGuid);
		kDialog.SetName(a_kData.m_kName, iPetPlusCount);
		kDialog.SetCost(a_kData.m_iCost);
		kDialog.SetGrade(a_kData.m_iGradeType);
		kDialog.SetLv((int)a_kData.m_iLv, a_kData.m_iMaxLv);
		string strFriendly = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		float fFriendRatio = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		string strFriendExp = MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString(a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount);
		kDialog.SetFriendly(strFriendly, fFriendRatio, strFriendExp, false);
		kDialog.ShowMatser(MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster(a_kData.m_iIndex));
		
		if((int)a_kData.m_iLv == a_kData.m_iMaxLv)
		{
			kDialog.ShowMaxLv(true);
		}
		else
		{
			kDialog.ShowMaxLv(false);
			kDialog.SetNextLvUpExp((int)a_kData.m_iRemainExp);
			float fCurrentRatio = (float)((int)a_kData.m_iExp) / (float)((int)a_kData.m_iExp + (int)a_kData.m_iRemainExp);
			kDialog.SetProgressBarExp(fCurrentRatio);
		}
		
		string strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(12);
		string strDownText = string.Empty;
		if((int)a_kData.m_iPlusHp > 0)
		{
			// The plus table is queried with equip type 4 for pets, the same value ShowDialogGrade
			// passes for a pet.
			int iHp =(int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4,
												(int)a_kData.m_iGradeType, 
												(ePlusType)ePlusType.eHP, 
												(int)a_kData.m_iPlusHp);
			
			strDownText = iHp.ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetValue(0, strUpText, (int)a_kData.m_iAddCharHp, strDownText);
		
		strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(13);
		strDownText = string.Empty;
		if((int)a_kData.m_iPlusAttack > 0)
		{
			int iAttack = (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4,
												(int)a_kData.m_iGradeType, 
												(ePlusType)ePlusType.eAttack, 
												(int)a_kData.m_iPlusAttack);
			
			strDownText = iAttack.ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetValue(1, strUpText, (int)a_kData.m_iAttack, strDownText);
		
		strUpText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(15);
		strDownText = string.Empty;
		if((int)a_kData.m_iPlusCritcal > 0)
		{
			// The critical bonus is kept as a float, so the text can show decimals, while the HP
			// and attack bonuses are truncated to ints.
			float iCritical = MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus(4,
												(int)a_kData.m_iGradeType, 
												(ePlusType)ePlusType.eCritical, 
												(int)a_kData.m_iPlusCritcal);
			
			strDownText = iCritical.ToString();
			strDownText = "+" + strDownText;
		}
		kDialog.SetValue(2, strUpText, (int)a_kData.m_iCritcal, strDownText);
		
		kDialog.SetPetDesc(a_kData.m_kDesc);
		// Skill slots follow the same pattern as the item dialog: both start hidden, and only
		// skills found in the table are revealed. A maximum-level skill gets a full bar.
		kDialog.ShowNotSkill(0, true);
		kDialog.ShowNotSkill(1, true);	
		for(int i = 0; i < a_kData.m_kSkillList.Count; ++i)
		{
			int iSkillIndex = (int)a_kData.m_kSkillList[i].iIndex;
			AfSkillInfo kSkillInfo = MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo(iSkillIndex);
			if(kSkillInfo == null)
			{
				continue;
			}
			
			kDialog.ShowNotSkill(i, false);
			kDialog.SetSkillInfo(i, kSkillInfo.kName, (int)a_kData.m_kSkillList[i].iLv, (int)kSkillInfo.iMaxLv, kSkillInfo.kDesc);
			
			kDialog.ShowSkillProgressBar(i, true);
			bool bIsMaxLv = ((int)a_kData.m_kSkillList[i].iLv == (int)kSkillInfo.iMaxLv) ? true : false;
			if(bIsMaxLv == true)
			{
				kDialog.SetSkillProgressBar(i, 1.0f);
				kDialog.ShowSkillMaxLv(i, true);
			}
			else
			{		
				kDialog.ShowSkillMaxLv(i, false);
				float fCurrentRatio = 0.0f;
				if((int)a_kData.m_kSkillList[i].iRamainExp > 0)
				{
					fCurrentRatio = (float)((int)a_kData.m_kSkillList[i].iExp) / (float)((int)a_kData.m_kSkillList[i].iExp + (int)a_kData.m_kSkillList[i].iRamainExp);
				}
				kDialog.SetSkillProgressBar(i, fCurrentRatio);
			}
		}
	}

	void SetPetInfoDeletes()
	{
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null)
		{
			return;	
		}	
		
		// The back and OK buttons both close through OnPetInfoBackBtn. Null is passed for the
		// equip, like and unlike handlers on this screen.
		kDialog.FinishedHideAniDeletes(OnFinishedPetInfoHideAni);
		kDialog.BackBtnDeletes(OnPetInfoBackBtn);
		kDialog.OkBtnDeletes(OnPetInfoBackBtn);
		kDialog.EquipBtnDeletes(null);
		kDialog.LikeBtnDeletes(null);
		kDialog.UnLikeBtnDeletes(null);
	}
	
	private void HidePetInfo()
	{
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null)
		{
			return;	
		}
		
		kDialog.gameObject.SetActive(false);
	}
	
	private void OnPetInfoBackBtn()
	{
		AfDialogPetInfo kDialog = GetDialogPetInfo();
		if(kDialog == null)
		{
			return;	
		}
		
		// The pet mannequin is hidden first, and the dialog then fades out. The end of the fade
		// arrives in OnFinishedPetInfoHideAni.
		HidePet();
		kDialog.HideAlphaAni();
	}
	
	private void OnFinishedPetInfoHideAni()
	{
		// Follows the same cycle as the end of the item dialog, after switching off the pet
		// camera: pool the previews, promote the next info, rebuild and reopen the dialog.
		m_kPetCamera.SetActive(false);
		HidePetInfo();
		RemoveGachaObj();
		SetGachaInfo(m_kNextGachaInfo);
		MakeGachaObj();
		ShowPremiumGacha();	
	}
}
