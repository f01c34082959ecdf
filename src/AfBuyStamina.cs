/*
 * Runs the purchase of stamina with jewels as a persistent singleton that owns one dialog under
 * the lobby or battle UI. ShowDungeonBuyStamina and ShowBuyStamina open the same dialog with
 * different texts and handlers, and both start SendBuyStamina. RetBuyStamina then either updates
 * stamina and jewels or sets an error flag, and it always hides the dialog. The hide-animation
 * callbacks read those flags to choose a follow-up message, a jump to AfBuyJewel's popup list, or
 * the caller's delegate. A send error other than reason 100018 ends in OnError, which tears down
 * the global objects and loads the DataDownLoad scene.
 */
using UnityEngine;
using System.Collections;
using Jboy;

public class AfBuyStamina : MonoSingletonPersistent< AfBuyStamina >
{
	public delegate void DelegateFunc();

	public AfDialogBuyStamina m_kDialogBuyStamina;
	private DelegateFunc m_kHideAniDelegate;
	
	/// <summary>
	/// The three flags are set before HideAni and are read and cleared by the hide callback, so
	/// they carry the outcome across the animation.
	/// </summary>
	private bool m_bDungeonLackJewelMsgBox = false;

	private bool m_bBuyStaminaJewelError = false;
	private bool m_bSendError = false;
	/// <summary>
	/// True while a request is in flight. The dungeon OK button ignores presses until RetBuyStamina
	/// clears it.
	/// </summary>
	private bool m_bSend = false;

	public override void Init()
	{
		LoadDialog();
	}

	/// <summary>
	/// Uses the same lookup as the jewel shop, lobby UI first. Unlike there, the dialog is not
	/// deactivated after loading.
	/// </summary>
	private void LoadDialog()
	{
		GameObject UIRoot = GameObject.Find("UI_Lobby");
		GameObject UIParent = null;

		if (UIRoot)
		{
			UIParent = GameObject.Find("UI_Lobby/Camera/Anchor_Center");
		}
		else
		{
			UIRoot = GameObject.Find("Battle_UI");
			UIParent = GameObject.Find("Battle_UI/UICamera/MainUI/Anchor_Center");
		}

		GameObject kStaminaObj = Resources.Load("Prefabs/UI/Shop/AfDialogStamina") as GameObject;
		if (kStaminaObj != null)
		{
			kStaminaObj = Instantiate(kStaminaObj) as GameObject;
			m_kDialogBuyStamina = kStaminaObj.GetComponent<AfDialogBuyStamina>();

			m_kDialogBuyStamina.m_UIRoot = UIRoot.GetComponent<UIRoot>();
			m_kDialogBuyStamina.gameObject.transform.parent = UIParent.transform;
			m_kDialogBuyStamina.gameObject.transform.localPosition = new Vector3(0, 0, -60f);
			m_kDialogBuyStamina.gameObject.transform.localScale = Vector3.one;

			m_kDialogBuyStamina.ReSize();
		}
	}

	public void SetHideAniDelegate( DelegateFunc _delegate )
	{
		m_kHideAniDelegate = _delegate;
	}

	public void HideAllDialog()
	{
		if ( m_kDialogBuyStamina == null )
		{
			return;
		}

		m_kDialogBuyStamina.SetActive( false );
	}

	public void ShowDungeonBuyStamina()
	{
		if ( m_kDialogBuyStamina == null )
		{
			LoadDialog();
		}

		m_kDialogBuyStamina.SetActive( true );

		string kTitle = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 145 );
		m_kDialogBuyStamina.SetTitle( kTitle );

		string kDesc = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10097 );
		m_kDialogBuyStamina.SetJewelUseDesc( AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel, kDesc );
		// The second value is the balance after buying. For example, 50 jewels at a cost of 10
		// shows 50 and 40, while 5 jewels shows -5, and the OK button then catches the shortage.
		m_kDialogBuyStamina.SetJewelCount( AfGlobalData.Instance.m_kCharInfo.m_iJewel, AfGlobalData.Instance.m_kCharInfo.m_iJewel - AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel );

		m_kDialogBuyStamina.SetHideAniDelegate( OnFinishedDungeonBuyStaminaHideAni );
		m_kDialogBuyStamina.SetBtnDelegate( OnDungeonBuyStaminaOkBtn, OnDungeonBuyStaminaCancelBtn );

		m_kDialogBuyStamina.ShowAni();

	}

	private void OnDungeonBuyStaminaOkBtn()
	{
		// A short balance sends nothing. It flags the shortage and hides, and the hide callback
		// then offers the jewel shop.
		if ( AfGlobalData.Instance.m_kCharInfo.m_iJewel < AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel )
		{
			m_bDungeonLackJewelMsgBox = true;

			m_kDialogBuyStamina.HideAni();
			
			return;
		}

		if ( m_bSend == true ) return;

		StartCoroutine( SendBuyStamina() );
	}

	private void OnDungeonBuyStaminaCancelBtn()
	{
		m_kDialogBuyStamina.HideAni();
	}

	private void OnFinishedDungeonBuyStaminaHideAni()
	{
		HideBuyStamina();

		// The flags are checked in order, so only one follow-up runs. The caller's delegate runs
		// only when no flag is set.
		if ( m_bDungeonLackJewelMsgBox == true )
		{
			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10096 );
			AfGlobalUI.Instance.ShowDouleMsgBox( strMsg, OnBuyJewelMsgBoxOkBtn, OnBuyJewelMsgBoxCancelBtn );
			
			m_bDungeonLackJewelMsgBox = false;
		}
		else if ( m_bBuyStaminaJewelError == true )
		{
			m_bBuyStaminaJewelError = false;

			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10200 );
			AfGlobalUI.Instance.ShowMsgBox( strMsg, OnMsgBoxOkDelegate );
		}
		else if ( m_bSendError == true )
		{
			m_bSendError = false;

			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			AfGlobalUI.Instance.ShowMsgBox( strMsg, OnError );
		}
		else
		{
			if ( m_kHideAniDelegate != null )
			{
				m_kHideAniDelegate();
			}
		}
	}


	/// <summary>
	/// Opens the jewel popup list and reopens this dialog when that list closes, so the player can
	/// retry after buying.
	/// </summary>
	private void OnBuyJewelMsgBoxOkBtn()
	{
		AfBuyJewel.Instance.SetHideAniDelegate( OnFinishedShopJewelHideAni );
		AfBuyJewel.Instance.ShowShopJewel( false );
	}

	private void OnBuyJewelMsgBoxCancelBtn()
	{
		ShowDungeonBuyStamina();
	}

	private void OnFinishedShopJewelHideAni()
	{
		ShowDungeonBuyStamina();
	}


	#region 기존 체력 구입 팝업
	public void ShowBuyStamina( bool bShopScenes )
	{
		if ( m_kDialogBuyStamina == null )
		{
			LoadDialog();
		}

		m_kDialogBuyStamina.SetActive( true );

		if ( bShopScenes == true )
		{
			//보석이 부족하다는 팝업을 띄우기 위해서 Collider에 이벤트를 넘기지 않기로 결정 했습니다. 
			m_kDialogBuyStamina.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			m_kDialogBuyStamina.GetComponent<BoxCollider>().enabled = true;
		}

		m_kDialogBuyStamina.SetBtnDelegate( OnBuyStaminaOkBtn, OnBuyStaminaCancelBtn );

		string kTitle = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 137 );
		m_kDialogBuyStamina.SetTitle( kTitle );

		string strDesc = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10090 );
		m_kDialogBuyStamina.SetJewelUseDesc( AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel, strDesc );
		m_kDialogBuyStamina.SetJewelCount( AfGlobalData.Instance.m_kCharInfo.m_iJewel, AfGlobalData.Instance.m_kCharInfo.m_iJewel - AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel );

		m_kDialogBuyStamina.SetHideAniDelegate( OnFinishedBuyStaminaHideAni );

		m_kDialogBuyStamina.ShowAni();
	}

	private void HideBuyStamina()
	{
		if ( m_kDialogBuyStamina == null )
				return;
				
		m_kDialogBuyStamina.SetActive( false );
	}

	/// <summary>
	/// Routes like the dungeon callback but without the shortage case. Success ends by calling the
	/// caller's delegate directly, and the jewel error calls it once its message box is confirmed.
	/// </summary>
	private void OnFinishedBuyStaminaHideAni()
	{
		HideBuyStamina();

		if ( m_bBuyStaminaJewelError == true )
		{
			m_bBuyStaminaJewelError = false;

			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10200 );
			AfGlobalUI.Instance.ShowMsgBox( strMsg, OnMsgBoxOkDelegate );
		}
		else if ( m_bSendError == true )
		{
			m_bSendError = false;

			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			AfGlobalUI.Instance.ShowMsgBox( strMsg, OnError );
		}
		else
		{
			OnMsgBoxOkDelegate();
		}
	}

	private void OnMsgBoxOkDelegate()
	{
		if ( m_kHideAniDelegate != null )
		{
			m_kHideAniDelegate();
		}
	}

	/// <summary>
	/// 스태미나 구입버튼
	/// </summary>
	private void OnBuyStaminaOkBtn()
	{
		// 체력이 최대 체력이라면?
		if ( AfGlobalData.Instance.m_kCharInfo.m_iStamina == AfGlobalData.Instance.m_kCharInfo.m_iMaxStamina)
		{
			// At full stamina a message is shown, no request is sent, and the dialog stays open.
			string strMsg = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString(10256);
			AfGlobalUI.Instance.ShowMsgBox(strMsg);
			return;
		}

		StartCoroutine( SendBuyStamina() );
	}

	private void OnBuyStaminaCancelBtn()
	{
		m_kDialogBuyStamina.HideAni();
	}
	#endregion
	
	
	/// <summary>
	/// 스태미나 구입 유저 보석 체감
	/// </summary>
	/// <returns>The buy stamina.</returns>
	public IEnumerator SendBuyStamina()
	{
		AfGlobalUI.Instance.ShowProtocolLoading( 1f );
		
		// Set before the request so a second dungeon OK press is ignored.
		m_bSend = true;
		long UID = AfGlobalData.Instance.m_kCharInfo.m_UID;
		yield return StartCoroutine(AfGlobalData.Instance.g_afNetWork.SendBuyStamina(UID, RetBuyStamina ));
	}

	private void RetBuyStamina( string JBoyData )
	{
		AfGlobalUI.Instance.HideProtocolLoading();

		JsonTree tree = JsonTree.ReadTree( JBoyData );
		JsonObject JsonRoot = tree.AsObject;

		int iType = (int)JsonRoot[ "ret" ].AsNumber;
		if ( iType == 1 )
		{
			MetapsAnalyticsScript.TrackSpend("Stamina", "Jewel", AfGlobalData.Instance.m_kShopJewelInfoTable.m_iStaminaJewel);

			int iJewel = (int)JsonRoot[ "jewel" ].AsNumber;
			
			int iStamina = (int)JsonRoot["stamina_data"].AsObject["curr_stamina"].AsNumber;

            // The LobbyLogic object exists only in the lobby scene.
            GameObject kLobbyObj = GameObject.Find("LobbyLogic");
            AfLobbyLogic kLogic = kLobbyObj != null ? kLobbyObj.GetComponent<AfLobbyLogic>() : null;

			if ( kLogic != null )
			{
				kLogic.m_kDialogCharInfo.ShowEffect( 3 );

				// Starts from the stored stamina, which is why m_iStamina is written only after
				// this call.
				kLogic.m_kDialogCharInfo.PlayStaminaAni(AfGlobalData.Instance.m_kCharInfo.m_iStamina, iStamina);
			}

			AfGlobalData.Instance.m_kCharInfo.m_iStamina = iStamina;
			AfGlobalData.Instance.m_kCharInfo.m_iJewel = iJewel;

			if ( kLogic != null )
			{
				AfGlobalData.Instance.UpdataLobbyCharInfoUI();
			}
		}
		else
		{
			int m_iError = (int)JsonRoot[ "reason" ].AsNumber;

			// Reason 100018 leads to message 10200 on close. Any other code leads to message 10201
			// and then OnError.
			switch ( m_iError )
			{
			case 100018:
				m_bBuyStaminaJewelError = true;
				break;
			default:
				m_bSendError = true;
				break;
			}
		}

		// Every reply clears the send guard and hides the dialog, which starts the flag routing in
		// the hide callback.
		m_bSend = false;
		m_kDialogBuyStamina.HideAni();
	}

	/// <summary>
	/// Releases the lobby logic if present, destroys the global data and UI objects, and stops all
	/// sound before loading DataDownLoad.
	/// </summary>
	private void OnError()
	{
		m_bSendError = false;

		GameObject obj = GameObject.Find( "LobbyLogic" );
		if ( obj != null )
		{
			AfLobbyLogic logic = obj.GetComponent<AfLobbyLogic>();
			if ( logic != null )
			{
				logic.Release();
			}
		}

		Destroy( AfGlobalData.Instance.gameObject );
		Destroy( AfGlobalUI.Instance.gameObject );

		AfSoundManager.Instance.StopSoundAll( 0f );

		AfScenesManager.Instance.LoadLevelAsync( "DataDownLoad" );
	}
}
