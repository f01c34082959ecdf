using UnityEngine;

/// <summary>
/// One row of the jewel popup: an AfJewel row whose buy button hands the package index to the
/// popup's delegate.
/// </summary>
public class AfBuyJewelControl : AfJewel
{
	private AfDialogPopupBuyJewel.BtnIndexFunc m_kBtnDelegate;

	public void SetBtnDelegates( AfDialogPopupBuyJewel.BtnIndexFunc a_kDelegate )
	{
		m_kBtnDelegate = a_kDelegate;
	}

	public void SetInfo( AfPopupBuyJewelInfo a_kInfo )
	{
		SetCount( a_kInfo.iCount );
		SetGold( a_kInfo.iGold );
		SetOrderData( gameObject, a_kInfo.iIndex, "OnBuyBtn" );
	}

	void OnBuyBtn( int a_iIndex )
	{
		if( m_kBtnDelegate != null )
		{
			m_kBtnDelegate( a_iIndex );
		}
	}
}
