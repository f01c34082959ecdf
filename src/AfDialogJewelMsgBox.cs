/*
 * Runs a two-button confirmation popup that shows a before and after jewel count. SetBtnDelegate
 * stores OK and Cancel callbacks and points the Android back key at Cancel. ShowPlayAni plays the
 * popup tween forward, and a button press plays it backward and records which button was pressed.
 * When the hide tween finishes, OnFinishedhideAni deactivates the popup and runs the recorded
 * callback. Buttons respond only while m_bShowAni is true, that is after a show and before the
 * next hide.
 */
using System;
using UnityEngine;

public class AfDialogJewelMsgBox : AfDialog
{
	public enum eBtnShowType
	{
		eSingle = 0,
		eDouble = 1
	}

	public GameObject AImg_BG;

	public GameObject Btn_Double;

	public GameObject ABtnLabel_Cancel;

	public GameObject ABtnLabel_Ok;

	private UILabel m_kBtn_Ok;

	private UILabel m_kBtn_Cancel;

	public GameObject Label_Desc;

	public GameObject AImgLabel_Jewel;

	private bool m_bShowAni;

	private BtnFunc m_kOkFunc;

	private BtnFunc m_kCancelFunc;

	private bool m_bOkClick;

	private bool m_bCancelClick;

	public delegate void BtnFunc();

	/// <summary>
	/// Registers the popup's parts in m_ObjUIList and caches the button labels used by
	/// SetOkBtnLabel and SetCancelBtnLabel.
	/// </summary>
	protected override void Init()
	{
		m_ObjUIList.Add(AImg_BG);
		m_ObjUIList.Add(ABtnLabel_Cancel);
		m_ObjUIList.Add(ABtnLabel_Ok);
		m_ObjUIList.Add(Label_Desc);
		m_ObjUIList.Add(AImgLabel_Jewel);
		m_kBtn_Ok = ABtnLabel_Ok.GetComponentInChildren<UILabel>();
		m_kBtn_Cancel = ABtnLabel_Cancel.GetComponentInChildren<UILabel>();
	}

	/// <summary>
	/// Also clears both click flags, so a press recorded before this call does not fire the new
	/// callbacks.
	/// </summary>
	public void SetBtnDelegate(BtnFunc a_OkFunc, BtnFunc a_CancelFunc)
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnCancelBtn;
		m_kOkFunc = a_OkFunc;
		m_bOkClick = false;
		m_kCancelFunc = a_CancelFunc;
		m_bCancelClick = false;
	}

	public void ShowPlayAni()
	{
		UITweener component = base.gameObject.GetComponent<UITweener>();
		if (!(component == null))
		{
			// Resets the buttons to unit scale before the popup opens.
			ABtnLabel_Cancel.transform.localScale = Vector3.one;
			ABtnLabel_Ok.transform.localScale = Vector3.one;
			component.Play(true);
			m_bShowAni = true;
			MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false);
		}
	}

	public void HidePlayAni()
	{
		UITweener component = base.gameObject.GetComponent<UITweener>();
		if (!(component == null))
		{
			component.Play(false);
			m_bShowAni = false;
		}
	}

	public void SetOkBtnLabel(string a_kLabel)
	{
		if (!(m_kBtn_Ok == null))
		{
			m_kBtn_Ok.text = a_kLabel;
		}
	}

	public void SetCancelBtnLabel(string a_kLabel)
	{
		if (!(m_kBtn_Cancel == null))
		{
			m_kBtn_Cancel.text = a_kLabel;
		}
	}

	public void SetDesc(string a_kDesc)
	{
		if (!(Label_Desc == null))
		{
			UILabel componentInChildren = Label_Desc.GetComponentInChildren<UILabel>();
			if (!(componentInChildren == null))
			{
				componentInChildren.text = a_kDesc;
			}
		}
	}

	/// <summary>
	/// Clamps a negative after-count to 0, then puts the two counts in place of the "1%" and "2%"
	/// tokens in the looked-up text. For example, 10 and -5 become 10 and 0.
	/// </summary>
	public void SetJewelCount(int a_iBeforCount, int a_iAfterCount)
	{
		if (a_iAfterCount < 0)
		{
			a_iAfterCount = 0;
		}
		string text = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(252);
		text = text.Replace("1%", a_iBeforCount.ToString());
		text = text.Replace("2%", a_iAfterCount.ToString());
		AImgLabel_Jewel.GetComponentInChildren<UILabel>().text = text;
	}

	/// <summary>
	/// Acts only after a hide, not after a show. Each callback field is cleared before it is
	/// invoked, so a callback runs once and may register new callbacks.
	/// </summary>
	private void OnFinishedhideAni()
	{
		if (!m_bShowAni)
		{
			SetActive(false);
			BtnFunc btnFunc = null;
			if (m_bOkClick)
			{
				m_bOkClick = false;
				if (m_kOkFunc != null)
				{
					btnFunc = m_kOkFunc;
					m_kOkFunc = null;
					btnFunc();
				}
			}
			if (m_bCancelClick)
			{
				m_bCancelClick = false;
				if (m_kCancelFunc != null)
				{
					btnFunc = m_kCancelFunc;
					m_kCancelFunc = null;
					btnFunc();
				}
			}
		}
	}

	/// <summary>
	/// Ignored unless the popup is shown. The callback runs later, in OnFinishedhideAni.
	/// </summary>
	private void OnOkBtn()
	{
		if (!m_bShowAni)
		{
			return;
		}
		HidePlayAni();
		m_bOkClick = true;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);
	}

	private void OnCancelBtn()
	{
		if (!m_bShowAni)
		{
			return;
		}
		HidePlayAni();
		m_bCancelClick = true;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false);
	}
}
