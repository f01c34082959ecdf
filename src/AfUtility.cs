/*
 * Gathers helpers shared by the game's UI and rendering code. It holds enums that renumber the
 * global item, sort and material enums, and lookups that turn codes into display text from
 * AfGlobalData's output word table or into sprite names. It also builds relative-time strings from
 * Unix timestamps, computes enhancement coin cost, judges evolution readiness from inventory and
 * evolution tables, loads base64 texture files, shifts colour hue and reads an element damage
 * table. Most string lookups start from an empty local and return it unchanged when no case
 * matches, so an unknown code yields an empty string rather than an error.
 */
using System.Text;
using UnityEngine;
using System.Security.Cryptography;

using DG.Tweening;

using Jboy;
using System;

/// <summary>
/// Instance methods are reached through AfGlobalData.Instance.m_kUtility, as LoadUITexture does;
/// RecursiveFindChild and ConvertFrameToAnimationTime are static and need no instance.
/// </summary>
public class AfUtility
{
	// 장착 부위 (아이템 테이블의 번호, eEquipType과 같다). 아이콘 테두리와 진화 판정에 쓴다.
	public enum eEquipType
	{
		/// <summary>
		/// GetIconBGName gives eNone the same element-coloured box as pets and groups.
		/// </summary>
		eNone	= -1,
		Weapon	= (int)global::eEquipType.eEquipType_Weapon,
		Head	= (int)global::eEquipType.eEquipType_Head,
		Body	= (int)global::eEquipType.eEquipType_Body,
		Hand	= (int)global::eEquipType.eEquipType_Pant,
		ePet	= (int)global::eEquipType.eEquipType_Pet1,
		eGroup	= (int)global::eEquipType.eEquipType_Pet2,
		/// <summary>
		/// Unlike its neighbours this value is a fixed number rather than a global enum member;
		/// GetIconBGName gives it the plain item_general_BOX sprite.
		/// </summary>
		eStone	= 6,									// 진화석
		Othre	= (int)global::eEquipType.eMaterials,		// 강화 재료
	}

	public enum eItemEquipType
	{
		Weapon	= (int)global::eEquipType.eEquipType_Weapon,
	}

	// 아이템 목록 정렬 (eSortType의 번호)
	public enum eSortType
	{
		AttackValue		= (int)global::eSortType.eSortType_Attack,
		Favor			= (int)global::eSortType.eSortType_Like,
		New				= (int)global::eSortType.eSortType_AcquireTime,
		Level			= (int)global::eSortType.eSortType_Lv,
		Grade			= (int)global::eSortType.eSortType_Grade,
		Initial			= (int)global::eSortType.eSortType_Attribute,
		ItemType		= (int)global::eSortType.eSortType_Type,
		DefenseValue	= (int)global::eSortType.eSortType_Hp,
		Price			= (int)global::eSortType.eSortType_PercentSell,
		PetPower		= (int)global::eSortType.eSortType_Exp,
		Limited			= (int)global::eSortType.eSortType_Evolve,
	}

	// 강화 재료 목록 정렬 (eEnhanceMaterialsSortType의 번호)
	public enum eMateriaSortType
	{
		All			= (int)eEnhanceMaterialsSortType.eAcquireTime,
		Favorite	= (int)eEnhanceMaterialsSortType.eType,
		GiftGrade3	= (int)eEnhanceMaterialsSortType.eEnhanceType_Item2,
		GiftGrade4	= (int)eEnhanceMaterialsSortType.eEnhanceType_Item4,
		GiftGrade5	= (int)eEnhanceMaterialsSortType.eEnhanceType_Item6,
		Material	= (int)eEnhanceMaterialsSortType.eEnhance,
	}

	public enum eMaterialType
	{
		Item,
		Material,
	}

	// 강화 재료 인덱스 구간: Gift..Star 아이템 플러스, Star..Skill 펫 스킬, Skill 이상 아이템 스킬
	public enum eMaterialsType
	{
		Gift	= (int)eItemValue.eIV_Item_Plus,
		Star	= (int)eItemValue.eIV_Pet_ActiveSkill,
		Skill	= (int)eItemValue.eIV_Item_Skill,
	}

	// 강화 결과 (서버의 성공 종류)
	public enum eSynthesisSuccessType
	{
		Success = 1,
		Great,
		SuperGreat,
	}

	// 재료 목록을 나누는 등급 (펫 합성과 같이 0..2, 3..4, 5 이상)
	public enum eItemGradeType
	{
		Gradetype4	= 3,
		Gradetype6	= 5,
	}

	public enum eItemPlus
	{
		WeaponMax	= (int)eDefEnum.eMax_WeaponPlus,
		DefenseMax	= (int)eDefEnum.eMax_DefensePlus,
	}

	public enum eItemEnhance
	{
		CountMax	= (int)eDefEnum.eMax_MateriaCount,
	}

	// 일괄 감정의 "kind": 무기, 방어구
	public enum eIdentifyAllType
	{
		Equip	= 1,
		Defense	= 2,
	}

	/// <summary>
	/// Each component is about 1/sqrt(3), so this is the unit vector along the grey axis (1,1,1);
	/// HueShift rotates colours around it.
	/// </summary>
	Vector3 _root3 = new Vector3(0.57735f, 0.57735f, 0.57735f);

	//					            Fire           Water,         Wind,          Earth,         Dark,          Light
	float[,]                _elementCorrelation = {{1.0f, 0.5f, 1.0f, 2.0f, 1.0f, 1.0f},  // Fire
	                                                {2.0f, 1.0f, 0.5f, 1.0f, 1.0f, 1.0f},  // Water
	                                                {1.0f, 2.0f, 1.0f, 0.5f, 1.0f, 1.0f},  // Wind
	                                                {0.5f, 1.0f, 2.0f, 1.0f, 1.0f, 1.0f},  // Earth
	                                                {1.0f, 1.0f, 1.0f, 1.0f, 0.5f, 2.0f},  // Dark
	                                                {1.0f, 1.0f, 1.0f, 1.0f, 2.0f, 0.5f}}; // Light

	/// <summary>
	/// Codes 0 to 5 read fixed output-word ids, with 4 and 5 sharing one word; any other code,
	/// including eNone (-1) and eStone (6), returns an empty string.
	/// </summary>
	public string GetEquipTypeName(int a_iEquipType)
	{
		string kName = string.Empty;
		
		switch(a_iEquipType)
		{
		case 0:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(82);
			break;
		case 1:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(29);
			break;
		case 2:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(30);
			break;
		case 3:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(31);
			break;
		case 4:
		case 5:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(32);
			break;
		}
		
		return kName;
	}

	/// <summary>
	/// Codes 0 to 10 read words 33 to 43 in order, code 11 reads word 241, and any other code
	/// returns an empty string.
	/// </summary>
	public string GetSortName(int a_iSortType)
	{
		string kName = string.Empty;

		switch(a_iSortType)
		{
		case 0:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(33);
			break;
		case 1:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(34);
			break;
		case 2:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(35);
            break;
		case 3:
							kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(36);
							break;
		case 4:
							kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(37);
													break;
		case 5:
													kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(38);
													break;
		case 6:
													kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(39);
													break;
		case 7:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(40);
			break;
		case 8:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(41);
			break;
		case 9:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(42);
			break;
		case 10:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(43);
			break;
		case 11:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(241);
			break;		
		}
		
		return kName;
	}

	/// <summary>
	/// Codes 0 and 1 reuse the words that GetSortName shows for codes 2 and 6; codes 2 to 7 and 9
	/// all share word 270, and any other code returns an empty string.
	/// </summary>
	public string GetEnhaceMaterialsSortName(int a_iSortType)
	{
		string kName = string.Empty;
		
		switch(a_iSortType)
		{
		case 0:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(35);
			break;
		case 1:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(39);
			break;
		case 2:
		case 3:
		case 4:
		case 5:
		case 6:
		case 7:
        case 9:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(270);
			break;		
		}
		
		return kName;
	}

	/// <summary>
	/// Appends the number to the prefix word 19, so level 7 of 50 gives that prefix followed by
	/// "7"; at max level the literal "MaxLv" replaces the prefix entirely.
	/// </summary>
	public string GetLvString(int a_iLv, int a_iMaxLv)
	{
		string kLvString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(19);
	
		if (a_iLv == a_iMaxLv)
		{
			kLvString = "MaxLv";
		}
		else
		{
			kLvString += a_iLv;
		}
	
		return kLvString;
	}

	/// <summary>
	/// Returns -1 when the guid is not in the inventory, eET_No when the index has no evolution
	/// entry, and otherwise eET_Ok or eET_NoCondition. Pet and group types look in pet data, and
	/// every other type looks in item data.
	/// </summary>
	public int GetEvolutionType(int a_iEquipType, long a_lGuid)
	{
		int iEvolutionType = -1;
		AfEvolutionData kEvolutionData = null;

		// Pet and group slots both resolve through pet inventory and the pet evolution table;
		// every other type uses item data.
		if ((a_iEquipType == (int)eEquipType.ePet) || (a_iEquipType == (int)eEquipType.eGroup))
		{
			AfPetData kData = AfGlobalData.Instance.m_kInventoryManager.GetPetData(a_lGuid);
			
			if (kData == null)
				return iEvolutionType;
			
			kEvolutionData = AfGlobalData.Instance.m_kPetEvolutionData.GetEvolutionData(kData.m_iIndex);
		}
		else
		{
			AfItemData kData = AfGlobalData.Instance.m_kInventoryManager.GetItemData(a_lGuid);
			
			if (kData == null)
				return iEvolutionType;
			
			kEvolutionData = AfGlobalData.Instance.m_kEvolutionData.GetEvolutionData(kData.m_iIndex);
		}

		if (kEvolutionData == null)
		{
			iEvolutionType = (int)eEvolutionType.eET_No;
		}
		else
		{
			bool bStone = true;
			// The material list and count list are read in parallel by index, so the count list
			// must be at least as long as the material list. The first material held below its
			// needed count ends the check.
			for (int ai = 0; ai < kEvolutionData.m_kEvolutionMateriaList.Count; ++ai)
			{
				AfEvolutionStoneData kStoneData = AfGlobalData.Instance.m_kInventoryManager.GetEvolutionStoneData(kEvolutionData.m_kEvolutionMateriaList[ai]);
				if (kStoneData.iCount < kEvolutionData.m_kEvolutionMateriaCountList[ai])
				{
					bStone = false;
					break;
				}
			}

			// Enough stones is not sufficient: the pet or item must also be at its max level. For
			// example, with 3 of 3 stones held but level 49 of 50, the result is eET_NoCondition.
			if ((a_iEquipType == (int)eEquipType.ePet) || (a_iEquipType == (int)eEquipType.eGroup))
			{
				AfPetData kData = AfGlobalData.Instance.m_kInventoryManager.GetPetData(a_lGuid);
				if (kData.m_iLv != kData.m_iMaxLv)
				{
					bStone = false;
				}
			}
			else
			{
				AfItemData kData = AfGlobalData.Instance.m_kInventoryManager.GetItemData(a_lGuid);
				if (kData.m_iLv != kData.m_iMaxLv)
				{
					bStone = false;
				}
			}

			iEvolutionType = (bStone) ? (int)eEvolutionType.eET_Ok : (int)eEvolutionType.eET_NoCondition;
		}
		
		return iEvolutionType;
	}

	/// <summary>
	/// Returns an empty string for any value that is not one of the six elements.
	/// </summary>
	public string GetAttributeIconName(int a_iAttributeType)
	{
		string kName = string.Empty;

		switch(a_iAttributeType)
		{
		case (int)eElementType.eDark:
			kName = "i-con_Dark";
			break;
		case (int)eElementType.eEarth:
			kName = "i-con_Earth";
			break;
		case (int)eElementType.eFire:
			kName = "i-con_Fire";
			break;
		case (int)eElementType.eLight:
			kName = "i-con_Light";
			break;
		case (int)eElementType.eWater:
			kName = "i-con_Water";
			break;
		case (int)eElementType.eWind:
			kName = "i-con_Wind";
			break;
		}

		return kName;
	}

	public string GetRewardIconName(eRewardIconType a_eType)
	{
		string kName = string.Empty;
		
		switch(a_eType)
		{
		case eRewardIconType.eCoin :
			kName = "mail_coin_icon";
			break;
		case eRewardIconType.eJewel :
			kName = "mail_stone_icon";
			break;
		case eRewardIconType.eFriendPoint :
			kName = "mail_friendship_icon";
            break;
		}

		return kName;
	}
	
	/// <summary>
	/// Grades below 3 get the _s box, grades 3 and 4 the _v box, and 5 or above the plain box,
	/// matching the 3 and 5 boundaries in eItemGradeType.
	/// </summary>
	public string GetStoneIconBGName(int a_iGrade)
	{
		string kName = string.Empty;
		
		if (a_iGrade < 3)
		{
			kName = "item_general_BOX_s";
		}
		else if (a_iGrade < 5)
		{
			kName = "item_general_BOX_v";
		}
		else
		{
			kName = "item_general_BOX";
		}
		
		return kName;
	}

	/// <summary>
	/// Only eNone, pet and group get an element-coloured box, and an unknown element leaves them
	/// empty. Stones get the plain box, and every other equip type gets the _s box whatever its
	/// element.
	/// </summary>
	public string GetIconBGName(int a_iEquipType, int a_iElement)
	{
		string kName = string.Empty;

		if ((a_iEquipType == (int)eEquipType.eNone) ||
		    (a_iEquipType == (int)eEquipType.ePet) ||
		    (a_iEquipType == (int)eEquipType.eGroup))
		{
			switch(a_iElement)
			{
			case (int)eElementType.eDark:
				kName = "box_item_dark";
				break;
			case (int)eElementType.eEarth:
				kName = "box_item_earth";
				break;
			case (int)eElementType.eFire:
				kName = "box_item_fire";
				break;
			case (int)eElementType.eLight:
				kName = "box_item_light";
				break;
			case (int)eElementType.eWater:
				kName = "box_item_water";
				break;
			case (int)eElementType.eWind:
				kName = "box_item_wind";
				break;
			}
		}
		else if ((a_iEquipType == (int)eEquipType.eStone))
		{
			kName = "item_general_BOX";
        }
		else
		{
			kName = "item_general_BOX_s";
        }

		return kName;
	}

	/// <summary>
	/// Unlike the other icon lookups, this starts from a default sprite, so an unknown element
	/// still gets a background.
	/// </summary>
	public string GetIconBG2Name(int a_iAttributeType)
	{
		string kName = "iconbg_defult";
		
		switch(a_iAttributeType)
		{
		case (int)eElementType.eDark:
			kName = "iconbg_dark";
			break;
		case (int)eElementType.eEarth:
			kName = "iconbg_earth";
			break;
		case (int)eElementType.eFire:
			kName = "iconbg_fire";
			break;
		case (int)eElementType.eLight:
			kName = "iconbg_light";
			break;
		case (int)eElementType.eWater:
			kName = "iconbg_water";
			break;
		case (int)eElementType.eWind:
			kName = "iconbg_wind";
			break;
		}
		
		return kName;
	}

	/// <summary>
	/// Expects "r,g,b" with 0 to 255 parts, so "255,128,0" gives (1, 0.502, 0). Alpha stays 1 from
	/// Color.white, and an empty string returns white. Fewer than three parts throws
	/// IndexOutOfRangeException, and float.Parse follows the current culture.
	/// </summary>
	public Color GetColor(string a_kColor)
	{
		Color kColor = Color.white;
		if (a_kColor.Length > 0)
		{
			string[] kSplit = a_kColor.Split(',');
			kColor.r = float.Parse(kSplit[0]) / 255;
			kColor.g = float.Parse(kSplit[1]) / 255;
			kColor.b = float.Parse(kSplit[2]) / 255;
		}
		return kColor;
	}

	/// <summary>
	/// Only the largest non-zero unit is shown, because TimeSpan.Hours and Minutes are components,
	/// not totals. So 1 day 5 hours shows "1" days. The result is word 117, a space, the count, the
	/// unit word, a space and word 118. Under a minute, or for a timestamp in the future, it drops
	/// word 117 and gives word 159, a space and word 118.
	/// </summary>
	public string GetLastPlayTime(uint a_iLastPlayTime)
	{
		DateTime kToday = DateTime.Now;
		DateTime kLastPlayConvert = ConvertTimestampToDateTime(a_iLastPlayTime);
	
		string kString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(117);
		string kSeparatorString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(118);
	
		TimeSpan kSubTime = kToday.Subtract(kLastPlayConvert);
	
		if (kSubTime.Days > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(114);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Days.ToString() + kSeparatorString;
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kString + kSeparatorString;
	
			return kSeparatorString;
		}
		else if (kSubTime.Hours > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(112);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Hours.ToString() + kSeparatorString;
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kString + kSeparatorString;
	
			return kSeparatorString;
		}
		else if (kSubTime.Minutes > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(113);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Minutes.ToString() + kSeparatorString;
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kString + kSeparatorString;
	
			return kSeparatorString;
		}
		else
		{
			string kTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(159);
			kTime = kTime + " ";
			kSeparatorString = kTime + kSeparatorString;
	
			return kSeparatorString;
		}
	}

	/// <summary>
	/// Builds the same unit choice and ordering as GetLastPlayTime without the leading word 117.
	/// For example, 3 days gives "3", the day word, a space and word 118.
	/// </summary>
	public string GetReceiveTime(uint a_iReceiveTime)
	{
		DateTime kToday = DateTime.Now;
		DateTime kConvertReceive = ConvertTimestampToDateTime(a_iReceiveTime);
		
		string kSeparatorString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(118);
		
		TimeSpan kSubTime = kToday.Subtract(kConvertReceive);
		
		if (kSubTime.Days > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(114);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Days.ToString() + kSeparatorString;
			return kSeparatorString;
		}
		else if (kSubTime.Hours > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(112);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Hours.ToString() + kSeparatorString;
			return kSeparatorString;
		}
		else if (kSubTime.Minutes > 0)
		{
			string kDsep = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(113);
			kSeparatorString = " " + kSeparatorString;
			kSeparatorString = kDsep + kSeparatorString;
			kSeparatorString = kSubTime.Minutes.ToString() + kSeparatorString;
			return kSeparatorString;
		}
		else
		{
			string kTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(159);
			kTime = kTime + " ";
			kSeparatorString = kTime + kSeparatorString;
			return kSeparatorString;
		}
	}

	/// <summary>
	/// Counts down to the end date and joins word 115, the count and the unit word with no spaces.
	/// Less than a minute remaining, or an end already passed, returns an empty string.
	/// </summary>
	public string GetEventEndTime(DateTime a_kEndDateTime)
	{
		string kEndTime = string.Empty;

		TimeSpan kSubTime = a_kEndDateTime.Subtract(DateTime.Now);
	
		if (kSubTime.Days > 0)
		{
			kEndTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(115);
			string kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(114);
	
			kEndTime = string.Format("{0}{1}{2}", kEndTime, kSubTime.Days.ToString(), kTimeString);
	
			return kEndTime;
		}
		else if (kSubTime.Hours > 0)
		{
			kEndTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(115);
			string kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(112);
	
			kEndTime = string.Format("{0}{1}{2}", kEndTime, kSubTime.Hours.ToString(), kTimeString);
	
			return kEndTime;
		}
		else if (kSubTime.Minutes > 0)
		{
			kEndTime = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(115);
			string kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(113);
	
			kEndTime = string.Format("{0}{1}{2}", kEndTime, kSubTime.Minutes.ToString(), kTimeString);
	
			return kEndTime;
		}

		return kEndTime;
	}

	/// <summary>
	/// Past one day, the send date's year, month and day replace the "1%", "2%" and "3%"
	/// placeholders in word 156. Past one hour, the hour count replaces "1%" in word 157. Otherwise
	/// 31 to 59 minutes give word 158, and 30 or fewer, including negative spans, give word 159.
	/// </summary>
	public string GetSendNoteTime(uint a_iSendTime)
	{
		DateTime kToday = DateTime.Now;
		DateTime kConvertSend = ConvertTimestampToDateTime(a_iSendTime);
		
		TimeSpan kSubTime = kToday.Subtract(kConvertSend);

		string kTimeString = string.Empty;

		if (kSubTime.Days > 0)
		{
			kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(156);
			kTimeString = kTimeString.Replace("1%", kConvertSend.Year.ToString());
			kTimeString = kTimeString.Replace("2%", kConvertSend.Month.ToString());
			kTimeString = kTimeString.Replace("3%", kConvertSend.Day.ToString());
			return kTimeString;
		}
		else if (kSubTime.Hours > 0)
		{
			kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(157);
			kTimeString = kTimeString.Replace("1%", kSubTime.Hours.ToString());
			return kTimeString;
		}
		else if (kSubTime.Minutes > 30)
		{
			kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(158);
			return kTimeString;
		}
		else if (kSubTime.Minutes <= 30)
		{
			kTimeString = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(159);
			return kTimeString;
		}

		return kTimeString;
	}

	/// <summary>
	/// Maps a sort code to the label an item cell shows; codes outside 0 to 10 keep the eLvType
	/// default.
	/// </summary>
	public AfItemInfo.eLabelType GetLabelType(int a_iSortType)
	{
		AfItemInfo.eLabelType kType = AfItemInfo.eLabelType.eLvType;
		
		switch(a_iSortType)
		{
		case 1:
		case 2:
		case 3:
		case 5:
		case 6:
		case 10:
			kType = AfItemInfo.eLabelType.eLvType;
			break;
		case 4:
			kType = AfItemInfo.eLabelType.eGrade;
			break;
		case 0:
		case 7:
		case 8:
		case 9:
			kType = AfItemInfo.eLabelType.eValus;
			break;
		}
		
		return kType;
	}

	/// <summary>
	/// Reuses word ids from GetSortName's table in a different order for the five friend sort
	/// codes; other codes return an empty string.
	/// </summary>
	public string GetFriendSortName(int a_iSrotType)
	{
		string kName = string.Empty;

		switch(a_iSrotType)
		{
		case 0:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(35);
			break;
		case 1:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(33);
			break;
		case 2:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(40);
			break;
		case 3:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(36);
			break;
		case 4:
			kName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(38);
			break;
		}
		
		return kName;
	}

	/// <summary>
	/// Cost is lv × base coin × grade factor × pet-or-item factor × material count, truncated to
	/// int. The grade factor is grade × m_fGrade when m_fGrade is above 1, else grade × m_fGrade +
	/// 1. For example, lv 10, base 100, grade 3, m_fGrade 0.5, item factor 1.2 and 2 materials:
	/// 1000 × 2.5 = 2500, × 1.2 = 3000, × 2 = 6000.
	/// </summary>
	public int	GetEnhanceNeedCoin(int a_iLv, int a_iGrade, bool a_bPet, int a_iMatCount)
	{
		float fNeedCoin = (float)a_iLv * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_iBaseCoin;
		if (MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_fGrade > 1)
		{
			fNeedCoin *= a_iGrade * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_fGrade;
		}
		else
		{
			fNeedCoin *= a_iGrade * MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_fGrade + 1;
		}

		if (a_bPet)
		{
			fNeedCoin *= MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_fPet;
		}
		else
		{
			fNeedCoin *= MonoSingletonPersistent<AfEnhanceCoinTable>.Instance.m_fItem;
		}

		fNeedCoin *= a_iMatCount;

		return (int)fNeedCoin;
	}

	/// <summary>
	/// Inverse of GetTutorialStepString; the two switches must keep identical strings, including
	/// "INHANCE", or a step will not survive a round trip. Unknown text gives eNone.
	/// </summary>
	public eTutorialType GetTutorialStep(string kName)
	{
		eTutorialType eStep = eTutorialType.eNone;

		switch (kName)
		{
			case "NONE":		eStep = eTutorialType.eNone;		break;
			case "INTRO":		eStep = eTutorialType.eIntro;		break;
			case "BATTLE":		eStep = eTutorialType.eBattle;		break;
			case "GACHA":		eStep = eTutorialType.eGacha;		break;
			case "INHANCE":		eStep = eTutorialType.eEnhance;		break;
			case "NICKNAME":	eStep = eTutorialType.eNickName;	break;
			case "END":			eStep = eTutorialType.eEnd;			break;
		}

		return eStep;
	}

	public string GetTutorialStepString(eTutorialType eStep)
	{
		string kStepString = string.Empty;

		switch (eStep)
		{
			case eTutorialType.eNone:		kStepString = "NONE";		break;
			case eTutorialType.eIntro:		kStepString = "INTRO";		break;
			case eTutorialType.eBattle:		kStepString = "BATTLE";		break;
			case eTutorialType.eGacha:		kStepString = "GACHA";		break;
			case eTutorialType.eEnhance:	kStepString = "INHANCE";	break;
			case eTutorialType.eNickName:	kStepString = "NICKNAME";	break;
			case eTutorialType.eEnd:		kStepString = "END";		break;
		}

		return kStepString;
	}

	/// <summary>
	/// Event types 1 to 6 read words 106 to 111; any other type returns an empty string.
	/// </summary>
	public string GetEventName(int a_iEventType)
	{
		string kEventName = string.Empty;
	
		switch(a_iEventType)
		{
			case 1:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(106);
				break;
	
			case 2:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(107);
				break;
	
			case 3:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(108);
				break;

			case 4:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(109);
				break;

			case 5:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(110);
				break;
			
			case 6:
				kEventName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(111);
				break;
		}
	
		return kEventName;
	}

	/// <summary>
	/// Treats the value as seconds since the Unix epoch in UTC and converts the result to the
	/// device's local time; a uint cannot express times before the epoch.
	/// </summary>
	public DateTime ConvertTimestampToDateTime (uint timeStamp)
	{
		DateTime baseDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		DateTime convertTime = baseDateTime.AddSeconds(timeStamp);
		return convertTime.ToLocalTime();
	}

	/// <summary>
	/// Each decoded byte is lowered by 99 when crypto is true, wrapping through the byte cast (10
	/// becomes 167), before the bytes become text in the given encoding. Input that is not valid
	/// base64 throws FormatException.
	/// </summary>
	public string ConvertBase64ToString(string input, System.Text.Encoding encoding, bool crypto)
	{
		byte[] result = System.Convert.FromBase64String(input);

		if (crypto)
		{
			for (int ai = 0; ai < result.Length; ++ai)
			{
				result[ai] = (byte)(result[ai] - 99);
			}
		}

		return encoding.GetString(result);
	}

	/// <summary>
	/// Does the same decode and shift as ConvertBase64ToString, then treats the resulting text as
	/// base64 again and returns the bytes of that second decode; LoadUITexture depends on this
	/// two-stage layout.
	/// </summary>
	public byte[] ConvertBase64ToByte(string input, System.Text.Encoding encoding, bool crypto)
	{
		byte[] result = System.Convert.FromBase64String(input);
		
		if (crypto)
		{
			for (int ai = 0; ai < result.Length; ++ai)
			{
				result[ai] = (byte)(result[ai] - 99);
			}
		}
		
		return System.Convert.FromBase64String(encoding.GetString(result));
	}

#region ChangeHueByShader
	/// <summary>
	/// Swaps the material to the named shader and passes both hue integers as the float properties
	/// _MainHue and _MaskHue.
	/// </summary>
	public void	SetCharacterShader(Material mat, int mainHue, int maskHue)
	{
		mat.shader = Shader.Find("Seltevan/CharacterForEditor");
		mat.SetFloat("_MainHue", (float)mainHue);
		mat.SetFloat("_MaskHue", (float)maskHue);
	}

	/// <summary>
	/// Produces a new texture with the base's size and format, plus mipmaps. With a mask, a pixel
	/// whose mask red exceeds 0.1 is shifted by baseHue and the rest by maskHue; without a mask
	/// every pixel uses baseHue. The mask must be at least as large as the base, and Apply uploads
	/// the pixels at the end.
	/// </summary>
	Texture2D ColorShift(Texture2D baseTex, int baseHue, Texture2D maskTex, int maskHue)
	{
		Texture2D tex = new Texture2D(baseTex.width, baseTex.height, baseTex.format, true);
		
		for (int y = 0; y < baseTex.height; ++y)
		{
			for (int x = 0; x < baseTex.width; ++x)
			{
				if (maskTex != null)
				{
					Color baseColor = baseTex.GetPixel(x, y);
					Color maskColor = maskTex.GetPixel(x, y);
					float hue = (maskColor.r > 0.1f ? (float)baseHue : (float)maskHue);

					tex.SetPixel(x, y, HueShift(baseColor, hue));
				}
				else
				{
					Color color = baseTex.GetPixel(x, y);
					tex.SetPixel(x, y, HueShift(color, (float)baseHue));
				}
			}
		}
		
		tex.Apply();
		return tex;
	}

	/// <summary>
	/// Builds the rotation matrix of a quaternion that turns colours by hue degrees about the grey
	/// axis, which is why the angle is halved. At hue 0 the sine terms vanish, diag is 0.5 and the
	/// matrix is the identity. The input alpha is replaced by 1, and channels are not clamped.
	/// </summary>
	Color HueShift(Color RGB, float hue)
	{
		float angle = Mathf.Deg2Rad * 0.5f * hue;
		
		Vector3 U, V, W;
		U = _root3 * Mathf.Sin(angle);
		V = new Vector3(U.y, U.z, U.x);
		W = new Vector3(U.z, U.x, U.y);
		
		Vector3 VW = new Vector3(V.x * W.x, V.y * W.y, V.z * W.z);
		
		Vector3 UU = new Vector3(U.x * U.x, U.y * U.y, U.z * U.z);
		Vector3 VV = new Vector3(UU.y, UU.z, UU.x);
		UU += VV;
		
		Vector3 vcos = U * Mathf.Cos(angle);
		
		Vector3 diag = new Vector3(1.0f / 2.0f, 1.0f / 2.0f, 1.0f / 2.0f) - UU;
		Vector3 plus = VW + vcos;
		Vector3 minus = VW - vcos;
		
		Matrix4x4 mat = new Matrix4x4();
		mat.SetRow(0, new Vector4(diag.x * 2, minus.z * 2, plus.y * 2, 0));
		mat.SetRow(1, new Vector4(plus.z * 2, diag.y * 2, minus.x * 2, 0));
		mat.SetRow(2, new Vector4(minus.y * 2, plus.x * 2, diag.z * 2, 0));
		mat.SetRow(3, new Vector4(0, 0, 0, 0));
		
		Vector4 c = new Vector4(RGB.r, RGB.g, RGB.b, 0);
		c = mat * c;
		
		return new Color(c.x, c.y, c.z, 1.0f);
	}
#endregion

	/// <summary>
	/// Expects h in degrees and s and v in 0 to 1; i picks the 60-degree sector and ff the position
	/// inside it. For example, h 90, s 1 and v 1 gives H 1.5, i 1, ff 0.5, p 0 and q 0.5, so the
	/// colour is (0.5, 1, 0).
	/// </summary>
	Color ColorFromHSV(float h, float s, float v)
	{
		if (s == 0)
			return new Color(v, v, v, 1);
		
		float H = h / 60.0f;
		int i = (int)H;
		float ff = H - i;
		
		float p = v * (1 - s);
		float q = v * (1 - (s * ff));
		float t = v * (1 - (s * (1 - ff)));
		
		Color kColor = new Color(0, 0, 0, 1);
		
		switch (i)
		{
			case 0:
			{
				kColor.r = v;
				kColor.g = t;
				kColor.b = p;
				break;
			}
				
			case 1:
			{
				kColor.r = q;
				kColor.g = v;
				kColor.b = p;
				break;
			}
				
			case 2:
			{
				kColor.r = p;
				kColor.g = v;
				kColor.b = t;
				break;
			}
				
			case 3:
			{
				kColor.r = p;
				kColor.g = q;
				kColor.b = v;
				break;
			}
				
			case 4:
			{
				kColor.r = t;
				kColor.g = p;
				kColor.b = v;
				break;
			}
				
			default:
			{
				kColor.r = v;
				kColor.g = p;
				kColor.b = q;
				break;
			}
		}
		
		return kColor;
	}

	/// <summary>
	/// Black and greys return s 0 and h -1. Otherwise hue is read from whichever channel is largest
	/// and scaled to degrees. For example, (1, 0.5, 0) gives 0.5 × 60 = 30, and (1, 0, 0.5) gives
	/// -30, which wraps to 330.
	/// </summary>
	void ColorToHSV(Color color, out float h, out float s, out float v)
	{
		
		float min = Mathf.Min(Mathf.Min(color.r, color.g), color.b);
		float max = Mathf.Max(Mathf.Max(color.r, color.g), color.b);
		float delta = max - min;
		v = max;
		
		if (Mathf.Approximately(max, 0)) {
			s = 0;
			h = -1;
			return;
		} else {
			s = delta / max;
		}
		
		if (Mathf.Approximately(min, max)) {
			v = max;
			s = 0;
			h = -1;
			
			return;
		}
		
		if (Mathf.Abs(color.r - max) < float.Epsilon) {
			h = (color.g - color.b) / delta;
		} else if (Mathf.Abs(color.g - max) < float.Epsilon) {
			h = 2 + (color.b - color.r) / delta;
		} else {
			h = 4 + (color.r - color.g) / delta;
		}
		
		h *= 60f;
		if (h < 0f) {
			h += 360f;
		}
	}

	/// <summary>
	/// Row is the attacker and column the target, each found by the element's value minus 1 in the
	/// table's labelled order. So Fire against Earth reads row 0, column 3, which is 2.0, and Fire
	/// against Water reads 0.5. Values outside the six rows throw IndexOutOfRangeException.
	/// </summary>
	public float GetElementCorrelation(eElementType attacker, eElementType target)
	{
		return _elementCorrelation[((int)attacker - 1), ((int)target - 1)];
	}

	/// <summary>
	/// Transform.Find checks the direct children first; if that fails, the search goes depth-first
	/// through children in index order and returns the first match. A null parent returns null.
	/// </summary>
	public static Transform RecursiveFindChild(Transform parent, string objectName)
	{
		if (parent == null)
		{
			return null;
		}

		Transform result = parent.Find(objectName);
		if (result == null)
		{
			for (int i = 0; i < parent.childCount; ++i)
			{
				Transform child = parent.GetChild(i);
				result = RecursiveFindChild(child, objectName);
				
				if (result != null)
				{
					break;
				}
			}
		}
		
		return result;
	}

	/// <summary>
	/// Converts the frame to seconds at 60 frames per second, subtracts the layer 0 state's current
	/// playback time and divides by animator speed. For example, frame 90 is 1.5 s; with current
	/// time 0.5 s and speed 2, the result is 0.5. A negative result means the frame has already
	/// passed.
	/// </summary>
	public static float ConvertFrameToAnimationTime(Animator animator, int frame)
	{
		AnimatorStateInfo current = animator.GetCurrentAnimatorStateInfo(0);
		float currentTime = current.normalizedTime * current.length;
		float time = (((frame / 60.0f) - currentTime) / animator.speed);
		return time;
	}

	/// <summary>
	/// Reads &lt;texture path&gt;&lt;name&gt;.tsvp as UTF-8 text and runs it through
	/// ConvertBase64ToByte with the byte shift on. LoadImage then replaces the placeholder size
	/// with the image's own size. A missing file is logged and returns null.
	/// </summary>
	public Texture2D LoadUITexture(string fileName, float iSetWidth, float iSetHeight)
	{
		Texture2D t = null;
		string strFile = string.Format("{0}{1}.tsvp", AfGlobalData.Instance.g_kTexturePath, fileName);

		System.IO.FileInfo fileInfo = new System.IO.FileInfo(strFile);
		if (fileInfo.Exists == true)
		{
			System.IO.StreamReader m_StreamReader = new System.IO.StreamReader(strFile, System.Text.Encoding.UTF8);
			string base64Encoded = m_StreamReader.ReadToEnd();
			byte[] base64Raw = AfGlobalData.Instance.m_kUtility.ConvertBase64ToByte(base64Encoded, System.Text.Encoding.UTF8, true);
			
			t = new Texture2D((int)iSetWidth, (int)iSetHeight, TextureFormat.RGBA32, false);
			t.LoadImage(base64Raw);
			
			m_StreamReader.Close();
		}
		else MonoSingletonPersistent<AFServerLog>.Instance.EventLog(strFile, "Not AssetBundle File");

		return t;
	}
}
