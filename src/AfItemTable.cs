/// <summary>
/// Numbers of the item tables as the item screens use them: the equip type column, the list sort
/// types (as AfInventoryManager keeps its sort lists) and the output words of the stat labels.
/// </summary>
public class AfItemTable
{
	/// <summary>
	/// Equip type column: weapon 0, armour 1-3, pet 4, second pet 5.
	/// </summary>
	public enum eTableType
	{
		eWeapon		= 0,
		ePet		= 4,
		eBackPet	= 5,
	}

	/// <summary>
	/// Sort type of the item list, by the number of its sort list.
	/// </summary>
	public enum eSortLabelType
	{
		eAttack				= 0,
		eBlock				= 1,
		eAcqTime			= 2,
		eRemainExp			= 3,
		eGrade				= 4,
		eAcqDay				= 5,
		eDefault			= 6,
		eHp					= 7,
		ePercentSellCoin	= 8,
		eFoodExp			= 9,
		eEvolution			= 10,
	}

	/// <summary>
	/// Output word numbers of the stat names.
	/// </summary>
	public enum stOutputIndex
	{
		eHP			= 12,
		eAttack		= 13,
		eCritical	= 15,
		eLevel		= 19,
	}
}
