/*
 * Runs a friend-search dialog: it fills its fixed labels once, including the player's UID in
 * dotted groups, and forwards button presses to listeners registered as a target GameObject plus a
 * method name, called through SendMessage. ShowAni and HideAni slide three animated groups in or
 * out and disable the lobby buttons. m_bPlayAni makes back, search, copy and OK presses be ignored
 * until OnFinishedHideAni clears it, and only after a hide does that handler notify the hide
 * listener. ShowFindFriendInfo fills the result panel through AfFriendInfoControl and points that
 * control's icon and OK buttons back at this dialog's handlers, which relay them onward. A search
 * press sends the current edit-box text as the message argument.
 */
using System;
using UnityEngine;
using ProtoBuf;

/// <summary>
/// Values copied into the result panel by ShowFindFriendInfo; the integers default to -1, the time
/// to 0 and the strings to empty.
/// </summary>
public class AfFindFriendInfo
{
	public string m_kIconName = string.Empty;
	public string m_kIconBgName = string.Empty;
	public int m_iAttribute = -1;
	public string m_kFriendName = string.Empty;
	public int m_iFriendLv = -1;
	public int m_iPetPlusCount = -1;
	public int m_iPetLv = -1;
	public uint m_iLastPalyTime = 0;
}

public class AfDialogFindFriend : AfDialog
{
	public GameObject	AniGroup1;
	public GameObject	ABtn_Back;
	public GameObject	AImgLabel_Title;
	public GameObject	AniGroup2;
	public GameObject	AImg_SurchBG;
	public GameObject	ABtnLabel_SurchBtn;
	public GameObject	EditBox;
	public GameObject	Label_SurchTitle;
	public GameObject	ABtnLabel_CopyBtn;
	public GameObject	AImgLabel_MyGuid;
	public GameObject	Label_MyGuidTitle;
	public GameObject	AniGroup3;
	public GameObject	AImg_SurchRewardBG;
	public GameObject	FindFriendInfo;
	public GameObject	Label_Desc;

	private string HideAniFunctionName = string.Empty;
	private GameObject HideAniTarget = null;
	
	private string BackBtnFunctionName = string.Empty;
	private GameObject BackBtnTarget = null;
	
	private string SurchBtnFunctionName = string.Empty;
	private GameObject SurchBtnTarget = null;
	
	private string CopyBtnFunctionName = string.Empty;
	private GameObject CopyBtnTarget = null;
	
	private string OkBtnFunctionName = string.Empty;
	private GameObject OkBtnTarget = null;
	
	private string IconBtnFunctionName = string.Empty;
	private GameObject IconBtnTarget = null;
	
	private bool m_bShowAni = false;
	private bool m_bPlayAni = false;
	
	public void SetUp()
	{
		if(m_bSetUp == true)
			return;
		
		SetLabel();
		
		m_bSetUp = true;
	}
	
	private void SetLabel()
	{
		string str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10008);
		SetObjLabel(Label_SurchTitle, str);
		
		str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(52);
		SetObjLabel(ABtnLabel_SurchBtn, str);
		
		str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(240);
		SetObjLabel(ABtnLabel_CopyBtn, str);
		
		str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10173);
		SetObjLabel(Label_MyGuidTitle, str);
		
		// The custom numeric format groups the digits in fours with spaces, and the next line
		// widens each space to " . "; a 16-digit UID 1234567890123456 shows as "1234 . 5678 . 9012
		// . 3456".
		str = string.Format("{0:#### #### #### ####}", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID);
		str = str.Replace(" ", " . ");
		SetObjLabel(AImgLabel_MyGuid, str);
		
		str = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10292);
		SetObjLabel(Label_Desc, str);
	}

	/// <summary>
	/// Each Set...Delegates pair stores a target and a method name, and the matching handler sends
	/// to it only when both are set.
	/// </summary>
	public void HideAniDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		HideAniTarget = a_kTarget;
		HideAniFunctionName = a_kFunctionName;
	}
	
	public void SetBackBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		// Registering a back listener also takes over the global Android back delegate and points
		// it at OnBackBtn.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
		BackBtnTarget = a_kTarget;
		BackBtnFunctionName = a_kFunctionName;
	}
	
	public void SetSurchBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		SurchBtnTarget = a_kTarget;
		SurchBtnFunctionName = a_kFunctionName;
	}
	
	public void SetCopyBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		CopyBtnTarget = a_kTarget;
		CopyBtnFunctionName = a_kFunctionName;
	}
	
	public void SetOkBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		OkBtnTarget = a_kTarget;
		OkBtnFunctionName = a_kFunctionName;
	}
	
	public void SetIconBtnDelegates(GameObject a_kTarget, string a_kFunctionName)
	{
		IconBtnTarget = a_kTarget;
		IconBtnFunctionName = a_kFunctionName;
	}
	
	public void SetTitle(string a_kTitle)
	{
		if(AImgLabel_Title == null)
			return;
		
		UILabel kLabel = AImgLabel_Title.GetComponentInChildren<UILabel>();
		if(kLabel == null)
			return;
		
		kLabel.text = a_kTitle;
	}
	
	public void SetEditBoxLabel(string a_kText)
	{
		if(EditBox == null)
			return;
		
		UILabel kLabel = EditBox.GetComponentInChildren<UILabel>();
		if(kLabel == null)
			return;
		
		kLabel.text = a_kText;
	}
	
	public void ShowFindFriendInfo(AfFindFriendInfo a_kInfo)
	{
		if(a_kInfo == null)
			return;
		
		if(FindFriendInfo == null)
			return;
		
		// The panel is shown before the control lookup, so it stays visible even when no
		// AfFriendInfoControl is found.
		FindFriendInfo.SetActive(true);
		
		AfFriendInfoControl kControl = FindFriendInfo.GetComponentInChildren<AfFriendInfoControl>();
		if(kControl == null)
			return;
		
		kControl.SetIconName(a_kInfo.m_kIconName);
		kControl.SetIconBgName(a_kInfo.m_kIconBgName);
		kControl.SetIconAttribute(a_kInfo.m_iAttribute);
		
		kControl.SetFriendName(a_kInfo.m_kFriendName);
		kControl.SetFriendLv(a_kInfo.m_iFriendLv);
		kControl.SetPetPlusCount(a_kInfo.m_iPetPlusCount);
		kControl.SetPetLv(a_kInfo.m_iPetLv);
		kControl.SetLastPlayTime(a_kInfo.m_iLastPalyTime);
		
		// The control's icon and OK presses come back to this dialog, which relays them to its own
		// registered listeners.
		kControl.SetIconBtnDelegates(gameObject, "OnIconBtn");
		kControl.SetOkBtnDelegates(gameObject, "OnOkBtn");
	}
	
	public void HideFindFriendInfo()
	{
		if(FindFriendInfo == null)
			return;
		
		FindFriendInfo.SetActive(false);
	}
	
	public void ShowAni()
	{
		SetUp();
		
		m_bShowAni = true;
		m_bPlayAni = true;
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup3.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		
		// The lobby buttons stay disabled through both show and hide, and only OnFinishedHideAni
		// turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup3.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
	}
	
	public void PlayFindFriendInfoAni()
	{
		if(FindFriendInfo == null)
			return;
		
		UITweener kTweenObj = FindFriendInfo.GetComponentInChildren<UITweener>();
		if(kTweenObj == null)
			return;
		
		// Restarts the first tweener found under the result panel from its beginning.
		kTweenObj.Reset();
		kTweenObj.Play(true);
	}
	
	private void OnFinishedHideAni()
	{
		// Runs at the end of either animation: it always clears the busy flag and re-enables the
		// lobby buttons, but notifies the hide listener only when the last animation was a hide.
		m_bPlayAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		if(m_bShowAni == false)
		{
			if(HideAniTarget != null)
				if(string.IsNullOrEmpty(HideAniFunctionName) == false)
					HideAniTarget.SendMessage(HideAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	private void OnBackBtn()
	{
		// A hardware back press is dropped while the on-screen back button is hidden, and also
		// while an animation plays.
		if(ABtn_Back.activeSelf == false)
			return;
		
		if(m_bPlayAni == true)
			return;

		if(BackBtnTarget != null)
			if(string.IsNullOrEmpty(BackBtnFunctionName) == false)
				BackBtnTarget.SendMessage(BackBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);

		// The back sound plays whether or not a listener is set, but not when a guard above drops
		// the press.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
	}
	
	private void OnSurchBtn()
	{
		if(m_bPlayAni == true)
			return;

		if(SurchBtnTarget != null)
		{
			if(string.IsNullOrEmpty(SurchBtnFunctionName) == false)
			{
				string kLabel = string.Empty;
				
				if(EditBox != null)
				{
					UILabel kLabelObj = EditBox.GetComponentInChildren<UILabel>();
					if(kLabelObj != null)
						kLabel = kLabelObj.text;
				}
				
				// The listener gets the edit-box text instead of this dialog, or an empty string
				// if the edit box or its label is missing; this send omits DontRequireReceiver.
				SurchBtnTarget.SendMessage(SurchBtnFunctionName, kLabel);
			}
		}
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}
	
	private void OnCopyBtn()
	{
		if(m_bPlayAni == true)
			return;

		if(CopyBtnTarget != null)
			if(string.IsNullOrEmpty(CopyBtnFunctionName) == false)
				CopyBtnTarget.SendMessage(CopyBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}
	
	/// <summary>
	/// Unlike the other handlers, this one is not blocked by m_bPlayAni.
	/// </summary>
	private void OnIconBtn()
	{
		if(IconBtnTarget != null)
			if(string.IsNullOrEmpty(IconBtnFunctionName) == false)
				IconBtnTarget.SendMessage(IconBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}
	
	/// <summary>
	/// Blocked while animating, like back, search and copy, but plays no click sound.
	/// </summary>
	private void OnOkBtn()
	{
		if(m_bPlayAni == true)
			return;
		
		if(OkBtnTarget != null)
			if(string.IsNullOrEmpty(OkBtnFunctionName) == false)
				OkBtnTarget.SendMessage(OkBtnFunctionName, this, SendMessageOptions.DontRequireReceiver);
	}
}
