/*
 * Fills an item icon prefab by finding direct children named "Icon", "IconBG", "IconBG2",
 * "IconAttribute", "Lv" and "PlusCount" on every call, then setting the UISlicedSprite or UILabel
 * on each. SetIcon chooses the atlas and sprite from the equip type, with placeholder sprites for
 * an empty name and a base-atlas case for the question mark. SetStoneIcon always uses the base
 * atlas and hides the attribute sprite. When an expected child is missing, a call returns early.
 */
using UnityEngine;

public class AfUIItemIconControl : MonoBehaviour
{
	
	/// <summary>
	/// The level and plus-count labels are written first, so they update even if the sprite
	/// overload returns early.
	/// </summary>
	public void SetIcon(string a_kIconName, string a_kIconBgName ,int iEquipType, int a_iGradeType,int a_iAttributeType, string a_kLv, string a_kPlusCount)
	{
		SetLv(a_kLv);
		SetPlusCount(a_kPlusCount);
		SetIcon(a_kIconName, a_kIconBgName, iEquipType, a_iGradeType, a_iAttributeType);
	}
	
	
	public void SetIcon(string a_kIconName, string a_kIconBgName ,int iEquipType, int a_iGradeType,int a_iAttributeType)
	{
		GameObject iconBg = null;
		GameObject iconBg2 = null;
		GameObject icon = null;
		GameObject iconAttribute = null;
		
		// Only direct children are searched; if two share a name, the later one wins.
		for(int i=0;i<gameObject.transform.childCount; i++)
		{
			if( transform.GetChild(i).name == "Icon" )
			{
				icon = transform.GetChild(i).gameObject;
			}
			else if( transform.GetChild(i).name == "IconBG" )
			{
				iconBg = transform.GetChild(i).gameObject;
			}
			else if( transform.GetChild(i).name == "IconBG2" )
			{
				iconBg2 = transform.GetChild(i).gameObject;
			}
			else if( transform.GetChild(i).name == "IconAttribute" )
			{
				iconAttribute = transform.GetChild(i).gameObject;
			}
		}		
		
		// All four children are required; if any is missing, nothing is changed.
		if(iconBg == null)
			return;
		
		if(icon == null)
			return;
		
		if(iconAttribute == null)
			return;

		if(iconBg2 == null)
			return;
		
		// These are activated before the component checks, so an early return below can leave them
		// visible. IconBG2 is not activated here.
		iconBg.SetActive(true);
		icon.SetActive(true);
		iconAttribute.SetActive(true);

		UISlicedSprite CompIconBg = iconBg.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite CompIconBg2 = iconBg2.GetComponentInChildren<UISlicedSprite>();		
		UISlicedSprite CompIcon = icon.GetComponentInChildren<UISlicedSprite>();		
		UISlicedSprite CompIconAttribute = iconAttribute.GetComponentInChildren<UISlicedSprite>();		
		
		if(CompIconBg == null)
			return;
		
		if(CompIcon == null)
			return;
		
		if(CompIconAttribute == null)
			return;
		
		if(CompIconBg2== null)
			return;
		
		// For an empty name, types 0 to 5 get a placeholder sprite from BaseIconAtlas, and other
		// types keep their previous sprite. Forcing iEquipType to 2 makes the background lookup
		// use type 2 and hides the attribute. For example, an empty name with type 4 shows
		// "i-con_empty_pet" with the attribute hidden.
		if(string.IsNullOrEmpty(a_kIconName))
		{
			CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			switch(iEquipType)
			{
				case 0:
					CompIcon.spriteName = "i-con_empty_weapon";
					break;
					
				case 1:
					CompIcon.spriteName = "i-con_empty_helmet";
					break;
					
				case 2:
					CompIcon.spriteName = "i-con_empty_armour";
					break;
					
				case 3:
					CompIcon.spriteName = "i-con_empty_bottom";
					break;
					
				case 4:
				case 5:
					CompIcon.spriteName = "i-con_empty_pet";
					break;
			}
			
			iEquipType = 2;
		}
		else 
		if("i-con_question-mark" == a_kIconName)
		{
			CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			CompIcon.spriteName = a_kIconName;
		}
		else 
		{
			// Uses the same type-to-atlas mapping as AfUIItemIconBtnControl.SetIcon.
			if(iEquipType == 4 || iEquipType == 5)
				CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else if(iEquipType == 0)
				CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else if( iEquipType == 7 )
				CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			else
				CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			
			CompIcon.spriteName = a_kIconName;
		}
		
		CompIconBg.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(iEquipType, a_iAttributeType);
		
		if(iEquipType == 0 || iEquipType == 4 || iEquipType == 5)
		{
			iconAttribute.SetActive(true);
			CompIconAttribute.spriteName =  MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
		}
		else
		{
			iconAttribute.SetActive(false);
		}

		CompIconBg2.spriteName = a_kIconBgName;
	}
	
	/// <summary>
	/// Unlike SetIcon, this activates nothing and never reads a_kIconBgName; IconBG2 always comes
	/// from GetIconBG2Name(0).
	/// </summary>
	public void SetStoneIcon(string a_kIconName, int iEquipType, int a_iGradeType, int a_iAttributeType)
	{
		GameObject iconBg = null;
		GameObject iconBg2 = null;
		GameObject icon = null;
		GameObject iconAttribute = null;
		
		for(int i=0;i<gameObject.transform.childCount; i++)
		{
			if( transform.GetChild(i).name == "Icon" )
			{
				icon = transform.GetChild(i).gameObject;
			}
			else 
			if( transform.GetChild(i).name == "IconBG" )
			{
				iconBg = transform.GetChild(i).gameObject;
			}
			else if( transform.GetChild(i).name == "IconBG2" )
			{
				iconBg2 = transform.GetChild(i).gameObject;
			}
			else if( transform.GetChild(i).name == "IconAttribute" )
			{
				iconAttribute = transform.GetChild(i).gameObject;
			}
		}		
		
		if(iconBg == null)
			return;
		
		if(icon == null)
			return;
		
		if(iconAttribute == null)
			return;
		
		if(iconBg2 == null)
			return;
		
		// Hidden before the component checks, so the attribute stays hidden even if a later check
		// returns.
		iconAttribute.SetActive(false);

		UISlicedSprite CompIconBg = iconBg.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite CompIconBg2 = iconBg2.GetComponentInChildren<UISlicedSprite>();		
		UISlicedSprite CompIcon = icon.GetComponentInChildren<UISlicedSprite>();		
		
		if(CompIconBg == null)
			return;
		
		if(CompIcon == null)
			return;
		
		if(CompIconBg2== null)
			return;
		
		CompIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
		
		CompIcon.spriteName = a_kIconName;
		
		CompIconBg.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(iEquipType,a_iAttributeType);
		CompIconBg2.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
	}
	
	
	public void SetPlusCount(string a_kPlusCount)
	{
		GameObject plusCount = GetPlusCountLabel();
		
		if( plusCount != null )
		{
			// Reads the UILabel on the PlusCount object itself, not on its children.
			UILabel kScript = plusCount.GetComponent<UILabel>();
			if( kScript != null )
			{
				kScript.text = a_kPlusCount;
			}
		}
	}
	
	public void SetLv(string a_kLv)
	{
		for(int i=0;i<gameObject.transform.childCount; i++)
		{
			// Stops at the first child named "Lv"; if none exists, the call does nothing.
			if( transform.GetChild(i).name == "Lv" )
			{
				GameObject Lv = transform.GetChild(i).gameObject;
				
				if( Lv != null )
				{
					UILabel kScript = Lv.GetComponent<UILabel>();
					if( kScript != null )
					{
						kScript.text = a_kLv;
					}
				}
				
				break;
			}
		}	
	}	
	
	public void PlayPlusCountAlphaAni(bool a_bAni)
	{
		GameObject plusCount = GetPlusCountLabel();
		
		if( plusCount != null )
		{
			TweenAlpha kScript = plusCount.GetComponent<TweenAlpha>();
			if( kScript != null )
			{
				// true plays the fade forward and false plays it in reverse.
				kScript.Play(a_bAni);
			}
		}
	}
	
	public void SetPlusCountAlpha(float a_fAlpha)
	{
		GameObject plusCount = GetPlusCountLabel();		
		if( plusCount != null )
		{
			// Unlike SetPlusCount this searches children too, and the result is used directly, so
			// PlusCount must have a UILabel.
			plusCount.GetComponentInChildren<UILabel>().alpha = a_fAlpha;
		}
	}
	
	/// <summary>
	/// Returns the first direct child named "PlusCount", or null.
	/// </summary>
	GameObject GetPlusCountLabel()
	{
		GameObject plusCount = null;
		for(int i=0;i<gameObject.transform.childCount; i++)
		{
			if( transform.GetChild(i).name == "PlusCount" )
			{
				plusCount = transform.GetChild(i).gameObject;
				break;
			}
		}
		
		return plusCount;
	}
	
	public void SetColor(Color a_kColor)
	{
		// Only widgets on active objects are recolored.
		UIWidget[] kWidget = gameObject.GetComponentsInChildren<UIWidget>();
		
		foreach(UIWidget w in kWidget)
		{
			w.color = a_kColor;
		}
	}
}
