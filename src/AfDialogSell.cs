/*
 * AfSellIconInfo carries the display data for one item slot. AfDialogSell is a sell confirmation
 * popup with ten icon slots, a coin total and ok and cancel buttons. SetUp collects the slots in
 * order 0 to 9 and fills the localized labels. Callers then hide every slot with ResetDialog, fill
 * slots with SetSellIcon, set the total with SetGetCoin, register callbacks and call ShowAni.
 * m_bPlayAni blocks ok and cancel during the tween, and after a hide OnFinishedhideAni runs the
 * hide callback and deactivates the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfSellIconInfo
{
	/// <summary>
	/// Slot number used directly as a position in m_kSellIconList.
	/// </summary>
	public int m_iIndex = -1;
	public string m_kIconName = string.Empty;
	public string m_kIconBgName = string.Empty;
	public int m_iEquipType = -1;
	public int m_iAttribute = -1;
	public int m_iGrade = -1;
	/// <summary>
	/// Level and plus count are displayed only when greater than zero, so the -1 defaults show
	/// nothing.
	/// </summary>
	public int m_iLv = -1;
	public int m_iPlusCount = -1;
}

public class AfDialogSell : AfDialog {

	public delegate void BtnFunc();

	public GameObject AImg_BG;
	public GameObject ABtnLabel_Cancel;
	public GameObject ABtnLabel_OK;
	public GameObject AImg_SellIcon0;
	public GameObject AImg_SellIcon1;
	public GameObject AImg_SellIcon2;
	public GameObject AImg_SellIcon3;
	public GameObject AImg_SellIcon4;
	public GameObject AImg_SellIcon5;
	public GameObject AImg_SellIcon6;
	public GameObject AImg_SellIcon7;
	public GameObject AImg_SellIcon8;
	public GameObject AImg_SellIcon9;

	public GameObject Label_Desc;
	public GameObject Label_GetCoin;
	public GameObject Label_Title;

	/// <summary>
	/// Slot n sits at position n. The list stays empty until SetUp, so before SetUp, SetSellIcon
	/// returns early for any index of 0 or more.
	/// </summary>
	List<GameObject> m_kSellIconList = new List<GameObject>();
	bool m_bShowAni = false;
	bool m_bPlayAni = false;

	BtnFunc m_kHideAniFunc = null;
	BtnFunc m_kOkFunc = null;
	BtnFunc m_kCancelFunc = null;

	public void SetUp()
	{
		// Guard against a second call, which would append the ten slots again and double the list.
		if( m_bSetUp )
		{
			return;
		}

		m_kSellIconList.Add(AImg_SellIcon0);
		m_kSellIconList.Add(AImg_SellIcon1);
		m_kSellIconList.Add(AImg_SellIcon2);
		m_kSellIconList.Add(AImg_SellIcon3);
		m_kSellIconList.Add(AImg_SellIcon4);
		m_kSellIconList.Add(AImg_SellIcon5);
		m_kSellIconList.Add(AImg_SellIcon6);
		m_kSellIconList.Add(AImg_SellIcon7);
		m_kSellIconList.Add(AImg_SellIcon8);
		m_kSellIconList.Add(AImg_SellIcon9);

		SetLabel();

		m_bSetUp = true;
	}

	void SetLabel()
	{
		string sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(123);
		SetObjLabel(Label_Title, sTitle);

		sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10057);
		SetObjLabel(Label_Desc, sTitle);

		sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(57);
		SetObjLabel(ABtnLabel_Cancel, sTitle);

		sTitle = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(50);
		SetObjLabel(ABtnLabel_OK, sTitle);
	}

	public void HideAniDelegate(BtnFunc a_Func)
	{
		m_kHideAniFunc = a_Func;
	}

	public void SetBtnDelegate(BtnFunc a_OkFunc, BtnFunc a_CancelFunc)
	{
		SetAndroidBackBtnDelegate();
		m_kOkFunc = a_OkFunc;
		m_kCancelFunc = a_CancelFunc;
	}

	public void SetAndroidBackBtnDelegate()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnCancelBtn);
	}

	public void SetGetCoin(int a_iCoin)
	{
		if( null == Label_GetCoin )
		{
			return;
		}

		UILabel kLabel = Label_GetCoin.GetComponentInChildren<UILabel>();
		if( null == kLabel)
		{
			return;
		}

		// For 1500 coins the label reads the localized word, then " : 1500".
		string sLabel = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(63);

		sLabel += " : ";
		sLabel += a_iCoin.ToString();

		kLabel.text = sLabel;
	}

	public void SetSellIcon(AfSellIconInfo a_kInfo)
	{
		if(a_kInfo.m_iIndex >= m_kSellIconList.Count)
		{
			return;
		}

		// The slot is activated before the icon control is looked up, because
		// GetComponentInChildren does not find components on inactive objects.
		m_kSellIconList[a_kInfo.m_iIndex].SetActive(true);

		AfUIItemIconControl kControl = m_kSellIconList[a_kInfo.m_iIndex].GetComponentInChildren<AfUIItemIconControl>();
		if( null == kControl )
		{
			return;
		}

		string sLv = string.Empty;
		// For example, m_iLv 5 gives localized word 19 followed by "5", and m_iPlusCount 3 gives
		// "+3"; zero or negative values leave the strings empty.
		if( 0 < a_kInfo.m_iLv )
		{
			sLv = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
			sLv += a_kInfo.m_iLv.ToString();
		}

		string sPlus = string.Empty;
		if( 0 < a_kInfo.m_iPlusCount )
		{
			sPlus = "+" + a_kInfo.m_iPlusCount.ToString();
		}

		kControl.SetIcon( a_kInfo.m_kIconName, a_kInfo.m_kIconBgName
			, a_kInfo.m_iEquipType, a_kInfo.m_iGrade, a_kInfo.m_iAttribute, sLv, sPlus);
	}

	/// <summary>
	/// Hides every slot so a reused dialog shows only the slots filled afterwards. It does nothing
	/// before SetUp, since the list is still empty.
	/// </summary>
	public void ResetDialog()
	{
		for(int i=0; i<m_kSellIconList.Count; i++)
		{
			m_kSellIconList[i].SetActive(false);
		}
	}

	public void ShowAni()
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		if( null == kTween )
		{
			return;
		}

		kTween.Play(true);
		
		m_bShowAni = true;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false, 0f, 0f);
	}
	
	public void HideAni()
	{
		UITweener kTween = gameObject.GetComponent<UITweener>();
		if( null == kTween )
		{
			return;
		}

		kTween.Play(false);
		
		m_bShowAni = false;
		m_bPlayAni = true;
	}		
	
	/// <summary>
	/// Runs after both show and hide tweens. It always clears m_bPlayAni, but the callback and
	/// deactivation happen only after a hide.
	/// </summary>
	void OnFinishedhideAni()
	{
		m_bPlayAni = false;

		if( !m_bShowAni )
		{
			if( null != m_kHideAniFunc )
			{
				m_kHideAniFunc.Invoke();
			}

			SetActive(false);
		}
	}	
	
	void OnOkBtn() 
	{
		if( m_bPlayAni )
		{
			return;
		}

		if( null != m_kOkFunc )
		{
			m_kOkFunc.Invoke();
		}

		// Here the click sound plays after the callback, not before it.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	void OnCancelBtn()
	{
		// A hidden cancel label disables cancel entirely, including the back-button route set by
		// SetAndroidBackBtnDelegate.
		if( !ABtnLabel_Cancel.activeSelf )
		{
			return;
		}

		if( m_bPlayAni )
		{
			return;
		}

		if( null != m_kCancelFunc )
		{
			m_kCancelFunc.Invoke();
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f); 
	}
}
