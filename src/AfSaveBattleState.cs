/// <summary>
/// The stage battle in progress, kept from the stage entrance until the battle is cleared or given
/// up. Stage and equip page are kept in PlayerPrefs, so a battle cut off by closing the game is
/// still known at the next start; the helper pet is kept only while the game runs.
/// </summary>
public static class AfSaveBattleState
{
	const string KEY_STAGE_INDEX	= "SaveBattle_StageIndex";
	const string KEY_EQUIP_PAGE		= "SaveBattle_EquipPage";

	static AfHelperPetData s_kHelperPetData = null;

	public static void Save( int a_iStageIndex, int a_iEquipPage, AfHelperPetData a_kHelperPetData )
	{
		PlayerPrefsManager.SetInt( KEY_STAGE_INDEX, a_iStageIndex );
		PlayerPrefsManager.SetInt( KEY_EQUIP_PAGE, a_iEquipPage );
		PlayerPrefsManager.Save();

		s_kHelperPetData = a_kHelperPetData;
	}

	public static void Reset()
	{
		PlayerPrefsManager.DeleteKey( KEY_STAGE_INDEX );
		PlayerPrefsManager.DeleteKey( KEY_EQUIP_PAGE );
		PlayerPrefsManager.Save();

		s_kHelperPetData = null;
	}

	public static bool HasSavedBattle()
	{
		return PlayerPrefsManager.HasKey( KEY_STAGE_INDEX );
	}

	public static int GetStageIndex()
	{
		return PlayerPrefsManager.GetInt( KEY_STAGE_INDEX );
	}

	public static int GetEquipPage()
	{
		return PlayerPrefsManager.GetInt( KEY_EQUIP_PAGE );
	}

	// Null once the game was closed in between.
	public static AfHelperPetData GetHelperPetData()
	{
		return s_kHelperPetData;
	}
}
