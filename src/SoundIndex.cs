/*
 * Sound ids in named ranges: BGM_ fields below 100, single FX_ cues from 100, and from 1000
 * _Start/_End pairs that bound blocks of ids. The fields are static readonly rather than const, so
 * they are read at run time and cannot serve as case labels in a switch.
 */
using UnityEngine;

public static class SoundIndex
{

    public static readonly int BGM_World = 3;
    public static readonly int BGM_Login = 4;
    public static readonly int BGM_Lobby = 5;
    public static readonly int BGM_LastBattle = 6;
    public static readonly int BGM_BattleReward = 7;
	public static readonly int BGM_Gacha = 8;
	/// <summary>
	/// The sequence skips 9, just as the FX cues below skip 127.
	/// </summary>
	public static readonly int BGM_Prologue = 10;

    public static readonly int FX_BtnClick = 100;
    public static readonly int FX_LoginClick = 101;
    public static readonly int FX_BackClick = 102;
    public static readonly int FX_BattleStopBtn = 103;
    public static readonly int FX_PopUp = 104;
    public static readonly int FX_Equip = 105;
    public static readonly int FX_EquipPageSlide = 106;
    public static readonly int FX_EquipIcon = 107;
    public static readonly int FX_Synthesis = 108;
    public static readonly int FX_EvolutionReward_Normal = 109;
    public static readonly int FX_Evolution = 110;
    public static readonly int FX_EvolutionReward_Rare = 111;
    public static readonly int FX_SkillLvUp = 112;
    public static readonly int FX_AddFriend = 113;
    public static readonly int FX_GachaStart = 114;
    public static readonly int FX_Gacha_Success_Normal = 115;
    public static readonly int FX_Gacha_Success_Rare = 116;
    public static readonly int FX_Gacha_Success_Gold = 117;
    public static readonly int FX_Gacha_Lucky = 118;
    public static readonly int FX_Gacha_Hyper = 119;
    public static readonly int FX_Gacha_LvUp = 120;
    public static readonly int FX_GetItem = 121;
    public static readonly int FX_LvUp = 122;
    public static readonly int FX_Result_Score = 123;
    public static readonly int FX_Battle_Clear = 124;
    public static readonly int FX_Battle_TimeCount = 125;
    public static readonly int FX_Battle_Failed = 126;
	public static readonly int FX_Success 			= 128;
	public static readonly int FX_GreatsSuccess 		= 129;
	public static readonly int FX_SuperUtraGreatsSuccess 		= 130;

	public static readonly int FX_LoginHanko		= 131;
	
	/// <summary>
	/// Each pair gives the first and last id of one block; Avoid spans 1000 to 1006 and Lose begins
	/// right after it, at 1007.
	/// </summary>
	public static readonly int FX_PlayerAvoid_Start 	= 1000;
	public static readonly int FX_PlayerAvoid_End 		= 1006;
	public static readonly int FX_PlayerLose_Start 	= 1007;
	public static readonly int FX_PlayerLose_End 		= 1016;
	public static readonly int FX_PlayerHit_Start		= 1017;
	public static readonly int FX_PlayerHit_End 		= 1025;
	public static readonly int FX_PetSkillVoice_Start	= 1026;
	public static readonly int FX_PetSkillVoice_End	= 1035;
	public static readonly int FX_PlayerFever_Start 	= 1036;
	public static readonly int FX_PlayerFever_End 		= 1055;
	/// <summary>
	/// Not all blocks are contiguous: 1056 and 1057 lie between the Fever and Win blocks, and 1069
	/// lies between Win and Attack.
	/// </summary>
	public static readonly int FX_PlayerWin_Start 		= 1058;
	public static readonly int FX_PlayerWin_End 		= 1068;
	public static readonly int FX_PlayerAttack_Start	= 1070;
	public static readonly int FX_PlayerAttack_End		= 1078;
	public static readonly int FX_PlayerRevival_Start	= 1079;
	public static readonly int FX_PlayerRevival_End	= 1081;
	/// <summary>
	/// The single ids after the blocks leave 1082 to 1108 and 1110 to 1113 unnamed.
	/// </summary>
	public static readonly int FX_WeaponDraw	= 1109;
	public static readonly int FX_Purified	= 1114;
	public static readonly int FX_Fever	= 1115;
}
