/*
 * Runs the gacha part of the tutorial, from the gacha menu through one server-granted pull to a 3D
 * opening scene and the pet info screen, then returns to the lobby. ShowUI opens the menu; its
 * animation callbacks lead to ShowPremiumGacha, which asks the server for the tutorial draw
 * (RetEntranceGacha fills m_kGachaInfo) and builds pooled box or egg previews. Confirming a pick
 * calls SendSelectGacha, and RetSelectGacha adds the item or pet to the inventory and records its
 * guid in m_lGetGuid. ShowGachaProduction, ShowGetItemInfo and WaitShow then play the result and
 * restore the home screen. Flags such as m_bSelectOk, m_bSend and m_bFinishedMoveStar carry state
 * between these callbacks and coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfTutorialGacha : MonoBehaviour {
	
	
	/// <summary>
	/// Set through SetMainLogic; almost every step reads shared dialogs, the shadow and the lobby
	/// menu from it, so it must be assigned before ShowUI.
	/// </summary>
	private AfTutorialMain m_kMainLogic;
	
	public AfDialogGachaMenu m_kDialogGachaMenu;
	public AfDialogPremiumGacha m_kDialogPremiumGacha;
	public AfDialogGrade m_kDialogGrade;
	public AfDialogPetInfo m_kDialogPetInfo;
	public GameObject m_kPremiumMenu;

	/// <summary>
	/// Values are used directly as indexes into m_kNpcAniNameList, so their order must match the
	/// names added in Start.
	/// </summary>
	public enum eNPCAniType
	{
		eIdle = 0,
		eJump = 1,
		eTurn,
		eEnd,
	}
	/// <summary>
	/// Filled in Start in enum order: index 0 is the stand clip that PlayNPCIdleAni returns to.
	/// </summary>
	private List<string> m_kNpcAniNameList = new List<string>();


	
	/// <summary>
	/// Server result of the entrance request; it is replaced only on a RES_OK reply, and its star
	/// level decides which pools and open effects are used.
	/// </summary>
	private AfPremiumGachaInfo m_kGachaInfo;	
	
	// 연출 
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
	/// Preview objects taken from the pools, kept in the same order as m_kGachaInfo.m_iIndexList so
	/// RemoveGachaObj can return each one to the pool it came from.
	/// </summary>
	private List<GameObject> m_kShowGachaObjList = new List<GameObject>();
	
	public GameObject m_kGachaProduction;
	/// <summary>
	/// Built in Start from the six 3D production objects; ShowPremiumGacha deactivates all of them.
	/// </summary>
	private List<GameObject> m_kProduction3DObjList = new List<GameObject>();
	public GameObject m_kProduction3DBox_Gold;
	public GameObject m_kProduction3DBox_Rare;
	public GameObject m_kProduction3DBox_Nornal;
	public GameObject m_kProduction3DEgg_Gold;
	public GameObject m_kProduction3DEgg_Rare;
	public GameObject m_kProduction3DEgg_Nornal;
	
	public GameObject m_kStar;
	/// <summary>
	/// Set once the star has finished moving; OnStarClick ignores clicks until then.
	/// </summary>
	private bool m_bFinishedMoveStar = false;

	/// <summary>
	/// Reset before the select request and set only by a successful RetSelectGacha, so
	/// SendSelectGacha knows whether to continue after the request coroutine ends.
	/// </summary>
	private bool m_bSelectOk = false;
	private int m_iSelectIndex = 0;
	/// <summary>
	/// Guid of the item or pet granted by the select request; the production, grade dialog and pet
	/// info look the result up by it.
	/// </summary>
	public long m_lGetGuid = 0;
	/// <summary>
	/// Set when the production starts and cleared in OnFinishedHideAni.
	/// </summary>
	private bool m_bSelectGacha = false;
	/// <summary>
	/// Once a pick is confirmed, further item clicks are ignored.
	/// </summary>
	private bool m_bSend = false;
	
	// Use this for initialization
	void Start () 
	{
		// Added in eNPCAniType order (0 stand, 1 jump, 2 turn, 3 skill).
		m_kNpcAniNameList.Add( "P_MERIBEL_01_STAND" );
		m_kNpcAniNameList.Add( "P_MERIBEL_01_NPC_JUMP" );
		m_kNpcAniNameList.Add( "P_MERIBEL_01_NPC_TURN" );
		m_kNpcAniNameList.Add( "P_MERIBEL_01_SKILL1" );
		
		m_kProduction3DObjList.Add( m_kProduction3DBox_Gold );
		m_kProduction3DObjList.Add( m_kProduction3DBox_Rare );
		m_kProduction3DObjList.Add( m_kProduction3DBox_Nornal );
		m_kProduction3DObjList.Add( m_kProduction3DEgg_Gold );
		m_kProduction3DObjList.Add( m_kProduction3DEgg_Rare );
		m_kProduction3DObjList.Add( m_kProduction3DEgg_Nornal );
		
		// All three cameras start off; ShowPremiumGacha turns on the NPC camera and ShowPetInfo
		// the pet camera.
		m_kNPCCamera.SetActive( false );
		m_kPetCamera.SetActive( false );
		m_kPetZoomCamera.SetActive( false );
	}
	
	public void SetMainLogic( AfTutorialMain a_kLogic )
	{
		m_kMainLogic = a_kLogic;
	}
	
	/// <summary>
	/// The pet info dialog is not included here; it is shown and hidden by its own animations.
	/// </summary>
	private void HideAllDialog()
	{
		m_kDialogGachaMenu.SetActive( false );
		m_kDialogPremiumGacha.SetActive( false );
		m_kDialogGrade.SetActive( false );
	}	
	
	public void ShowUI()
	{
		HideAllDialog();
		// Lobby buttons stay disabled during the whole gacha step and are enabled again only in
		// WaitShow.
		m_kMainLogic.m_kDialogLobbyMenu.m_bBtnActive			= false;
		ShowGachaMenu();
	}
	private void ShowGachaMenu()
	{		
		m_kDialogGachaMenu.SetActive( true );			
		m_kDialogGachaMenu.SetUp();
		// The menu reports back by method name on this GameObject, so these three handler names
		// must stay as written.
		m_kDialogGachaMenu.MenuBtnDelegates( gameObject, "OnMenuBtn" );
		m_kDialogGachaMenu.ShowAniDelegates( gameObject, "OnFinishedMenuShowAni" );
		m_kDialogGachaMenu.HideAniDelegates( gameObject, "OnFinishedMenuHideAni" );
		
		int iFriendGachaCount = 0;
		int iPremiumGachaCount = 0;
		
		// Each count is how many whole pulls the balance covers, by integer division: 250 friend
		// points at 100 per pull gives 2. A balance of zero or below leaves the count at 0.
		if( 0 < MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint )
		{
			iFriendGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint / 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iFriendPoint;
		}
		
		if( 0 < MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel )
		{
			iPremiumGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel / 
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
		}
		
		m_kDialogGachaMenu.SetFriendGachaCount( iFriendGachaCount );
		m_kDialogGachaMenu.SetPremiumGachaCount( iPremiumGachaCount );		
		// When this animation ends, OnFinishedMenuShowAni drops the loading screen and shows guide
		// step 2.
		m_kDialogGachaMenu.ShowTutorialShowAni();	
	}
	private void OnFinishedMenuShowAni()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		m_kMainLogic.m_kDialogShadow.SetActive( true );
		// The guide points the player at the premium menu; OnMenuBtn hides it again when the
		// button is pressed.
		ShowGachaGuid_2( true );
	}
	private void OnFinishedMenuHideAni()
	{
		m_kDialogGachaMenu.SetActive(false);
		// Runs only after the menu hide animation ends, so the premium dialog never overlaps the
		// closing menu.
		StartCoroutine( ShowPremiumGacha() );
	}
	private void OnMenuBtn()
	{
		ShowGachaGuid_2( false );
		m_kDialogGachaMenu.HideAni();
	}
	private void ShowGachaGuid_2( bool a_bShow )
	{
		m_kMainLogic.m_kDialogTutorialGuide.GachaGuid( AfDialogTutorialGuide.eGachaStep.e02, a_bShow );
		// The premium menu tween plays forward when the guide is shown and backward when it is
		// hidden.
		m_kPremiumMenu.GetComponent<TweenPosition>().Play( a_bShow );
	}
	
	private void RemoveGachaObj()
	{
		// Returns without doing anything if there is no draw yet, or if the preview list does not
		// line up one to one with the draw's index list.
		if( m_kGachaInfo == null ) { return; }
		int iShowCount			= m_kShowGachaObjList.Count;
		int iDataCount			= m_kGachaInfo.m_iIndexList.Count;
		
		if( iDataCount == 0 ) { return; }
		if( iShowCount == 0 ) { return; }
		if( iShowCount != iDataCount ) { return; }
		
		// Pools are chosen from the current m_kGachaInfo star level, so this must run before a new
		// draw replaces it, as ShowPremiumGacha does.
		AfObjectPool kGachaBoxObjPool = GetGachaBoxObjPool( m_kGachaInfo.m_iStarLv );
		AfObjectPool kGachaEggObjPool = GetGachaEggObjPool( m_kGachaInfo.m_iStarLv );
		
		for( int i = 0; i < iDataCount; i++ )
		{
			Camera kCamera = m_kShowGachaObjList[ i ].GetComponent<Camera>();
			if( kCamera != null )
			{
				// Detaches the shared Gacha_i render texture so a pooled camera no longer renders
				// into it.
				kCamera.targetTexture = null;
			}
			
			// A box entry goes back to the box pool; every other value is treated as an egg.
			if( m_kGachaInfo.m_iIndexList[ i ] == (int)eGACHA_TYPE.GACHA_TYPE_BOX )
			{
				kGachaBoxObjPool.PoolObject( m_kShowGachaObjList[ i ] );
			}
			else
			{
				kGachaEggObjPool.PoolObject( m_kShowGachaObjList[ i ] );
			}
		}
		
		m_kShowGachaObjList.Clear();
	}
	private void MakeGachaObj()
	{
		// Nothing is built without the preview camera parent or a draw.
		if( m_kGachaObjCamera == null ) { return; }
		if( m_kGachaInfo == null ) { return; }
		
		int iDataCount			= m_kGachaInfo.m_iIndexList.Count;
		AfObjectPool kGachaBoxObjPool = GetGachaBoxObjPool( m_kGachaInfo.m_iStarLv );
		AfObjectPool kGachaEggObjPool = GetGachaEggObjPool( m_kGachaInfo.m_iStarLv );
		
		for( int i = 0; i < iDataCount; i++ )
		{
			GameObject kObj = null;
			if( m_kGachaInfo.m_iIndexList[ i ] == (int)eGACHA_TYPE.GACHA_TYPE_BOX )
			{
				kObj = kGachaBoxObjPool.GetObject();
			}
			else
			{
				kObj = kGachaEggObjPool.GetObject();
			}
			
			// Each preview sits under the preview camera, 100 units apart along x starting at 100:
			// entry 0 at 100, entry 2 at 300.
			kObj.transform.parent						= m_kGachaObjCamera.transform;
			kObj.transform.localPosition				= new Vector3( 100.0f * ( i + 1 ), 0.0f, 0.0f );
						
			Camera kCamera = kObj.GetComponent<Camera>();
			if( kCamera != null )
			{							
				// Entry i renders into the texture named Gacha_i, so the draw's entry order
				// decides which UI slot shows which object.
				string kStr = "Prefabs/UI/GachaRenderTexture/Gacha_" + i.ToString();		
				RenderTexture kRenderTexture = Resources.Load( kStr ) as RenderTexture;
				if( kRenderTexture != null ) 
				{
					kCamera.targetTexture = kRenderTexture;					
				}
				// The camera is switched off and on after its target is set; it stays off only if
				// it was off and no texture was found.
				kCamera.enabled = false;
				kCamera.enabled = true;
			}

			m_kShowGachaObjList.Add( kObj );
		}
	}
	
	/// <summary>
	/// Star levels below 4 use the normal pool, 4 to 9 the rare pool and 10 and above the gold
	/// pool: level 7 gives rare.
	/// </summary>
	private AfObjectPool GetGachaBoxObjPool( int a_iLv )
	{
		AfObjectPool kGachaBoxObjPool = null;
		
		if( a_iLv < 4 )
		{
			kGachaBoxObjPool = this.m_kGachaBoxObjPool_Normal;
		}
		else if( a_iLv < 10 )
		{
			kGachaBoxObjPool = this.m_kGachaBoxObjPool_Rare;
		}
		else
		{
			kGachaBoxObjPool = this.m_kGachaBoxObjPool_Gold;
		}
		
		return kGachaBoxObjPool;
	}
	/// <summary>
	/// Same level bands as GetGachaBoxObjPool, applied to the egg pools.
	/// </summary>
	private AfObjectPool GetGachaEggObjPool( int a_iLv )
	{
		AfObjectPool kGachaBoxObjPool = null;
		
		if( a_iLv < 4 )
		{
			kGachaBoxObjPool = this.m_kGachaEggObjPool_Normal;
		}
		else if( a_iLv < 10 )
		{
			kGachaBoxObjPool = this.m_kGachaEggObjPool_Rare;
		}
		else
		{
			kGachaBoxObjPool = this.m_kGachaEggObjPool_Gold;
		}
		
		return kGachaBoxObjPool;
	}
	
	private IEnumerator ShowPremiumGacha()
	{
		// Previews from an earlier draw are returned first, while m_kGachaInfo still describes
		// them.
		RemoveGachaObj();
		
		// Waits for the server reply, so MakeGachaObj below sees the new m_kGachaInfo; on a failed
		// reply the old draw, if any, is rebuilt.
		yield return StartCoroutine( SendEntranceGacha() );
		
		MakeGachaObj();
		m_kDialogPremiumGacha.SetActive( true );
		m_kDialogPremiumGacha.SetUp();
		
		m_kMainLogic.SetActiveLobbyMenu( false );
		
		this.m_kNPCCamera.SetActive( true );
				
		m_kDialogPremiumGacha.ResetDialog();
		// These delegates connect the dialog to this class: item clicks, NPC animation, star
		// movement, star clicks and the final hide.
		m_kDialogPremiumGacha.HideAniDelegates( OnFinishedHideAni );
		m_kDialogPremiumGacha.GachaIconBtnDelegates( OnGachaItemClick );		
		m_kDialogPremiumGacha.GachaPetAniDelegates( PlayNPCAni );
		m_kDialogPremiumGacha.MoveStarDelegates( OnFinishedMoveStarAni );
		m_kDialogPremiumGacha.StarClickDelegates( OnStarClick );		
		m_kDialogPremiumGacha.SetGachInfo( m_kGachaInfo, m_kGachaInfo );
		m_kDialogPremiumGacha.ShowAni();
		
		// The six production objects are hidden while the selection dialog is showing.
		for( int i = 0; i < m_kProduction3DObjList.Count; i++ )
		{
			m_kProduction3DObjList[ i ].SetActive( false );
		}
				
		m_kMainLogic.m_kDialogShadow.SetActive( false );						
	}
	
	private IEnumerator SendEntranceGacha() 
	{
		// The loading overlay shown here is hidden again in RetEntranceGacha.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0F);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
			
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGachaTutorial( UID, RetEntranceGacha ) );
	}
	/// <summary>
	/// Parses the server reply; on RES_OK it builds a new draw from hyper, lucky, level and the
	/// first count entries of list.
	/// </summary>
	private void RetEntranceGacha( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree Jtree = Jboy.JsonTree.ReadTree( JBoyData );
        Jboy.JsonObject Jobj = Jtree.AsObject;
		
		int iRet = (int)Jobj[ "ret" ].AsNumber;		
		if( iRet == (int)Protocall.RES_MSG.RES_OK )
		{					
			AfPremiumGachaInfo kGachaInfo	= new AfPremiumGachaInfo();
			kGachaInfo.m_bHyPer				= Jobj[ "hyper" ].AsBoolean;
			kGachaInfo.m_bLucky				= Jobj[ "lucky" ].AsBoolean;
			kGachaInfo.m_iStarLv			= (int)Jobj[ "level" ].AsNumber;
			
			// count, not the length of list, decides how many indexes are read.
			int iTailCount					= (int)Jobj[ "count" ].AsNumber;			
			for( int i = 0; i < iTailCount; i++ )
			{
				int iIndex				= (int)Jobj[ "list" ].AsArray[ i ].AsNumber;
				kGachaInfo.m_iIndexList.Add( iIndex );
			}
						
			// The draw is stored only after all fields are read; a failing reply keeps the
			// previous m_kGachaInfo.
			m_kGachaInfo = kGachaInfo;
		}
		else
		{
			int iReason = (int)Jobj[ "reason" ].AsNumber;		
		}
	}
	
	/// <summary>
	/// Plays the clip for a_iAniType (0 to 3), then schedules a return to the stand clip after that
	/// clip's length. For the stand clip the wait is 0, so it is simply played again.
	/// </summary>
	public void PlayNPCAni( int a_iAniType )
	{
		if( null == m_kPetNPC )
		{
			return;
		}
		
		Animation kAni			= m_kPetNPC.GetComponent<Animation>();
		if( null == kAni )
		{	
			return;	
		}

		kAni.Play( m_kNpcAniNameList[ a_iAniType ] );
	
		string kAniState		= m_kNpcAniNameList[ a_iAniType ];
		float fAniPlayTime		= 0.0f;
		if( a_iAniType != (int)eNPCAniType.eIdle )
		{
			fAniPlayTime	= kAni[ kAniState ].length;
		}
		
		StartCoroutine( PlayNPCIdleAni( fAniPlayTime ) );
	}
	/// <summary>
	/// Restarts the stand clip after the wait, checking the NPC and its Animation again because
	/// they may be gone by then.
	/// </summary>
	public IEnumerator PlayNPCIdleAni( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );

		if( null != m_kPetNPC )
		{
			Animation kAni		= m_kPetNPC.GetComponent<Animation>();
			if( null != kAni )	 
			{
				kAni.Play( m_kNpcAniNameList[ (int)eNPCAniType.eIdle ] );
			}
		}
		
	}
	 
	/// <summary>
	/// Called by the premium dialog when the star finishes moving; it hides the back button, dims
	/// the screen and shows guide step 3.
	/// </summary>
	private void OnFinishedMoveStarAni()
	{
		m_bFinishedMoveStar = true;
		m_kDialogPremiumGacha.ShowBackBtn( false );
		
		m_kMainLogic.m_kDialogShadow.SetActive( true );
		ShowGachaGuid_3( true );
	}
	/// <summary>
	/// Star clicks count only after the star has moved; the guide is then hidden and the second
	/// gacha dialogue starts.
	/// </summary>
	private void OnStarClick()
	{
		if( m_bFinishedMoveStar == false ) { return; }
		
		ShowGachaGuid_3( false );
		
		Dialoguer.StartDialogue( DialoguerDialogues.Gacha_2, new DialoguerCallback( OnFinishedGachaTalk_2 ) );		

	}
	private void ShowGachaGuid_3( bool a_bShow )
	{
		m_kMainLogic.m_kDialogTutorialGuide.GachaGuid( AfDialogTutorialGuide.eGachaStep.e03, a_bShow );
		// The star's collider is on only while the guide is shown, so it can be clicked only
		// during that step.
		m_kStar.GetComponent<TweenPosition>().Play( a_bShow );
		m_kStar.GetComponent<BoxCollider>().enabled = a_bShow;
	}
	private void OnFinishedGachaTalk_2()
	{
		// Ends the dim behind the dialogue once the talk finishes.
		m_kMainLogic.m_kDialogShadow.SetActive( false );		
	}
	
	/// <summary>
	/// Stores the picked index and asks for confirmation; the literal \n sequences in the output
	/// string are turned into real line breaks first.
	/// </summary>
	private void OnGachaItemClick( int a_iIndex )
	{
		if( m_bSend ) { return; }
		m_iSelectIndex		= a_iIndex;		
		string kMsg			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10058 );
		kMsg				= kMsg.Replace("\\n", "\n");
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowDouleMsgBox( kMsg, OnMsgBoxOkBtn, OnMsgBoxCancelBtn );
	}
	
	private void OnMsgBoxOkBtn()
	{
		// Set before the request starts so a second confirmation or click cannot send another
		// pick.
		m_bSend = true;
		StartCoroutine( SendSelectGacha( m_iSelectIndex ) );
	}
	
	private void OnMsgBoxCancelBtn()
	{
		// Cancelling only restores the dialog's selection message; the pick can be made again.
		m_kDialogPremiumGacha.SetItemSelectMsg();
	}
	
	/// <summary>
	/// Sends the chosen index and, on a successful reply, updates every equip page, moves the
	/// tutorial to the enhance step and starts the opening scene.
	/// </summary>
	public IEnumerator SendSelectGacha( int a_SelectiIndex ) 
	{
		m_bSelectOk				= false;
		
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading(1.0F);
		
		long UID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
					
		MetapsAnalyticsScript.TrackEvent("Tutorial-Enhance", "Clear");
		// RetSelectGacha runs inside this request and sets m_bSelectOk and m_lGetGuid before the
		// check below.
		yield return StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendSelectGachaTutorial( UID, a_SelectiIndex, RetSelectGacha ) );
		
		if( m_bSelectOk )
		{					
			for( int i = 0; i < (int)eEquipPageType.eEquip_Max; i++ )
			{
				List<long> kEquipList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItemList( i );
				// Slots 4 and 5 of every equip page are overwritten: slot 4 gets the guid of the
				// character just received and slot 5 is cleared to 0.
				kEquipList[ 4 ] = m_lGetGuid;				
				kEquipList[ 5 ] = 0;
			}
			
			// The tutorial type and the main logic step both move to enhance before the production
			// starts.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType = eTutorialType.eEnhance;
			m_kMainLogic.m_eStep = AfTutorialMain.eStep.eEnhance;
			StartProduction();	
		}		
	}
	/// <summary>
	/// Applies the selection reply: it stores the new jewel count, then turns item_data or, if that
	/// key is absent, pet_data into an inventory entry.
	/// </summary>
	private void RetSelectGacha( string JBoyData )
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();
		
		Jboy.JsonTree Jtree = Jboy.JsonTree.ReadTree( JBoyData );
        Jboy.JsonObject Jobj = Jtree.AsObject;
		
		int iRet = (int)Jobj[ "ret" ].AsNumber;		
		if( iRet == (int)Protocall.RES_MSG.RES_OK )
		{
			// 획득아이템을 보여줌		
			long lGetGuid = 0;
			// The jewel count is updated even if the item or pet lookup below fails.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)Jobj[ "jewel" ].AsNumber;
			StartCoroutine( m_kMainLogic.m_kDialogCharInfo.ShowEffectChangeJewel( 0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel ) );
				
			if( Jobj.Contains( "item_data" ) )
			{
				Jboy.JsonObject itemData	= Jobj[ "item_data" ].AsObject;
				
				int iItemIndex					= (int)itemData[ "item_id" ].AsNumber;
				AfItemData kItemData			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( iItemIndex );
				// An unknown item id returns here, leaving m_bSelectOk false, so SendSelectGacha
				// stops after the request.
				if( kItemData == null ) { return; }
				
				// The server values below are written onto the clone, not onto the entry returned
				// by the item table.
				AfItemData kTempItem			= (AfItemData)kItemData.Clone();
				string strGuid					= itemData[ "guid" ].AsString;
				// The guid arrives as a string and is parsed to long.
				kTempItem.m_lGuid 				= long.Parse( strGuid );	
				lGetGuid						= kTempItem.m_lGuid;
				kTempItem.m_iLv 				= (int)itemData[ "level" ].AsNumber;
				kTempItem.m_iMaxLv				= (int)itemData[ "max_level" ].AsNumber;
				kTempItem.m_iExp				= (int)itemData[ "exp" ].AsNumber;
				kTempItem.m_iRemainExp 			= (int)itemData[ "remain_exp" ].AsNumber;
				kTempItem.m_iPlusAttack 		= (int)itemData[ "attack_plus" ].AsNumber;
				kTempItem.m_iPlusHp 			= (int)itemData[ "hp_plus" ].AsNumber;
				kTempItem.m_iPlusCritcal 		= (int)itemData[ "critical_plus" ].AsNumber;
				kTempItem.m_bNew				= itemData[ "is_new" ].AsBoolean;
				kTempItem.m_bFavor				= itemData[ "is_favor" ].AsBoolean;
				
				// Skill levels are copied only for slots below eMax_SkillCount that exist in the
				// cloned skill list.
				for( int i = 0; i < (int)eDefEnum.eMax_SkillCount; i++ )
				{
					if( kTempItem.m_kSkillList.Count <= i ) { continue; }						
					kTempItem.m_kSkillList[ i ].iLv = (int)itemData[ "skill" ].AsArray[ i ].AsNumber;
				}
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem( kTempItem.m_iIndex );
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem( kTempItem );
			}
			else
			{
				// Pet replies use hp_boost_plus for the HP bonus, unlike hp_plus in item replies.
				Jboy.JsonObject petData			= Jobj[ "pet_data" ].AsObject;
				
				int iPetIndex					= (int)petData[ "pet_id" ].AsNumber;				
				AfPetData kPetData				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetIndex );
				// An unknown pet id also returns without setting m_bSelectOk.
				if( kPetData == null ) { return; }
				
				AfPetData kTempPet				= (AfPetData)kPetData.Clone();
				string strGuid				= petData[ "guid" ].AsString;
				kTempPet.m_lGuid 			= long.Parse( strGuid );					
				lGetGuid					= kTempPet.m_lGuid;
				kTempPet.m_iLv 				= (int)petData[ "level" ].AsNumber;
				kTempPet.m_iMaxLv			= (int)petData[ "max_level" ].AsNumber;
				kTempPet.m_iExp				= (int)petData[ "exp" ].AsNumber;
				kTempPet.m_iRemainExp 		= (int)petData[ "remain_exp" ].AsNumber;
				kTempPet.m_iPlusAttack 		= (int)petData[ "attack_plus" ].AsNumber;
				kTempPet.m_iPlusHp 			= (int)petData[ "hp_boost_plus" ].AsNumber;
				kTempPet.m_iPlusCritcal 	= (int)petData[ "critical_plus" ].AsNumber;
				kTempPet.m_iFriendlyCount 	= (int)petData[ "friendly" ].AsNumber;
				
				for( int i = 0; i < (int)eDefEnum.eMax_SkillCount; i++ )
				{
					if( kTempPet.m_kSkillList.Count <= i ) { continue; }
					kTempPet.m_kSkillList[ i ].iLv = (int)petData[ "skill" ].AsArray[ i ].AsNumber;
				}
				
				kTempPet.m_bNew				= petData[ "is_new" ].AsBoolean;
				kTempPet.m_bFavor			= petData[ "is_favor" ].AsBoolean;												
				
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddTakeItem( kTempPet.m_iIndex );
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet( kTempPet );
			}
			
			// The guid and success flag are set only after the entry is added and the inventory
			// sorted.
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();			
			m_lGetGuid								= lGetGuid;
			m_bSelectOk								= true;
		}
		else
		{
			int iReason = (int)Jobj[ "reason" ].AsNumber;		
		}	
	}	
	
	private void StartProduction()
	{				
		m_bSelectGacha							= true;
		// The white fade-in lasts 0.5 seconds, matching the wait at the start of
		// ShowGachaProduction.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn( 0.5f );
		StartCoroutine( ShowGachaProduction() );
	}
	
	/// <summary>
	/// Builds the 3D opening scene while the screen is white, then picks its variant objects from
	/// the grade table and random rolls.
	/// </summary>
	private IEnumerator ShowGachaProduction()
	{
		yield return new WaitForSeconds( 0.5f );
		
		ResourceRequest resourcesRequest = Resources.LoadAsync( "Prefabs/UI/AfUIControls/Gacha_BG_3D", typeof( GameObject )  );

		yield return resourcesRequest;
		
		// The fade out starts while the scene below is being set up in the same frame.
		StartCoroutine( MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide( 0.5f ) );
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_GachaStart, false );
		
		m_kMainLogic.m_kDialogBG.SetActive( false );
		m_kMainLogic.m_kDialogCharInfo.SetActive( false );
		m_kNPCCamera.SetActive( false );
		m_kDialogPremiumGacha.HideAni();
		
		GameObject Obj = resourcesRequest.asset as GameObject;
		Obj = (GameObject)Instantiate( Obj );
		// The scene is placed at y 10000, away from the rest of the scene content.
		Obj.transform.localPosition = new Vector3( 0, 10000.0f, 0 );
		AfGachaProductionControl kControl = Obj.GetComponent< AfGachaProductionControl >();
		// The production control calls back for the grade dialog and when it finishes.
		kControl.m_kShowGradeDelegate = ShowDialogGrade;
		kControl.m_kFinishedDelegate = OnFinishedGachaProduction;
		
		// Grade comes from the granted item if the guid is an item, otherwise from the pet; it
		// stays 0 if neither is found.
		int iGrade = 0;		
		AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetItemData( m_lGetGuid );
		AfPetData kPetData	 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( m_lGetGuid );
		if( kItemData != null )
		{
			iGrade = kItemData.m_iGradeType;
		}
		else if( kPetData != null )
		{
			iGrade = kPetData.m_iGradeType;
		}		
		
		// 모양 뽑기 (시나리오)
		AfGachaProductionData kData = MonoSingletonPersistent<AfGachaProductionTable>.Instance.GetGachaProductionData( iGrade );	
		GameObject objCarpet_1		= Obj.transform.Find( "Carpet_1A" ).gameObject;
		GameObject objCarpet_2		= Obj.transform.Find( "Carpet_1B" ).gameObject;
		if( 0 < kData.Gacha_Production_1[ 0 ] )
		{
			// Random.Range with integers excludes the top value, so the roll is 1 to 99. If the
			// first value is 30, rolls 1 to 30 show Carpet_1A and the rest Carpet_1B; a value of 0
			// always gives Carpet_1B.
			int iRandom = Random.Range( 1, 100 );
			if(  iRandom <= kData.Gacha_Production_1[ 0 ] )
			{
				objCarpet_1.SetActive( true );
			}
			else
			{
				objCarpet_2.SetActive( true );
			}
		}
		else
		{
			objCarpet_2.SetActive( true );
		}
		
		// 후광 뽑기 (시나리오)
		GameObject objLihgt_1 = Obj.transform.Find( "FX_Enforce_VerticalLihgt_2A" ).gameObject;
		GameObject objLihgt_2 = Obj.transform.Find( "FX_Enforce_VerticalLihgt_2B" ).gameObject;
		// Same roll rule as the carpet: the first value is the chance of light A, and 0 always
		// gives light B.
		if( 0 < kData.Gacha_Production_2[ 0 ] )
		{
			int iRandom = Random.Range( 1, 100 );
			if(  iRandom <= kData.Gacha_Production_2[ 0 ] )
			{
				objLihgt_1.SetActive( true );
			}
			else
			{
				objLihgt_2.SetActive( true );
			}
		}
		else
		{
			objLihgt_2.SetActive( true );
		}
		
		// 아이템 뽑기 (시나리오)
		List<GameObject> kEffectList = new List<GameObject>();
		kEffectList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_3A" ).gameObject );
		kEffectList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_3B" ).gameObject );
		kEffectList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_3C" ).gameObject );
		
		// 등급별 아이템 오픈  
		List<GameObject> kList 	= new List<GameObject>();
		// A granted item uses box open objects; anything else uses egg open objects.
		if( kItemData != null )
		{
			kList.Add( Obj.transform.Find( "GP_Item_Box_Open_Normal" ).gameObject );
			kList.Add( Obj.transform.Find( "GP_Item_Box_Open_Rare" ).gameObject );
			kList.Add( Obj.transform.Find( "GP_Item_Box_Open_Gold" ).gameObject );			
		}
		else
		{
			kList.Add( Obj.transform.Find( "GP_Item_Egg_Open_Normal" ).gameObject );
			kList.Add( Obj.transform.Find( "GP_Item_Egg_Open_Rare" ).gameObject );
			kList.Add( Obj.transform.Find( "GP_Item_Egg_Open_Gold" ).gameObject );	
		}
		
		
		// Star level picks which open object to show with the same bands as the pools: below 4
		// normal, 4 to 9 rare, 10 and up gold.
		if( m_kGachaInfo.m_iStarLv < 4 )
		{
			kList[ 0 ].SetActive( true );	
		}
		else if( m_kGachaInfo.m_iStarLv < 10 )
		{
			kList[ 1 ].SetActive( true );
		}
		else
		{			
			kList[ 2 ].SetActive( true );
		}
		
		// 이지미 뽑기 (시나리오)
		int iRandom2 = Random.Range( 1, 100 );
		for( int i = 0; i < kData.Gacha_Production_3.Count; i++ )
		{
			if( kData.Gacha_Production_3[ i ] == 0 ) { continue; }
			if( iRandom2 <= kData.Gacha_Production_3[ i ] )
			{
				kEffectList[ i ].SetActive( true );
				break;
			}		
		}
		
		// 촬영용 펢빗 뽑기 
		List<GameObject> kLastList 	= new List<GameObject>();
		kLastList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_4A" ).gameObject );
		kLastList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_4B" ).gameObject );
		kLastList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_4C" ).gameObject );
		kLastList.Add( Obj.transform.Find( "FX_GP_Item_Box_Open_4D" ).gameObject );
		
		// Same first-match rule as above, over four entries, for the 4A to 4D effects.
		int iRandom3 = Random.Range( 1, 100 );
		for( int i = 0; i < kData.Gacha_Production_4.Count; i++ )
		{
			if( kData.Gacha_Production_4[ i ] == 0 ) { continue; }
			if( iRandom3 <= kData.Gacha_Production_4[ i ] )
			{
				kLastList[ i ].SetActive( true );
				break;
			}		
		}
		
		
	}
	
	private void ShowDialogGrade()
	{	
		AfPetData kData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( m_lGetGuid );
		// This assumes the received guid is a pet. For an item, kData is null and no grade dialog is shown.
		if( kData == null ) { return; }
		m_kDialogGrade.ShowAni( kData.m_kIconName, kData.m_kIconBgName, 4, kData.m_iGradeType, kData.m_iAttributeTypeList[ 0 ] );
	}
	
	private void OnFinishedGachaProduction()
	{	
		// Called by the production control at its end; the fade covers the switch to the result
		// screen.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeIn( 0.5f );
		StartCoroutine( ShowGetItemInfo() );
	}
	
	/// <summary>
	/// After the fade, restores the background and character info, hides the grade dialog, shows
	/// pet info if the guid is a pet, and plays a success sound by grade.
	/// </summary>
	private IEnumerator ShowGetItemInfo()
	{
		yield return new WaitForSeconds( 0.5f );
		
		StartCoroutine( MonoSingletonPersistent<AfGlobalUI>.Instance.ShowWhiteFadeOutAndHide( 0.5f ) );		
		
		m_kMainLogic.m_kDialogBG.SetActive( true );
		m_kMainLogic.m_kDialogCharInfo.SetActive( true );
		
		m_kDialogGrade.SetActive( false );
		
		int iGrade = 0;
		AfPetData kPetData	 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetData( m_lGetGuid );
		if( kPetData != null )
		{
			iGrade = kPetData.m_iGradeType;
			ShowPetInfo( kPetData );
		}
		
		// Grades below 3 use the normal sound, 3 and 4 the rare sound, 5 and up the gold sound; an
		// item leaves the grade at 0 and so uses the normal sound.
		if( iGrade < 3 )
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Gacha_Success_Normal, false );
		}
		else if( iGrade < 5 )
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Gacha_Success_Rare, false );
		}
		else
		{
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_Gacha_Success_Gold, false );
		}
	}
	
	/// <summary>
	/// Shows the pet camera and info dialog, fills it from a_kData and connects its buttons before
	/// the fade-in animation.
	/// </summary>
	public void ShowPetInfo( AfPetData a_kData )
	{		
		m_kPetCamera.SetActive( true );		
		m_kDialogPetInfo.SetActive( true );
		m_kDialogPetInfo.SetUp();
		SetPetInfo( a_kData );
		SetPetInfoDeletes();
		m_kDialogPetInfo.ShowBtnType( AfDialogPetInfo.eBtnType.eNormal );		
		m_kDialogPetInfo.ShowAlphaAni();
	}
	/// <summary>
	/// Fills the pet info dialog; bonus values are shown as "+N" only when the matching plus count
	/// is above 0.
	/// </summary>
	private void SetPetInfo( AfPetData a_kData )
	{
		ShowPet( a_kData.m_iIndex );
		
		string strTitle				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eOUTPUT_WORD_TYPE.OUTPUT_WORD_DIALOG_TITLE_CHARACTER );
		m_kDialogPetInfo.SetTitle( strTitle );
		m_kDialogPetInfo.SetElement( a_kData.m_iAttributeTypeList[ 0 ] );
		int iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetPetPlusCount( a_kData.m_lGuid );
		m_kDialogPetInfo.SetName( a_kData.m_kName, iCount );
		m_kDialogPetInfo.SetCost( a_kData.m_iCost );
		m_kDialogPetInfo.SetGrade( a_kData.m_iGradeType );
		m_kDialogPetInfo.SetLv( (int)a_kData.m_iLv, a_kData.m_iMaxLv );

		string strFriendlyLv		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyLvToString( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		float fFriendValue			= MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToRatio( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		string strTemp				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kFriendlyDataTable.GetFriendlyExpToString( a_kData.m_iFriendlyID, a_kData.m_iFriendlyCount );
		m_kDialogPetInfo.SetFriendly( strFriendlyLv, fFriendValue, strTemp, false );

		m_kDialogPetInfo.ShowMatser( MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.IsPetMaster( a_kData.m_iIndex ) );
		
		if( (int)a_kData.m_iLv == a_kData.m_iMaxLv )
		{
			m_kDialogPetInfo.ShowMaxLv( true );
		}
		else
		{
			m_kDialogPetInfo.ShowMaxLv( false );
			m_kDialogPetInfo.SetNextLvUpExp( a_kData.m_iRemainExp );
			// Progress is exp over the total needed for the level: exp 30 with 70 remaining gives
			// 0.3.
			float fValue	= (float)a_kData.m_iExp / (float)( a_kData.m_iExp + a_kData.m_iRemainExp );
			m_kDialogPetInfo.SetProgressBarExp( fValue );						
		}
				
		// 기본체력
		strTemp					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eOUTPUT_WORD_TYPE.OUTPUT_WORD_DIALOG_ITEM_HP );
		string strTemp2			= string.Empty;
		if( 0 < a_kData.m_iPlusHp )
		{
			int iTempHp				= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eHP, (int)a_kData.m_iPlusHp );
			strTemp2				= iTempHp.ToString();
			strTemp2				= "+" + strTemp2;
		}
		m_kDialogPetInfo.SetValue( 0, strTemp, a_kData.m_iAddCharHp, strTemp2 );
		
		// 공격력
		strTemp					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eOUTPUT_WORD_TYPE.OUTPUT_WORD_DIALOG_ITEM_ATTACK );
		strTemp2				= string.Empty;
		if( 0 < a_kData.m_iPlusAttack )
		{
			int iTempAttack			= (int)MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eAttack, (int)a_kData.m_iPlusAttack );
			strTemp2				= iTempAttack.ToString();
			strTemp2				= "+" + strTemp2;
		}
		m_kDialogPetInfo.SetValue( 1, strTemp, a_kData.m_iAttack, strTemp2 );
		
		// 치명타
		strTemp					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( (int)eOUTPUT_WORD_TYPE.OUTPUT_WORD_DIALOG_ITEM_CRITICAL );
		strTemp2				= string.Empty;
		if( 0 < a_kData.m_iPlusCritcal )
		{
			float fTempCritical	= MonoSingletonPersistent<AfPlusTable>.Instance.GetPlusValus( (int)eEquipType.ePet, a_kData.m_iGradeType, ePlusType.eCritical, (int)a_kData.m_iPlusCritcal );
			strTemp2			= fTempCritical.ToString();
			strTemp2 			= "+" + strTemp2;
		}
		m_kDialogPetInfo.SetValue( 2, strTemp, a_kData.m_iCritcal, strTemp2 );

		m_kDialogPetInfo.SetPetDesc( a_kData.m_kDesc );
		
		// Both skill slots start marked as empty; the loop below clears the mark only for skills
		// found in the skill table.
		m_kDialogPetInfo.ShowNotSkill( 0, true );
		m_kDialogPetInfo.ShowNotSkill( 1, true );

		for( int i = 0; i < a_kData.m_kSkillList.Count; i++ )
		{			 
			int iSkillID			= (int)a_kData.m_kSkillList[ i ].iIndex;			
			AfSkillInfo kInfo		= MonoSingletonPersistent<AfSkillTable>.Instance.GetSkillInfo( iSkillID );
			if( kInfo == null ) { continue; }
			
			m_kDialogPetInfo.ShowNotSkill( i, false );
			
			m_kDialogPetInfo.SetSkillInfo( i, kInfo.kName, (int)a_kData.m_kSkillList[ i ].iLv, (int)kInfo.iMaxLv, kInfo.kDesc );
			m_kDialogPetInfo.ShowSkillProgressBar( i, true );
			
			// A skill at its max level shows a full bar.
			bool bIsMaxLvl				= ( (int)a_kData.m_kSkillList[ i ].iLv == (int)kInfo.iMaxLv ) ? true : false;
			if( bIsMaxLvl )
		   	{
				m_kDialogPetInfo.SetSkillProgressBar( i, 1.0f );
				m_kDialogPetInfo.ShowSkillMaxLv( i, true );	
			}
			else
			{
				m_kDialogPetInfo.ShowSkillMaxLv( i, false );
				
				float fRatio		= 0;				
				// The ratio stays 0 when no remaining exp is reported: exp 20 with 80 remaining
				// gives 0.2.
				if( 0 < (int)a_kData.m_kSkillList[ i ].iRamainExp )
				{
					fRatio			= (float)a_kData.m_kSkillList[ i ].iExp / (float)( (int)a_kData.m_kSkillList[ i ].iExp + (int)a_kData.m_kSkillList[ i ].iRamainExp );	
				}		
				m_kDialogPetInfo.SetSkillProgressBar( i, fRatio );			
			}			
		}		
	}	
	private void SetPetInfoDeletes()
	{		
		// Back and OK both lead to OnPetInfoBackBtn; equip, like and unlike get no handler.
		m_kDialogPetInfo.FinishedHideAniDeletes( OnFinishedPetInfoHideAni );
		m_kDialogPetInfo.BackBtnDeletes( OnPetInfoBackBtn );
		m_kDialogPetInfo.OkBtnDeletes( OnPetInfoBackBtn );
		m_kDialogPetInfo.EquipBtnDeletes( null );
		m_kDialogPetInfo.LikeBtnDeletes( null );
		m_kDialogPetInfo.UnLikeBtnDeletes( null );	
	}
	/// <summary>
	/// Returns without showing anything for an unknown pet index; otherwise the mannequin is placed
	/// at the object named 3D_PetObject, found by name each time.
	/// </summary>
	public void ShowPet( int a_iPetIndex )
	{
		AfPetData kData				= MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( a_iPetIndex );
		if( kData == null ) { return; }		
		
		MonoSingleton<AfMannequinManager>.Instance.InitPetMannequin( GameObject.Find( "3D_PetObject" ).GetComponent<Transform>() );
		MonoSingleton<AfMannequinManager>.Instance.ShowPetMannequin( a_iPetIndex );
	}	
	public void HidePet()
	{
		MonoSingleton<AfMannequinManager>.Instance.HidePetMannequin();
	}
	/// <summary>
	/// Dims the screen and starts the third gacha dialogue; the pet info hides only after that talk
	/// ends.
	/// </summary>
	private void OnPetInfoBackBtn()
	{
		m_kMainLogic.m_kDialogShadow.SetActive( true );
		Dialoguer.StartDialogue( DialoguerDialogues.Gacha_3, new DialoguerCallback( OnFinishedGachaTalk_3 ) );		
	}
	private void OnFinishedGachaTalk_3()
	{
		m_kDialogPetInfo.HideAlphaAni();
	}
	/// <summary>
	/// Deactivates the premium dialog after its hide animation and clears the production flag.
	/// </summary>
	private void OnFinishedHideAni()
	{
		m_kDialogPremiumGacha.SetActive( false );
		if( m_bSelectGacha )
		{
			m_bSelectGacha					= false;
			return; // 아이템 받았음.				
		}
	}
	/// <summary>
	/// Once the pet info has faded out, WaitShow returns the player to the home screen.
	/// </summary>
	private void OnFinishedPetInfoHideAni()
	{
		m_kDialogPetInfo.SetActive( false );
		StartCoroutine( WaitShow() );
	}	
	
	/// <summary>
	/// Loads the home mannequin from the current equipment; empty pet slots are passed as 0. After
	/// 0.5 seconds it enables lobby buttons, hides the preview camera and shows the home background
	/// and lobby.
	/// </summary>
	private IEnumerator WaitShow()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		m_kMainLogic.m_kHomeMannequinCamera.gameObject.SetActive( true );
		
		int weapon					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eWeapon ).m_iIndex;
		int head					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eHead ).m_iIndex;
		int body					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eBody ).m_iIndex;
		int pant					= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.ePants ).m_iIndex;
		
		AfPetData kPetData_1		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
		int pet1					= 0;
		if( kPetData_1 != null )
		{
			pet1					= kPetData_1.m_iIndex;
		}
		
		AfPetData kPetData_2		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
		int pet2					= 0;
		if( kPetData_2 != null )
		{
			pet2					= kPetData_2.m_iIndex;
		}
		
		// Loading is started without waiting for it to finish; the black loading screen covers the
		// change.
		StartCoroutine( m_kMainLogic.m_kMannequin.LoadHomeMannequin( head, body, pant, weapon, pet1, pet2 ) );		
		
		yield return new WaitForSeconds( 0.5f );
		
		m_kMainLogic.m_kDialogLobbyMenu.m_bBtnActive = true;
		m_kGachaObjCamera.SetActive( false );
		
		m_kMainLogic.m_kDialogBG.ShowBG( eBGType.eHome );
		
		m_kMainLogic.m_kDialogShadow.SetActive( true );
		
		m_kMainLogic.ShowLobbyMenu();
		m_kMainLogic.ShowHomeMain();
	}
}
