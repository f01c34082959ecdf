/// <summary>
/// Turns text labels from data tables into the integer values of the nested enums, one static
/// converter per enum, and also converts Unix timestamps to local time. Each converter matches its
/// input with an exact, case-sensitive string switch and returns the enum value cast to int, so
/// callers store plain ints rather than enum types. Unmatched input falls back to a value chosen
/// per method: -1 for most, but 0 or another member for some, so the sentinel has to be checked
/// method by method. Only four converters trim the input first: effect target, effect position,
/// camera target mode and stage reward. The methods share no state and can be called in any order.
/// </summary>
public static class AfDefines
{	//	스킬 관련
	/// <summary>
	/// Weapon is 0, so ConvertItemEquipPart marks an unknown part with -1, not 0; no input to that
	/// converter yields Pet.
	/// </summary>
	public enum EquipType
    {
        Weapon,
        Head,
        Body,
        Pant,
        Pet,
    }

    /// <summary>
    /// None (0) doubles as the result for any unmatched label in ConvertElementType, and Max (7) is
    /// never returned by it.
    /// </summary>
    public enum ElementType
    {
        None,
        Fire,
        Water,
        Wind,
        Earth,
        Dark,
        Holy,
        Max,
    }

	/// <summary>
	/// The six single-character labels map to Fire through Holy (1..6); any other string, including
	/// null, leaves element at 0, which is ElementType.None.
	/// </summary>
	public static int ConvertElementType(string typeString)
	{
        int element = 0;
        switch (typeString)
        {
            case "화":
                element = (int)ElementType.Fire;
                break;
            case "수":
                element = (int)ElementType.Water;
                break;
            case "풍":
                element = (int)ElementType.Wind;
                break;
            case "지":
                element = (int)ElementType.Earth;
                break;
            case "암":
                element = (int)ElementType.Dark;
                break;
            case "광":
                element = (int)ElementType.Holy;
                break;
        }

        return element;
	}

	/// <summary>
	/// The three hand tokens LH, RH and DH all collapse to Weapon (0), and ConvertWeaponHandType is
	/// what tells them apart; HAIR, BODY and PANTS give Head, Body and Pant, and anything else
	/// gives -1.
	/// </summary>
	public static int ConvertItemEquipPart(string partString)
	{
        int item_part = -1;
        switch (partString)
        {
            case "LH":
                item_part = (int)AfDefines.EquipType.Weapon;
                break;
            case "RH":
                item_part = (int)AfDefines.EquipType.Weapon;
                break;
            case "DH": 
                item_part = (int)AfDefines.EquipType.Weapon;
                break;
            case "HAIR":
                item_part = (int)AfDefines.EquipType.Head;
                break;
            case "BODY":
                item_part = (int)AfDefines.EquipType.Body;
                break;
            case "PANTS":
                item_part = (int)AfDefines.EquipType.Pant;
                break;
        }

        return item_part;
	}

    public enum WeaponHandType
    {
        RightHand,
        TwoHand,
    }

    /// <summary>
    /// Reads the same LH/RH/DH tokens as ConvertItemEquipPart: LH and RH both give RightHand (0),
    /// DH gives TwoHand (1), and non-weapon tokens such as BODY give -1.
    /// </summary>
    public static int ConvertWeaponHandType(string partString)
    {
        int handType = -1;
        switch (partString)
        {
            case "LH":
                handType = (int)AfDefines.WeaponHandType.RightHand;
                break;
            case "RH":
                handType = (int)AfDefines.WeaponHandType.RightHand;
                break;
            case "DH":
                handType = (int)AfDefines.WeaponHandType.TwoHand;
                break;
        }

        return handType;
    }

	public enum eSoundType
	{
		BGM,
		FX,
	}

	/// <summary>
	/// The table token for FX is "Effect", not the member name, so a literal "FX" falls through to
	/// -1.
	/// </summary>
	public static int ConvertSoundType(string partString)
	{
        int sound_type = -1;
        switch (partString)
        {
            case "BGM":
                sound_type = (int)AfDefines.eSoundType.BGM;
                break;
            case "Effect":
                sound_type = (int)AfDefines.eSoundType.FX;
                break;
        }
        return sound_type;
	}

	public enum eLauncherPos
	{
		Head,
		RHand,
		LHand,
		RLeg,
		LLeg,
		Tail,
	}
	/// <summary>
	/// Each token is the member's own name and matching is case-sensitive, so "Tail" gives 5 while
	/// "tail" gives -1.
	/// </summary>
	public static int ConvertLauncherPos(string a_kPos)
	{
		switch(a_kPos)
		{
		case "Head":	return (int)eLauncherPos.Head;
		case "RHand":	return (int)eLauncherPos.RHand;
		case "LHand":	return (int)eLauncherPos.LHand;
		case "RLeg":	return (int)eLauncherPos.RLeg;
		case "LLeg":	return (int)eLauncherPos.LLeg;
		case "Tail":	return (int)eLauncherPos.Tail;
		} 
		return -1;
	}
	
	public enum AttackType
    {
        None,
        Melee,
		MeleeSkill,
		RangeSkill,
        DefiniteSkill,
        Missile,
    }

    /// <summary>
    /// No token maps to None, so a result of 0 always means the label was not recognised, unlike
    /// the -1 most other converters use.
    /// </summary>
    public static int ConvertAttackType(string a_kType)
    {
        switch (a_kType)
        {
			case "Melee": 			return (int)AttackType.Melee;
			case "MeleeSkill": 		return (int)AttackType.MeleeSkill;
			case "RangeSkill": 		return (int)AttackType.RangeSkill;
			case "DefiniteSkill": return (int)AttackType.DefiniteSkill;
			case "Missile": return (int)AttackType.Missile;
        }
		return (int)AttackType.None;
    }
	
	public enum eEffectTarget
	{
		Self,
		Target,
		World,
	}
	/// <summary>
	/// Trims surrounding whitespace before matching, so " Target " gives 1; because Trim runs
	/// first, a null argument throws NullReferenceException instead of returning -1.
	/// </summary>
	public static int ConvertEffectTarget(string a_kTarget)
	{
		a_kTarget = a_kTarget.Trim();
		switch(a_kTarget)
		{
		case "Self":		return (int)eEffectTarget.Self;
		case "Target":		return (int)eEffectTarget.Target;
		case "World":		return (int)eEffectTarget.World;
		}
		return -1;
	}

	public enum eEffectPosition
	{
		Center,
		Ground,
		Weapon,
		Shoot,
	}
	
	/// <summary>
	/// Same trimming, null behaviour and -1 fallback as ConvertEffectTarget: "Ground" gives 1 and
	/// "Shoot" gives 3.
	/// </summary>
	public static int ConvertEffectPosition(string a_kPosition)
	{
		a_kPosition = a_kPosition.Trim();
		switch(a_kPosition)
		{
		case "Center": return (int)eEffectPosition.Center;
		case "Ground": return (int)eEffectPosition.Ground;
		case "Weapon": return (int)eEffectPosition.Weapon;
		case "Shoot": return (int)eEffectPosition.Shoot;
		}
		return -1;
	}
	
	public enum TargetType
	{
		NONE,
		SELF,
		TARGET,
	}
	
	/// <summary>
	/// After trimming, only upper-case SELF and TARGET are accepted; anything else, including
	/// lower-case "self", returns NONE (0).
	/// </summary>
	public static int ConvertCameraTargetMode(string typeString)
	{
		typeString = typeString.Trim();
		switch(typeString)
		{
		case "SELF": 	return (int)TargetType.SELF;
		case "TARGET":	return (int)TargetType.TARGET;
		}
		return (int)TargetType.NONE;
	}


	//	존 관련
	public enum ZoneEventType
	{
		/// <summary>
		/// Numbering starts at 1, so the six zone events take 1..6 and ConvertZoneEventType never
		/// returns 0.
		/// </summary>
		DROP_ITEM = 1,
		DROP_PET,
		DROP_ALL,
		COIN,
		EXP,
		STAMINA,
	}

	/// <summary>
	/// Labels equal the member names exactly: "COIN" gives 4, while "coin" gives -1.
	/// </summary>
	public static int ConvertZoneEventType(string typeString)
	{
		int type = -1;
		switch (typeString)
		{
			case "DROP_ITEM": 		type = (int)ZoneEventType.DROP_ITEM; break;
			case "DROP_PET": 		type = (int)ZoneEventType.DROP_PET; break;
			case "DROP_ALL": 		type = (int)ZoneEventType.DROP_ALL; break;
			case "COIN": 			type = (int)ZoneEventType.COIN; break;
			case "EXP": 			type = (int)ZoneEventType.EXP; break;
			case "STAMINA": 		type = (int)ZoneEventType.STAMINA; break;
		}

		return type;
	}

	/// <summary>
	/// The seconds are added to the UTC epoch and the result is converted to local time. Example:
	/// timestamp 3600 gives 01:00 UTC on the epoch day in local time. The uint type keeps the value non-negative.
	/// </summary>
	public static System.DateTime ConvertTimestampToDateTime(uint timeStamp)
	{
		// Kind Utc marks the epoch as UTC, so the ToLocalTime call below shifts by the machine's
		// offset; even the largest uint stays well inside DateTime's range.
		System.DateTime dateTimeBase = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		dateTimeBase = dateTimeBase.AddSeconds(timeStamp);
		return dateTimeBase.ToLocalTime();
	}

	//	보상
	public enum eStageRewardType
	{
		/// <summary>
		/// Starts at 1, so coin, item and pet become 1, 2 and 3.
		/// </summary>
		Coin = 1,
		Item,
		Pet,
	}

	/// <summary>
	/// Trims, then expects lower-case labels unlike the capitalised member names, so "Coin" gives
	/// -1; null input throws at Trim.
	/// </summary>
	public static int ConvertStageRewardType(string a_kTarget)
	{
		a_kTarget = a_kTarget.Trim();
		switch(a_kTarget)
		{
			case "coin": 			return (int)eStageRewardType.Coin;
			case "item": 			return (int)eStageRewardType.Item;
			case "pet": 			return (int)eStageRewardType.Pet;
		}
		return -1;
	}


	/// <summary>
	/// Normal (0) has no label of its own; ConvertEffectFunction returns it for any unlisted
	/// string.
	/// </summary>
	public enum EffectFunction
    {
        Normal,
        Missile,
        DelayMissile,
        Homming,
        DelayHomming,
        SendEvent,
		Spirit,
    }

    /// <summary>
    /// Labels are upper-case with underscores, e.g. "DELAY_HOMMING" gives 4; an empty or unknown
    /// label gives Normal (0).
    /// </summary>
    public static int ConvertEffectFunction(string typeString)
    {
        int effect = 0;
        switch (typeString)
        {
			case "MISSILE":			effect = (int)EffectFunction.Missile; break;
			case "DELAY_MISSILE":	effect = (int)EffectFunction.DelayMissile; break;
			case "HOMMING":			effect = (int)EffectFunction.Homming; break;
			case "DELAY_HOMMING":	effect = (int)EffectFunction.DelayHomming; break;
			case "EVENT":			effect = (int)EffectFunction.SendEvent; break;
			case "SPIRIT":			effect = (int)EffectFunction.Spirit; break;
        }

        return effect;
    }

    public enum AIState
    {
        AfAIIdle = 1,		//	대기
        AfAIChaseOwner,		//	주인에게 돌아가기
        AfAIChaseEnemy,		//	공격 대상 추적
        AfAIAttack,			//	기본 공격
        AfAISkill1,			//	스킬 1
        AfAISkill2,			//	스킬 2
        AfAIBerserk,		//	광폭화
    }

    public static int ConvertAIState(string typeString)
    {
        // The default is AfAIIdle (1), so an unknown label yields the same value as the first
        // label below.
        int ai = (int)AIState.AfAIIdle;
        switch (typeString)
        {
            case "대기":			        ai = (int)AIState.AfAIIdle; break;
            case "주인에게 돌아가기":	    ai = (int)AIState.AfAIChaseOwner; break;
            case "공격 대상 추적":		    ai = (int)AIState.AfAIChaseEnemy; break;
            case "기본 공격":			    ai = (int)AIState.AfAIAttack; break;
            case "스킬1":	                ai = (int)AIState.AfAISkill1; break;
            case "스킬2":	                ai = (int)AIState.AfAISkill2; break;
            case "광폭화":			        ai = (int)AIState.AfAIBerserk; break;
        }

        return ai;
    }



    public enum AIRange
    {
        NotUse,		//	사용하지 않음, (사용 않고 임의의 위치로 이동)
        Inner,		//	내부 거리 사용, (어떤 경우든 내부 거리 확인)
        Outer,		//	외부 거리 사용, (타격 가능한 위치면 이동하지 않음)
    }

    public static int ConvertAIRange(string typeString)
	{
        // Only the exact strings "TRUE" and "FALSE" select Inner (1) and Outer (2); lower-case
        // "true", empty cells and anything else stay NotUse (0).
        int ranged = (int)AIRange.NotUse;
        switch (typeString)
        {
            case "TRUE":
                ranged = (int)AIRange.Inner;
                break;
            case "FALSE":
                ranged = (int)AIRange.Outer;
                break;
        }

        return ranged;
	}



    /// <summary>
    /// Sixteen members numbered 1..16, e.g. Heal is 5 and BattleReward is 16; ConvertSkillFunction
    /// returns -1 for labels not listed.
    /// </summary>
    public enum SkillFunction
    {
		MeleeAttack = 1,
		RangeAttack,
		DamageOverTime,
		RandomDamage,
		Heal,
		PercentageHeal,
		HealOverTime,
		RecoveryHeal,
		DrainLife,
		ReturnDamage,
		IncreaseStatus,
		DecreaseStatus,
		ExchangeStatus,
		CrowdControl_Slow,
		CrowdControl_Stun,
		BattleReward,
    }

    /// <summary>
    /// Labels must match exactly, including inner spaces and the parentheses in the two
    /// crowd-control entries; a label that differs by one space gives -1.
    /// </summary>
    public static int ConvertSkillFunction(string funcString)
    {
        int function = -1;
        switch (funcString)
        {
			case "즉시 공격":				function = (int)AfDefines.SkillFunction.MeleeAttack; break;
			case "즉시 원거리 공격":		function = (int)AfDefines.SkillFunction.RangeAttack; break;
			case "초당 공격":				function = (int)AfDefines.SkillFunction.DamageOverTime; break;
			case "랜덤 공격":				function = (int)AfDefines.SkillFunction.RandomDamage; break;
			case "즉시 회복":				function = (int)AfDefines.SkillFunction.Heal; break;
			case "즉시 비율 회복":			function = (int)AfDefines.SkillFunction.PercentageHeal; break;
			case "초당 회복":				function = (int)AfDefines.SkillFunction.HealOverTime; break;
			case "리커버리":		 		function = (int)AfDefines.SkillFunction.RecoveryHeal; break;
			case "체력 흡수":				function = (int)AfDefines.SkillFunction.DrainLife; break;
			case "리턴 데미지":				function = (int)AfDefines.SkillFunction.ReturnDamage; break;
			case "스테이터스 상승":			function = (int)AfDefines.SkillFunction.IncreaseStatus; break;
			case "스테이터스 하락":			function = (int)AfDefines.SkillFunction.DecreaseStatus; break;
			case "스테이터스 교환":			function = (int)AfDefines.SkillFunction.ExchangeStatus; break;
			case "상태이상(슬로우)":		function = (int)AfDefines.SkillFunction.CrowdControl_Slow; break;
			case "상태이상(스턴)":			function = (int)AfDefines.SkillFunction.CrowdControl_Stun; break;
			case "배틀 보상":				function = (int)AfDefines.SkillFunction.BattleReward; break;
        }

        return function;
    }

    public enum SkillTarget
    {
        Monster = 1,
        Player,
		Pet,
    }

    /// <summary>
    /// Returns 1..3 for the three listed labels and -1 otherwise, so 0 is never produced.
    /// </summary>
    public static int ConvertSkillTarget(string typeString)
    {
        int target = -1;
        switch (typeString)
        {
            case "몬스터":		target = (int)AfDefines.SkillTarget.Monster; break;
            case "플레이어":	target = (int)AfDefines.SkillTarget.Player; break;
            case "펫":			target = (int)AfDefines.SkillTarget.Pet; break;
        }

        return target;
    }

    /// <summary>
    /// Fourteen parameters numbered 1..14; Cooltime is 11 and ReduceDamage is 14.
    /// </summary>
    public enum SkillParam
    {
        HP = 1,
        Armor,
        Speed,
		Attack,
		CriticalRate,
		CriticalAttack,
		AttackVariate,
		DOT_Resistance,			//	이상상태 저항 (중독)
		CC_Resistance,			//	이상상태 저항 (감전)
		DrainSoul,
        Cooltime,
		Coin,
		Exp,
		ReduceDamage,
    }

    /// <summary>
    /// Exact matching covers the spaces inside labels, so a label that differs only in spacing
    /// returns -1.
    /// </summary>
    public static int ConvertSkillParam(string typeString)
    {
        int parame = -1;
        switch (typeString)
        {
			case "체력": 			parame = (int)AfDefines.SkillParam.HP; break;
			case "방어력": 			parame = (int)AfDefines.SkillParam.Armor; break;
            case "스피드":			parame = (int)AfDefines.SkillParam.Speed; break;
            case "공격력":			parame = (int)AfDefines.SkillParam.Attack; break;
			case "치명타 확률":		parame = (int)AfDefines.SkillParam.CriticalRate; break;
			case "치명타 공격력":	parame = (int)AfDefines.SkillParam.CriticalAttack; break;
			case "오차범위":		parame = (int)AfDefines.SkillParam.AttackVariate; break;
			case "중독 피해 내성":	parame = (int)AfDefines.SkillParam.DOT_Resistance; break;
			case "중독 확률 내성":	parame = (int)AfDefines.SkillParam.CC_Resistance; break;
			case "정령 흡수":		parame = (int)AfDefines.SkillParam.DrainSoul; break;
			
            case "스킬 쿨타임":		parame = (int)AfDefines.SkillParam.Cooltime; break;
            case "코인":		parame = (int)AfDefines.SkillParam.Coin; break;
            case "경험치":		parame = (int)AfDefines.SkillParam.Exp; break;
			case "피해감소":		parame = (int)AfDefines.SkillParam.ReduceDamage; break;
        }

        return parame;
    }

	public enum SkillHitPoint
	{
		None,
		Effect,
	}
	
	/// <summary>
	/// Only the upper-case token "EFFECT" selects Effect (1); every other value, including an empty
	/// cell, gives None (0).
	/// </summary>
	public static int ConvertSkillHitPoint(string typeString)
	{
		int target = 0;
		switch (typeString)
		{
			case "EFFECT":		target = (int)AfDefines.SkillHitPoint.Effect; break;
		}
		
		return target;
	}

	/// <summary>
	/// Same members and numbering as AccumMissionTypeParam, so ConvertMissionTypeParam and
	/// ConvertAccumMissionTypeParam return the same number for the same label.
	/// </summary>
	public enum MissionTypeParam
	{
		Battle = 1,
		Raid,
		Item,
		Pet,
		Character,
		Gacha,
		MultiPlay,
	}

	public static int ConvertMissionTypeParam(string typeString)
	{
		int type = -1;
		switch (typeString)
		{
		case "배틀": type = (int)MissionTypeParam.Battle; break;
		case "레이드": type = (int)MissionTypeParam.Raid; break;
		case "장비": type = (int)MissionTypeParam.Item; break;
		case "펫": type = (int)MissionTypeParam.Pet; break;
		case "캐릭터": type = (int)MissionTypeParam.Character; break;
		case "가챠": type = (int)MissionTypeParam.Gacha; break;
		case "멀티플레이": type = (int)MissionTypeParam.MultiPlay; break;
		}
		
		return type;
	}

	public enum MissionKindParam
	{
		NormalClear = 1,
		Join,
		Success,
		Create,
		LevelUp,
		Enhance,
		SkillUp,
		RankUp,
		UseJewel,
		UseFriendPoint,
		Evolution,
		Master,
	}

	/// <summary>
	/// Shares several labels with ConvertAccumMissionKindParam but not their numbers, because the
	/// two enums order their members differently: "강화" gives Enhance = 6 here and 5 there.
	/// </summary>
	public static int ConvertMissionKindParam(string typeString)
	{
		int kind = -1;
		switch (typeString)
		{
		case "노말클리어": kind = (int)MissionKindParam.NormalClear; break;
		case "참여": kind = (int)MissionKindParam.Join; break;
		case "성공": kind = (int)MissionKindParam.Success; break;
		case "생성": kind = (int)MissionKindParam.Create; break;
		case "레벨업": kind = (int)MissionKindParam.LevelUp; break;
		case "강화": kind = (int)MissionKindParam.Enhance; break;
		case "스킬업": kind = (int)MissionKindParam.SkillUp; break;
		case "랭크업": kind = (int)MissionKindParam.RankUp; break;
		case "정령석사용": kind = (int)MissionKindParam.UseJewel; break;
		case "우정포인트사용": kind = (int)MissionKindParam.UseFriendPoint; break;
		case "진화": kind = (int)MissionKindParam.Evolution; break;
		case "방장": kind = (int)MissionKindParam.Master; break;
		}
		
		return kind;
	}

	public enum AccumMissionTypeParam
	{
		Battle = 1,
		Raid,
		Item,
		Pet,
		Character,
		Gacha,
		MultiPlay,
	}
	
	public static int ConvertAccumMissionTypeParam(string typeString)
	{
		int type = -1;
		switch (typeString)
		{
		case "배틀": type = (int)AccumMissionTypeParam.Battle; break;
		case "레이드": type = (int)AccumMissionTypeParam.Raid; break;
		case "장비": type = (int)AccumMissionTypeParam.Item; break;
		case "펫": type = (int)AccumMissionTypeParam.Pet; break;
		case "캐릭터": type = (int)AccumMissionTypeParam.Character; break;
		case "가챠": type = (int)AccumMissionTypeParam.Gacha; break;
		case "멀티플레이": type = (int)AccumMissionTypeParam.MultiPlay; break;
		}
		
		return type;
	}

	/// <summary>
	/// The six rarity members run 13..18, and Master is 19.
	/// </summary>
	public enum AccumMissionKindParam
	{
		NormalClear = 1,
		Join,
		Success,
		Create,
		Enhance,
		MaxLevel,
		Evolution,
		RankUp,
		Stamina,
		UseCoin,
		UseJewel,
		UseFriendPoint,
		GetRare1,
		GetRare2,
		GetRare3,
		GetRare4,
		GetRare5,
		GetRare6,
		Master,
	}
	
	/// <summary>
	/// Rarity labels include spaces, as in "레어도 1 획득".
	/// </summary>
	public static int ConvertAccumMissionKindParam(string typeString)
	{
		// For example, "레어도 3 획득" gives GetRare3 = 15, while a rarity label not listed below gives
		// -1.
		int kind = -1;
		switch (typeString)
		{
		case "노말클리어": kind = (int)AccumMissionKindParam.NormalClear; break;
		case "참여": kind = (int)AccumMissionKindParam.Join; break;
		case "성공": kind = (int)AccumMissionKindParam.Success; break;
		case "생성": kind = (int)AccumMissionKindParam.Create; break;
		case "강화": kind = (int)AccumMissionKindParam.Enhance; break;
		case "만렙": kind = (int)AccumMissionKindParam.MaxLevel; break;
		case "진화": kind = (int)AccumMissionKindParam.Evolution; break;
		case "랭크업": kind = (int)AccumMissionKindParam.RankUp; break;
		case "스테미너": kind = (int)AccumMissionKindParam.Stamina; break;
		case "코인사용": kind = (int)AccumMissionKindParam.UseCoin; break;
		case "정령석사용": kind = (int)AccumMissionKindParam.UseJewel; break;
		case "우정포인트사용": kind = (int)AccumMissionKindParam.UseFriendPoint; break;
		case "레어도 1 획득": kind = (int)AccumMissionKindParam.GetRare1; break;
		case "레어도 2 획득": kind = (int)AccumMissionKindParam.GetRare2; break;
		case "레어도 3 획득": kind = (int)AccumMissionKindParam.GetRare3; break;
		case "레어도 4 획득": kind = (int)AccumMissionKindParam.GetRare4; break;
		case "레어도 5 획득": kind = (int)AccumMissionKindParam.GetRare5; break;
		case "레어도 6 획득": kind = (int)AccumMissionKindParam.GetRare6; break;
		case "방장": kind = (int)AccumMissionKindParam.Master; break;
		}
		
		return kind;
	}

	public enum RewardTypeParam
	{
		Point = 1,
		Coin,
		Item,
		Jewel,
	}

	/// <summary>
	/// Returns 1..4 for the four listed labels and -1 for anything else.
	/// </summary>
	public static int ConvertRewardTypeParam(string typeString)
	{
		int kind = -1;
		switch (typeString)
		{
		case "포인트": kind = (int)RewardTypeParam.Point; break;
		case "코인": kind = (int)RewardTypeParam.Coin; break;
		case "아이템": kind = (int)RewardTypeParam.Item; break;
		case "정령석": kind = (int)RewardTypeParam.Jewel; break;
		}
		
		return kind;
	}

	public enum GachaKindParam
	{
		Pet = 1,
		Weapone,
		Armour,
	}
	
	/// <summary>
	/// The table token "Weapon" maps to the member spelled Weapone (2); the string "Weapone" itself
	/// is not accepted and gives -1.
	/// </summary>
	public static int ConvertGachaKindParam(string typeString)
	{
		int kind = -1;
		switch (typeString)
		{
		case "Pet": kind = (int)GachaKindParam.Pet; break;
		case "Weapon": kind = (int)GachaKindParam.Weapone; break;
		case "Armour":kind = (int)GachaKindParam.Armour; break;
		}
		
		return kind;
	}
}
