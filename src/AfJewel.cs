/*
 * Fills one jewel pack row. Start sets the buy label, SetOrderData points the row's button at a
 * target method with its index, and SetCount and SetGold fill text templates. Two private helpers
 * tween a button's scale up and back.
 */
using UnityEngine;

public class AfJewel : MonoBehaviour
{	
	public GameObject _btnOrder;
	public GameObject _count;
	public GameObject _gold;
	
	public GameObject _buy;
	
	void Start()
	{
		string str = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords( 140 );
		_buy.GetComponent<UILabel>().text = str;


	}
	
	void Update()
	{
	}
	
	public void SetOrderData( GameObject target, int index, string funcName )
	{
		// The button is meant to call funcName on target with index. Nothing is set if it has no
		// AfUIButtonMessage_Index.
		AfUIButtonMessage_Index indexData = _btnOrder.GetComponent<AfUIButtonMessage_Index>();
		if( indexData != null )
		{
			indexData.m_iIndex = index;
			indexData.target = target;
			indexData.functionName = funcName;
		}
	}
	
	public void SetCount( int count )
	{
		if( _count != null )
		{
			string str = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10093 );
			// The 1% placeholder in the template becomes the count.
			str = str.Replace( "1%", count.ToString() );
			_count.GetComponent<UILabel>().text = str;
		}
	}
	
	public void SetGold( int gold )
	{
		if( _gold != null )
		{
			string str = AfGlobalData.Instance.m_kOutputStringTable.GetOutputString( 10094 );
			// The "#,#" format groups thousands, so 12000 becomes 12,000 under a culture that uses
			// commas. A value of 0 formats as an empty string.
			str = str.Replace( "1%", gold.ToString("#,#") );
			_gold.GetComponent<UILabel>().text = str;
		}
	}
	
	private void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if ( a_Obj == null )
				return;
				
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if ( kTweenScale == null )
				return;

		kTweenScale.Reset();
		kTweenScale.duration = 0.15f;
		kTweenScale.from = new Vector3( 1f, 1f, 1f );
		kTweenScale.to = new Vector3( 1.05f, 1.05f, 1.05f );
		// Grows from 1 to 1.05 over 0.15 seconds.
		kTweenScale.Play( true );
	}

	private void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if ( a_Obj == null )
				return;
				
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if ( kTweenScale == null )
				return;
		
		kTweenScale.Reset();
		kTweenScale.duration = 0.15f;
		// Starts from the current scale, so the shrink back to 1 continues from wherever the grow
		// stopped.
		kTweenScale.from = a_Obj.transform.localScale;
		kTweenScale.to = new Vector3( 1f, 1f, 1f );
		kTweenScale.Play( true );
	}
}
