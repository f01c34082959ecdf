using UnityEngine;
using System;

/// <summary>
/// Plays the intro dialog, reports the battle tutorial step to the server, then loads the tutorial
/// battle scene once the server accepts it.
/// </summary>
public class AfTutorialIntro : MonoBehaviour
{
	/// <summary>
	/// Attribute
	/// </summary>
	public AfDialogIntro	_intro					= null;
	// --------------------------------------------------
	// Name : Start
	// Desc :
	// --------------------------------------------------
	void Start ()
	{
		StartIntro();
	}

	// --------------------------------------------------
	// Name : Update
	// Desc :
	// --------------------------------------------------
	void Update ()
	{
	}
	// --------------------------------------------------
	// Name : StartIntro
	// Desc :
	// --------------------------------------------------
	private void StartIntro()
	{
		_intro.SetActive( true );
		_intro.Show();
		// The intro's finished callback only starts the hide animation; the scene change waits for
		// the hide animation to end.
		_intro.SetFinishedDelegate( new AfDialogIntro.DelegateFunc( IntroHide ) );
		_intro.SetHideAniDelegate( new AfDialogIntro.DelegateFunc( NextScene ) );
	}
	// --------------------------------------------------
	// Name : IntroHide
	// Desc :
	// --------------------------------------------------
	private void IntroHide()
	{
		_intro.Hide();
	}
	// --------------------------------------------------
	// Name : NextScene
	// Desc :
	// --------------------------------------------------
	private void NextScene()
	{
		// The step is reported before loading, so the server records the battle step before the
		// battle scene starts.
		Int64 iPlayerUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
		string kStep = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStepString( eTutorialType.eBattle );
		MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialUpdate(  iPlayerUID
																						,kStep
																						,new Protocall.RecvFuncXML( RetTutorialUpdateBattle ) );
	}
	private void RetTutorialUpdateBattle( string JBoyData )
	{
		// string(json 파일명)을 JsonTree(json tree를 관리하는 핵심 객체) 변수 만듬
		Jboy.JsonTree data = Jboy.JsonTree.ReadTree( JBoyData );
		
		// root Object 생성. JsonObject(json object를 관리하는 객체)
		Jboy.JsonObject obj = data.AsObject;
		
		int iResult = (int) (obj["ret"].AsNumber);
		// The loading UI and scene load run only on success; on any other result the player stays
		// on the intro with nothing shown.
		if( iResult == (int)Protocall.RES_MSG.RES_OK )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowImgRunLoadingUI();
			// The progress bar is reset to zero before the async load so it does not start from a
			// value left by an earlier load.
			MonoSingletonPersistent<AfGlobalUI>.Instance.SetImgRunLoadingProgressBar(0.0f);
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "TutorialBattle" );
		}
		else
		{
			int iReason = (int) (obj["reason"].AsNumber);
		}
	}
}
