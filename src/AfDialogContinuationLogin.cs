/*
 * Shows a login-streak dialog. SetUp gathers seven icons and seven stamp objects in index order,
 * and SetLoginCount and SetRequital fill their texts by replacing the "1%" placeholder. ShowAni
 * plays the dialog tween forward and hides every stamp and the description group. When the tween
 * finishes while showing, one coroutine per login day reveals the stamps 0.5 seconds apart, and
 * the description appears after the last one. Each stamp gets an effect instance and a sound once
 * its tween duration has passed. The FinishedLoginAni_N handlers grey out the child sprites of
 * icon N. SetUp must run before ShowAni, or the lists are empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AfDialogContinuationLogin : AfDialog
{
	public GameObject AImg_BG1;
	public GameObject AImg_BG2;
	public GameObject AImg_Icon_0;
	public GameObject AImg_Icon_1;
	public GameObject AImg_Icon_2;
	public GameObject AImg_Icon_3;
	public GameObject AImg_Icon_4;
	public GameObject AImg_Icon_5;
	public GameObject AImg_Icon_6;
	public GameObject AImg_Login0;
	public GameObject AImg_Login1;
	public GameObject AImg_Login2;
	public GameObject AImg_Login3;
	public GameObject AImg_Login4;
	public GameObject AImg_Login5;
	public GameObject AImg_Login6;
	public GameObject AniGroup1;
	public GameObject ABtnLabel_Ok;
	public GameObject Label_DayDesc;
	public GameObject Label_Desc;
	public GameObject Label_GetDesc;
	
	public delegate void BtnFunc();
	BtnFunc m_kHideAniFunc = null;
	BtnFunc m_kOkBtnFunc = null;
	
	bool m_bShowAni = false;
	bool m_bPlayAni = false;
	
	int m_iLoginCount = 0;
	
	List<GameObject> m_kLoginList = new List<GameObject>();
	List<GameObject> m_kIconList = new List<GameObject>();

	public void SetUp(){
		// Guards against adding the same objects to the lists twice.
		if(m_bSetUp)
			return;

		m_kIconList.Add(AImg_Icon_0);
		m_kIconList.Add(AImg_Icon_1);
		m_kIconList.Add(AImg_Icon_2);
		m_kIconList.Add(AImg_Icon_3);
		m_kIconList.Add(AImg_Icon_4);
		m_kIconList.Add(AImg_Icon_5);
		m_kIconList.Add(AImg_Icon_6);

		m_kLoginList.Add(AImg_Login0);
		m_kLoginList.Add(AImg_Login1);
		m_kLoginList.Add(AImg_Login2);
		m_kLoginList.Add(AImg_Login3);
		m_kLoginList.Add(AImg_Login4);
		m_kLoginList.Add(AImg_Login5);
		m_kLoginList.Add(AImg_Login6);

		SetLabel();
		
		m_bSetUp = true;
	}

	void SetLabel(){
		string kStr = "";
		
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10087);
		SetObjLabel(Label_Desc, kStr);
		kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(262);
		SetObjLabel(ABtnLabel_Ok, kStr);
	}
	
	public void SetOkBtnDelegate(BtnFunc a_kFunc)
	{
		m_kOkBtnFunc = a_kFunc;
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnOkBtn;
	}
	
	
	public void SetHideAniDelegate(BtnFunc a_kFunc)
	{
		m_kHideAniFunc = a_kFunc;
	}

	public void SetLoginCount(int a_iCount)
	{
		m_iLoginCount = a_iCount;

		if(Label_DayDesc != null)
		{
			UILabel kLabel = Label_DayDesc.GetComponentInChildren<UILabel>();
			
			if(kLabel != null)
			{
				string kStr = string.Empty;
				
				kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10083);
				// Puts the day count in place of the "1%" placeholder in the table text.
				kStr = kStr.Replace("1%",a_iCount.ToString());
				kLabel.text = kStr;
			}
		}
	}

	public void SetRequital(eGMRewardType a_eType, int a_iValus)
	{
		if(Label_GetDesc == null)
			return;

		UILabel kLabel = Label_GetDesc.GetComponentInChildren<UILabel>();
		
		if(kLabel == null)
			return;

		string kStr = string.Empty;

		// Any other reward type leaves the string empty, so the label is cleared.
		switch(a_eType)
		{
		case eGMRewardType.eCash:
			kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10086);
			break;
		case eGMRewardType.eCoin:
			kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10085);
			break;
		case eGMRewardType.eFriendShipPoint:
			kStr = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10084);
			break;
		}

		kStr = kStr.Replace("1%",a_iValus.ToString());
		kLabel.text = kStr;
	}

	public void ShowAni()
	{	
		UITweener kTweener = gameObject.GetComponent<UITweener>();
		
		if(kTweener == null)
			return;
		
		kTweener.Play(true);
		
		m_bShowAni = true;
		m_bPlayAni = true;
		
		// Hides every stamp so that they can be revealed one at a time after the show tween.
		for(int gi = 0; gi < m_kLoginList.Count; ++gi)
			m_kLoginList[gi].SetActive(false);
		
		if(AniGroup1 != null)
			AniGroup1.SetActive(false);
	}
	
	public void HideAni()
	{
		UITweener kTweener = gameObject.GetComponent<UITweener>();
		
		if(kTweener == null)
			return;

		kTweener.Play(false);
		
		m_bShowAni = false;
		m_bPlayAni = true;
	}

	void OnFinishedAni()
	{
		m_bPlayAni = false;
		
		if(m_bShowAni)
		{	
			// Staggers the reveals: with a count of 3, stamps 0, 1 and 2 appear at 0, 0.5 and 1.0
			// seconds, and the description appears at 1.5 seconds.
			for(int gi = 0; gi < m_iLoginCount; ++gi)
			{
				float fWaitTime = 0.5f * gi;
				StartCoroutine(PlayLoginAni(gi, fWaitTime));
			}

			float fDescAniWaitTime = 0.5f * m_iLoginCount;
			StartCoroutine(PlayDescAni(fDescAniWaitTime));
		}
		else 
		{
			if(m_kHideAniFunc != null)
				m_kHideAniFunc();
		}
	}

	IEnumerator PlayLoginAni(int a_iIndex, float a_iWaitTime)
	{
		yield return new WaitForSeconds(a_iWaitTime);

		// Indices beyond the seven collected stamps are skipped, so counts above 7 reveal only
		// seven stamps.
		if(m_kLoginList.Count > a_iIndex)
		{
			m_kLoginList[a_iIndex].SetActive(true);
			// Resets the stamp's control animation before playing it, so a reopened dialog replays
			// the animation from the start.
			ResetPlayControlAni(m_kLoginList[a_iIndex]);
			
			PlayControlAni(m_kLoginList[a_iIndex], true);

			TweenPosition kTween = m_kLoginList[a_iIndex].GetComponentInChildren<TweenPosition>();

			// Loads the effect prefab and spawns a fresh instance under the stamp, at the stamp's
			// origin with a scale of 150.
			GameObject Obj = Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_updata_title02") as GameObject;
			Obj = Instantiate(Obj) as GameObject;
			
			Obj.transform.parent = m_kLoginList[a_iIndex].transform;
			Obj.transform.localPosition = new Vector3(0f, 0f, 0f);
			Obj.transform.localScale = new Vector3(150f, 150f, 150f);

			// Waits for the first TweenPosition found under the stamp to finish before playing the
			// stamp sound.
			yield return new WaitForSeconds(kTween.duration);

			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_LoginHanko, false);
		}
	}

	IEnumerator PlayDescAni(float a_iWaitTime)
	{
		yield return new WaitForSeconds(a_iWaitTime);

		if(AniGroup1 != null)
		{
			AniGroup1.SetActive(true);

			UITweener kTweener = AniGroup1.GetComponent<UITweener>();

			if(kTweener != null)
			{
				// Rewinds the description tween so that it plays from the start every time.
				kTweener.Reset();
				kTweener.Play(true);
			}
		}
	}
	
	void OnOkBtn()
	{
		// Ignored while the OK label is inactive or the show or hide tween is running.
		if(!ABtnLabel_Ok.activeSelf)
			return;
		
		if(m_bPlayAni)
			return;
		
		if(m_kOkBtnFunc != null)
			m_kOkBtnFunc();
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	void FinishedLoginAni_0()
	{
		ChangeIcon(0);
	}
	
	void FinishedLoginAni_1()
	{
		ChangeIcon(1);
	}
	
	void FinishedLoginAni_2()
	{
		ChangeIcon(2);
	}

	void FinishedLoginAni_3()
	{
		ChangeIcon(3);
	}

	void FinishedLoginAni_4()
	{
		ChangeIcon(4);
	}

	void FinishedLoginAni_5()
	{
		ChangeIcon(5);
	}

	void FinishedLoginAni_6()
	{
		ChangeIcon(6);
	}

	/// <summary>
	/// Greys out icon N by tinting the UISlicedSprite under each of its children to half
	/// brightness; indices beyond the list are ignored.
	/// </summary>
	void ChangeIcon(int a_iIndex)
	{
		if(m_kIconList.Count <= a_iIndex)
			return;

		for(int gi = 0; gi < m_kIconList[a_iIndex].transform.childCount; ++gi)
		{
			GameObject Obj = m_kIconList[a_iIndex].transform.GetChild(gi).gameObject;
			UISlicedSprite kSprite = Obj.GetComponentInChildren<UISlicedSprite>();
			kSprite.color = new Color(0.5f,0.5f,0.5f,1f);
		}
	}
}
