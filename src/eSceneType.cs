/// <summary>
/// Game-wide enumerations for scene states, scene kinds, skills, worlds, shops, tutorials and
/// reward icons; several members alias others by value, so equal values must not be assumed
/// distinct.
/// </summary>
public enum eSceneState
{
    eSS_Loading = 0,
    eSS_CutScene,
    eSS_Battle,
    eSS_Die,
    eSS_Judge,
    eSS_Win,
    eSS_Defeat,
    eSS_Reward,
    eSS_BackToLobby,
}

public enum eSceneType
{
    eST_Default = 0,
    eST_Home,
    eST_Lobby,
    eST_DungeonList,
    eST_Inventory,
    eST_Friend,
    eST_Gacha,
    eST_Option,
    eST_Battle,
    eST_Shop,
    eST_BattleReward,
    eST_MultiReward,
}

public enum eSkillType
{
    eTrait = 0,
    eAtcive,
    ePassive,

    // 레벨이 오르지 않는 스킬 (아이템의 특성)
    eNone = eTrait,
    // 펫에 거는 아이템 스킬 (아이템의 패시브)
    ePet = ePassive,
}

public enum eWorld
{
    /// <summary>
    /// Explicit values, 100000 apart.
    /// </summary>
    eNomalWorld = 100000,
    eEventWorld = 200000,
    eMultiWorld = 300000,
}

public enum eShopType
{
    /// <summary>
    /// Starts at 1, so eEvent is 2 and the default zero value names no member.
    /// </summary>
    eNormal = 1,
    eEvent,
}

public enum eTutorialType
{
    eNone = 0,
    eIntro,
    eBattle,
    eGacha,
    eEnhance,
    eNickName,
    eEnd,

    // 튜토리얼을 아직 시작하지 않음
    eStart = eNone,
}

public enum eRewardIconType
{
    eDefault = 0,
    eCoin,
    eJewel,
    eFriendPoint,
    eEvolutionStone,
}
