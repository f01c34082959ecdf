/*
 * Shows a scrollable list of jewel purchase offers in a popup that scales in and out with a
 * TweenScale. Callers fill m_kBuyJewelList with AddBuyJewelInfo, then AllBuyJewelAdd creates one
 * panel cell per entry. The panel's OnSetValue callback binds each cell to its entry and routes
 * the cell's buy button to the BuyBtnDelegates receiver. ShowAni makes the OK button the Android
 * back handler; closing plays the reverse tween, and FinishedHideAni reports the close.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One offer row; the whole object is handed to AfEventBuyJewelControl.SetInfo.
/// </summary>
public class AfEventBuyJewelInfo
{
	public int	iIndex		= 0;
	public int	iCount		= 0;
	public int	iGold		= 0;
	public int	iAddCount	= 0;
}

public class AfDialogEventBuyJewel : AfDialog {

	public delegate void BtnFunc();
	public delegate void BtnIndexFunc( int a_iIndex );
	
	public GameObject	AImgLabel_Title;
	public GameObject	ABtnLabel_Ok;
	public AfUIDraggablePanel	m_kDragglePanel;
	
	private BtnFunc		_HideAniDelegate;
	private BtnIndexFunc		_BuyBtnDelegate;

	private bool		m_bShowAni			= false;
	private bool		m_bPlayAni			= false;
	
	private List<AfEventBuyJewelInfo>	m_kBuyJewelList		=	new List<AfEventBuyJewelInfo>();

	protected override void Init()
	{
		// OnSetValue is how each cell receives its entry, so it is hooked up here at Init.
		m_kDragglePanel.onSetValue = OnSetValue;

		SetLabel();
	}

	void SetLabel()
	{
		string kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(67);
		AImgLabel_Title.GetComponentInChildren<UILabel>().text = kText;

		kText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(132);
		ABtnLabel_Ok.GetComponentInChildren<UILabel>().text = kText;
	}

	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		_HideAniDelegate = a_kDelegate;
	}

	public void BuyBtnDelegates(BtnIndexFunc a_kDelegate)
	{
		_BuyBtnDelegate = a_kDelegate;
	}

	public void RemoveBuyJewelInfo()
	{
		m_kBuyJewelList.Clear();
	}

	public void AddBuyJewelInfo(AfEventBuyJewelInfo a_kInfo)
	{
		m_kBuyJewelList.Add( a_kInfo );
	}

	public void AllBuyJewelAdd()
	{
		if( null == m_kDragglePanel )
		{
			return;
		}

		for( int i=0; i<m_kBuyJewelList.Count; ++i )
		{
			m_kDragglePanel.AddCell();
		}

		// More than four offers enables vertical dragging through the NGUI panel's scale; four or
		// fewer locks the panel.
		if (m_kBuyJewelList.Count > 4)
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 1.0f, 0.0f);
		}
		else
		{
			m_kDragglePanel.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0.0f, 0.0f, 0.0f);
		}

	}


	public void ShowAni()
	{
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc(OnOkBtn);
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

	void OnSetValue(int index, GameObject cell)
	{
		// Cells past the end of the list, or a null cell, are left unbound.
		if( m_kBuyJewelList.Count <= index || null == cell )
		{
			return;
		}

		AfEventBuyJewelControl uiControl = cell.GetComponent<AfEventBuyJewelControl>();

		uiControl.SetBtnDelegates( OnBuyJewelBtn );
		uiControl.SetInfo( m_kBuyJewelList[ index ] );
	}

	void FinishedHideAni()
	{
		m_bPlayAni = false;
		
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn(true);

		// Only a hide reports completion; after a show, this callback just releases the lock.
		if (false == m_bShowAni )
		{
			if (null != _HideAniDelegate)
			{
				_HideAniDelegate();
			}
		}
	}

	void OnOkBtn()
	{
		if (false == ABtnLabel_Ok.activeSelf)
		{
			return;
		}

		// Ignored while a tween runs, so repeated taps or back-key presses start only one hide.
		if (m_bPlayAni)
		{
			return;
		}

		HideAni();

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
	}

	void OnBuyJewelBtn( int a_iIndex )
	{
		if( m_bPlayAni )
		{
			return;
		}

		if( null != _BuyBtnDelegate )
		{
			_BuyBtnDelegate( a_iIndex );
		}

		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false, 0.0f, 0.0f);
	}
}
