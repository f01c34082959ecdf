/*
 * Declares the game's shared enumerations for items, equipment, pets, sorting, drops, events,
 * raids and UI text keys, with no logic of its own. Many enums close with an eMax-style member one
 * past the last real value, which serves as a count. eGachaProduction's max instead equals its
 * last value. Several enums add alias members after that count, so one value can carry two or more
 * names, and Enum.ToString may print any of them.
 */
using UnityEngine;

/// <summary>
/// eMax_ItemType takes the implicit value 3, one past eIY_Synthesis. The aliases below it have
/// explicit values, so they don't change that count. An unvalued member added after
/// eItemType_Temporary would also get 3 and collide with eMax_ItemType.
/// </summary>
public enum eItemType : int
{
	eIY_Nomal				= 0,
	eIY_Evolution			= 1,
	eIY_Synthesis			= 2,
	eMax_ItemType,

	// 장비 화면(AfEquip)에서 쓰는 이름: 임시 장착 아이템은 합성 재료
	eItemType_Normal		= eIY_Nomal,
	eItemType_Temporary		= eIY_Synthesis,
}

/// <summary>
/// Grades start at 1 with no 0 member, so eMax_ItemGradeType is 7 rather than the count 6. An array
/// indexed by grade needs 7 slots or an index of grade - 1, and default(eItemGradeType) is 0, which
/// has no name.
/// </summary>
public enum eItemGradeType : int
{
	eGT_1					= 1,
	eGT_2					= 2,
	eGT_3					= 3,
	eGT_4					= 4,
	eGT_5					= 5,
	eGT_6					= 6,
	eMax_ItemGradeType,

	/// <summary>
	/// eRare and eEpic reuse grades 4 and 6, so a test such as grade &gt;= eRare holds for grades
	/// 4, 5 and 6.
	/// </summary>
	eRare					= eGT_4,
	eEpic					= eGT_6,
}

/// <summary>
/// Values are explicit and unevenly spaced: 10000 apart from Head to EvolutionStone, then 100 apart
/// from eIV_Pet_Friendly on. Incrementing a value does not reach the next member, so enumerate with
/// Enum.GetValues instead.
/// </summary>
public enum eItemValue : int
{
	eIV_Weapon				= 1,
	eIV_Head				= 10000,
	eIV_Body				= 20000,
	eIV_Pants				= 30000,
	eIV_Set					= 40000,
	eIV_Pet					= 50000,
	eIV_EvolutionStone		= 60000,
	eIV_Pet_Friendly		= 70000,
	eIV_Pet_Plus			= 70100,
	eIV_Item_Plus			= 70200,
	eIV_Pet_ActiveSkill		= 70300,
	eIV_Pet_PassiveSkill	= 70400,
	eIV_Item_Skill			= 70500,
}

/// <summary>
/// Implicit values 0, 1 and 2 follow declaration order, so inserting a member shifts every later
/// one.
/// </summary>
public enum ePlusType
{
	eAttack,
	eCritical,
	eHP
}

/// <summary>
/// eMax_FriendSortType is 5, the count of sort keys 0 to 4.
/// </summary>
public enum eFriendSortType : int
{
	eFST_LastPlayTime		= 0,
	eFST_Attack				= 1,
	eFST_Hp					= 2,
	eFST_Lv					= 3,
	eFST_PetAttribute		= 4,
	eMax_FriendSortType,
}

/// <summary>
/// eMaxHelperPetSortType is 5. eAttribute, eFriend and eMax are second names for 3, 4 and 5, so
/// eFriend selects the same key as eHelperType.
/// </summary>
public enum eHelperPetSortType : int
{
	eAttack					= 0,
	eHp						= 1,
	eLv						= 2,
	eElement				= 3,
	eHelperType				= 4,// 도우미 인지 용병 인지 확인용. 0 == 도우미, 1== 용병, 닉네임이 설정되어 있으면 도우미 아니면 용병.
	eMaxHelperPetSortType,

	eAttribute				= eElement,
	eFriend					= eHelperType,
	eMax					= eMaxHelperPetSortType
}

/// <summary>
/// eMax is 8 and counts only keys 0 to 7. eEnhance is 9, past eMax, so a loop from 0 to below eMax
/// never reaches it.
/// </summary>
public enum eEnhanceMaterialsSortType : int
{
	eAcquireTime			= 0,
	eType					= 1,
	eEnhanceType_Pet2		= 2,
	eEnhanceType_Pet4		= 3,
	eEnhanceType_Pet6		= 4,
	eEnhanceType_Item2		= 5,
	eEnhanceType_Item4		= 6,
	eEnhanceType_Item6		= 7,
	eMax					= 8,
	eEnhance				= 9
}

/// <summary>
/// Values 0 to 3, with eMax_MissileType = 4 as the count.
/// </summary>
public enum eMissileType
{
	eMT_Missile				= 0,
	eMT_MultiMissile		= 1,
	eMT_HomingMissile		= 2,
	eMT_MultiHomingMissile	= 3,
	eMax_MissileType		= 4,
}
/// <summary>
/// eMax takes the implicit value 3, the count of material kinds.
/// </summary>
public enum eMaterialsType
{
	eFriendly			= 0,
	ePlus				= 1,
	eSkill				= 2,
	eMax
}

/// <summary>
/// Values start at 1, so 0, the default of an unset field, has no member name.
/// </summary>
public enum eEvolutionStoneType
{
	eNormal		= 1
,	eElement	= 2
}

/// <summary>
/// Each amount is a multiple of 50, so value / 50 - 1 maps the members to 0 to 9, e.g. eET_250Exp =
/// 250 gives 4. That range matches eMax_ExpType = 10, which is a count and lies below every amount
/// value.
/// </summary>
public enum eExpType
{
	eET_50Exp	= 50
,	eET_100Exp	= 100
,	eET_150Exp	= 150
,	eET_200Exp	= 200
,	eET_250Exp	= 250
,	eET_300Exp	= 300
,	eET_350Exp	= 350
,	eET_400Exp	= 400
,	eET_450Exp	= 450
,	eET_500Exp	= 500
,	eMax_ExpType = 10
}

/// <summary>
/// eNone = 0 is the default, and eMax = 10 is one past ePetSilver...
/// </summary>
public enum eDropType
{
	eNone		= 0
,	eItem		= 1
,	ePlusItem	= 2
,	ePet		= 3
,	ePlusPet	= 4
,	eStone		= 5
,	eItemSilver = 6
,	ePetSilver	= 7
,	eItemGold	= 8
,	ePetGold	= 9
,	eMax		= 10
}

/// <summary>
/// eProduction_Max aliases eProduction_4 (4), an inclusive bound unlike the one-past-the-end eMax
/// members elsewhere. A loop over 1 to eProduction_Max must use &lt;=.
/// </summary>
public enum eGachaProduction : int
{
	eProduction_1		= 1
,	eProduction_2		= 2
,	eProduction_3		= 3
,	eProduction_4		= 4
,	eProduction_Max		= eProduction_4
}

/// <summary>
/// eET_Ok is 0, so a zero-initialised value means OK.
/// </summary>
public enum eEvolutionType
{
	eET_Ok				= 0
,	eET_NoCondition		= 1
,	eET_No				= 2
}

/// <summary>
/// Slots 0 to 5 are counted by eMax_EquipType = 6, and eMaterials = 7 lies outside that count.
/// ItemStart to ItemEnd (0 to 3) and PetStart to PetEnd (4 to 5) are inclusive, so loops need
/// &lt;=. Value 5 has four names: eEquipType_Pet2, PetEnd, ePet_2 and eTrain.
/// </summary>
public enum eEquipType
{
	eEquipType_Weapon	= 0
,	eEquipType_Head		= 1
,	eEquipType_Body		= 2
,	eEquipType_Pant		= 3
,	eEquipType_Pet1		= 4
,	eEquipType_Pet2		= 5
,	eMax_EquipType		= 6
,	eMaterials			= 7

,	ItemStart			= 0
,	ItemEnd				= 3

,	PetStart			= 4
,	PetEnd				= 5

	// 장비 화면(AfEquip)에서 쓰는 이름
,	eWeapon				= eEquipType_Weapon
,	eHead				= eEquipType_Head
,	eBody				= eEquipType_Body
,	ePants				= eEquipType_Pant
,	ePet				= eEquipType_Pet1
,	ePet_2				= eEquipType_Pet2
,	eEquip_Max			= eMax_EquipType

	// PlusTable의 펫 행
,	eTrain				= eEquipType_Pet2
}

/// <summary>
/// Members after eCash take 1 to 6 in order. GM_REWARD_UNKNOWN is given -1 explicitly, and an
/// unvalued member added after it would get 0, the same as eCash.
/// </summary>
public enum eGMRewardType
{
	eCash = 0
,	eCoin
,	eFriendShipPoint
,	eItem
,	ePet
,	eEvolutionStone
,	eEnhaceMaterials

	// 아직 보상이 정해지지 않은 메일
,	GM_REWARD_UNKNOWN = -1
}

/// <summary>
/// Monday is 1 and Sunday is 7, unlike System.DayOfWeek, where Sunday is 0. Casting a DayOfWeek to
/// eDay therefore matches only Monday to Saturday; Sunday becomes 0, which has no member.
/// </summary>
public enum eDay : int
{
	eMonday		= 1
,	eTuesDay	= 2
,	eWednesday	= 3
,	eThursday	= 4
,	eFriday		= 5
,	eSaturday	= 6
,	eSunday		= 7
}

/// <summary>
/// None is 0, Fire to Holy take 1 to 6, and Max is 7, a count that includes None. The e-prefixed
/// names are aliases, with eLight equal to Holy, and an unvalued member added after eLight would
/// get 7 and collide with Max.
/// </summary>
public enum eElementType
{
	None = 0,
	Fire,
	Water,
	Wind,
	Earth,
	Dark,
	Holy,
	Max,

	eFire	= Fire,
	eWater	= Water,
	eWind	= Wind,
	eEarth	= Earth,
	eDark	= Dark,
	eLight	= Holy,
};

/// <summary>
/// Implicit values 0 to 3, with eMax_CharType = 4 as the count.
/// </summary>
public enum eCharType
{
	eCT_Player,
	eCT_Monster,
	eCT_Pet,
	eCT_FriendPet,
	eMax_CharType
};

/// <summary>
/// Each member is a standalone numeric limit read through an int cast, not one of a set of choices.
/// Four members share 5, so Enum.ToString on 5 may return any of those names.
/// </summary>
public enum eDefEnum
{
	eMax_SkillCount			= 5
,	eMax_PassiveSkill		= 5
,	eMax_SpecialTermsCount	= 3
,	eMax_ItemDropCount		= 10
,	eMax_EquipPage			= 5
,	eMax_MateriaCount		= 5
,	eMax_NickName			= 8
,	eMax_PetPlus			= 297
,	eMax_WeaponPlus			= 198
,	eMax_DefensePlus		= 99
,	eRaidRewardGetTime		= 12
};

/// <summary>
/// Keys start at 1 and continue implicitly to eOT_MultiCodeShare (299). Inserting a member in this
/// first run renumbers every later key in it, but the message run restarts explicitly at 10000 and
/// does not shift.
/// </summary>
public enum eOutputText
{
//eOutputText
	eOT_WorldSelect = 1,
	eOT_FriendPetSelect,
	eOT_Friend,
	eOT_Traveler,
	eOT_Item,
	eOT_ItemInventory,
	eOT_ItemSynthesis,
	eOT_ItemEvolve,
	eOT_PetInventory,
	eOT_PetSynthesis,
	eOT_PetEvolve,
	eOT_Hp,
	eOT_Attack,
	eOT_AttributeAttack,
	eOT_Critcal,
	eOT_ActingPower,
	eOT_Speed,
	eOT_Skill,
	eOT_Lv,
	eOT_Number,
	eOT_PetInfo,
	eOT_ItemInfo,
	eOT_ItemList,
	eOT_PetList,
	eOT_Equip,
	eOT_Ok,
	eOT_Bark,
	eOT_Weapon,
	eOT_Head,
	eOT_Body,
	eOT_Pants,
	eOT_Pet,
	eOT_SortAttack,
	eOT_SortLike,
	eOT_SortAcquireTime,
	eOT_SortLv,
	eOT_SortGrade,
	eOT_SortAttribute,
	eOT_SortType,
	eOT_SortHp,
	eOT_SortPercentSell,
	eOT_SortExp,
	eOT_SortEvolve,
	eOT_FriendList,
	eOT_FriendReward,
	eOT_FindFriend,
	eOT_MailList,
	eOT_DeleteFriend,
	eOT_FriendRewardList,
	eOT_Accept,
	eOT_Refuse,
	eOT_Find,
	eOT_FriendAccept,
	eOT_Get,
	eOT_GetComplete,
	eOT_AllGet,
	eOT_Cancel,
	eOT_NextLevel,
	eOT_Grade,
	eOT_Lv1,
	eOT_EquipMenu,
	eOT_Name,
	eOT_GetCoin,
	eOT_GetExp,
	eOT_GetItem,
	eOT_World,
	eOT_Shop,
	eOT_Community,
	eOT_Option,
	eOT_DrawRandom,
	eOT_Selete,
	eOT_Synthesis,
	eOT_BaseSelete,
	eOT_Materia,
	eOT_SynthesisOk,
	eOT_PassSkill,
	eOT_NextLvUp,
	eOT_BaseExp,
	eOT_NeedCoin,
	eOT_Defense,
	eOT_All,
	eOT_Weapons,
	eOT_Armor,
	eOT_SynthesisReward,
	eOT_NO,
	eOT_EvolutionMateria,
	eOT_EvolutionRward,
	eOT_EvolutionNeedCoin,
	eOT_Evolution,
	eOT_EvolutionTitle,
	eOT_HaveCoin,
	eOT_BaseMateria,
	eOT_EvolutionOk,
	eOT_HaveCount,
	eOT_BattleReward,
	/// <summary>
	/// Despite its name, eOT_Max is an ordinary key (96) in mid-list, not a count or bound.
	/// </summary>
	eOT_Max,
	eOT_Continue,
	eOT_GiveUp,
	eOT_Use,
	eOT_Base,
	eOT_Inventory,
	eOT_UseStamina,
	eOT_Rank,
	eOT_Point,
	eOT_Home,
	eOT_Event_Drop_Item,
	eOT_Event_Drop_Pet,
	eOT_Event_Drop_All,
	eOT_Event_Coin,
	eOT_Event_Exp,
	eOT_Event_Stamina,
	eOT_Hour,
	eOT_Minute,
	eOT_Day,
	eOT_Remaining,
	eOT_BattleCount,
	eOT_LastPlay,
	eOT_Befor,
	eOT_Release,
	eOT_AutoSetting,
	eOT_SellPrice,
	eOT_SelectCount,
	eOT_SellOk,
	eOT_BattleStart,
	eOT_FriendGachaUsePoint,
	eOT_HaveFriendPoint,
	eOT_Notice,
	eOT_NoticeList,
	eOT_NewNotice,
	eOT_BtnNext,
	eOT_BtnBefor,
	eOT_Back,
	eOT_FriendGachaReward,
	eOT_ContinuationLogin,
	eOT_AccrueLogin,
	eOT_BuyJewel,
	eOT_BuyStamina,
	eOT_BuyInventory,
	eOT_BuyFriendInventory,
	eOT_Buy,
	eOT_BattleBaseReward,
	eOT_Continuance,
	eOT_BattleOk,
	eOT_BattleGet,
	eOT_LackofStamina,
	eOT_LackofInventory,
	eOT_Expansion,
	eOT_BtnSynthesis,
	eOT_Sell,
	eOT_NoteBox,
	eOT_InBox,
	eOT_OutBox,
	eOT_NoteFrom,
	eOT_NoteTo,
	eOT_NoteSend,
	eOT_NoteTime,
	eOT_NoteHour,
	eOT_Note30MinutesAgo,
	eOT_JustNow,
	eOT_WriteaNote,
	eOT_Delete,
	eOT_Reply,
	eOT_GM_Coin,
	eOT_GM_Jewel,
	eOT_GM_FriendPoin,
	eOT_Continuation,
	eOT_BattleGiveUp,
	eOT_ActiveSkill,
	eOT_Communication,
	eOT_Like,
	eOT_UnLike,
	eOT_BGM,
	eOT_FX,
	eOT_Push,
	eOT_LowMode,
	eOT_Save,
	eOT_OptionBack,
	eOT_GameOption,
	eOT_Book,
	eOT_NoticeBoard,
	eOT_UserInfo,
	eOT_PetBook,
	eOT_ItemBook,
	eOT_RaidCreat,
	eOT_RaidSignUp,
	eOT_Raid,
	eOT_Creat,
	eOT_RaidJoin,
	eOT_Recruitment,
	eOT_RaidPlay,
	eOT_Reward,
	eOT_RaidDifficulty,
	eOT_RaidInfo_SuccessReward,
	eOT_RaidInfo_JoinReward,
	eOT_RaidInfo_MasterReward,
	eOT_RaidInfo_LvLimit,
	eOT_RaidInfo_SignUp,
	eOT_RaidInfo_CountLimit,
	eOT_RaidInfo_SignUpTime,
	eOT_RaidInfo_PlayingTime,
	eOT_RaidInfo_UserHost,
	eOT_RaidInfo_UserSignUp,
	eOT_RaidInfo_UserJewel,
	eOT_RaidInfo_CreatRaid,
	eOT_RaidInfo_EndRaid,
	eOT_RaidSort_Playing,
	eOT_RaidSort_Difficulty,
	eOT_RaidSort_New,
	eOT_RaidInfo_SignUpList,
	eOT_RaidInfo_SignUpOk,
	eOT_RaidInfo_HPAndATK,
	eOT_RaidInfo_RaidPlaying,
	eOT_RaidInfo_UseJewel,
	eOT_RaidInfo_RewardSuccess,
	eOT_RaidInfo_RewardFail,
	eOT_RaidInfo_Success,
	eOT_Note_RaidCreat,
	eOT_Note_RaidEnd,
	eOT_Note_RaidUseJewel,
	eOT_Note_RaidCancel,
	eOT_RaidInfo,
	eOT_MonsterLvAndHp,
	eOT_RaidRewardFinish,
	eOT_RaidInfo_Fail,
	eOT_RaidJoinOk,
	eOT_RaidInfo_Recruitment,
	eOT_Mission_Title,
	eOT_Mission_OneDay,
	eOT_Mission_Accumulate,
	eOT_Mission_Count,
	eOT_BattleBoundsReward,
	eOT_Cost,
	eOT_SkillInfo,
	eOT_PetSkillInfo,
	eOT_ItemSkillInfo,
	eOT_EvolutionItem,
	eOT_NormalStone,
	eOT_ElementStone,
	eOT_EvolutionStone,
	eOT_Copy,
	eOT_SortCopy,
	eOT_PremiumGacha,
	eOT_FriendGacha,
	eOT_TutorialPlayerName,
	eOT_UserOk,
	eOT_ConponInput,
	eOT_NickNameOk,
	eOT_RecommendedCodeInput,
	eOT_ConponNumberInput,
	eOT_Change,
	eOT_OptionElement,
	eOT_UseJewelCount,
	eOT_StoneCount,
	eOT_Account,
	eOT_AccountRegister,
	eOT_Register,
	eOT_AccountCreate,
	eOT_FriendPlayerInfo,
	eOT_NormalWorld,
	eOT_EventWorld,
	eOT_Friendly,
	eOT_EU_OK,
	eOT_ItemEquip,
	eOT_Read,
	eOT_Connect,
	eOT_SelectCancel,
	eOT_PetEquip,
	eOT_Temp,
	eOT_EnhanceMaterials,
	eOT_EnhanceOK,
	eOT_MultiPlay,
	eOT_PartyCreate,
	eOT_PartyEnter,
	eOT_RoomOption,
	eOT_RoomCreate,
	eOT_Open,
	eOT_Secret,
	eOT_PartyCode,
	eOT_MultiBattleStart,
	eOT_MultiRoomOut,
	eOT_MultiRoomListRefresh,
	eOT_CodeInput,
	eOT_PartyGo,
	eOT_MultiBattleOverTime,
	eOT_MultiLobby,
	eOT_PartyList,
	eOT_AllRequest,
	eOT_RequestFinish,
	eOT_Help,
	eOT_FriendOk,
	eOT_Gold,
	eOT_1st,
	eOT_2nd,
	eOT_OutBattle,
	eOT_Retired,
	eOT_TeamSelect,
	eOT_GachaStarLv,
	eOT_BossInfo,
	eOT_MultiCodeShare,

//Info
//10000번대 정보 및에러 메세지
	eOT_Msg1	= 10000,
	/// <summary>
	/// Each eOT_MsgN equals 9999 + N, e.g. eOT_Msg2 = 10001 and eOT_Msg258 = 10257.
	/// </summary>
	eOT_Msg2,
	eOT_Msg3,
	eOT_Msg4,
	eOT_Msg5,
	eOT_Msg6,
	eOT_Msg7,
	eOT_Msg8,
	eOT_Msg9,
	eOT_Msg10,
	eOT_Msg11,
	eOT_Msg12,
	eOT_Msg13,
	eOT_Msg14,
	eOT_Msg15,
	eOT_Msg16,
	eOT_Msg17,
	eOT_Msg18,
	eOT_Msg19,
	eOT_Msg20,
	eOT_Msg21,
	eOT_Msg22,
	eOT_Msg23,
	eOT_Msg24,
	eOT_Msg25,
	eOT_Msg26,
	eOT_Msg27,
	eOT_Msg28,
	eOT_Msg29,
	eOT_Msg30,
	eOT_Msg31,
	eOT_Msg32,
	eOT_Msg33,
	eOT_Msg34,
	eOT_Msg35,
	eOT_Msg36,
	eOT_Msg37,
	eOT_Msg38,
	eOT_Msg39,
	eOT_Msg40,
	eOT_Msg41,
	eOT_Msg42,
	eOT_Msg43,
	eOT_Msg44,
	eOT_Msg45,
	eOT_Msg46,
	eOT_Msg47,
	eOT_Msg48,
	eOT_Msg49,
	eOT_Msg50,
	eOT_Msg51,
	eOT_Msg52,
	eOT_Msg53,
	eOT_Msg54,
	eOT_Msg55,
	eOT_Msg56,
	eOT_Msg57,
	eOT_Msg58,
	eOT_Msg59,
	eOT_Msg60,
	eOT_Msg61,
	eOT_Msg62,
	eOT_Msg63,
	eOT_Msg64,
	eOT_Msg65,
	eOT_Msg66,
	eOT_Msg67,
	eOT_Msg68,
	eOT_Msg69,
	eOT_Msg70,
	eOT_Msg71,
	eOT_Msg72,
	eOT_Msg73,
	eOT_Msg74,
	eOT_Msg75,
	eOT_Msg76,
	eOT_Msg77,
	eOT_Msg78,
	eOT_Msg79,
	eOT_Msg80,
	eOT_Msg81,
	eOT_Msg82,
	eOT_Msg83,
	eOT_Msg84,
	eOT_Msg85,
	eOT_Msg86,
	eOT_Msg87,
	eOT_Msg88,
	eOT_Msg89,
	eOT_Msg90,
	eOT_Msg91,
	eOT_Msg92,
	eOT_Msg93,
	eOT_Msg94,
	eOT_Msg95,
	eOT_Msg96,
	eOT_Msg97,
	eOT_Msg98,
	eOT_Msg99,
	eOT_Msg100,
	eOT_Msg101,
	eOT_Msg102,
	eOT_Msg103,
	eOT_Msg104,
	eOT_Msg105,
	eOT_Msg106,
	eOT_Msg107,
	eOT_Msg108,
	eOT_Msg109,
	eOT_Msg110,
	eOT_Msg111,
	eOT_Msg112,
	eOT_Msg113,
	eOT_Msg114,
	eOT_Msg115,
	eOT_Msg116,
	eOT_Msg117,
	eOT_Msg118,
	eOT_Msg119,
	eOT_Msg120,
	eOT_Msg121,
	eOT_Msg122,
	eOT_Msg123,
	eOT_Msg124,
	eOT_Msg125,
	eOT_Msg126,
	eOT_Msg127,
	eOT_Msg128,
	eOT_Msg129,
	eOT_Msg130,
	eOT_Msg131,
	eOT_Msg132,
	eOT_Msg133,
	eOT_Msg134,
	eOT_Msg135,
	eOT_Msg136,
	eOT_Msg137,
	eOT_Msg138,
	eOT_Msg139,
	eOT_Msg140,
	eOT_Msg141,
	eOT_Msg142,
	eOT_Msg143,
	eOT_Msg144,
	eOT_Msg145,
	eOT_Msg146,
	eOT_Msg147,
	eOT_Msg148,
	eOT_Msg149,
	eOT_Msg150,
	eOT_Msg151,
	eOT_Msg152,
	eOT_Msg153,
	eOT_Msg154,
	eOT_Msg155,
	eOT_Msg156,
	eOT_Msg157,
	eOT_Msg158,
	eOT_Msg159,
	eOT_Msg160,
	eOT_Msg161,
	eOT_Msg162,
	eOT_Msg163,
	eOT_Msg164,
	eOT_Msg165,
	eOT_Msg166,
	eOT_Msg167,
	eOT_Msg168,
	eOT_Msg169,
	eOT_Msg170,
	eOT_Msg171,
	eOT_Msg172,
	eOT_Msg173,
	eOT_Msg174,
	eOT_Msg175,
	eOT_Msg176,
	eOT_Msg177,
	eOT_Msg178,
	eOT_Msg179,
	eOT_Msg180,
	eOT_Msg181,
	eOT_Msg182,
	eOT_Msg183,
	eOT_Msg184,
	eOT_Msg185,
	eOT_Msg186,
	eOT_Msg187,
	eOT_Msg188,
	eOT_Msg189,
	eOT_Msg190,
	eOT_Msg191,
	eOT_Msg192,
	eOT_Msg193,
	eOT_Msg194,
	eOT_Msg195,
	eOT_Msg196,
	eOT_Msg197,
	eOT_Msg198,
	eOT_Msg199,
	eOT_Msg200,
	eOT_Msg201,
	eOT_Msg202,
	eOT_Msg203,
	eOT_Msg204,
	eOT_Msg205,
	eOT_Msg206,
	eOT_Msg207,
	eOT_Msg208,
	eOT_Msg209,
	eOT_Msg210,
	eOT_Msg211,
	eOT_Msg212,
	eOT_Msg213,
	eOT_Msg214,
	eOT_Msg215,
	eOT_Msg216,
	eOT_Msg217,
	eOT_Msg218,
	eOT_Msg219,
	eOT_Msg220,
	eOT_Msg221,
	eOT_Msg222,
	eOT_Msg223,
	eOT_Msg224,
	eOT_Msg225,
	eOT_Msg226,
	eOT_Msg227,
	eOT_Msg228,
	eOT_Msg229,
	eOT_Msg230,
	eOT_Msg231,
	eOT_Msg232,
	eOT_Msg233,
	eOT_Msg234,
	eOT_Msg235,
	eOT_Msg236,
	eOT_Msg237,
	eOT_Msg238,
	eOT_Msg239,
	eOT_Msg240,
	eOT_Msg241,
	eOT_Msg242,
	eOT_Msg243,
	eOT_Msg244,
	eOT_Msg245,
	eOT_Msg246,
	eOT_Msg247,
	eOT_Msg248,
	eOT_Msg249,
	eOT_Msg250,
	eOT_Msg251,
	eOT_Msg252,
	eOT_Msg253,
	eOT_Msg254,
	eOT_Msg255,
	eOT_Msg256,
	eOT_Msg257,
	eOT_Msg258,
	/// <summary>
	/// The prefix becomes eOI_, but the same numbering continues: eOI_Msg259 = 10258 through
	/// eOI_Msg301 = 10300.
	/// </summary>
	eOI_Msg259,
	eOI_Msg260,
	eOI_Msg261,
	eOI_Msg262,
	eOI_Msg263,
	eOI_Msg264,
	eOI_Msg265,
	eOI_Msg266,
	eOI_Msg267,
	eOI_Msg268,
	eOI_Msg269,
	eOI_Msg270,
	eOI_Msg271,
	eOI_Msg272,
	eOI_Msg273,
	eOI_Msg274,
	eOI_Msg275,
	eOI_Msg276,
	eOI_Msg277,
	eOI_Msg278,
	eOI_Msg279,
	eOI_Msg280,
	eOI_Msg281,
	eOI_Msg282,
	eOI_Msg283,
	eOI_Msg284,
	eOI_Msg285,
	eOI_Msg286,
	eOI_Msg287,
	eOI_Msg288,
	eOI_Msg289,
	eOI_Msg290,
	eOI_Msg291,
	eOI_Msg292,
	eOI_Msg293,
	eOI_Msg294,
	eOI_Msg295,
	eOI_Msg296,
	eOI_Msg297,
	eOI_Msg298,
	eOI_Msg299,
	eOI_Msg300,
	eOI_Msg301,
//Info 종료
};

/// <summary>
/// Values start at 1. The last member, 7, shares its name with eDungeonDisplayType's member of
/// value 4, so qualify it with the enum type.
/// </summary>
public enum eEventType
{
	eDrop_Item					= 1
,	eDrop_Pet					= 2
,	eDrop_All					= 3
,	eCoin						= 4
,	eExp						= 5
,	eStamina					= 6
,	eMax_DungeonDisplayType		= 7
}

/// <summary>
/// Values 0 to 3 with a count of 4, and eDDY_Open (0) is the default.
/// </summary>
public enum eDungeonDisplayType
{
	eDDY_Open					= 0
,	eDDY_New					= 1
,	eDDY_Close					= 2
,	eDDY_Clear					= 3
,	eMax_DungeonDisplayType		= 4
}

/// <summary>
/// eNone = 0 is the default, and the zone members take 4 to 6.
/// </summary>
public enum eBGType
{
	eNone							= 0
,	eBase							= 1
,	eHome							= 2
,	eGacha							= 3
,	eZone01							= 4
,	eZone02							= 5
,	eZone03							= 6
}

/// <summary>
/// Starts at 1, so 0 names no popup type.
/// </summary>
public enum eEventPopupType
{
	eJewel							= 1
,	eGacha							= 2
}

public enum eRaidUserType
{
	eMaster							= 0
,	eJoin							= 1
,	eUseJewel						= 2
}

/// <summary>
/// eNone and eCreateTime alias eNew (0), eState aliases eStatus, eReiderLv aliases eDifficulty and
/// eMax aliases eMaxType (3). Either name of a pair selects the same sort.
/// </summary>
public enum eRaidSortType
{
	eNew							= 0
,	eStatus							= 1
,	eDifficulty						= 2
,	eMaxType						= 3

	// 레이드 목록(AfRaidLogic)에서 쓰는 이름: 기본 정렬은 생성 순
,	eNone							= eNew
,	eCreateTime						= eNew
,	eState							= eStatus
,	eReiderLv						= eDifficulty
,	eMax							= eMaxType
}

/// <summary>
/// Explicit values 0 to 9 with no count member, so enumerate with Enum.GetValues.
/// </summary>
public enum eRaidType
{
	eCreat							= 0
,	eRecruitment					= 1
,	eJoin							= 2// 레이드 정보보기
,	eJoinOk							= 3// 레이드 참가하기
,	ePlay							= 4
,	eMyPlay							= 5
,	eSuccessReward					= 6
,	eFailReward						= 7
,	eSuccess						= 8
,	eFail							= 9
}

/// <summary>
/// eNone = 0, so a default value is neither success nor fail.
/// </summary>
public enum eRaidResultType
{
	eNone							= 0
,	eSuccess						= 1
,	eFail							= 2
}

public enum eRaidListType
{
	eReady							= 0
,	ePlay							= 1
,	eFinished						= 2
}

/// <summary>
/// eBase is 0 and so is the default reward type.
/// </summary>
public enum eRaidRewardType
{
	eBase				= 0
,	eSuccess			= 1
,	eMaster				= 2
}
