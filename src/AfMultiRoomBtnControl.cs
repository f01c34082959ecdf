/*
 * Drives one room choice button. The owner sets its index, element icon and three text labels, and
 * registers a FuncIndex callback. A click invokes that callback with the stored index, so many
 * buttons can share one handler; with no callback registered, a click does nothing. Press and
 * release tweens scale the button up to 1.05 and back down to 1.
 */
using UnityEngine;

/**
 *	방선택 버튼제어
 */
public class AfMultiRoomBtnControl : MonoBehaviour 
{	
	#region 변수.
	
	public delegate void FuncIndex( int a_iIndex );
	
	public UnityEngine.GameObject AImg_BG;
	public UnityEngine.GameObject AImg_IconElement;
	public UnityEngine.GameObject Label_BottomDesc;
	public UnityEngine.GameObject Label_Name;
	public UnityEngine.GameObject Label_TopDesc;
	
	private int m_iIndex = 0;					//index
	/// <summary>
	/// Holds a single delegate; each SetBtnDelegates call replaces the previous one rather than
	/// adding to it.
	/// </summary>
	private FuncIndex m_kBtnDelegate = null;	//클릭시 보낼 대리자
	
	#endregion
	
	#region 함수.
	#region API함수.
	
	/**
	 *	버튼 대리자 설정
	 */
	public void SetBtnDelegates( FuncIndex a_kDelegate )
	{
		m_kBtnDelegate = a_kDelegate;
	}
	
	/**
	 *	인덱스 설정
	 */
	public void SetIndex( int a_iIndex )
	{
		m_iIndex = a_iIndex;
	}
	
	/**
	 *	인덱스 얻기
	 */
	public int GetIndex()
	{
		return m_iIndex;
	}
	
	/**
	 *	속성 설정
	 */
	public void SetElement( string a_kElementIcon )
	{
		// Unlike the text setters, this has no null checks, so the element object and a child
		// UISlicedSprite must be assigned.
		AImg_IconElement.GetComponentInChildren<UISlicedSprite>().spriteName = a_kElementIcon;
	}
	
	/**
	 *	이름 설정
	 */
	public void SetName( string a_kName )
	{
		if ( null == this.Label_Name )
			return;
		
		UILabel _Label = this.Label_Name.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kName;
	}
	
	/**
	 *	상단 글자 설정
	 */
	public void SetTopDesc( string a_kDesc )
	{
		if ( null == this.Label_TopDesc )
			return;
		
		UILabel _Label = this.Label_TopDesc.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kDesc;
	}
	
	/**
	 *	하단 글자 설정
	 */
	public void SetBottomDesc( string a_kDesc )
	{
		if ( null == this.Label_BottomDesc )
			return;
		
		UILabel _Label = this.Label_BottomDesc.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kDesc;
	}
	
	/**
	 *	버튼 클릭
	 */
	private void OnBtnClick()
	{
		if ( m_kBtnDelegate != null )
		{
			m_kBtnDelegate.Invoke( m_iIndex );
		}
	}
	
	#endregion
	
	#region 버튼 동작.
	
	/**
	 *	Start버튼에 Ani 동작 준다.
	 */
	private void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		_Scale.Reset();
		_Scale.duration = 0.15f;
		_Scale.from = new Vector3( 1.0f, 1.0f, 1.0f );
		// A press grows the button from 1 to 1.05 over 0.15 seconds, after Reset rewinds any
		// earlier run.
		_Scale.to = new Vector3( 1.05f, 1.05f, 1.05f );
		_Scale.Play(true);
	}
	
	/**
	 *	End버튼에 Ani 동작 준다.
	 */
	private void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		_Scale.Reset();
		_Scale.duration = 0.15f;
		// Shrinks back to 1 over 0.15 seconds from wherever the press tween left the scale.
		_Scale.from = a_Obj.transform.localScale;
		_Scale.to = new Vector3( 1.0f, 1.0f, 1.0f );
		_Scale.Play(true);
	}
	
	#endregion
	#endregion
}
