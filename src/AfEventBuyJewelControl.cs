using UnityEngine;

/// <summary>
/// One row of the event jewel list: an AfJewel row that also shows the event's bonus jewels and
/// hands the package index to the dialog's delegate.
/// </summary>
public class AfEventBuyJewelControl : AfJewel
{
	public GameObject _addCount;

	private AfDialogEventBuyJewel.BtnIndexFunc m_kBtnDelegate;

	public void SetBtnDelegates( AfDialogEventBuyJewel.BtnIndexFunc a_kDelegate )
	{
		m_kBtnDelegate = a_kDelegate;
	}

	public void SetInfo( AfEventBuyJewelInfo a_kInfo )
	{
		SetCount( a_kInfo.iCount );
		SetGold( a_kInfo.iGold );
		SetOrderData( gameObject, a_kInfo.iIndex, "OnBuyBtn" );

		if( _addCount != null )
		{
			_addCount.GetComponent<UILabel>().text = "+" + a_kInfo.iAddCount.ToString();
		}
	}

	void OnBuyBtn( int a_iIndex )
	{
		if( m_kBtnDelegate != null )
		{
			m_kBtnDelegate( a_iIndex );
		}
	}
}
