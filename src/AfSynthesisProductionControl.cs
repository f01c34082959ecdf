/*
 * Sets up the icons for a synthesis production animation and relays its two timed events to
 * callbacks set by the owner. SetBaseIcon applies the base item's look to both the base and reward
 * icon objects. Reset hides the material slots in m_kMatList, and SetMatIcon shows and fills them
 * one at a time. SetIcon finds children named BG, BG2, Element and Icon and maps equip types to
 * atlases like AfSynthesisIconControl.SetIcon, minus its question-mark case. ShowEnforce and
 * OnFinishedSynthesisProduction call their delegates and skip any that are unset.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfSynthesisProductionControl : MonoBehaviour 
{
	public delegate void BtnFunc();
	
	
	public GameObject m_objBaseIcon;
	public GameObject m_objRewardIcon;
	/// <summary>
	/// Material slots indexed by SetMatIcon; each entry needs children named BG, BG2, Element and
	/// Icon.
	/// </summary>
	public List<GameObject> m_kMatList = new List<GameObject>();
	
	public BtnFunc m_kShowEnforceDelegate;
	public BtnFunc m_kFinishedDelegate;
	
	
	private void Start()
	{
	}
	
	public void Reset()
	{
		// Hides every material slot; the base and reward icons keep their current state.
		for ( int i = 0; i < m_kMatList.Count; i++ )
		{
			m_kMatList[i].SetActive( false );
		}
	}
	
	public void SetBaseIcon( string a_kIconName, string a_kIconBgName, int a_iEquipType, int a_iGradeType, int a_iAttributeType )
	{
		SetIcon( m_objBaseIcon, a_kIconName, a_kIconBgName, a_iEquipType, a_iGradeType, a_iAttributeType );
		// The reward icon starts out as a copy of the base item.
		SetIcon( m_objRewardIcon, a_kIconName, a_kIconBgName, a_iEquipType, a_iGradeType, a_iAttributeType );
	}
	
	public void SetMatIcon( int a_iIndex, string a_kIconName, string a_kIconBgName, int a_iEquipType, int a_iGradeType, int a_iAttributeType )
	{
		// a_iIndex must lie within 0..Count-1, otherwise the list indexer throws
		// ArgumentOutOfRangeException.
		m_kMatList[a_iIndex].SetActive( true );
		
		SetIcon( m_kMatList[a_iIndex], a_kIconName, a_kIconBgName, a_iEquipType, a_iGradeType, a_iAttributeType );
	}
	
	public void SetIcon( GameObject a_kObj, string a_kIconName, string a_kIconBgName, int a_iEquipType, int a_iGradeType, int a_iAttributeType )
	{
		// Find returns null when the object has no direct child with that name, and the
		// .gameObject access then throws NullReferenceException.
		UISprite mutable_kBg  	 = a_kObj.transform.Find( "BG" ).gameObject.GetComponent<UISprite>();
		UISprite mutable_kBg2 	 = a_kObj.transform.Find( "BG2" ).gameObject.GetComponent<UISprite>();
		UISprite mutable_kElement = a_kObj.transform.Find( "Element" ).gameObject.GetComponent<UISprite>();
		UISprite mutable_kIcon 	 = a_kObj.transform.Find( "Icon" ).gameObject.GetComponent<UISprite>();

		// 아틀라스 변경.
		
		mutable_kElement.gameObject.SetActive( true );
		
		// 펫일 경우.
		if ( 4 == a_iEquipType
		  || 5 == a_iEquipType )
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			// The Element child is turned on before this branch; only consumables and armor
			// hide it again.
			mutable_kElement.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName( a_iAttributeType );
		}
		else if ( 0 == a_iEquipType )	// 무기.
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			mutable_kElement.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName( a_iAttributeType );
		}
		else if ( 7 == a_iEquipType )	// 소모품.
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			mutable_kElement.gameObject.SetActive( false );
		}
		else	// 방어구.
		{
			mutable_kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			mutable_kElement.gameObject.SetActive( false );
		}

		mutable_kIcon.spriteName = a_kIconName;
		// BG depends on the equip and attribute types, while BG2 uses the supplied name as given.
		mutable_kBg.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName( a_iEquipType, a_iAttributeType );
		mutable_kBg2.spriteName = a_kIconBgName;
	}
	
	
	public void ShowEnforce()
	{
		if ( null != m_kShowEnforceDelegate )
		{
			// Runs synchronously in the caller's frame.
			m_kShowEnforceDelegate();
		}
	}
	
	public void OnFinishedSynthesisProduction()
	{
		if ( null != m_kFinishedDelegate )
		{
			m_kFinishedDelegate();
		}
	}
}
