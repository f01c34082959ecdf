/// <summary>
/// The "ret" value of a successful reply.
/// </summary>
public static class Defines
{
	public const int kRetSuccess = (int)Protocall.RES_MSG.RES_OK;
}

public static class Global
{
	/// <summary>
	/// Charge type of a jewel pack (the shop table's second column). Stock packs are the standing
	/// ones, not the packs an event sells.
	/// </summary>
	public enum JewelStock
	{
		Stock = 1,
	}
}

/// <summary>
/// m_iType of a zone or stage, as the world, zone and stage lists read it: 1 new, 2 not shown,
/// 3 cleared.
/// </summary>
public enum eDungeonStatus
{
	Clear	= 0,	// 진행중 (일부 클리어)
	New		= 1,
	Locked	= 2,	// 아직 열리지 않음
	Finish	= 3,	// 모두 클리어
}

/// <summary>
/// Where a helper pet comes from: a friend's, or a traveler picked by the server.
/// </summary>
public enum HelperPetType
{
	Friend,
	Traveler,
}

/// <summary>
/// The "type" of a battle monster in the stage data; Awaken monsters appear inside a wave and do
/// not count as one.
/// </summary>
public enum BattleMonsterType
{
	Normal	= 0,
	Awaken	= 1,
}

public enum FriendlyLevel
{
	Level1		= 1,
	Level2		= 2,
	Level3		= 3,
	MaxLevel	= 4,
}

/// <summary>
/// Days as System.DayOfWeek numbers them (Sunday 0).
/// </summary>
public enum eDayOfWeek
{
	MaxCount = 7,
}

/// <summary>
/// Friend list orders (AfMessengerData.SortFriendList): pet level, attack, HP, last play newest
/// and oldest first.
/// </summary>
public enum FRIEND_LIST_SORT
{
	MAX_TYPE = 5,
}

/// <summary>
/// A gacha result index of 1 is a box (item); anything else is an egg (pet).
/// </summary>
public enum eGACHA_TYPE
{
	GACHA_TYPE_BOX = 1,
}

public enum ColorVariationType
{
	PlayerHair,
	PlayerBody,
	PlayerPants,
}

/// <summary>
/// Equip pages 0..4; eEquip_Max is the page count.
/// </summary>
public enum eEquipPageType
{
	eEquip_5	= 4,
	eEquip_Max	= (int)eDefEnum.eMax_EquipPage,
}

/// <summary>
/// Value rows of the equip and item info dialogs.
/// </summary>
public enum eEquipInfoValueType
{
	eHp,
	eAttack,
	eCritical,
}

/// <summary>
/// Value rows of the pet info dialog.
/// </summary>
public enum ePetInfoValueType
{
	ePetInfoValue_HP,
	ePetInfoValue_ATK,
	ePetInfoValue_CRT,
}

/// <summary>
/// Equip type an icon of the battle equip page is drawn as.
/// </summary>
public enum eUIIconSetType
{
	useBattle_Weapon			= (int)eEquipType.eWeapon,
	useBattle_HeadArmor			= (int)eEquipType.eHead,
	useBattle_BodyArmor			= (int)eEquipType.eBody,
	useBattle_PantsArmor		= (int)eEquipType.ePants,
	PossetionEquip				= (int)eEquipType.ePet,
	BattleReady_DisableEquip	= (int)eEquipType.ePet_2,
}

public enum eUIAttributeType
{
	eNone = (int)eElementType.None,
}

/// <summary>
/// Slots of an equip page list.
/// </summary>
public enum AfEquipPosition_Type
{
	E_Weapon_Equip_Weapon	= (int)eEquipType.eWeapon,
	E_Weapon_Equip_Head		= (int)eEquipType.eHead,
	E_Weapon_Equip_Body		= (int)eEquipType.eBody,
	E_Weapon_Equip_Pants	= (int)eEquipType.ePants,
	E_Weapon_Equip_Pet_1	= (int)eEquipType.ePet,
	E_Weapon_Equip_Pet_2	= (int)eEquipType.ePet_2,
}

/// <summary>
/// Sort orders of the item and pet lists, by the value each one shows.
/// </summary>
public enum eItemSortType
{
	eAttack			= (int)eSortType.eSortType_Attack,
	eHp				= (int)eSortType.eSortType_Hp,
	eCost			= (int)eSortType.eSortType_PercentSell,
	eFoodExp		= (int)eSortType.eSortType_Exp,
	eCost2			= (int)eSortType.eSortType_Cost,

	ePet_Attack		= (int)eSortType.eSortType_Attack,
	ePet_Lv			= (int)eSortType.eSortType_Lv,
	ePet_Hp			= (int)eSortType.eSortType_Hp,
	ePet_SellCoin	= (int)eSortType.eSortType_PercentSell,
	ePet_FoodExp	= (int)eSortType.eSortType_Exp,
}

/// <summary>
/// The pet list cycles through the sort orders before eMax (attack .. HP).
/// </summary>
public enum ePetSortType
{
	eMax = (int)eSortType.eSortType_Hp + 1,
}
