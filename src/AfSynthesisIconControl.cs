/*
 * Fills a synthesis item icon and tints it. SetIcon picks the icon atlas by equip type, sets the
 * sprite names and takes the background name from the AfGlobalData utility. The attribute icon is
 * shown only for weapons and pets. The Plus and Skill images fade in turns: PlayImgAni shows Plus
 * and starts PlayPlusImgAni, which plays Plus's TweenAlpha after one second. OnFinishedPlusImgAni
 * and OnFinishedSkillImgAni each start the other image's coroutine, so the two alternate whenever
 * those handlers are called.
 */
using UnityEngine;
using System.Collections;

public class AfSynthesisIconControl : MonoBehaviour 
{
 	public UISlicedSprite Icon;
	public UISlicedSprite IconAttribute;
	public UISlicedSprite IconBG;
	public UISlicedSprite IconBG2;
	public UISlicedSprite Plus; 
	public UISlicedSprite Skill;
	
	public UILabel PlusCount;
	
	
	#region Functions
	
	/// <summary>
	/// Covers every active UIWidget on this object and its children, including PlusCount and
	/// widgets not held in the fields.
	/// </summary>
	public void SetAllColor ( Color a_kColor )
	{
		foreach ( UIWidget mutable_kWidget in this.gameObject.GetComponentsInChildren<UIWidget>() )
		{
			mutable_kWidget.color = a_kColor;
		}
	}
	
	/// <summary>
	/// Unlike SetAllColor, this leaves Plus, Skill and PlusCount untouched.
	/// </summary>
	public void SetIconColor ( Color a_kColor )
	{
		if ( null != Icon )
		{
			Icon.color = a_kColor;
		}
		
		if ( null != IconAttribute )
		{
			IconAttribute.color = a_kColor;
		}
		
		if ( null != IconBG )
		{
			IconBG.color = a_kColor;
		}
		
		if ( null != IconBG2 )
		{
			IconBG2.color = a_kColor;
		}
	}
	
	
	public void SetIcon( string a_kIconName, string a_kIconBgName, int iEquipType, int a_iGradeType, int a_iAttributeType )
	{
		if ( null != Icon )
		{
			// The question-mark sprite takes priority over the equip type and always comes from
			// the base atlas.
			if ( "i-con_question-mark" == a_kIconName )
			{
				// Resources.Load runs on every call, and the as cast leaves atlas null if the
				// asset is missing or is not a UIAtlas.
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if ( 4 == iEquipType
				   || 5 == iEquipType )	// 펫일 경우.
			{
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if ( 0 == iEquipType )	// 무기.
			{
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if ( 7 == iEquipType )	// 소모품.
			{
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else	// 방어구.
			{
				// Every equip type other than 0, 4, 5 and 7 lands here, for example 1 or 6.
				Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			
			Icon.spriteName = a_kIconName;
		}
		
		if ( null != IconBG )
		{
			IconBG.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName( iEquipType, a_iAttributeType );
		}
		
		if ( null != IconBG2 )
		{
			IconBG2.spriteName = a_kIconBgName;
		}
		
        if (null != IconAttribute)
        {
            // The attribute icon is activated first and hidden again below, so only types 0, 4 and
            // 5 end up showing it.
            IconAttribute.gameObject.SetActive(true);
			
			if( 0 == iEquipType ||	// 무기.
				4 == iEquipType	||	// 펫.
				5 == iEquipType )	// 펫.
			{
                IconAttribute.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
			}
            else
            {
                IconAttribute.gameObject.SetActive(false);
            }
        }
	}
	
	public void SetPlusCount( int a_iPlusCount )
	{
		if ( null == PlusCount )
		{
			return;
		}
		
		// Zero or negative counts clear the label: 3 gives "+3" and 0 gives an empty string.
		string mutable_kPlusCount = string.Empty;
		
		// 강화 수치가 1 이상일 경우.
		if ( 0 < a_iPlusCount )
		{
			mutable_kPlusCount = string.Format( "+{0}", a_iPlusCount.ToString() );
		}
		
		PlusCount.text = mutable_kPlusCount;
	}
	
	public void ShowPlusImg( bool a_bShow )
	{
		Plus.gameObject.SetActive( a_bShow );
	}
	
	public void ShowSkillImg( bool a_bShow )
	{
		Skill.gameObject.SetActive( a_bShow );
	}
	
	public void PlayImgAni()
	{
		// Plus is made fully opaque on both the sprite and its TweenAlpha, and Skill is hidden, so
		// the cycle opens on Plus.
		Plus.gameObject.SetActive( true );
		Plus.gameObject.GetComponent<UISlicedSprite>().alpha = 1.0f;
		Plus.gameObject.GetComponent<TweenAlpha>().alpha = 1.0f;
		
		Skill.gameObject.SetActive( false );
		
		StartCoroutine( PlayPlusImgAni() );
	}
	
	IEnumerator PlayPlusImgAni()
	{
		Plus.gameObject.SetActive( true );
		Plus.gameObject.GetComponent<UISlicedSprite>().alpha = 1.0f;
		Plus.gameObject.GetComponent<TweenAlpha>().alpha = 1.0f;
		
		// Plus stays at full alpha for one second before its TweenAlpha is rewound and played
		// forward.
		yield return new WaitForSeconds( 1.0f );
		
		Plus.gameObject.GetComponent<TweenAlpha>().Reset();
		Plus.gameObject.GetComponent<TweenAlpha>().Play( true );
	}
	
	
	private void OnFinishedPlusImgAni()
	{
		// Hands over to the Skill image; OnFinishedSkillImgAni hands back to Plus.
		StartCoroutine( PlaySkillImgAni() );
	}
	
	IEnumerator PlaySkillImgAni()
	{
		Skill.gameObject.SetActive( true );
		Skill.gameObject.GetComponent<UISlicedSprite>().alpha = 1.0f;
		Skill.gameObject.GetComponent<TweenAlpha>().alpha = 1.0f;
		
		yield return new WaitForSeconds( 1.0f );
		
		Skill.gameObject.GetComponent<TweenAlpha>().Reset();
		Skill.gameObject.GetComponent<TweenAlpha>().Play( true );
	}
	
	
	private void OnFinishedSkillImgAni()
	{
		StartCoroutine( PlayPlusImgAni() );
	}
	
	#endregion
}
