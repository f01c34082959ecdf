/*
 * Runs the multiplayer tutorial as a chain of callbacks, where the end of each Dialoguer talk,
 * dialog animation or button click starts the next step. The steps go from the dungeon screen
 * through the multi menu, zone list, stage list, equip screen and multi room, ending with the
 * start-game request. Each ShowGuide_N(true) hides a real button, puts a clone of it under the
 * lobby's black dialog with its click sent to this component, and shows guide step N.
 * ShowGuide_N(false) destroys that clone, reactivates the original and hides the guide step.
 * SetLogic must run before the menu step, and the room-code step waits for the public
 * OnFinishedMultiRoomShowAni, which is not called in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class AfTutorialMultiLogic : MonoBehaviour
{
	/// <summary>
	/// Set only through SetLogic; the menu, zone, stage, equip, room and start steps all reach the
	/// multi logic through its m_kMultiLogic field.
	/// </summary>
	private AfDungeonListLogic m_kMainLogic;


	/// <summary>
	/// Dialogs assigned in the inspector. Each ShowGuide_N looks up a fixed child path inside one
	/// of them, so renaming or moving such a child breaks the matching step.
	/// </summary>
	public AfDialogNormalZoneList m_kDialogNormalZoneList;
	public AfDialogDungeon m_kDialogDungeon;
	public AfDialogSNSMsg m_kDialogSNSMsg;
	public AfDialogMultiMenu m_kDialogMultiMenu;
	public AfDialogEventZoneList m_kDialogZoneList;
	public AfDialogStageList m_kDialogStageList;
	public AfDialogMultiEquip m_kDialogMultiEquip;
	public AfDialogMultiRoom m_kDialogMultiRoom;
	public AfDialogTutorialGuide m_kDialogTutorialGuide;

	/// <summary>
	/// Public flags raised while the equip guide and the room-code guide are pending; this class
	/// never reads them. m_bShowGuide_8 is cleared on the create click, and m_bShowGuide_9 is never
	/// cleared here.
	/// </summary>
	public bool m_bShowGuide_8 = false;
	public bool m_bShowGuide_9 = false;
	/// <summary>
	/// Raised just before the start-game request is sent.
	/// </summary>
	public bool m_bTutorialMultiStart = false;


	/// <summary>
	/// Click guard: each ShowGuide_N(true) resets it and the click handlers set it on the first
	/// tap, so repeated taps on one clone run its handler once.
	/// </summary>
	private bool m_bClick = false;


	
	public void SetLogic( AfDungeonListLogic a_kLogic )
	{
		m_kMainLogic = a_kLogic;
	}



	/// <summary>
	/// Clears the click guard and shows the global black UI before the first talk; nothing in this
	/// class hides that UI again.
	/// </summary>
	public void StartTutorial()
	{
		m_bClick = false;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackUI();
		
		ShowTalk_2();
	}


	private void ShowTalk_2()
	{
		// The callback runs when the Multi_2 talk ends and opens guide 2.
		Dialoguer.StartDialogue( DialoguerDialogues.Multi_2, OnFinishedTalk_2 );
	}


	private void OnFinishedTalk_2()
	{
		ShowGuide_2( true );
	}


	private void ShowGuide_2( bool a_bShow )
	{
		// Clones are parented to the lobby's black dialog. If the LobbyLogic component or that
		// dialog is missing, the method returns without changing any button or guide step.
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// The original is hidden while its clone is shown and reactivated on hide, so the two are
		// never visible together.
		GameObject kObj = m_kDialogDungeon.transform.FindChild( "AniGroup2/MultiWorld" ).gameObject;
		kObj.SetActive( !a_bShow );

		if( a_bShow )
		{
			m_bClick = false;

			// Instantiate copies the original after it was deactivated, so the clone is activated
			// explicitly. NGUITools.SetLayer moves the whole cloned hierarchy to layer 29.
			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "MultiWorld";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			// A fixed position under the black dialog that is not taken from the original. If the
			// button moves in its own dialog, this value must change too.
			kObjNew.transform.localPosition = new Vector3( -155, -225, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			// The clone's button message is retargeted to this component. functionName is matched
			// by method name, so renaming OnMultiWorldBtn silently breaks the click.
			kObjNew.transform.FindChild( "AImg_MultiBG2" ).gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObjNew.transform.FindChild( "AImg_MultiBG2" ).gameObject.GetComponent<UIButtonMessage>().functionName = "OnMultiWorldBtn";
		}
		else
		{
			// Looked up by the name given to the clone above, so the two names must stay equal.
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "MultiWorld" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		// The guide step is shown or hidden together with the clone, whichever way a_bShow goes.
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e02, a_bShow );
	}


	void OnMultiWorldBtn()
	{
		ShowGuide_2( false );

		// The hide callback is registered before the hide animations start, so the menu opens only
		// once the dungeon dialog has finished hiding.
		m_kDialogDungeon.HideAniDelegates( OnFinishedDungeonHideAni );
		m_kDialogSNSMsg.HideAni();
		m_kDialogDungeon.HideAni();
	}


	void OnFinishedDungeonHideAni()
	{
		ShowMultiMenu();
	}


	void ShowMultiMenu()
	{
		// The dungeon and SNS dialogs are deactivated only after the dungeon hide animation has
		// ended.
		m_kDialogDungeon.SetActive( false );
		m_kDialogSNSMsg.SetActive( false );

		m_kMainLogic.m_kMultiLogic.ShowMenu();

		// Talk 3 is tied to the menu's show animation, so it waits until the menu has appeared;
		// the menu's other handlers are given null during the tutorial.
		m_kDialogMultiMenu.ShowAniDelegates( ShowTalk_3 );
		m_kDialogMultiMenu.HideAniDelegates( null );
		m_kDialogMultiMenu.BackBtnDelegates( null );
		m_kDialogMultiMenu.MenuBtnDelegates( null, null );
	}

	private void ShowTalk_3()
	{
		Dialoguer.StartDialogue( DialoguerDialogues.Multi_3, OnFinishedTalk_3 );
	}


	private void OnFinishedTalk_3()
	{
		ShowGuide_3( true );
	}


	public void ShowGuide_3( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Guides 3 and 5 both clone AniGroup2/MultiCreat under the same clone name. They differ
		// only in the handler: OnMultiCreat here, OnMultiCreat2 there.
		GameObject kObj = m_kDialogMultiMenu.transform.FindChild( "AniGroup2/MultiCreat" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "MultiCreat";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, 90, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.GetComponent<UIButtonMessage>().functionName = "OnMultiCreat";
			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.layer = 29;
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "MultiCreat" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}

		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e03, a_bShow );
	}


	void OnMultiCreat()
	{
		// Drops a second tap that comes in before the clone is gone.
		if( m_bClick )
			return;
		m_bClick = true;

		// Hiding guide 3 first restores the real create button. Showing guide 4 then swaps the
		// sign-up button for its clone and resets m_bClick, so that clone's first tap is accepted.
		ShowGuide_3( false );

		ShowGuide_4( true );
	}


	public void ShowGuide_4( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Clones the sign-up button; its click goes to OnMultiSignUp.
		GameObject kObj = m_kDialogMultiMenu.transform.FindChild( "AniGroup2/MultiSignUp" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "MultiSignUp";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, -250, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			kObjNew.transform.FindChild( "ABtn_MultiSignUp" ).gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObjNew.transform.FindChild( "ABtn_MultiSignUp" ).gameObject.GetComponent<UIButtonMessage>().functionName = "OnMultiSignUp";
			kObjNew.transform.FindChild( "ABtn_MultiSignUp" ).gameObject.layer = 29;
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "MultiSignUp" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}

		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e04, a_bShow );
	}


	void OnMultiSignUp()
	{
		if( m_bClick )
			return;
		m_bClick = true;

		// Same swap as OnMultiCreat: guide 4 is cleared and the create button clone returns for
		// guide 5.
		ShowGuide_4( false );

		ShowGuide_5( true );
	}


	public void ShowGuide_5( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		GameObject kObj = m_kDialogMultiMenu.transform.FindChild( "AniGroup2/MultiCreat" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "MultiCreat";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, 90, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.GetComponent<UIButtonMessage>().target = gameObject;
			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.GetComponent<UIButtonMessage>().functionName = "OnMultiCreat2";
			kObjNew.transform.FindChild( "ABtn_MultiCreat" ).gameObject.layer = 29;
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "MultiCreat" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}

		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e05, a_bShow );
	}


	/// <summary>
	/// Instead of opening another guide, this hides the menu and continues in
	/// OnFinishedMultiMenuHideAni. m_bClick stays true until guide 6 resets it.
	/// </summary>
	void OnMultiCreat2()
	{
		if( m_bClick )
			return;
		m_bClick = true;

		ShowGuide_5( false );

		m_kDialogMultiMenu.HideAniDelegates( OnFinishedMultiMenuHideAni );
		m_kDialogMultiMenu.HideAni();
	}


	void OnFinishedMultiMenuHideAni()
	{
		// The menu is deactivated only after its hide animation, then the zone list opens.
		m_kDialogMultiMenu.SetActive( false );
		
		ShowMultiZoneList();
	}


	void ShowMultiZoneList()
	{
		m_kMainLogic.m_kMultiLogic.ShowMultiZoneList();
		
		// The zone list takes a target object and a method name rather than a delegate, so this
		// string must match the method name below.
		m_kDialogZoneList.ShowAniDelegates( gameObject, "OnFinishedZoneListShowAni" );
		m_kDialogZoneList.HideAniDelegates( null, string.Empty );
		m_kDialogZoneList.BackBtnDelegates( null, string.Empty );
		m_kDialogZoneList.ZoneBtnDelegates( null, string.Empty );
	}

	void OnFinishedZoneListShowAni()
	{
		// Guide 6 appears 0.3 seconds of scaled game time after the list has finished appearing.
		StartCoroutine( WaitShowGuide_6() );
	}


	IEnumerator WaitShowGuide_6()
	{
		yield return new WaitForSeconds( 0.3f );

		ShowGuide_6( true );
	}


	void ShowGuide_6( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Uses the grid child named 0_AfEventZoneBtnControl. Its index is read only when showing,
		// before the child is deactivated, and set on the clone explicitly.
		GameObject kObj = m_kDialogZoneList.transform.FindChild( "AniGroup2/DraggablePanel/UIGrid/0_AfEventZoneBtnControl" ).gameObject;
		int iIndex = 0;
		if( a_bShow )
			iIndex = kObj.GetComponentInChildren<AfEventZoneBtnControl>().GetIndex();
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "ZoneBtn";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, 185, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			// Clears the clone's tween-finished callback and its draggable panel reference, so the
			// copy sends no tween message and is not linked to the list's panel.
			kObjNew.GetComponent<TweenPosition>().callWhenFinished = string.Empty;
			kObjNew.GetComponent<TweenPosition>().eventReceiver = null;
			kObjNew.GetComponent<UIDragPanelContents>().draggablePanel = null;

			AfEventZoneBtnControl kZoneControl = kObjNew.GetComponentInChildren<AfEventZoneBtnControl>();
			kZoneControl.SetIndex( iIndex );
			// The clone reports its click to OnZoneBtn together with the zone index.
			kZoneControl.SetBtnDelegates( gameObject, "OnZoneBtn" );
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "ZoneBtn" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e06, a_bShow );
	}


	void OnZoneBtn( int a_iIndex )
	{
		if( m_bClick )
			return;
		m_bClick = true;

		// Stores the clicked index as the multi logic's zone index before the list hides. The
		// stage list opens only after that hide animation ends.
		m_kMainLogic.m_kMultiLogic.m_iMultiZoneIndex = a_iIndex;

		ShowGuide_6( false );
		
		m_kDialogZoneList.HideAniDelegates( gameObject, "OnFinishedZoneListHideAni" );
		m_kDialogZoneList.HideAni();
	}


	void OnFinishedZoneListHideAni()
	{
		m_kDialogZoneList.SetActive( false );

		ShowStageList();
	}


	void ShowStageList()
	{
		m_kMainLogic.m_kMultiLogic.ShowMultiStageList();

		// Uses the same target and method-name form as the zone list; the string must match
		// OnFinishedStageListShowAni.
		m_kDialogStageList.ShowAniDelegates( gameObject, "OnFinishedStageListShowAni" );
		m_kDialogStageList.HideAniDelegates( null, string.Empty );
		m_kDialogStageList.BackBtnDelegates( null, string.Empty );
		m_kDialogStageList.StageBtnDelegates( null, string.Empty );
	}


	void OnFinishedStageListShowAni()
	{
		StartCoroutine( WaitShowGuide_7() );
	}


	IEnumerator WaitShowGuide_7()
	{
		yield return new WaitForSeconds( 0.3f );

		ShowGuide_7( true );
	}


	public void ShowGuide_7( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Uses the grid child named 3_AfStageBtnControl, with its index copied onto the clone the
		// same way as the zone button.
		GameObject kObj = m_kDialogStageList.transform.FindChild( "AniGroup2/DraggablePanel/UIGrid/3_AfStageBtnControl" ).gameObject;
		int iIndex = 0;
		if( a_bShow )
			iIndex = kObj.GetComponentInChildren<AfStageBtnControl>().GetIndex();
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "StageBtn";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, -135, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			AfStageBtnControl kStageControl = kObjNew.GetComponentInChildren<AfStageBtnControl>();
			kStageControl.SetIndex( iIndex );
			kStageControl.SetBtnDelegates( gameObject, "OnStageBtn" );
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "StageBtn" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e07, a_bShow );
	}


	void OnStageBtn( int a_iIndex )
	{
		if( m_bClick )
			return;
		m_bClick = true;
		
		ShowGuide_7( false );
		
		// The stage index goes into the multi logic's room data, not onto the multi logic itself.
		m_kMainLogic.m_kMultiLogic.m_kMultiRoomData.m_iStageIndex = a_iIndex;

		m_kDialogStageList.HideAniDelegates( gameObject, "OnFinishedStageListHideAni" );
		m_kDialogStageList.HideAni();
	}


	void OnFinishedStageListHideAni()
	{
		m_kDialogStageList.SetActive( false );
		
		ShowEquip();
	}


	void ShowEquip()
	{
		// Shows the equip dialog through the multi logic. Guide 8 opens when the equip dialog's
		// show animation ends.
		m_kMainLogic.m_kMultiLogic.ShowMultiEquip( true );
		m_kDialogMultiEquip.ShowAniDelegates( OnFinishedEquipShowAni );
	}

	void OnFinishedEquipShowAni()
	{
		ShowGuide_8( true );
		m_bShowGuide_8 = true;
	}


	public void ShowGuide_8( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Here the create button is itself the clone root, so its UIButtonMessage is read from
		// kObjNew and not from a child.
		GameObject kObj = m_kDialogMultiEquip.transform.FindChild( "AniGroup2/Btn/ABtnLabel_Create" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "EquipCreateBtn";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, -370, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			kObjNew.GetComponent<UIButtonMessage>().target = gameObject;
			kObjNew.GetComponent<UIButtonMessage>().functionName = "OnEquipCreateBtn";
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "EquipCreateBtn" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e08, a_bShow );
	}


	public void OnEquipCreateBtn()
	{
		if( m_bClick )
			return;
		m_bClick = true;

		// The flag is cleared and guide 8 removed before the multi logic's create handler runs.
		// Guide 9 appears only when OnFinishedMultiRoomShowAni is called.
		m_bShowGuide_8 = false;
		ShowGuide_8( false );
		
		m_kMainLogic.m_kMultiLogic.OnMultiCreateBtn();

		m_bShowGuide_9 = true;
	}


	/// <summary>
	/// Public entry point for the room-code step; it is not called in this class.
	/// </summary>
	public void OnFinishedMultiRoomShowAni()
	{
		ShowGuide_9( true );
	}


	public void ShowGuide_9( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Clones the room code object of the multi room dialog.
		GameObject kObj = m_kDialogMultiRoom.transform.FindChild( "AniGroup2/RoomCode" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "RoomCode";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 0, 20, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			// The copy gets a new UIButtonMessage and a BoxCollider 640 by 1136 centred 20 units
			// below its origin, so a tap anywhere inside that box counts as the click.
			UIButtonMessage kCom = kObjNew.AddComponent<UIButtonMessage>();
			kCom.target = gameObject;
			kCom.functionName = "OnRoomCodeClick";

			BoxCollider kColl = kObjNew.AddComponent<BoxCollider>();
			kColl.center = new Vector3( 0, -20, 0 );
			kColl.size = new Vector3( 640, 1136, 1 );
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "RoomCode" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e09, a_bShow );
	}


	void OnRoomCodeClick()
	{
		if( m_bClick )
			return;
		m_bClick = true;

		// Clears guide 9 and moves on to the Multi_4 talk.
		ShowGuide_9( false );
		
		ShowTalk_4();
	}


	void ShowTalk_4()
	{
		Dialoguer.StartDialogue( DialoguerDialogues.Multi_4, OnFinishedTalk_4 );
	}

	void OnFinishedTalk_4()
	{
		// Fills room slots from the user base table's multi list. Entry i becomes slot i+1 with
		// uid i+1, so three entries fill slots 1, 2 and 3, and slot 0 is not touched here.
		List<AfTutorialMultiUserBaseData> aMulList = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUserBaseTable.GetMultiUserBaseDataList();

		for( int i=0; i<aMulList.Count; ++i )
		{
			AfMultiRoomUserData kRoomData = new AfMultiRoomUserData();

			// Every generated user is a non-master with rank 1 and max cost 0; the name and fever
			// come from the table entry.
			kRoomData.m_bMaster = false;
			kRoomData.m_uid = i+1;
			kRoomData.m_kName = aMulList[i].name;
			kRoomData.m_iRank = 1;
			kRoomData.m_iMaxCost = 0;
			kRoomData.m_iFever = aMulList[i].fever;
			
			// An index of zero or less leaves the pet unset, and so does an index the pet table
			// does not find. The level is applied to the object returned by Clone, not to the
			// table's own entry.
			if( 0 < aMulList[i].petIndex_1 )
			{
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( aMulList[i].petIndex_1 );
				if( kPetData != null )
				{
					AfPetData kPetClone = (AfPetData)kPetData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( kPetClone, aMulList[i].petLv_1 );
					kRoomData.m_kPetData_1 = kPetClone;
				}
			}

			if( 0 < aMulList[i].petIndex_2 )
			{
				AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData( aMulList[i].petIndex_2 );
				if( kPetData != null )
				{
					AfPetData kPetClone = (AfPetData)kPetData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.SetPetLv( kPetClone, aMulList[i].petLv_2 );
					kRoomData.m_kPetData_2 = kPetClone;
				}
			}

			// Weapon, head, body and pants follow the same rule through the item manager.
			if( 0 < aMulList[i].weaponIndex )
			{
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( aMulList[i].weaponIndex );
				if( kItemData != null )
				{
					AfItemData kItemClone = (AfItemData)kItemData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv( kItemClone, aMulList[i].weaponLv );
					kRoomData.m_kWeaponData = kItemClone;
				}
			}

			if( 0 < aMulList[i].headIndex )
			{
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( aMulList[i].headIndex );
				if( kItemData != null )
				{
					AfItemData kItemClone = (AfItemData)kItemData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv( kItemClone, aMulList[i].headLv );
					kRoomData.m_kHeadData = kItemClone;
				}
			}
			
			if( 0 < aMulList[i].bodyIndex )
			{
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( aMulList[i].bodyIndex );
				if( kItemData != null )
				{
					AfItemData kItemClone = (AfItemData)kItemData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv( kItemClone, aMulList[i].bodyLv );
					kRoomData.m_kBodyData = kItemClone;
				}
			}

			if( 0 < aMulList[i].pantsIndex )
			{
				AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData( aMulList[i].pantsIndex );
				if( kItemData != null )
				{
					AfItemData kItemClone = (AfItemData)kItemData.Clone();
					MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.SetItemLv( kItemClone, aMulList[i].pantsLv );
					kRoomData.m_kPantsData = kItemClone;
				}
			}
			
			// Each user is handed to the multi logic as soon as it is built, in list order.
			m_kMainLogic.m_kMultiLogic.SetupRoomUserData( (short)( i+1 ), kRoomData );
		}
		
		// Talk 5 starts one second after all users are set up.
		StartCoroutine( ShowTalk_5() );
	}

	
	IEnumerator ShowTalk_5()
	{
		yield return new WaitForSeconds( 1.0f );

		Dialoguer.StartDialogue( DialoguerDialogues.Multi_5, OnFinishedTalk_5 );
	}


	void OnFinishedTalk_5()
	{
		ShowGuide_10( true );
	}


	public void ShowGuide_10( bool a_bShow )
	{
		AfLobbyLogic kLogic = GameObject.Find( "LobbyLogic" ).GetComponent<AfLobbyLogic>();
		if( kLogic == null )
			return;
		if( kLogic.m_kDialogBlack == null )
			return;

		// Clones the start button under AniGroup2/Btn2 of the multi room dialog; its click goes to
		// OnMultiStart.
		GameObject kObj = m_kDialogMultiRoom.transform.FindChild( "AniGroup2/Btn2/ABtnLabel_Start" ).gameObject;
		kObj.SetActive( !a_bShow );
		
		if( a_bShow )
		{
			m_bClick = false;

			GameObject kObjNew = Instantiate( kObj ) as GameObject;
			NGUITools.SetLayer( kObjNew, 29 );
			kObjNew.SetActive( true );
			kObjNew.layer = 29;
			kObjNew.name = "MultiStart";
			kObjNew.transform.parent = kLogic.m_kDialogBlack.transform;
			kObjNew.transform.localPosition = new Vector3( 130, -380, -10 );
			kObjNew.transform.localScale = new Vector3( 1.0f, 1.0f, 1.0f );

			UIButtonMessage kCom = kObjNew.GetComponent<UIButtonMessage>();
			kCom.target = gameObject;
			kCom.functionName = "OnMultiStart";
		}
		else
		{
			GameObject kFind = kLogic.m_kDialogBlack.transform.FindChild( "MultiStart" ).gameObject;
			if( kFind != null )
			{
				Destroy( kFind );
			}
		}
		
		m_kDialogTutorialGuide.MultiGuid( AfDialogTutorialGuide.eMultiStep.e10, a_bShow );
	}


	void OnMultiStart()
	{
		// Final step. m_bClick is left true, so later taps on the start clone are ignored.
		if( m_bClick )
			return;
		m_bClick = true;

		// The tutorial-start flag is raised before the start request is sent.
		m_bTutorialMultiStart = true;
		
		m_kMainLogic.m_kMultiLogic.SendRequestStartGame();
	}
}
