/*
 * Displays an event popup with a title, description and image, scaled in and out by a TweenScale.
 * The OK button calls the registered delegate but does not close the popup. Closing happens only
 * through HideAni, whose completion reaches the HideAniDelegates delegate.
 */
using UnityEngine;

public class AfDialogEventPopup : AfDialog {

	public delegate void BtnFunc();
	
	public GameObject	Img_Event;
	public GameObject	Label_Desc;
	public GameObject	Label_Title;
	
	private BtnFunc		m_kHideAniDelegate;
	private BtnFunc		m_kOkBtnDelegate;

	private bool		m_bShowAni			= false;
	private bool		m_bPlayAni			= false;

	protected override void Init()
	{
		SetLabel();
	}

	void SetLabel()
	{
	}
	
	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kHideAniDelegate = a_kDelegate;
	}

	public void OkBtnDelegates(BtnFunc a_kDelegate)
	{
		m_kOkBtnDelegate = a_kDelegate;
	}

	public void SetTitle(string a_kTitle)
	{
		if( null == Label_Title )
		{
			return;
		}

		Label_Title.GetComponentInChildren<UILabel>().text = a_kTitle;
	}

	public void SetDesc(string a_kDesc)
	{
		if( null == Label_Desc )
		{
			return;
		}

		Label_Desc.GetComponentInChildren<UILabel>().text = a_kDesc;
	}

	public void SetImg(Texture2D a_kTexture)
	{
		if( null == Img_Event )
		{
			return;
		}

		Img_Event.GetComponentInChildren<UITexture>().mainTexture = a_kTexture;
	}
	
	public void ShowAni()
	{
		m_bShowAni = true;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		
		gameObject.GetComponent<TweenScale>().Play(true);
	}

	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(false);
		
		gameObject.GetComponent<TweenScale>().Play(false);
	}

	void FinishedHideAni()
	{
		m_bPlayAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);
		
		// Runs the hide delegate only after a hide, not after the opening tween; both cases
		// release the input lock and the lobby buttons.
		if (false == m_bShowAni )
		{
			if (null != m_kHideAniDelegate)
			{
				m_kHideAniDelegate();
			}
		}
	}

	void OnOkBtn()
	{
		// Ignored while the popup is still tweening in or out.
		if( m_bPlayAni )
		{
			return;
		}

		if (null != m_kOkBtnDelegate)
		{
			m_kOkBtnDelegate();
		}	
		
		// The back sound plays even if no OK delegate is registered.
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}


}
