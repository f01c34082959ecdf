/*
 * Shows one raid reward as an icon with two background layers and an optional element badge, plus
 * a type label and a reward text. The caller fills AfRaidRewardControlInfo and calls SetInfo,
 * which hands the fields to three setters. The reward kind steers both the icon and the text. The
 * default kind picks an icon atlas by equipment type and can show the element badge. Every other
 * kind uses the base atlas with a utility-chosen or stone icon. Reward text comes from the word
 * table, with the count put in place of the "1%" placeholder.
 */
using UnityEngine;

/// <summary>
/// Filled by the caller. Index, attribute, grade and equipment type default to -1, strings default
/// to empty, and level and count default to zero.
/// </summary>
public class AfRaidRewardControlInfo
{
    public eRewardIconType m_eRewardIconType;
    public int iItemLv;
    public int iRewardCount;
    public int iIndex = -1;
    public string kIconName = string.Empty;
    public string kIconBgName = string.Empty;
    public int iIconAttribute = -1;
    public int iGreade = -1;
    public int iEquipType = -1;
    public string kItemName = string.Empty;
    public string kRewardTypeName = string.Empty;
}

public class AfRaidRewardControl : MonoBehaviour 
{    
	public GameObject AImg_Icon;
	public GameObject AImg_IconBG;
    public GameObject AImg_IconBG2;
    public GameObject AImg_IconElement;
    public GameObject Label_Rewad;
    public GameObject Label_RewadType;

    public void SetInfo(AfRaidRewardControlInfo a_kInfo)
    {
        SetIcon(a_kInfo.m_eRewardIconType, a_kInfo.kIconName, a_kInfo.kIconBgName, a_kInfo.iEquipType, a_kInfo.iGreade, a_kInfo.iIconAttribute);
        SetRewardName(a_kInfo.kRewardTypeName);
        SetReward(a_kInfo.m_eRewardIconType, a_kInfo.kItemName, a_kInfo.iRewardCount, a_kInfo.iItemLv);
    }

    /// <summary>
    /// Unlike the label setters, this method reads all four icon objects and their sprites without
    /// checks, so the prefab must contain every one of them.
    /// </summary>
    void SetIcon(eRewardIconType eType, string a_kIconName, string a_kIconBgName, int a_iEquipType, int a_iGrade, int a_iElement)
    {
        if (eType == eRewardIconType.eDefault)
        {
			// Equipment type picks the atlas: 4 or 5 the pet atlas, 0 the weapon atlas, 7 the base
			// atlas, and any other value, including -1, the armor atlas. The atlas is assigned
			// before the sprite name because that name refers to a sprite inside the atlas.
			if( a_iEquipType == 4 || a_iEquipType == 5 )
			{
				AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if( a_iEquipType == 0 )
			{
				AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else if( a_iEquipType == 7 )
			{
				AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}
			else
			{
            	AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
			}			
			AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
            // The inner background comes from the utility using equipment type and element. The
            // outer layer uses the background name from the info as given.
            AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(a_iEquipType, a_iElement);
			AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconBgName;

            // Only types 0, 4 and 5 show the element badge. For other types it is hidden
            // explicitly, so a reused control does not keep an old badge.
            if (a_iEquipType == 0 || a_iEquipType == 4 || a_iEquipType == 5)
            {
                AImg_IconElement.SetActive(true);
                AImg_IconElement.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iElement);
            }
            else
            {
                AImg_IconElement.SetActive(false);
            }
        }
        else
        {
            // Non-default kinds never show the element badge and always draw from the base atlas.
            AImg_IconElement.SetActive(false);

            AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
            // Evolution stones keep the icon name from the info and get a grade-based background.
            // Other kinds get their icon from the utility by kind and a fixed box background.
            if (eType == eRewardIconType.eEvolutionStone)
            {
                AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
                AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetStoneIconBGName(a_iGrade);
            }
            else
            {
                AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetRewardIconName(eType);
                AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX";
            }

            // The outer background for every non-default kind comes from the utility, called with
            // argument 0.
            AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);           
        }
    }

    void SetRewardName(string a_kName)
    {
        if (Label_RewadType == null)
        {
            return;
        }
        UILabel kLabel = Label_RewadType.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        kLabel.text = a_kName;
    }

    void SetReward(eRewardIconType eType, string a_kName, int a_iCount, int a_iLv)
    {
        if (Label_Rewad == null)
        {
            return;
        }
        UILabel kLabel = Label_Rewad.GetComponentInChildren<UILabel>();
        if (kLabel == null)
        {
            return;
        }
        string kValues = string.Empty;
        // Example: a coin reward of 500 takes the coin template and replaces every "1%" with
        // "500". A default item at level 3 reads name, space, the level word, then "3". A level of
        // zero or less leaves out the level part, and kinds not listed leave the label empty.
        switch (eType)
        {
            case eRewardIconType.eDefault:
                kValues = a_kName;
                if( a_iLv > 0 )
                {
                    kValues += " ";
                    kValues += MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
                    kValues += a_iLv.ToString();
                }                
                break;
            case eRewardIconType.eCoin:
                kValues = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(163);
                kValues = kValues.Replace("1%", a_iCount.ToString());
                break;
            case eRewardIconType.eJewel:
                kValues = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(164);
                kValues = kValues.Replace("1%", a_iCount.ToString());
                break;
            case eRewardIconType.eFriendPoint:
                kValues = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(165);
                kValues = kValues.Replace("1%", a_iCount.ToString());
                break;
            case eRewardIconType.eEvolutionStone:
                kValues = a_kName;
                break;
        }
        kLabel.text = kValues;
    }
}
