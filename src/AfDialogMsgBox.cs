/*
 * Shows a modal message box with either one OK button or an OK/Cancel pair, animated in and out by
 * a UITweener on the same object. Callers set the button delegates first, then call ShowPlayAni. A
 * click only records which button was pressed and starts the reverse tween; OnFinishedhideAni
 * later deactivates the box and runs the recorded callback. m_bShowAni tracks whether the box is
 * shown or hiding: it gates the double-button handlers and keeps OnFinishedhideAni from closing a
 * box that was reopened during the hide.
 */
using UnityEngine;

public class AfDialogMsgBox : AfDialog
{
	public delegate void BtnFunc();

	public enum eBtnShowType
	{
		eSingle,
		eDouble
	}

	public GameObject AImg_BG;

	public GameObject Btn_Double;

	public GameObject ABtnLabel_Cancel;

	public GameObject ABtnLabel_Ok;

	private UILabel m_kBtn_Ok;

	private UILabel m_kBtn_Cancel;

	public GameObject Btn_Single;

	public GameObject ABtnLabel_SingleOk;

	private UILabel m_kBtn_Single;

	public GameObject Label_Desc;

	private bool m_bShowAni;

	private AfDialogMsgBox.BtnFunc m_kSingleOkFunc;

	private AfDialogMsgBox.BtnFunc m_kOkFunc;

	private AfDialogMsgBox.BtnFunc m_kCancelFunc;

	/// <summary>
	/// Click flags record which button started the hide, so OnFinishedhideAni knows which callback
	/// to run.
	/// </summary>
	private bool m_bSingleOkClick;

	private bool m_bOkClick;

	private bool m_bCancelClick;

	public AfDialogMsgBox.eBtnShowType m_eBtnType;

	/// <summary>
	/// When true, SetDoubleBtnDelegate routes the global Android back button to the Cancel handler.
	/// </summary>
	public bool m_bAndroidBackBtnDelegate;

	protected override void Init()
	{
		this.m_ObjUIList.Add(this.AImg_BG);
		this.m_ObjUIList.Add(this.ABtnLabel_Cancel);
		this.m_ObjUIList.Add(this.ABtnLabel_Ok);
		this.m_ObjUIList.Add(this.ABtnLabel_SingleOk);
		this.m_ObjUIList.Add(this.Label_Desc);
		this.m_kBtn_Ok = this.ABtnLabel_Ok.GetComponentInChildren<UILabel>();
		this.m_kBtn_Cancel = this.ABtnLabel_Cancel.GetComponentInChildren<UILabel>();
		this.m_kBtn_Single = this.ABtnLabel_SingleOk.GetComponentInChildren<UILabel>();
	}

	public void SetSingleOkBtnDelegate(AfDialogMsgBox.BtnFunc a_SingleOkFunc)
	{
		this.m_kSingleOkFunc = a_SingleOkFunc;
		// Clearing the flag drops any click still pending from an earlier showing.
		this.m_bSingleOkClick = false;
	}

	public void SetDoubleBtnDelegate(AfDialogMsgBox.BtnFunc a_OkFunc, AfDialogMsgBox.BtnFunc a_CancelFunc)
	{
		this.m_kOkFunc = a_OkFunc;
		this.m_bOkClick = false;
		if (this.m_bAndroidBackBtnDelegate)
		{
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(this.OnDoubleCancelBtn);
		}
		this.m_kCancelFunc = a_CancelFunc;
		this.m_bCancelClick = false;
	}

	public void ShowPlayAni(AfDialogMsgBox.eBtnShowType a_eShowType, bool a_bShowShadow)
	{
		UITweener component = base.gameObject.GetComponent<UITweener>();
		if (component == null)
		{
			// Without a UITweener nothing is shown or changed, including the button layout.
			return;
		}
		component.Play(true);
		this.SetBtnShowType(a_eShowType);
		this.m_bShowAni = true;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowAllShadow(a_bShowShadow);
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_PopUp, false, 0f, 0f);
	}

	private void SetBtnShowType(AfDialogMsgBox.eBtnShowType a_eShowType)
	{
		this.m_eBtnType = a_eShowType;
		// Null button groups are skipped; m_eBtnType keeps the last requested layout either way.
		switch (a_eShowType)
		{
		case AfDialogMsgBox.eBtnShowType.eSingle:
			if (this.Btn_Double != null)
			{
				this.Btn_Double.SetActive(false);
			}
			if (this.Btn_Single != null)
			{
				this.Btn_Single.SetActive(true);
			}
			break;
		case AfDialogMsgBox.eBtnShowType.eDouble:
			if (this.Btn_Double != null)
			{
				this.Btn_Double.SetActive(true);
			}
			if (this.Btn_Single != null)
			{
				this.Btn_Single.SetActive(false);
			}
			break;
		}
	}

	public void HidePlayAni()
	{
		UITweener component = base.gameObject.GetComponent<UITweener>();
		if (component == null)
		{
			return;
		}
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowAllShadow(false);
		component.Play(false);
		// Marks the box as hiding; OnFinishedhideAni acts only in this state.
		this.m_bShowAni = false;
	}

	public void SetOkBtnLabel(string a_kLabel)
	{
		if (this.m_kBtn_Ok == null)
		{
			return;
		}
		this.m_kBtn_Ok.text = a_kLabel;
	}

	public void SetCancelBtnLabel(string a_kLabel)
	{
		if (this.m_kBtn_Cancel == null)
		{
			return;
		}
		this.m_kBtn_Cancel.text = a_kLabel;
	}

	public void SetSingleOkBtnLabel(string a_kLabel)
	{
		if (this.m_kBtn_Single == null)
		{
			return;
		}
		this.m_kBtn_Single.text = a_kLabel;
	}

	public void SetDesc(string a_kDesc)
	{
		if (this.Label_Desc == null)
		{
			return;
		}
		UILabel componentInChildren = this.Label_Desc.GetComponentInChildren<UILabel>();
		if (componentInChildren == null)
		{
			return;
		}
		componentInChildren.text = a_kDesc;
	}

	private void OnFinishedhideAni()
	{
		if (!this.m_bShowAni)
		{
			this.SetActive(false);
			AfDialogMsgBox.BtnFunc btnFunc = null;
			if (this.m_bSingleOkClick)
			{
				this.m_bSingleOkClick = false;
				if (this.m_kSingleOkFunc != null)
				{
					// Each callback is cleared before it is invoked, so a callback that installs a
					// new delegate or reopens the box keeps what it set.
					btnFunc = this.m_kSingleOkFunc;
					this.m_kSingleOkFunc = null;
					btnFunc();
				}
			}
			if (this.m_bOkClick)
			{
				this.m_bOkClick = false;
				if (this.m_kOkFunc != null)
				{
					btnFunc = this.m_kOkFunc;
					this.m_kOkFunc = null;
					btnFunc();
				}
			}
			if (this.m_bCancelClick)
			{
				this.m_bCancelClick = false;
				if (this.m_kCancelFunc != null)
				{
					btnFunc = this.m_kCancelFunc;
					this.m_kCancelFunc = null;
					btnFunc();
				}
			}
		}
	}

	private void OnSingleOkBtn()
	{
		this.HidePlayAni();
		// The flag is set here, but the callback runs only once the hide tween has finished.
		this.m_bSingleOkClick = true;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	private void OnDoubleOkBtn()
	{
		// Clicks are ignored once hiding has begun, so a double tap or a back press during the
		// hide cannot queue a second action.
		if (!this.m_bShowAni)
		{
			return;
		}
		this.HidePlayAni();
		this.m_bOkClick = true;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0f, 0f);
	}

	private void OnDoubleCancelBtn()
	{
		if (!this.m_bShowAni)
		{
			return;
		}
		this.HidePlayAni();
		this.m_bCancelClick = true;
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0f, 0f);
	}
}
