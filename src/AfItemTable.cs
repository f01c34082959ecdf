/// <summary>
/// Numbers of the item tables as the item screens use them: the equip type column (eEquipType),
/// the list sort types (eSortType) and the output words of the stat labels (eOutputText).
/// </summary>
public class AfItemTable
{
	public enum eTableType
	{
		eWeapon		= (int)eEquipType.eEquipType_Weapon,
		ePet		= (int)eEquipType.eEquipType_Pet1,
		eBackPet	= (int)eEquipType.eEquipType_Pet2,
	}

	/// <summary>
	/// The sort type of the list, which decides the label of each entry.
	/// </summary>
	public enum eSortLabelType
	{
		eAttack				= (int)eSortType.eSortType_Attack,
		eBlock				= (int)eSortType.eSortType_Like,
		eAcqTime			= (int)eSortType.eSortType_AcquireTime,
		eRemainExp			= (int)eSortType.eSortType_Lv,
		eGrade				= (int)eSortType.eSortType_Grade,
		eAcqDay				= (int)eSortType.eSortType_Attribute,
		eDefault			= (int)eSortType.eSortType_Type,
		eHp					= (int)eSortType.eSortType_Hp,
		ePercentSellCoin	= (int)eSortType.eSortType_PercentSell,
		eFoodExp			= (int)eSortType.eSortType_Exp,
		eEvolution			= (int)eSortType.eSortType_Evolve,
	}

	/// <summary>
	/// Output words of the stat names (eOutputText).
	/// </summary>
	public enum stOutputIndex
	{
		eHP			= (int)eOutputText.eOT_Hp,
		eAttack		= (int)eOutputText.eOT_Attack,
		eCritical	= (int)eOutputText.eOT_Critcal,
		eLevel		= (int)eOutputText.eOT_Lv,
	}
}
