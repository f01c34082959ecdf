/*
 * Plays a zone-clear banner in stages: the background tweens in, then the icon, then the
 * description, each stage started from the previous stage's finish handler. After the description
 * finishes, Update waits m_fHideDelayTime seconds and calls HideAni. When the reversed description
 * finishes, the battle reward logic found by name in Init is asked to show its friendly reward.
 */
using UnityEngine;

public class AfDialogZoneClear : AfDialog
{
	public float m_fHideDelayTime = 1.5f;
	
	public GameObject Img_BG;
	public GameObject Img_BG2;
	public GameObject Img_Icon;
	public GameObject Label_Desc;
	
	AfBattleRewardLogic m_kMainLogic;
	
	private float m_fHideStartTime;
	private bool m_bHideStart;
	
	private bool m_bShowAni = false;
	
	void Update()
	{
		// With the default 1.5 s delay and the description finishing at 10.0 s, the first frame
		// after 11.5 s hides the banner; clearing the flag makes this fire once.
		if( (m_fHideStartTime + m_fHideDelayTime < Time.time) && m_bHideStart )
		{
			m_bHideStart = false;
			m_fHideStartTime = 0.0f;
			HideAni();
		}
	}
	
	protected override void Init()
	{
		m_ObjUIList.Add( Img_BG );
		m_ObjUIList.Add( Img_BG2 );
		m_ObjUIList.Add( Img_Icon );
		m_ObjUIList.Add( Label_Desc );
		
		GameObject obj = GameObject.Find( "AfBattleRewardLogic" );
		
		if( obj != null )
		{
			m_kMainLogic = obj.GetComponent<AfBattleRewardLogic>();
		}
	}
	
	public void ShowAni()
	{
		// Every tracked element starts inactive, so the icon and description appear only when
		// their stage begins.
		for( int i = 0; i < m_ObjUIList.Count; ++i )
		{
			m_ObjUIList[i].SetActive( false );
		}
		Img_BG.SetActive( true );
		Img_BG2.SetActive( true );
		PlayControlAni( Img_BG, true );
		PlayControlAni( Img_BG2, true );
		
		m_bShowAni = true;
	}
	
	public void HideAni()
	{
		PlayControlAni( Img_BG, false );
		PlayControlAni( Img_Icon, false );
		PlayControlAni( Label_Desc, false );
		
		m_bShowAni = false;
	}
	
	public void SetDesc( string a_kDesc )
	{
		if( Label_Desc == null ) { return; }
		UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
		if( kLabel == null ) { return; }
		kLabel.text = a_kDesc;
	}
	
	private void FinishedBGAni()
	{
		if( m_bShowAni )
		{
			// Before the icon is shown, the jewel count is refreshed on the lobby's character
			// info, or on the tutorial reward if no lobby object exists.
			if( GameObject.Find("LobbyLogic") )
			{
				AfLobbyLogic AfCharInfo = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
				if( AfCharInfo )
				{
					StartCoroutine(AfCharInfo.m_kDialogCharInfo.ShowEffectChangeJewel( 0.5f, MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel));
				}
			}
			else if( GameObject.Find("AfTutorialReward") ) // 	튜토리얼 보상 쳌크
			{
				AfTutorialReward afTutorialReward = GameObject.Find("AfTutorialReward").GetComponent<AfTutorialReward>();
				if( afTutorialReward)
				{
					afTutorialReward.UpdateCharInfoJewel();
				}
			}
			Img_Icon.SetActive( true );
			PlayControlAni( Img_Icon, true );
		}
	}
	
	private void FinishedIconAni()
	{
		if( m_bShowAni )
		{
			Label_Desc.SetActive( true );
			PlayControlAni( Label_Desc, true );
		}
	}
	
	private void FinishedDescAni()
	{
		if( m_bShowAni )
		{
			m_bHideStart = true;
			m_fHideStartTime = Time.time;
		}
		else
		{
			// m_kMainLogic stays null if no object named AfBattleRewardLogic existed at Init, and
			// then nothing follows the hide.
			if( m_kMainLogic != null )
			{
				m_kMainLogic.ShowFriendlyReward();
			}
		}
	}
}
