// Row indices of OutPutWordTable (words, numbered as eOutputText) and OutputStringTable
// (messages, 10000 and up) under the names the screens use.

// 홈 (공지, 배너, 메일 수령, 펫 커뮤니티 보상)
public enum eTextOutputStringTable
{
	TEXT_COMMON_FAIL							= 10201,
	TEXT_NOTICE_NOT_EXIST_DB					= 10170,
	TEXT_BANNER_NOT_EXIST_DB					= 10171,
	TEXT_COIN_IS_CHANGED_GET_COIN				= 10104,
	TEXT_JEWEL_IS_CHANGED_GET_JEWEL				= 10105,
	TEXT_FRIENDSHIP_IS_CHANGED_GET_FRIENDSHIP	= 10106,
	TEXT_ITEM_IS_ACQUIRE_ROOM					= 10110,
	TEXT_ITEM_IS_ACQUIRE_PET_INFO				= 10111,
	TEXT_COMMON_CHECKING_TIME					= 10151,
	TEXT_RESOURCE_ALREADY_GET					= 10149,
	TEXT_INVENTORY_SERVER_GIVED_COIN			= 10157,
	TEXT_INVENTORY_SERVER_GIVED_JEWEL			= 10158,
	TEXT_SERVER_GIVED_FRIEND_SHIP_POINT			= 10159,
	TEXT_INVENTORY_SERVER_GIVED_ITEM			= 10160,
}

public enum eTextOutputWordsTable
{
	TEXT_WORDS_CONFIRM	= (int)eOutputText.eOT_EU_OK,
}

// 레이드
public enum eOutputStringTableType
{
	NOT_HAVE_JEWEL				= 10096,
	NOT_ENOUGH_JEWEL			= 10116,
	CANT_ENTER_DUPLICATION_RAID	= 10119,
	LEV_LIMIT_RAID				= 10120,
	INTERVAL_DISABLED			= 10135,
}

public enum eOutputWordTableType
{
	STARUS_HP_TXT			= (int)eOutputText.eOT_Hp,
	STATUS_ATTACK_TXT		= (int)eOutputText.eOT_Attack,
	STATUS_CRITICAL_TXT		= (int)eOutputText.eOT_Critcal,
	CHAR_LV_MARK			= (int)eOutputText.eOT_Lv,
	OBJECT_INFO_TITLE		= (int)eOutputText.eOT_PetInfo,
	TIME_TYPE_HOUR			= (int)eOutputText.eOT_Hour,
	TIME_TYPE_MINUTE		= (int)eOutputText.eOT_Minute,
	RAID_LV_TXT				= (int)eOutputText.eOT_RaidDifficulty,
	RAID_CLEAR_REWARD_TXT	= (int)eOutputText.eOT_RaidInfo_SuccessReward,
	RAID_BASE_BOX_TXT		= (int)eOutputText.eOT_RaidInfo_JoinReward,
	WAIT_REWARD_TEXT		= (int)eOutputText.eOT_EU_OK,
}

// 장비
public enum eOutputWordsType
{
	eChar_EquipInfo_HP	= (int)eOutputText.eOT_Hp,
	eChar_EquipInfo_ATK	= (int)eOutputText.eOT_Attack,
	eChar_EquipInfo_CRT	= (int)eOutputText.eOT_Critcal,
	eChar_EquipList_LV	= (int)eOutputText.eOT_Lv,
	eTitle_PetInfo		= (int)eOutputText.eOT_PetInfo,
	eTitle_EquipInfo	= (int)eOutputText.eOT_Equip,
}

// 튜토리얼 가챠
public enum eOUTPUT_WORD_TYPE
{
	OUTPUT_WORD_DIALOG_ITEM_HP			= (int)eOutputText.eOT_Hp,
	OUTPUT_WORD_DIALOG_ITEM_ATTACK		= (int)eOutputText.eOT_Attack,
	OUTPUT_WORD_DIALOG_ITEM_CRITICAL	= (int)eOutputText.eOT_Critcal,
	OUTPUT_WORD_DIALOG_TITLE_CHARACTER	= (int)eOutputText.eOT_PetInfo,
}

// 스킬 정보, 인벤토리 부족
public enum eStringTable
{
	STRING_SHOP_INVEN_2	= 10098,
	SKILL_NONE			= 10108,
	SKILL_NONE_PET		= 10164,
	SKILL_NONE_ITEM		= 10165,
}

public enum eWordClient
{
	Client_Word_28	= (int)eOutputText.eOT_Weapon,
	Client_Word_32	= (int)eOutputText.eOT_Pet,
	Client_Word_83	= (int)eOutputText.eOT_Armor,
	Client_Word_94	= (int)eOutputText.eOT_HaveCount,
	Client_Word_233	= (int)eOutputText.eOT_SkillInfo,
	Client_Word_234	= (int)eOutputText.eOT_PetSkillInfo,
	Client_Word_235	= (int)eOutputText.eOT_ItemSkillInfo,
}

public enum eWordTable
{
	INVENTORY_EXPANSION	= (int)eOutputText.eOT_BuyInventory,
	INVENTORY			= (int)eOutputText.eOT_LackofInventory,
}

// 친구 찾기, 친구 목록, 강화 결과
public static class OutputStringIndex
{
	public const int TIP_TOO_SELF		= 10001;
	public const int TIP_FRIEND_FULL	= 10004;
	public const int TIP_FIND_SUCCESS	= 10005;
	public const int TIP_COPY_ID		= 10009;
	public const int REMOVE_FRIEND		= 10012;
	public const int TIP_REMOVE_FRIEND	= 10013;
	public const int SYNTHESIS_LVMAX	= 10030;
	public const int RESULT_NOT_SKILL	= 10108;
	public const int TIP_OTHER_ADDED	= 10199;
}

public enum OutputWordIndex
{
	LV							= (int)eOutputText.eOT_Lv,
	SORT_ATTACK_ASCENDING		= (int)eOutputText.eOT_SortAttack,
	SORT_LV_ASCENDING			= (int)eOutputText.eOT_SortLv,
	SORT_HP_ASCENDING			= (int)eOutputText.eOT_SortHp,
	MY_FRIEND					= (int)eOutputText.eOT_FriendList,
	FIND_FRIEND					= (int)eOutputText.eOT_FindFriend,
	REMOVE_FRIEND				= (int)eOutputText.eOT_DeleteFriend,
	CANCEL						= (int)eOutputText.eOT_Cancel,
	SORT_LAST_PLAY_DESCENDING	= (int)eOutputText.eOT_LastPlay,
	SORT_LAST_PLAY_ASCENDING	= (int)eOutputText.eOT_Befor,
	TIP							= (int)eOutputText.eOT_EU_OK,
}

public static class OutputWordsIndex
{
	public const int NUM								= (int)eOutputText.eOT_Number;
	public const int SYNTHESIS_REWARD_GETEXPNAME		= (int)eOutputText.eOT_GetExp;
	public const int SYNTHESIS_REWARD_NEXTLVUPEXPNAME	= (int)eOutputText.eOT_NextLvUp;
	public const int SYNTHESIS_REWARD_TITLE				= (int)eOutputText.eOT_SynthesisReward;
	public const int BACK								= (int)eOutputText.eOT_Back;
}

namespace KWServer
{
	// 메시지 박스 버튼
	public static class TableOutputWord
	{
		public static class eSTRING
		{
			public const int OUTPUT_WORD_TOP_COST_MSG_OK_BTN	= (int)eOutputText.eOT_Ok;
			public const int OUTPUT_WORD_TOP_COST_CANCEL_BTN	= (int)eOutputText.eOT_Cancel;
			public const int OUTPUT_WORD_TOP_ERR_MSG_OK_BTN		= (int)eOutputText.eOT_EU_OK;
		}
	}
}

namespace SettingFrame
{
	public static class LOContents
	{
		public const int ERROR_10201 = 10201;
	}
}
