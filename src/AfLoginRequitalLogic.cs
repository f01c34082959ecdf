/*
 * Shows the two login reward dialogs in sequence for the home scene, then hands control back to
 * AfHome. ShowUI waits half a second and opens the consecutive-login dialog. When its hide
 * animation ends, the total-login dialog follows only if reward data exists for the accumulated
 * day count; otherwise, or after that dialog, ChangeScenes shows loading and calls
 * CheckContinueSavedBattle. SetLogic has to run first, since ChangeScenes uses the stored AfHome.
 */
using UnityEngine;
using System.Collections;

public class AfLoginRequitalLogic : MonoBehaviour 
{
	private AfHome m_kLogic;
	private AfHomeProtocol m_kProtocol;
	
	public AfDialogContinuationLogin m_kDialogContinuationLogin = null;
	public AfDialogAccrueLogin m_kDialogAccrueLogin = null;
	
	/// <summary>
	/// Keeps the first non-null references it is given; later calls only hide both dialogs again.
	/// </summary>
	public void SetLogic(AfHome a_kLogic, AfHomeProtocol a_kProtocol)
	{
		if(m_kLogic == null)
		{
			m_kLogic = a_kLogic;
		}
		
		if(m_kProtocol == null)
		{
			m_kProtocol = a_kProtocol;
		}
		
		AllHideDialog();
	}
	
	private void AllHideDialog()
	{
		if(m_kDialogContinuationLogin != null)
		{
			m_kDialogContinuationLogin.SetActive(false);	
		}
		
		if(m_kDialogAccrueLogin != null)
		{
			m_kDialogAccrueLogin.SetActive(false);	
		}	
	}
	
	// 연속 로그인 보상 --------------------------------------------------------
	public IEnumerator ShowUI()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
		yield return new WaitForSeconds(0.5f);
		ShowContinuationLogin();
	}
	
	private void ShowContinuationLogin()
	{
		if(m_kDialogContinuationLogin == null)
		{
			return;
		}

		m_kDialogContinuationLogin.SetActive(true);
		m_kDialogContinuationLogin.SetUp();
		m_kDialogContinuationLogin.SetHideAniDelegate(FinishedContinuationLoginHideAni);
		m_kDialogContinuationLogin.SetOkBtnDelegate(OnContinuationLoginOkBtn);
		
		int iDay = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_iContinueDays;
		m_kDialogContinuationLogin.SetLoginCount(iDay);
		
		// The reward is looked up through the consecutive bonus table by the consecutive-day
		// count.
		int iBonusID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kBounusCont.GetBounusAccumData(iDay);
		AfRewardData kData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(iBonusID);
		// With no reward data the dialog is closed and the chain moves on to the total-login
		// reward.
		if(kData == null)
		{
			FinishedContinuationLoginHideAni();
			return;
		}
		
		// The reward type is the first positive amount among friend points, coins and jewels; with
		// none positive, the dialog shows eCash with 0.
		eGMRewardType type = eGMRewardType.eCash;
		int iVal = 0;
		
		if(0 < kData.iFriendPoint)
		{
			type = eGMRewardType.eFriendShipPoint;
			iVal = kData.iFriendPoint;
		}
		else if(0 < kData.iCoin)
		{
			type = eGMRewardType.eCoin;
			iVal = kData.iCoin;
		}
		else if(0 < kData.iJewel)
		{
			type = eGMRewardType.eCash;
			iVal = kData.iJewel;
		}
		
		
		m_kDialogContinuationLogin.SetRequital(type, iVal);
		
		m_kDialogContinuationLogin.ShowAni();
	}
	
	private void HideContinuationLogin()
	{
		if(m_kDialogContinuationLogin == null)
		{
			return;
		}
		
		m_kDialogContinuationLogin.SetActive(false);
	}
	
	private void OnContinuationLoginOkBtn()
	{
		if(m_kDialogContinuationLogin == null)
		{
			return;
		}
		
		m_kDialogContinuationLogin.HideAni();
	}
	
	private void FinishedContinuationLoginHideAni()
	{
		// Clears the back-button delegate, then checks the total-login reward with the same lookup
		// ShowAccrueLogin repeats. That check is why ShowAccrueLogin reads the reward data without
		// a null test.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
		HideContinuationLogin();
		
		// 다음 처리할거 있는지 확인해서 있으면 표시 없으면 화면 넘어감
		
		int iDay = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_iAccumDays;
		int iBonusID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kBounusAccum.GetBounusAccumData(iDay);
		AfRewardData kData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(iBonusID);
			
		if(kData != null)
		{
			ShowAccrueLogin();
		}
		else
		{
			ChangeScenes();
		}
	}
	
	// 누적 로그인 보상 --------------------------------------------------------
	private void ShowAccrueLogin()
	{
		if(m_kDialogAccrueLogin == null)
		{
			return;
		}
		
		m_kDialogAccrueLogin.SetActive(true);
		m_kDialogAccrueLogin.SetHideAniDelegate(OnFinishedAccrueLoginHideAni);
		m_kDialogAccrueLogin.SetOkBtnDelegate(OnAccrueLoginOkBtn);
		
		int iDay = MonoSingletonPersistent<AfGlobalData>.Instance.m_kLoginData.m_iAccumDays;
		m_kDialogAccrueLogin.SetLoginCount(iDay);
		
		int iBonusID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kBounusAccum.GetBounusAccumData(iDay);
		AfRewardData kData = MonoSingletonPersistent<AfRewardDataTable>.Instance.GetRewardData(iBonusID);

		// Same choice as the consecutive reward, but the fallback type here is eCoin.
		eGMRewardType type = eGMRewardType.eCoin;
		int iVal = 0;
		
		if(0 < kData.iFriendPoint)
		{
			type = eGMRewardType.eFriendShipPoint;
			iVal = kData.iFriendPoint;
		}
		else if(0 < kData.iCoin)
		{
			type = eGMRewardType.eCoin;
			iVal = kData.iCoin;
		}
		else if(0 < kData.iJewel)
		{
			type = eGMRewardType.eCash;
			iVal = kData.iJewel;
		}

		m_kDialogAccrueLogin.SetRequital(type, iVal);
		m_kDialogAccrueLogin.ShowAni();
	}
	
	private void HideAccrueLogin()
	{
		if(m_kDialogAccrueLogin == null)
		{
			return;
		}
		
		m_kDialogAccrueLogin.SetActive(false);
	}
	
	private void OnAccrueLoginOkBtn()
	{
		if(m_kDialogAccrueLogin == null)
		{
			return;
		}
		
		m_kDialogAccrueLogin.HideAni();
	}
	
	private void OnFinishedAccrueLoginHideAni()
	{	
		// Clears the back-button delegate before moving on.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
		ChangeScenes();
	}
	
	private void ChangeScenes()
	{
		// The loading overlay stays up while AfHome carries on through CheckContinueSavedBattle.
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
		m_kLogic.CheckContinueSavedBattle();
	}
}
