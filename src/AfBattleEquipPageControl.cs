/*
 * Fills the battle-preparation equipment slots with values the caller supplies. Each icon setter
 * targets one serialized slot object, finds its AfUIItemIconControl, and forwards name,
 * background, set type, grade, attribute, level and plus-count strings to SetIcon. A null or empty
 * icon name switches a setter to its empty form: blank name and background, with no attribute. The
 * setters are independent and can be called in any order, and Awake only gathers the slot objects
 * into a list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AfBattleEquipPageControl.prefab
/// 전투 준비 에서 장착하고 있는 데이터를 각각 셋팅하기 위한 Control
/// prefab 안에 각각 객체가 포함 해서 셋팅 하는 구조
/// </summary>
public class AfBattleEquipPageControl : MonoBehaviour
{
	#region Member var
	/// <summary>
	/// These slot objects are wired in the Inspector, and every setter returns without any change
	/// when its slot is unassigned.
	/// </summary>
	public GameObject AImg_BodyIcon;
	public GameObject AImg_HeadIcon;
	public GameObject AImg_PantsIcon;
	public GameObject AImg_PetIcon_1;
	public GameObject AImg_PetIcon_2;
	public GameObject AImg_WeponIcon;
	public GameObject AImg_HelperPetIcon;
	public GameObject Label_HelperPet;
	
	/// <summary>
	/// 객체 리스트로 가지고 있는 이유는 text 사이즈 처럼 한꺼번에 셋팅 해야 하는 경우가 있기 때문에
	/// 화면 비율 따라서 text 의 size 가 정해 지므로 gamobject 변수는 이렇게 사용 한다
	/// </summary>
	private List<GameObject> m_kEquipList = new List<GameObject>();
	#endregion
	
	#region MonoBehaviour functions
	/// <summary>
	/// Collects the seven slots in the order weapon, head, body, pants, pet 1, pet 2, helper pet.
	/// Unassigned fields are added as null entries because nothing filters them.
	/// </summary>
	void Awake()
	{
		m_kEquipList.Add(AImg_WeponIcon);
		m_kEquipList.Add(AImg_HeadIcon);
		m_kEquipList.Add(AImg_BodyIcon);
		m_kEquipList.Add(AImg_PantsIcon);
		m_kEquipList.Add(AImg_PetIcon_1);
		m_kEquipList.Add(AImg_PetIcon_2);
		m_kEquipList.Add(AImg_HelperPetIcon);
	}
	#endregion
	
	#region Set Icon functions
	/// <summary>
	/// Both branches use the PossetionEquip set type, and only the name, background and attribute
	/// differ. Grade, level and plus count pass through even for an empty slot.
	/// </summary>
	public void SetPetIcon_1(string a_kIconName, string a_kIconBgName, int a_iGradeType, int a_iAttributeType,
										string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_PetIcon_1)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_PetIcon_1.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.PossetionEquip
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.PossetionEquip
							, a_iGradeType, a_iAttributeType, a_kLv, a_kPlusCount);
			}
		}
	}
	/// <summary>
	/// Unlike the other setters, this one looks up the icon control and a BoxCollider on the slot
	/// object itself rather than in its children.
	/// </summary>
	public void SetPetIcon_2(string a_kIconName, string a_kIconBgName, int a_iGradeType, int a_iAttributeType,
										string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_PetIcon_2)
		{
			return;
		}
		
		BoxCollider kCollider = AImg_PetIcon_2.GetComponent<BoxCollider>();
		AfUIItemIconControl kItemIconControl = AImg_PetIcon_2.GetComponent<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			// An empty name disables the collider and draws the BattleReady_DisableEquip form,
			// while a filled name re-enables it. The slot must carry a BoxCollider whenever it
			// carries the icon control, because both branches use the collider.
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kCollider.enabled = false;
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.BattleReady_DisableEquip
							, a_iGradeType, (int)eUIAttributeType.eNone,  a_kLv, a_kPlusCount);
			}
			else
			{
				kCollider.enabled = true;
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.PossetionEquip
							, a_iGradeType, a_iAttributeType, a_kLv, a_kPlusCount);
			}
		}
	}
	/// <summary>
	/// The weapon slot keeps the useBattle_Weapon set type for both the empty and the filled case,
	/// so only the passed values change.
	/// </summary>
	public void SetWeaponIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType, int a_iAttributeType,
										string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_WeponIcon)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_WeponIcon.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.useBattle_Weapon
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.useBattle_Weapon
							, a_iGradeType, a_iAttributeType, a_kLv, a_kPlusCount);
			}
		}
	}
	/// <summary>
	/// The armor setters take no attribute argument and always send eUIAttributeType.eNone. Head,
	/// body and pants differ only in their slot object and set type.
	/// </summary>
	public void SetHeadIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType
											, string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_HeadIcon)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_HeadIcon.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.useBattle_HeadArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.useBattle_HeadArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
		}
	}
	public void SetBodyIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType
											, string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_BodyIcon)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_BodyIcon.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.useBattle_BodyArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.useBattle_BodyArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
		}
	}
	public void SetPantsIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType
											, string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_PantsIcon)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_PantsIcon.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.useBattle_PantsArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.useBattle_PantsArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
		}
	}
	
	/// <summary>
	/// Writes the text to the first UILabel under Label_HelperPet, and does nothing if either the
	/// object or the label is missing.
	/// </summary>
	public void SetHelperPetLable(string a_kLabel)
	{
		if(null == Label_HelperPet)
		{
			return;
		}
		
		UILabel kLabel = Label_HelperPet.GetComponentInChildren<UILabel>();
		if(null == kLabel)
		{
			return;
		}
		
		kLabel.text = a_kLabel;
	}
	public void SetHelperPetIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType, int a_iAttributeType,
										string a_kLv, string a_kPlusCount)
	{
		if(null == AImg_HelperPetIcon)
		{
			return;
		}
		AfUIItemIconControl kItemIconControl = AImg_HelperPetIcon.GetComponentInChildren<AfUIItemIconControl>();
		if(null != kItemIconControl)
		{
			// An empty helper slot is drawn with the useBattle_HeadArmor set type and no
			// attribute, while a filled one uses PossetionEquip with the given attribute.
			if(string.IsNullOrEmpty(a_kIconName))
			{
				kItemIconControl.SetIcon(string.Empty, string.Empty, (int)eUIIconSetType.useBattle_HeadArmor
							, a_iGradeType, (int)eUIAttributeType.eNone, a_kLv, a_kPlusCount);
			}
			else
			{
				kItemIconControl.SetIcon(a_kIconName, a_kIconBgName, (int)eUIIconSetType.PossetionEquip
							, a_iGradeType, a_iAttributeType, a_kLv, a_kPlusCount);
			}
		}
	}
	#endregion
}
