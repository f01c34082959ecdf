/*
 * Runs the dialog for buying more friend slots with jewels. It places the dialog prefab under
 * whichever UI root is in the scene and fills it from the global character and shop-price data. It
 * routes the dialog's OK, Cancel and hide-animation callbacks back here. OK sends the purchase for
 * the player's UID. The server reply either overwrites the jewel count and friend cap or sets an
 * error flag, and then hides the dialog. When the hide animation ends, those flags decide between
 * an error box and the caller's delegate.
 */
using UnityEngine;
using System.Collections;
using Jboy;

public class AfBuyFriend : MonoSingletonPersistent<AfBuyFriend>
{
	/// <summary>
	/// Set by LoadDialog and null until a prefab has loaded, which lets ShowBuyFriend load it
	/// lazily.
	/// </summary>
	public AfDialogBuyFriend m_kDialogBuyFriend;
	public delegate void DelegateFunc();
	/// <summary>
	/// Supplied by the caller through SetHideAniDelegate. It runs after a close with no pending
	/// error, or after the product error box is dismissed.
	/// </summary>
	DelegateFunc m_kHideAniDelegate;
	
	/// <summary>
	/// Set by a failed reply whose reason is anything other than a product-data error, and cleared
	/// just before its message box opens. Its box leads to OnError.
	/// </summary>
	bool m_bSendError;
	/// <summary>
	/// Set when the reply's reason is ERR_PRODUCT_DATA. It is checked before m_bSendError when the
	/// hide animation ends.
	/// </summary>
	bool m_bBuyFriendError;
	
	/// <summary>
	/// True from the start of a send until the reply is handled, so repeated OK presses do not send
	/// a second purchase.
	/// </summary>
	bool m_bSend;
	
	public override void Init()
	{
		LoadDialog();
	}
	
	void LoadDialog()
	{
		// The lobby UI is tried first. If it is absent, the battle UI root and its centre anchor
		// are used, so the dialog can open in either scene.
		GameObject root = GameObject.Find("UI_Lobby");
		
		GameObject anchor = null;
		if(root)
		{
			anchor =GameObject.Find("UI_Lobby/Camera/Anchor_Center");
		}
		else
		{
			root = GameObject.Find("Battle_UI");
			anchor =GameObject.Find("Battle_UI/UICamera/MainUI/Anchor_Center");
		}
	

		GameObject prefab = Resources.Load("Prefabs/UI/Shop/AfDialogFriend") as GameObject;
		
		if(prefab != null)
		{
			prefab = Object.Instantiate(prefab) as GameObject;
			
			m_kDialogBuyFriend = prefab.GetComponent<AfDialogBuyFriend>();
			m_kDialogBuyFriend.m_UIRoot = root.GetComponent<UIRoot>();
			
			m_kDialogBuyFriend.gameObject.transform.parent = anchor.transform;
			m_kDialogBuyFriend.gameObject.transform.localPosition = new Vector3(0,0,-60);
			
			// m_UIRoot and the parent are both assigned before this call, so ReSize runs with them
			// in place.
			m_kDialogBuyFriend.ReSize();
		}
	}
	
	public void SetHideAniDelegate( DelegateFunc _delegate )
	{
		m_kHideAniDelegate = _delegate;
	}
	
	public void HideAllDialog()
	{
		if( m_kDialogBuyFriend == null ) return;
		
		m_kDialogBuyFriend.SetActive(false);
	}
	
	public void ShowBuyFriend(bool bShopScenes)
	{
		if( m_kDialogBuyFriend == null )
		{
			LoadDialog();
		}
		
		m_kDialogBuyFriend.SetActive(true);
		
		if(bShopScenes == true)
			m_kDialogBuyFriend.GetComponent<BoxCollider>().enabled = false;
		else
			m_kDialogBuyFriend.GetComponent<BoxCollider>().enabled = true;
		
		// The callbacks are rebound on every show, so the buttons and the hide animation route
		// back to this class.
		m_kDialogBuyFriend.SetHideAniDelegate( OnFinishedBuyFriendInventoryHideAni );
		m_kDialogBuyFriend.SetBtnDelegate( OnBuyFriendInventoryOkBtn, OnBuyFriendInventoryCancelBtn );
		
		
		
		int Count			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendCount;
		int MaxCount		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount;
		
		m_kDialogBuyFriend.SetInventoryCount( Count, MaxCount );
		
		
		
		int Price			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendJewel;
		int DescCount		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendCount;
		
		m_kDialogBuyFriend.SetDesc( Price, DescCount );
		
		// The second value is the balance after paying. For example, 50 jewels and a price of 30
		// pass 50 and 20, and it goes negative when the price exceeds the balance.
		m_kDialogBuyFriend.SetJewelCount( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel-MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendJewel );
		
		m_kDialogBuyFriend.ShowAni();
	}
	
	void HideBuyFriend()
	{
		if( m_kDialogBuyFriend == null ) return;
		
		m_kDialogBuyFriend.SetActive(false);
	}
	
	
	/// <summary>
	/// Runs when the hide animation ends, after either Cancel or a server reply. If both flags are
	/// set, only the product-data box is shown.
	/// </summary>
	void OnFinishedBuyFriendInventoryHideAni()
	{
		HideBuyFriend();
		
		if( m_bBuyFriendError == true)
		{
			m_bBuyFriendError = false;
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10200);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnMsgBoxOkDelegate);
		}
		else if(m_bSendError == true)
		{
			m_bSendError = false;
			string Desc = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10201);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(Desc, OnError);
		}
		else
		{
			if( m_kHideAniDelegate != null )
			{
				m_kHideAniDelegate();
			}
		}
	}
	/// <summary>
	/// OK on the product-data error box hands control to the caller's delegate, just as a normal
	/// close would.
	/// </summary>
	void OnMsgBoxOkDelegate()
	{
		if( m_kHideAniDelegate != null )
		{
			m_kHideAniDelegate();
		}
	}
	
	void OnBuyFriendInventoryOkBtn()
	{
		if(m_bSend == true)
			return;
		
		StartCoroutine( SendBuyFriendInventory());
	}
	
	void OnBuyFriendInventoryCancelBtn()
	{
		m_kDialogBuyFriend.HideAni();
	}
	
	//////////////////////////////////////////////////////////////////////////////
	
	
	
	public IEnumerator SendBuyFriendInventory()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0f);
		m_bSend = true;
		
		long UID		 	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		
		yield return StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendBuyFriendInventory( UID, new Protocall.RecvFuncXML(RetBuyFriendInventory)) );
	}
	
	/// <summary>
	/// Handles the reply, a JSON object with "ret", plus "jewel" and "friend" on success or
	/// "reason" on failure.
	/// </summary>
	void RetBuyFriendInventory( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		JsonTree stringJason = JsonTree.ReadTree(JBoyData);
		JsonObject RetJson = stringJason.AsObject;
		
		// 1. 성공
		int ret = (int)RetJson["ret"].AsNumber;
		if(ret == (int)Protocall.RES_MSG.RES_OK )
		{
			// On success the server's totals replace the local jewel count and friend cap rather
			// than subtracting the price locally.
			MetapsAnalyticsScript.TrackSpend("Friend", "Jewel", MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendJewel);
			
			int TotalJewel 					= (int)RetJson["jewel"].AsNumber;
			int MaxFriend					= (int)RetJson["friend"].AsNumber;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount = MaxFriend;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel 		= TotalJewel;
			
			MonoSingletonPersistent<AfGlobalData>.Instance.UpdataLobbyCharInfoUI();
		}
		// 2. 실패
		else
		{
			int reason = (int)RetJson["reason"].AsNumber;
			
			if( reason == (int)Protocall.RES_ERRORMSG.ERR_PRODUCT_DATA )
			{
				m_bBuyFriendError = true;
			}
			else
			{
				m_bSendError = true;
			}
		}
		
		// Success and failure both hide the dialog, and the flags set above are read once the
		// animation ends.
		m_kDialogBuyFriend.HideAni();
		m_bSend = false;
	}
	
	
	/// <summary>
	/// Reached from the send-error box. It releases the lobby logic if present, destroys the global
	/// data and UI singletons, stops all sound and restarts at the DataDownLoad scene.
	/// </summary>
	void OnError()
	{
		m_bSendError = false;
		
		// 2. 로비로 리턴
		GameObject LobbyLogic = GameObject.Find("LobbyLogic");
		if(LobbyLogic != null)
		{
			AfLobbyLogic afLobbyLogic = LobbyLogic.GetComponent<AfLobbyLogic>();
			if( afLobbyLogic != null)
			{
				afLobbyLogic.Release();
			}
		}
		
		// 4. 싱글톤 메니져 삭제.
		Destroy(MonoSingletonPersistent<AfGlobalData>.Instance.gameObject);
		Destroy(MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject);
		
		// 5. 사운드 삭제
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll();
		
		// 6. 데이타 다운로드 씬으로 이동
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("DataDownLoad");
	}
}
