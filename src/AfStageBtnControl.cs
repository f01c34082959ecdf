/*
 * Holds references to the parts of one stage button and updates them. Each text setter writes into
 * the first UILabel under its label object, and each icon setter toggles an image object; both do
 * nothing when a reference or label is missing. The OnBtnClick message handler forwards the
 * button's index by SendMessage to the method named BtnFunctionName on BtnTarget. Two private
 * helpers reuse an object's TweenScale to grow it to 1.05 and return it to 1 over 0.15 seconds.
 */
using UnityEngine;

public class AfStageBtnControl : MonoBehaviour 
{
 	public GameObject AImg_BG;
	public GameObject AImg_Clear;
	public GameObject AImg_New;
	public GameObject Label_BottomDesc;
	public GameObject Label_Name;
	public GameObject Label_TopDesc;
	
	// 버튼 델리게이트.
	public string BtnFunctionName = string.Empty;
	public GameObject BtnTarget;
	
	/// <summary>
	/// Sent as the SendMessage argument on click; it stays 0 until SetIndex is called.
	/// </summary>
	private int m_iIndex;
	
	
	#region Functions
	
	public void SetBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		BtnTarget 		= a_kTarget;
		BtnFunctionName	= a_kFunctionName;
	}
	
	public void SetIndex( int a_iIndex )
	{
		m_iIndex = a_iIndex;
	}

	public int GetIndex()
	{
		return m_iIndex;
	}
	
	public void SetName( string a_kName )
	{
		if ( null == Label_Name )
		{
			return;
		}
		
		// GetComponentInChildren checks Label_Name itself before its active descendants, so the
		// label may sit on either.
		UILabel mutable_kLabel = Label_Name.GetComponentInChildren<UILabel>();
		
		if ( null == mutable_kLabel )
		{
			return;
		}

		mutable_kLabel.text = a_kName;
	}
	
	public void SetTopDesc( string a_kDesc )
	{
		if ( null == Label_TopDesc )
		{
			return;
		}
		
		UILabel mutable_kLabel = Label_TopDesc.GetComponentInChildren<UILabel>();
		
		if ( null == mutable_kLabel )
		{
			return;
		}

		mutable_kLabel.text = a_kDesc;
	}
	
	public void SetBottomDesc( string a_kDesc )
	{
		if ( null == Label_BottomDesc )
		{
			return;
		}
		
		UILabel mutable_kLabel = Label_BottomDesc.GetComponentInChildren<UILabel>();
		
		if ( null == mutable_kLabel )
		{
			return;
		}

		mutable_kLabel.text = a_kDesc;
	}
	
	public void ShowNewIcon( bool a_bShow )
	{
		if ( null == AImg_New)
		{
			return;
		}
		
        AImg_New.SetActive(a_bShow);
	}
	
	public void ShowClearIcon( bool a_bShow )
	{
		if ( null == AImg_Clear)
		{
			return;
		}
		
		AImg_Clear.SetActive( a_bShow );
	}
	
	#endregion
	
	
	#region MonoCallFunctions
	
	private void OnDrag()
	{
	}
	
	
	// 할당된 버튼 메쉬 혹은 콜라이더 클릭시.
	private void OnBtnClick()
	{
		if ( null != BtnTarget
			&& false == string.IsNullOrEmpty( BtnFunctionName ) )
		{
			// The receiving method must accept an int or no parameter; under SendMessage's default
			// RequireReceiver option, an error is logged when no component has that method.
			BtnTarget.SendMessage( BtnFunctionName, m_iIndex );
		}
	}
	
	
	private void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
		{
			return;
		}
		
		TweenScale mutable_kScale = a_Obj.GetComponent<TweenScale>();
		if ( null == mutable_kScale )
		{
			return;
		}
		
        // Reset comes before the new from and to values are set, so the next Play starts the tween
        // over instead of resuming it.
        mutable_kScale.Reset();
		
		mutable_kScale.duration = 0.15f;
		mutable_kScale.from = new Vector3( 1f, 1f, 1f );
		mutable_kScale.to   = new Vector3( 1.05f, 1.05f, 1.05f );

		mutable_kScale.Play( true );
	}
	
	
	private void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
		{
			return;
		}
		
		TweenScale mutable_kScale = a_Obj.GetComponent<TweenScale>();
		if ( null == mutable_kScale )
		{
			return;
		}
		
        mutable_kScale.Reset();
		
		mutable_kScale.duration = 0.15f;
		// Starting from the current scale lets the shrink begin wherever the grow tween stopped,
		// for example at 1.03 midway.
		mutable_kScale.from = a_Obj.transform.localScale;
		mutable_kScale.to   = new Vector3( 1f, 1f, 1f );
		
		// Play(true) runs the tween forward, from the current scale to 1.
		mutable_kScale.Play( true );
	}
	
	#endregion
}
