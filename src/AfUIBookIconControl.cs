/*
 * Displays one book entry icon. SetQuestionMarkIcon shows a placeholder with fixed sprites and
 * turns the button off. SetIcon fills the atlas, the sprites, the attribute icon and the NEW badge
 * from item data and turns the button on. The OnBtn message handler passes the stored index to the
 * delegate from SetBtnDelegate, but only while the button is on. Both setters return without
 * changes if any of the five GameObject fields is null.
 */
using UnityEngine;

public class AfUIBookIconControl : MonoBehaviour 
{
 	public delegate void FuncIndex( int a_iIndex );

	#region properties
	
	public GameObject Icon;
	public GameObject IconAttribute;
	public GameObject IconBG;
	public GameObject IconBG2;
	public GameObject New;
	
	private int m_iIndex;
	
	// 버튼 델레게이트.
	private FuncIndex m_kBtnDelegate;
	
	/// <summary>
	/// False until SetIcon runs and again after SetQuestionMarkIcon, so a placeholder ignores taps.
	/// </summary>
	private bool m_bBtnActive;
	
	#endregion
	
	
	
	#region functions
	
	public void SetBtnDelegate( FuncIndex a_Delegate )
	{
		m_kBtnDelegate = a_Delegate;
	}

	// 물음표 아이콘 셋 하기.
	public void SetQuestionMarkIcon()
	{
		if ( null == Icon
			|| null == IconAttribute
			|| null == IconBG
			|| null == IconBG2
			|| null == New )
		{
			return;
		}

		m_bBtnActive = false;
		
		New.SetActive( false );
		// Icon, IconBG and IconBG2 keep their active state; only their sprites are swapped.
		IconAttribute.SetActive( false );
		
		Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
		Icon.GetComponentInChildren<UISlicedSprite>().spriteName = "i-con_question-mark";
		IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX_s";
		IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = "iconbg_defult";
	}
	
	
	public void SetIcon( int a_iIndex, string a_kIconName, string a_kIconBgName, int iEquipType, int a_iGradeType, int a_iAttributeType, bool a_bNew )
	{
		if ( null == Icon
			|| null == IconAttribute
			|| null == IconBG
			|| null == IconBG2
			|| null == New )
		{
			return;
		}
		
		m_iIndex = a_iIndex;
		
		// The index and the active flag are set before the sprite checks, so an early return below
		// still leaves the entry clickable with the new index.
		m_bBtnActive = true;
		
		if ( true == a_bNew )
		{
			New.SetActive( true );
		}
		else
		{
			New.SetActive( false );
		}
		
		
		Icon.SetActive( true );
		// The attribute icon may be turned off again below for types other than weapons and pets.
		IconAttribute.SetActive( true );
		IconBG.SetActive( true );
		IconBG2.SetActive( true );
		
		UISlicedSprite mutable_kBG 			= IconBG.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite mutable_kIconBG		= IconBG2.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite mutable_kIcon		= Icon.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite mutable_kIconAttr	= IconAttribute.GetComponentInChildren<UISlicedSprite>();
		
		if ( null == mutable_kBG
			|| null == mutable_kIcon
			|| null == mutable_kIconBG
			|| null == mutable_kIconAttr )
		{
			return;
		}
		
		if ( 4 == iEquipType
		  || 5 == iEquipType )	// 펫일 경우.
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}
		else if ( 0 == iEquipType )	// 무기.
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}
		else	// 방어구.
		{
			// Unlike AfSynthesisIconControl, type 7 has no base-atlas case and takes the armor
			// atlas, like every type besides 0, 4 and 5.
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}

		mutable_kIcon.spriteName = a_kIconName;
		mutable_kBG.spriteName   = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName( iEquipType, a_iAttributeType );
		
		if ( 0 == iEquipType ||
			 4 == iEquipType ||
			 5 == iEquipType )
		{
			IconAttribute.SetActive( true );
			mutable_kIconAttr.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName( a_iAttributeType );
		}
		else
		{
			IconAttribute.SetActive( false );
		}
		
		mutable_kIconBG.spriteName = a_kIconBgName;
	}
	
	void OnBtn()
	{
		// 버튼 비활성 상태일 경우.
		if ( false == m_bBtnActive )
		{
			return;
		}
			
		if ( null != m_kBtnDelegate )
		{
			// Passes the index stored by the most recent SetIcon call.
			m_kBtnDelegate( m_iIndex );
		}
	}

	#endregion
}
