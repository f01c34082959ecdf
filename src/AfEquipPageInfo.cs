/*
 * A plain data holder for one equipment page: two pet slots, a weapon, and head, body and pants
 * items, each with a grade, an icon sprite name, an icon background name, a plus count and a
 * level. Only the pets and the weapon carry an element value. Levels and plus counts are kept as
 * strings, and every field starts at 0 or an empty string, so an unfilled slot has blank icon
 * names.
 */
using UnityEngine;

public class AfEquipPageInfo
{
	public	int		iPetGrade_1			= 0;
	public	int		iPetElement_1		= 0;
	public	string	kPetIconName_1		= string.Empty;
	public	string	kPetIconBgName_1	= string.Empty;
	public	string	kPetPlusCount_1		= string.Empty;
	public	string	kPetLv_1			= string.Empty;
	
	public	int		iPetGrade_2			= 0;
	public	int		iPetElement_2		= 0;
	public	string	kPetIconName_2		= string.Empty;
	public	string	kPetIconBgName_2	= string.Empty;
	public	string	kPetPlusCount_2		= string.Empty;
	public	string	kPetLv_2			= string.Empty;
	
	public	int		iWeaponGrade		= 0;
	public	int		iWeaponElement		= 0;
	public	string	kWeaponIconName		= string.Empty;
	public	string	kWeaponIconBgName	= string.Empty;
	public	string	kWeaponPlusCount	= string.Empty;
	public	string	kWeaponLv			= string.Empty;
	
	public	int		iHeadGrade			= 0;
	public	string	kHeadIconName		= string.Empty;
	public	string	kHeadIconBgName		= string.Empty;
	public	string	kHeadPlusCount		= string.Empty;
	public	string	kHeadLv			= string.Empty;
	
	public	int		iBodyGrade			= 0;
	public	string	kBodyIconName		= string.Empty;
	public	string	kBodyIconBgName		= string.Empty;
	public	string	kBodyPlusCount		= string.Empty;
	public	string	kBodyLv			= string.Empty;
	
	public	int		iPantsGrade			= 0;
	public	string	kPantsIconName		= string.Empty;
	public	string	kPantsIconBgName	= string.Empty;
	public	string	kPantsPlusCount		= string.Empty;
	public	string	kPantsLv			= string.Empty;
}
