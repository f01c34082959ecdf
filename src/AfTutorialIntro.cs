using UnityEngine;
using System;

/// <summary>
/// Plays the intro dialog, reports the battle tutorial step to the server, then loads the tutorial
/// battle scene with the monsters of the server's reply once the server accepts it.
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
		// The loading UI and scene load run only on success; on any other result the intro is shown
		// again so that finishing it reports the step once more.
		if( iResult == (int)Protocall.RES_MSG.RES_OK )
		{
			// The tutorial battle's monsters, as the stage entrance gives them (the awakened one last).
			Jboy.JsonObject kBattleDataObject = obj["battle_data"].AsObject;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Clear();
			int iMonsterCount = (int)kBattleDataObject["count"].AsNumber + ( kBattleDataObject["has_awake"].AsBoolean ? 1 : 0 );
			for( int i = 0; i < iMonsterCount; ++i )
			{
				Jboy.JsonObject kMonsterObject = kBattleDataObject["monster"].AsArray[ i ].AsObject;
				AfBattleMonsterInfo kBattleMonster = new AfBattleMonsterInfo();
				kBattleMonster.type = (BattleMonsterType)(int)kMonsterObject["type"].AsNumber;
				kBattleMonster.m_iMonsterIndex = (int)kMonsterObject["id"].AsNumber;
				kBattleMonster.m_iMonsterLv = (int)kMonsterObject["level"].AsNumber;
				if( kMonsterObject["skill1"].AsNumber > 0 )
					kBattleMonster.m_kSkillLevel.Add( (int)kMonsterObject["skill1"].AsNumber );
				if( kMonsterObject["skill2"].AsNumber > 0 )
					kBattleMonster.m_kSkillLevel.Add( (int)kMonsterObject["skill2"].AsNumber );
				kBattleMonster.m_iTime = (int)kMonsterObject["time"].AsNumber;
				kBattleMonster.m_dropType = (eDropType)(int)kMonsterObject["drop_type"].AsNumber;
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_kBattleInfoList.Add( kBattleMonster );
			}
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowImgRunLoadingUI();
			// The progress bar is reset to zero before the async load so it does not start from a
			// value left by an earlier load.
			MonoSingletonPersistent<AfGlobalUI>.Instance.SetImgRunLoadingProgressBar(0.0f);
			MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "TutorialBattle" );
		}
		else
		{
			int iReason = (int) (obj["reason"].AsNumber);
			Debug.LogWarning( "TutorialUpdate failed : ret=" + iResult + " reason=" + iReason );
			StartIntro();
		}
	}
}
