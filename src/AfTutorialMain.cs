/*
 * Runs the home-screen part of the tutorial. Start builds the home UI and begins loading the
 * mannequin, and Update waits for that load before choosing the gacha or enhance step from the
 * global tutorial type and starting its talk. When the talk ends, the matching lobby button and
 * guide appear; pressing the button hides the home screen and hands over to the gacha or enhance
 * logic, which receive this object through SetMainLogic. Once m_eStep is eEnd, the home show
 * animation starts the closing talk and then the nickname dialog, whose OK chains a nickname
 * change and a tutorial end update before the scene returns to DataDownLoad. A server failure
 * anywhere in that chain shows a message, destroys the global data and UI objects, and reloads
 * DataDownLoad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AfTutorialMain : MonoBehaviour
{
	/// <summary>
	/// Current tutorial stage. It stays eNone when the global tutorial type is neither enhance nor
	/// gacha; then no talk starts, and WaitShow opens nothing after its fade.
	/// </summary>
	public enum eStep
	{
		eNone,
		eGacha,
		eEnhance,
		eEnd,
	}

	/// <summary>
	/// Attribute
	/// </summary>
	public AfTutorialEnhance		m_kEnhanceLogic				= null;
	public AfTutorialGacha			m_kGachaLogic				= null;
	public AfDialog					m_kDialogShadow				= null;
	public AfDialogBG				m_kDialogBG					= null;
	public AfDialogCharInfo			m_kDialogCharInfo			= null;
	public AfDialogLobbyMenu		m_kDialogLobbyMenu			= null;
	public AfDialogHomeMain			m_kDialogHomeMain			= null;
	public AfDialogNickName			m_kDialogNickName			= null;
	public AfDialogTutorialGuide	m_kDialogTutorialGuide		= null;

	public AfHomeMannequin			m_kMannequin				= null;
	public Camera					m_kHomeMannequinCamera		= null;

	/// <summary>
	/// Each button group's three objects are tweened together by the guide methods, and only the
	/// gacha button also has its BoxCollider center reset when its guide is hidden.
	/// </summary>
	public GameObject				m_kMenuBtn_Gacha			= null;
	public GameObject				m_kMenuBtn_GachaCount		= null;
	public GameObject				m_kMenuBtn_GachaLabel		= null;
	public GameObject				m_kMenuBtn_Inventory		= null;
	public GameObject				m_kMenuBtn_InventoryCount	= null;
	public GameObject				m_kMenuBtn_InventoryLabel	= null;

	/// <summary>
	/// Public, so other code can move it. Here only Update writes it, to eEnhance or eGacha, while
	/// eEnd is only read, in ShowHomeMain and OnFinishedHomeMainShowAni.
	/// </summary>
	public eStep					m_eStep						= eStep.eNone;
	/// <summary>
	/// True from Start until the first Update that finds the mannequin loaded. While it is set,
	/// Update waits, the show animation leaves the black loading screen up, and ShowHomeMain skips
	/// the pet reset.
	/// </summary>
	private bool					m_bStart					= false;
	/// <summary>
	/// Set once the home show animation has finished for the first time.
	/// </summary>
	private bool					m_bShowAniDone				= false;

	// --------------------------------------------------
	// Name : Start
	// Desc :
	// --------------------------------------------------
	void Start ()
	{
		m_kDialogBG.ShowBG( eBGType.eHome );
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.BGM_Lobby, true, 0.0f, 0.5f );

		// 초기화
		m_kEnhanceLogic.SetMainLogic( this );
		// Both sub-logics receive this object here, before m_bStart lets Update pick a step and
		// before WaitShow can open their UI.
		m_kGachaLogic.SetMainLogic( this );
		m_bStart = true;

		// Mannequin Model
		int iWeapon =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eWeapon ).m_iIndex;
		int iHead = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eHead ).m_iIndex;
		int iBody = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.eBody ).m_iIndex;
		int iLeg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipItem( (int)eEquipType.ePants ).m_iIndex;

		// An empty pet slot passes model index 0 to LoadHomeMannequin, and the same holds for the
		// second slot.
		AfPetData kPet_1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_1();
		int iPetModelIndex_1 = 0;
		if( kPet_1 != null )
		{
			iPetModelIndex_1 = kPet_1.m_iIndex;
		}

		AfPetData kPet_2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetEquipPet_2();
		int iPetModelIndex_2 = 0;
		if( kPet_2 != null )
		{
			iPetModelIndex_2 = kPet_2.m_iIndex;
		}


		// Loading runs as a coroutine; Update polls m_kMannequin.m_bFinishLoad every frame and
		// starts the tutorial step only once it is true.
		StartCoroutine( m_kMannequin.LoadHomeMannequin( iHead, iBody, iLeg, iWeapon, iPetModelIndex_1, iPetModelIndex_2 ) );

		// Lobby buttons stay disabled until a guide method enables them for the current step's
		// button.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );

		m_kDialogShadow.SetActive( true );
		ShowCharInfo();
		ShowLobbyMenu();
		ShowHomeMain();
	}

	// --------------------------------------------------
	// Name : Update
	// Desc :
	// --------------------------------------------------
	void Update ()
	{
		// 최초 시작시
		if( m_bStart == false )
		{
			// m_bStart is false both before Start and after the one-time step selection below, so
			// the body of Update runs only once.
			return;
		}

		// Mannequin 로딩완료 대기
		if( m_kMannequin.m_bFinishLoad == false )
		{
			return;
		}

		// 최초시작플래그
		m_bStart = false;
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		
		// 튜토리얼에 따라 시작유무
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnhance )
		{
			m_eStep = eStep.eEnhance;
			Dialoguer.StartDialogue( DialoguerDialogues.Enhance_1, new DialoguerCallback( OnFinishedEnhanceTalk_1 ) );
		}
		else
		if( MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eGacha )
		{
			m_eStep = eStep.eGacha;
			Dialoguer.StartDialogue( DialoguerDialogues.Gacha_1, new DialoguerCallback( OnFinishedGachaTalk_1 ) );
		}
	}

	private void ShowCharInfo()
	{
		m_kDialogCharInfo.SetActive( true );

		string kName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 244 );
		m_kDialogCharInfo.SetName( kName );
		m_kDialogCharInfo.SetLv( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv );
		m_kDialogCharInfo.SetCoin( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin );
		m_kDialogCharInfo.SetCash( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel );

		m_kDialogCharInfo.ShowOptionBtn( false );

		// 경험치 게이지, (내경험치 / 다음레벨경험치총량)
		float fExpPercent = (float) MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp / ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp + MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp );
		// The ratio is computed in float, so exp 30 with 70 remaining gives 0.3. With both at zero
		// it becomes 0/0, which yields NaN rather than an exception.
		m_kDialogCharInfo.SetExpProgress( fExpPercent );
		
		// 스테미너
		string kTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords( 96 );
		m_kDialogCharInfo.SetMovementTime( kTime );

		m_kDialogCharInfo.SetMovement( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina , MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina );
		m_kDialogCharInfo.PlayStaminaAni( 1.0f, 1.0f );
	}

	public void ShowLobbyMenu()
	{
		m_kDialogLobbyMenu.SetActive( true );
		m_kDialogLobbyMenu.MenuBtnDelegate( new AfDialogLobbyMenu.BtnFuncIndex( OnMenuBtn ) );
		
		int iGachaCount = 0;
		if( 0 < MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel )
		{
			// Integer division counts whole premium draws: 250 jewels at 100 each shows 2. The
			// guard keeps the count at 0 when jewels are zero or negative.
			iGachaCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel / MonoSingletonPersistent<AfGlobalData>.Instance.m_kShopJewelInfoTable.m_iPremiumJewel;
		}
		m_kDialogLobbyMenu.SetMenuCount( AfDialogLobbyMenu.eUiType.eUI_Gacha, iGachaCount );
		
		int iInventoryCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewItemCount();
		// The inventory badge counts new items and new pets together.
		iInventoryCount += MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetNewPetCount();
		m_kDialogLobbyMenu.SetMenuCount( AfDialogLobbyMenu.eUiType.eUI_Inventory, iInventoryCount );
		
		m_kDialogLobbyMenu.SetMenuCount( AfDialogLobbyMenu.eUiType.eUI_Messenger, 0 );

	}
	public void SetActiveLobbyMenu( bool a_bActive )
	{
		m_kDialogLobbyMenu.SetActive( a_bActive );
	}

	public void ShowHomeMain()
	{
		m_kDialogHomeMain.SetActive( true );
		m_kDialogHomeMain.ClearBannerList();
		
		// Mannequin 카메라 생성안함, Camera State 반드시 DestroyOnLoad(false)
		m_kHomeMannequinCamera.gameObject.SetActive( true );
		
		m_kDialogHomeMain.SetMissionCount( 0 );
		m_kDialogHomeMain.ShowMissionRewardIcon( false );
		// The show-finished callback drives the repeated enhance talk and the end talk; the
		// hide-finished callback turns off this dialog and the mannequin camera.
		m_kDialogHomeMain.DialogAniDelegates( new AfDialogHomeMain.BtnFunc( OnFinishedHomeMainShowAni ), new AfDialogHomeMain.BtnFunc( OnFinishedHomeMainHideAni ) );

		//! 궁합펫 허니문 할때까지 설정
		m_kDialogHomeMain.m_bNotUpdate = true;

		//궁합펫 ICON
		int iPetCommunityIndex = MonoSingletonPersistent<AfPetCommunityDataTable>.Instance.GetPetCommunityIndex((int)DateTime.Now.DayOfWeek);
		// The index comes from today's local day of week, Sunday 0 through Saturday 6. The icon is
		// set only when the pet table holds data for that index.
		AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( iPetCommunityIndex );
		if( kPetData != null )
		{
			m_kDialogHomeMain.SetPetIcon( kPetData.m_kIconName );
		}

		int iCount = MonoSingletonPersistent<AfGlobalData>.Instance.m_kHomeData.GetNewMailCount();
		m_kDialogHomeMain.SetRewardBoxCount( iCount );
		
		m_kDialogHomeMain.ShowNoticeNew( false );
		m_kDialogHomeMain.ShowPetLike( true );

		// Only the result of GetHp is cast to int, before the pet HP boost is added to it.
		int iPlayerHp = (int) MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetHp() + MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetMyPetHpBoost();
		int iPlayerAtk = (int) MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.GetAttack();
		m_kDialogHomeMain.ShowPlayerInfo( iPlayerHp, iPlayerAtk, true );

		m_kDialogHomeMain.ShowAni();


		//! 튜토리얼 다시 시작시 반드시 변신
		if( m_bStart == false && m_eStep == eStep.eEnd )
		{
			// During Start m_bStart is still true, so the pet reset runs only on later calls made
			// after m_eStep has become eEnd.
			StartCoroutine( m_kMannequin.ResetPetAni_1() );
		}
	}


	private void OnFinishedHomeMainShowAni()
	{
		if( m_bStart == false )
		{
			// On first entry Update hides the black loading once the mannequin has loaded, so it
			// is not hidden here while m_bStart is still set.
			MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		}

		// The m_bShowAniDone check keeps the enhance talk from starting twice on first entry, because
		// Update also starts it.
		if( m_eStep == eStep.eEnhance && m_bStart == false && m_bShowAniDone )
		{
			Dialoguer.StartDialogue( DialoguerDialogues.Enhance_1, new DialoguerCallback( OnFinishedEnhanceTalk_1 ) );
		}
		else
		if( m_eStep == eStep.eEnd )
		{
			// The end talk restarts each time the show animation finishes while the step is eEnd;
			// its callback opens the nickname dialog.
			Dialoguer.StartDialogue( DialoguerDialogues.Tutorial_End, new DialoguerCallback( OnFinishedTutorialEnd ) );
		}
		// Set after the checks, so the first finish never restarts the enhance talk.
		m_bShowAniDone = true;
	}

	private void OnFinishedHomeMainHideAni()
	{
		m_kDialogHomeMain.SetActive( false );
		m_kHomeMannequinCamera.gameObject.SetActive( false );
	}


	private void OnMenuBtn( int a_iIndex )
	{
		// Any other menu index is ignored.
		if( a_iIndex == (int) AfDialogLobbyMenu.eUiType.eUI_Inventory )
		{
			ShowEnhanceGuid_1( false );
			// The guide is hidden first; WaitShow then picks which UI to open from m_eStep, not
			// from the pressed button.
			StartCoroutine( WaitShow() );
		}
		else
		if( a_iIndex == (int) AfDialogLobbyMenu.eUiType.eUI_Gacha )
		{
			ShowGachaGuid_1( false );
			StartCoroutine( WaitShow() );
		}
	}

	private IEnumerator WaitShow()
	{
		m_kDialogHomeMain.HideAni();
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		// The half-second wait runs while the black loading screen covers the home hide animation,
		// before the background switches.
		yield return new WaitForSeconds( 0.5f );
		m_kDialogBG.ShowBG( eBGType.eBase );
		
		// 표시해야할 화면만 표시
		if( m_eStep == eStep.eGacha )
		{
			// The mannequin camera is switched off and a sub-logic UI is opened only for gacha or
			// enhance; for eNone or eEnd nothing opens after the fade.
			m_kHomeMannequinCamera.gameObject.SetActive( false );
			m_kGachaLogic.ShowUI();
		}
		else
		if( m_eStep == eStep.eEnhance )
		{
			m_kHomeMannequinCamera.gameObject.SetActive( false );
			m_kEnhanceLogic.ShowUI();
		}
	}

	private void OnFinishedGachaTalk_1()
	{
		ShowGachaGuid_1( true );
	}

	public void ShowGachaGuid_1( bool a_bShow )
	{
		// One flag both enables the lobby buttons and plays the three tweens forward when true or
		// back when false; the enhance guide below does the same.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( a_bShow );
		m_kMenuBtn_Gacha.GetComponent<TweenPosition>().Play( a_bShow );
		m_kMenuBtn_GachaCount.GetComponent<TweenPosition>().Play( a_bShow );
		m_kMenuBtn_GachaLabel.GetComponent<TweenPosition>().Play( a_bShow );
		m_kDialogTutorialGuide.GachaGuid( AfDialogTutorialGuide.eGachaStep.e01, a_bShow );
		
		if( a_bShow == false )
		{
			m_kMenuBtn_Gacha.GetComponent<BoxCollider>().center = Vector3.zero;
		}
	}

	private void OnFinishedEnhanceTalk_1()
	{
		ShowEnhanceGuid_1( true );
	}

	public void ShowEnhanceGuid_1( bool a_bShow )
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( a_bShow );
		m_kMenuBtn_Inventory.GetComponent<TweenPosition>().Play( a_bShow );
		m_kMenuBtn_InventoryCount.GetComponent<TweenPosition>().Play( a_bShow );
		m_kMenuBtn_InventoryLabel.GetComponent<TweenPosition>().Play( a_bShow );
		m_kDialogTutorialGuide.EnhanceGuid( AfDialogTutorialGuide.eEnhanceStep.e01, a_bShow );
	}


	private void OnFinishedTutorialEnd()
	{
		ShowNickName();
	}

	private void ShowNickName()
	{
		m_kDialogNickName.SetActive( true );
		m_kDialogNickName.SetHideAniDelegate( new AfDialogNickName.BtnFunc( OnFinishedHideAni ) );
		m_kDialogNickName.SetOkBtnDelegate( new AfDialogNickName.BtnFuncToString( OnNickNameOkBtn ) );
		m_kDialogNickName.ShowAni();
	}

	private void OnNickNameOkBtn( string a_kNickName )
	{
		// The checks run in order and stop at the first failure, showing its message and leaving
		// the dialog open for another try: empty, more than 8 UTF-16 characters, then the NG word
		// table. Only a name that passes all three is sent.
		if( string.IsNullOrEmpty( a_kNickName ) )
		{
			string kTxt = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10007 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kTxt );
			return;
		}

		if( a_kNickName.Length > 8 )
		{
			string kTxt = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10237 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kTxt );
			return;
		}

		if( MonoSingletonPersistent<AfNGWordTable>.Instance.CheckNGWord( a_kNickName, false ) == false )
		{
			string kTxt = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10186 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kTxt );
			return;
		}

		SendChangeNickName( a_kNickName );
	}

	private void SendChangeNickName( string a_kNickName )
	{
		Int64 iPlayerUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// The reply goes to RetChangeNickName, and the tutorial end step is sent only after the
		// server accepts the name.
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeNickName( iPlayerUID, a_kNickName, new Protocall.RecvFuncXML( RetChangeNickName ) );
	}

	private void RetChangeNickName( string JBoyData )
	{
		// string(json 파일명)을 JsonTree(json tree를 관리하는 핵심 객체) 변수 만듬
		Jboy.JsonTree data = Jboy.JsonTree.ReadTree( JBoyData );
		
		// root Object 생성. JsonObject(json object를 관리하는 객체)
		Jboy.JsonObject obj = data.AsObject;
		
		int iResult = (int) (obj["ret"].AsNumber);
		// On failure the message box button runs OnError, so a rejected name restarts from
		// DataDownLoad instead of reopening the dialog.
		if( iResult == (int)Protocall.RES_MSG.RES_OK )
		{
			SendTutorialUpdateEnd();
		}
		else
		{
			int iReason = (int) (obj["reason"].AsNumber);
			string kTxt = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kTxt, new AfDialogMsgBox.BtnFunc( OnError ) );
		}
	}

	private void SendTutorialUpdateEnd()
	{
		Int64 iPlayerUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		// Same request as the intro's battle step, but with the eEnd step string. On success the
		// nickname dialog's hide animation ends in OnFinishedHideAni and then ChangeScenes.
		string kStep = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStepString( eTutorialType.eEnd );
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialUpdate(  iPlayerUID
																					   ,kStep
																					   ,new Protocall.RecvFuncXML( RetTutorialUpdateEnd ) );
	}

	private void RetTutorialUpdateEnd( string JBoyData )
	{
		// string(json 파일명)을 JsonTree(json tree를 관리하는 핵심 객체) 변수 만듬
		Jboy.JsonTree data = Jboy.JsonTree.ReadTree( JBoyData );
		
		// root Object 생성. JsonObject(json object를 관리하는 객체)
		Jboy.JsonObject obj = data.AsObject;
		
		int iResult = (int) (obj["ret"].AsNumber);
		if( iResult == (int)Protocall.RES_MSG.RES_OK )
		{
			m_kDialogNickName.HideAni();
		}
		else
		{
			int iReason = (int) (obj["reason"].AsNumber);
			string kTxt = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10201 );
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( kTxt, new AfDialogMsgBox.BtnFunc( OnError ) );
		}
	}
	private void OnError()
	{
		m_kDialogShadow.SetActive( false );
		// Both persistent singleton objects are destroyed before the load; the success path in
		// ChangeScenes keeps them.
		Destroy( MonoSingletonPersistent<AfGlobalData>.Instance.gameObject );
		Destroy( MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll( 0.0f );
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "DataDownLoad" );
	}

	private void OnFinishedHideAni()
	{
		// The black loading screen covers the half-second wait in ChangeScenes.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
		StartCoroutine( ChangeScenes() );
	}

	private IEnumerator ChangeScenes()
	{
		yield return new WaitForSeconds( 0.5f );
		m_kDialogShadow.SetActive( false );
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll( -1.0f );

		// The success path sets m_bTutorialUpdate before loading DataDownLoad and, unlike OnError,
		// leaves the global data and UI objects in place.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bTutorialUpdate = true;
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "DataDownLoad" );
	}
}
