/*
 * Shows premium and friend gacha panels with counts, titles and images, and cycles downloaded
 * premium images by fading their alpha. SetUp loads the default textures and labels once. The
 * ShowAni coroutine loads each image in the global download list from the local data path, making
 * one prefab per image in m_kPremiumImgList, then plays the slide-in tweens. When
 * OnFinishedHideAni runs after a show with at least two images, PlayPremiumImgAni fades one image
 * out and the next in after five seconds. Each finished fade-in then schedules the next pair,
 * wrapping to index 0. Button presses are forwarded by SendMessage unless a tween is playing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AfDialogGachaMenu : AfDialog{
	public GameObject AniGroup1 = null;
	
	public GameObject ABtn_Premium_BG = null;
	public GameObject Img_Default = null;
	public GameObject AImgLabel_PremiumCount = null;
	public GameObject Label_PremiumDesc = null;
	public GameObject Label_PremiumTitle = null;
	
	public GameObject AniGroup2 = null;
	
	public GameObject ABtn_Friend = null;
	public GameObject Img_FriendDefault = null;
	public GameObject AImgLabel_FriendCount = null;
	public GameObject Label_FriendDesc = null;
	public GameObject Label_FriendTitle = null;	
	
	GameObject ShowTarget = null;
	string ShowFunctionName = string.Empty;
	
	GameObject ShowAniTarget = null;
	string ShowAniFunctionName = string.Empty;
	
	GameObject HideAniTarget = null;
	string HideAniFunctionName = string.Empty;
	
	GameObject GachaBtnTarget = null;
	string GachaBtnFunctionName = string.Empty;
	
	bool m_bShowAni = false;
	bool m_bPlayAni = false;	
	
	/// <summary>
	/// Index of the premium image currently faded in; advanced by OnFinishedHideAni and
	/// OnFinishedImgAlphaAni.
	/// </summary>
	int m_iShowImgAni	= 0;

	/// <summary>
	/// Appended by LoadPremiumImg in download-list order; index 0 starts visible.
	/// </summary>
	public List<GameObject> m_kPremiumImgList = new List<GameObject>() ;

	public enum eGachaType
	{
		ePremium	= 0,
		eFriend,
	}
		
	public AfDialogGachaMenu()
	{
	}

	public void SetUp()
	{
		if(m_bSetUp)
			return;
		
		// Each texture is loaded at the size given by its UITexture's current local scale.
		Img_Default.SetActive( true );
		Vector3 kScale = Img_Default.GetComponentInChildren<UITexture>().transform.localScale;
		Img_Default.GetComponentInChildren<UITexture>().mainTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("gachaPremium1", iSetWidth: kScale.x, iSetHeight: kScale.y);
		
		Img_FriendDefault.SetActive( true );		
		kScale = Img_FriendDefault.GetComponentInChildren<UITexture>().transform.localScale;
		Img_FriendDefault.GetComponentInChildren<UITexture>().mainTexture = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.LoadUITexture("gachaFriend", iSetWidth: kScale.x, iSetHeight: kScale.y);
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	void SetLabel()
	{
		string kString = string.Empty;
		
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10052);
		SetObjLabel(Label_FriendDesc, kString);		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10053);
		SetObjLabel(Label_FriendTitle, kString);
		
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10047);
		SetObjLabel(Label_PremiumDesc, kString);
		kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10046);
		SetObjLabel(Label_PremiumTitle, kString);
	}
	
	public void ShowDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowTarget = a_kTarget;
		ShowFunctionName = a_kFunctionName;
	}
	
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void ShowAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		ShowAniTarget = a_kTarget;
		ShowAniFunctionName = a_kFunctionName;
	}
	
	public void MenuBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		GachaBtnTarget = a_kTarget;
		GachaBtnFunctionName = a_kFunctionName;
	}


	/// <summary>
	/// Plays the same slide-in as ShowAni without loading images or messaging ShowTarget.
	/// </summary>
	public void ShowTutorialShowAni() 
	{
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);	
				
		m_bPlayAni = true;
		
		m_bShowAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);

	}

	public IEnumerator ShowAni() 
	{
		// Stops any fade cycle left from an earlier show before images load again.
		StopAllCoroutines();
		
		for( int i = 0; i < MonoSingletonPersistent<AfGlobalData>.Instance.m_kGachaDownLoadImgList.Count; i++ )
		{
			// Premium Gacha Img.		
			string kImgName		= MonoSingletonPersistent<AfGlobalData>.Instance.m_kGachaDownLoadImgList[i].kImgName;
			string klocalPath	= string.Format("file://{0}Gacha/{1}", MonoSingletonPersistent<AfGlobalData>.Instance.g_kDataPath , kImgName );
			
			// Waiting on each load keeps them sequential, so list order matches the download list.
			yield return StartCoroutine( LoadPremiumImg( i, klocalPath ) );
		}
		
		for( int i = 0; i < m_kPremiumImgList.Count; i++ )
		{
			m_kPremiumImgList[i].SetActive( true ) ;
			
			// Only image 0 starts opaque, with its alpha tween set to run 1 to 0; the others start
			// at alpha 0.
			if( i == 0 )
			{
				m_kPremiumImgList[i].GetComponent<TweenAlpha>().from = 1 ;
				m_kPremiumImgList[i].GetComponent<TweenAlpha>().to = 0 ;
				m_kPremiumImgList[i].GetComponentInChildren<UITexture>().alpha = 1 ;
			}
			else
			{
				m_kPremiumImgList[i].GetComponentInChildren<UITexture>().alpha = 0 ;
			}
		}
		
		// The default image shows only when no premium image was loaded.
		if( m_kPremiumImgList.Count > 0 )
		{
			Img_Default.SetActive( false ) ;
		}
		else
		{
			Img_Default.SetActive( true );
		}
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		
		if(ShowTarget != null && !string.IsNullOrEmpty(ShowFunctionName))
			ShowTarget.SendMessage(ShowFunctionName);

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);	
		
		m_bPlayAni = true;
		
		m_bShowAni = true;
	}	
	
	/// <summary>
	/// A load error is logged with the path, and the image object is still created with whatever
	/// texture WWW returns; the using block disposes WWW after the texture is taken.
	/// </summary>
	IEnumerator LoadPremiumImg(int a_iCount, string a_kPath)
	{		
		using ( var www = new WWW(a_kPath ) )
		 {
			yield return www;
			
			if( www.error != null )
			{
				MonoSingletonPersistent<AFServerLog>.Instance.EventLog( a_kPath, www.error.Trim() );
			}
			
			GameObject kObj = Resources.Load("Prefabs/UI/AfUIControls/Img_Premium") as GameObject;							
			GameObject kkImg = Instantiate( kObj ) as GameObject;									
			kkImg.layer = 31;													
			kkImg.transform.parent = AniGroup1.transform;											
			kkImg.name = "Img_Premium_" + a_iCount.ToString();											
			// Every image sits at the same spot under AniGroup1, so only alpha decides which one
			// is seen.
			kkImg.transform.localPosition = new Vector3(0, 154, 1);	
			kkImg.transform.localScale = new Vector3(1, 1, 1);
			
			kkImg.GetComponentInChildren<UITexture>().mainTexture = www.texture;
			
			m_kPremiumImgList.Add( kkImg ) ;
		}
	}
	
	
	
	public void HideAni() 
	{
		if((AniGroup1 == null) || (AniGroup2 == null))
			return;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		m_bPlayAni = true;
		
		m_bShowAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	/// <summary>
	/// Counts of 99 or more show "99+": 98 shows "98", 120 shows "99+".
	/// </summary>
	public void SetPremiumGachaCount(int a_iIndex)
	{
		if(AImgLabel_PremiumCount == null)
			return;
		
		UILabel kLabel = AImgLabel_PremiumCount.GetComponentInChildren<UILabel>();
		
		if(kLabel == null)
			return;
		
		if(a_iIndex < 99)
			kLabel.text = a_iIndex.ToString();
		else
			kLabel.text = "99+";
	}
	
	public void SetFriendGachaCount(int a_iIndex)
	{
		if(AImgLabel_FriendCount == null)
			return;
		
		UILabel kLabel = AImgLabel_FriendCount.GetComponentInChildren<UILabel>();
		
		if(kLabel == null)
			return;
		
		if(a_iIndex < 99)
			kLabel.text = a_iIndex.ToString();
		else
			kLabel.text = "99+";
	}
	
	/// <summary>
	/// After a show, and with two or more images, starts the first fade pair: the current image out
	/// and the next in, both after five seconds.
	/// </summary>
	void OnFinishedHideAni()
	{
		m_bPlayAni = false;
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		
		if(m_bShowAni)
		{
			if ( m_kPremiumImgList.Count > 1 )
			{
				StartCoroutine( PlayPremiumImgAni( 5.0f, m_iShowImgAni, false ) ) ;
				m_iShowImgAni++ ;
				StartCoroutine( PlayPremiumImgAni( 5.0f, m_iShowImgAni, true ) ) ;
			}
			
			
			if(ShowAniTarget != null && !string.IsNullOrEmpty(ShowAniFunctionName))
				ShowAniTarget.SendMessage(ShowAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if(HideAniTarget != null && !string.IsNullOrEmpty(HideAniFunctionName))
				HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// Waits, then plays one image's alpha tween. Image 0's tween runs from 1 to 0, so its
	/// direction is inverted: a_bPlay true plays it in reverse to fade it in.
	/// </summary>
	IEnumerator PlayPremiumImgAni( float a_fWaitTime, int a_iPlayIndex, bool a_bPlay )
	{
		yield return new WaitForSeconds( a_fWaitTime ) ;

		// Only the fade-in tween gets the finish callback, so each step triggers one
		// OnFinishedImgAlphaAni.
		if ( a_bPlay == true )
		{
			m_kPremiumImgList[a_iPlayIndex].GetComponent<TweenAlpha>().eventReceiver = gameObject ;
			m_kPremiumImgList[a_iPlayIndex].GetComponent<TweenAlpha>().callWhenFinished = "OnFinishedImgAlphaAni" ;
		}
		else
		{
			m_kPremiumImgList[a_iPlayIndex].GetComponent<TweenAlpha>().callWhenFinished = "" ;
		}
		
		if(  a_iPlayIndex == 0 )
		{
			m_kPremiumImgList[a_iPlayIndex].GetComponent<TweenAlpha>().Play( !a_bPlay ) ;
		}
		else
		{
			m_kPremiumImgList[a_iPlayIndex].GetComponent<TweenAlpha>().Play( a_bPlay ) ;
		}
	}
	
	
	/// <summary>
	/// With three images showing index 2, image 2 fades out, the index wraps from 3 to 0, and image
	/// 0 fades in.
	/// </summary>
	void OnFinishedImgAlphaAni()
	{
		StartCoroutine( PlayPremiumImgAni( 5.0f, m_iShowImgAni, false ) ) ;
		m_iShowImgAni++ ;
		
		if ( m_iShowImgAni >= m_kPremiumImgList.Count )
		{
			m_iShowImgAni = 0 ;
		}
		
		StartCoroutine( PlayPremiumImgAni( 5.0f, m_iShowImgAni, true ) ) ;
	}

	/// <summary>
	/// The index from the pressed button is passed on unchanged; presses during a tween are dropped
	/// without sound.
	/// </summary>
	void OnMenuBtn(int a_iIndex)
	{
		if(m_bPlayAni)
			return;
		
		if(GachaBtnTarget != null && !string.IsNullOrEmpty(GachaBtnFunctionName))
			GachaBtnTarget.SendMessage(GachaBtnFunctionName, a_iIndex);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
	}
}
