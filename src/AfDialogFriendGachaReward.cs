/*
 * Shows up to ten reward icons in a dialog that slides in and out, and can reveal the icons one by
 * one behind a flash effect before the Ok button appears. SetUp wires the icon slots and their
 * effects once, ResetDialog clears the slots, SetIconInfo fills them in order, and ShowAni starts
 * the slide. The end-of-slide handler then picks the reveal path after a show, or calls the hide
 * callback after a hide. Both slides set m_bPlayAni and the end of a slide clears it; while it is
 * set, the Ok and icon handlers ignore presses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogFriendGachaReward : AfDialog
{
	public GameObject	AniGroup1;
	public GameObject	AImgLabel_Title;
	
	public GameObject AniGroup2;
	public GameObject AImg_BG;
	
	public GameObject	Icon_0;
	public GameObject	Icon_1;
	public GameObject	Icon_2;
	public GameObject	Icon_3;
	public GameObject	Icon_4;
	public GameObject	Icon_5;
	public GameObject	Icon_6;
	public GameObject	Icon_7;
	public GameObject	Icon_8;
	public GameObject	Icon_9;
	
	public GameObject AniGroup3;
	public GameObject ABtnLabel_Ok;
	
	public delegate void BtnFunc();
	public delegate void BtnFuncIndex( int a_iIndex );
	
	/// <summary>
	/// Icon slots in fixed order 0 to 9; index i here matches index i in m_kEffectObjList and the
	/// index handed to the reveal coroutines.
	/// </summary>
	private List<GameObject>		m_kIconList			= new List<GameObject>();
	
	private BtnFunc					m_kHideAniDelegates	= null;
	private BtnFunc					m_kOkDelegates		= null;
	private BtnFuncIndex			m_kIconDelegates	= null;
	
	private bool					m_bShowAni			= false;
	private bool					m_bPlayAni			= false;
	private bool					m_bIconAni			= false;
	/// <summary>
	/// Number of slots filled since the last ResetDialog, which is also the number of icons shown
	/// or revealed.
	/// </summary>
	private int						m_iIconAddCount		= 0;
	
	private List<GameObject>		m_kEffectObjList	= new List<GameObject>();
	
	public void SetUp()
	{
		// The body runs once per instance; without this guard the slots and effect objects would
		// be added again on each call.
		if( m_bSetUp == true )
		{
			return;
		}
		
		m_kIconList.Add( Icon_0 );
		m_kIconList.Add( Icon_1 );
		m_kIconList.Add( Icon_2 );
		m_kIconList.Add( Icon_3 );
		m_kIconList.Add( Icon_4 );
		m_kIconList.Add( Icon_5 );
		m_kIconList.Add( Icon_6 );
		m_kIconList.Add( Icon_7 );
		m_kIconList.Add( Icon_8 );
		m_kIconList.Add( Icon_9 );
		
		// One flash effect per slot, parented to the dialog, placed at the slot's local position
		// and kept hidden until its reveal.
		for( int i = 0; i < m_kIconList.Count; ++i )
		{
			GameObject kObj			= MonoSingletonPersistent<AfAssetBundleLoader>.Instance.LoadEffect("FX_TreasureBox_Flash");
			GameObject kEffect		= Instantiate(kObj) as GameObject;
			
			kEffect.transform.parent		= gameObject.transform;
			kEffect.transform.localPosition	= m_kIconList[i].transform.localPosition;
			kEffect.transform.localScale	= new Vector3( 1f, 1f, 1f );
			kEffect.SetActive( false );
			
			m_kEffectObjList.Add( kEffect );
		}
		
		SetLabel();
		
		
		m_bSetUp = true;
	}
	
	private void SetLabel()
	{
		string	kString;
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(133);
		SetObjLabel( AImgLabel_Title, kString );
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		SetObjLabel( ABtnLabel_Ok, kString );
	}
	
	public void HideAniDelegates( BtnFunc a_kDelegates )
	{
		m_kHideAniDelegates	= a_kDelegates;
	}
	
	public void OkBtnDelegates( BtnFunc a_kDelegates )
	{
		// Also clears the global Android back-button handler before storing the Ok callback.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate	= null;
		m_kOkDelegates		= a_kDelegates;
	}
	
	public void IconBtnDelegates( BtnFuncIndex a_kDelegates )
	{
		m_kIconDelegates	= a_kDelegates;
	}
	
	/// <summary>
	/// Call this before refilling with SetIconInfo, because filling resumes at m_iIconAddCount.
	/// </summary>
	public void ResetDialog()
	{
		m_iIconAddCount	= 0;
		for( int i = 0; i < m_kIconList.Count; ++i )
		{
			m_kIconList[i].SetActive( false );
		}
		
		if( ABtnLabel_Ok != null )
		{
			ABtnLabel_Ok.SetActive( false );
		}
	}
	
	public void SetIconInfo( AfFriendGachaRewardIconInfo a_kInfo )
	{
		// With ten slots, the eleventh call and any later ones return without showing anything.
		if( m_kIconList.Count <= m_iIconAddCount )
		{
			return;
		}
		
		m_kIconList[m_iIconAddCount].SetActive( true );
		AfUIFriendGachaRewardIconControl kControl = m_kIconList[m_iIconAddCount].GetComponent<AfUIFriendGachaRewardIconControl>();
		// If the slot has no icon control, it is left active and the count is not advanced, so the
		// next info goes to the same slot.
		if( kControl == null )
		{
			return;
		}
		
		kControl.SetFinishedShowAniDelegate( OnFinishedIconAni );
		kControl.SetIcon( a_kInfo.m_kIconName,
						  a_kInfo.m_kIconBgName,
						  a_kInfo.m_iEquipType,
						  a_kInfo.m_iGradeType,
						  a_kInfo.m_iAttributeType );
		
		kControl.SetActiveNewIcon( a_kInfo.m_bNew );
		// The slot is hidden again once filled; ShowAni or the reveal sequence makes it visible.
		m_kIconList[m_iIconAddCount].SetActive( false );
		++m_iIconAddCount;
	}
	
	public void ShowAni( bool a_bPlayIconAni )
	{
		PlayAni( true );
		m_bShowAni	= true;
		m_bPlayAni	= true;
		
		m_bIconAni	= a_bPlayIconAni;
		// Without the reveal, filled slots appear at once with the slide; with it, they stay
		// hidden until the slide ends.
		if( m_bIconAni == false )
		{
			for( int i = 0; i < m_iIconAddCount; ++i )
			{
				m_kIconList[i].SetActive( true );
			}
		}
		
		// The lobby button stays disabled until the show completes: at the end of the slide, or
		// when the Ok button appears on the reveal path.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( false );
	}
	
	public void HideAni()
	{
		PlayAni( false );
		m_bShowAni	= false;
		m_bPlayAni	= true;
	}
	
	private void PlayAni( bool a_bShow )
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni( a_bShow );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni( a_bShow );
	}
	
	private void OnFinishedHideAni()
	{
		m_bPlayAni = false;
		if( m_bShowAni == true )
		{
			// The Ok button is shown now only without the reveal; with it, PlayBtnAni shows the
			// button after the last icon.
			ABtnLabel_Ok.SetActive( !m_bIconAni );
			
			if( m_bIconAni == true )
			{
				for( int i = 0; i < m_kEffectObjList.Count; ++i )
				{
					m_kEffectObjList[i].SetActive( false );
				}
				
				// Example with four icons: the effects start at 0, 0.3, 0.6 and 0.9 s, and each
				// icon shows 1 s after its effect, from 1.0 to 1.9 s. The button appears at 0.3 ×
				// 4 + 1 = 2.2 s, after the last icon.
				float kWaitTime = 0.3f;
				for( int i = 0; i < m_iIconAddCount; ++i )
				{
					StartCoroutine( ShowIconEffect( kWaitTime * i, i ) );
				}
				
				StartCoroutine( PlayBtnAni( kWaitTime * m_iIconAddCount + 1f ) );
			}
			else
			{
				for( int i = 0; i < m_kEffectObjList.Count; ++i )
				{
					m_kEffectObjList[i].SetActive( false );
				}
				MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
			}
		}
		else
		{
			// A finished hide only reports to the caller; it leaves icons and effects as they are.
			if( m_kHideAniDelegates != null )
			{
				m_kHideAniDelegates();
			}
		}
	}
	
	private IEnumerator ShowIconEffect( float a_fWaitTime, int a_iIndex )
	{
		yield return new WaitForSeconds( a_fWaitTime );
		
		m_kEffectObjList[a_iIndex].SetActive( true );
		
		ParticleSystem kParticleSystem = m_kEffectObjList[a_iIndex].GetComponent<ParticleSystem>();
		kParticleSystem.Play();
		
		StartCoroutine( PlayIconAni( a_iIndex ) );
	}
	
	private IEnumerator PlayIconAni( int a_iIndex )
	{
		yield return new WaitForSeconds( 1f );
		
		m_kIconList[a_iIndex].SetActive( true );
		AfUIFriendGachaRewardIconControl kControl = m_kIconList[a_iIndex].GetComponent<AfUIFriendGachaRewardIconControl>();
		if( kControl != null )
		{
			kControl.ShowAni();
		}
	}
	
	private void OnFinishedIconAni()
	{
	}
	
	private IEnumerator PlayBtnAni( float a_fWaitTime )
	{
		yield return new WaitForSeconds( a_fWaitTime );
		
		ABtnLabel_Ok.SetActive( true );
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn( true );
		// The tween is reset before it plays, so it restarts from its start state on every show.
		UITweener kTween3 = AniGroup3.GetComponent<UITweener>();
		kTween3.Reset();
		kTween3.Play( true );
	}
	
	private void OnOkBtn()
	{
		// Presses during either slide are dropped; on the reveal path the Ok button stays inactive
		// until PlayBtnAni, even though this flag is already cleared.
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_kOkDelegates == null )
		{
			return;
		}
		
		m_kOkDelegates();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
	
	private void OnIconBtn( int a_iIndex )
	{
		if( m_bPlayAni == true )
		{
			return;
		}
		
		if( m_kIconDelegates == null )
		{
			return;
		}
		
		m_kIconDelegates( a_iIndex );
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BtnClick, false , 0, 0 );
	}
}
