/// <summary>
/// Equip types of a reward icon: weapon and pet as the item and pet tables number them, and the
/// evolution stone.
/// </summary>
public class AfEquipTableInfo
{
	public enum eEquipType
	{
		eWeapon			= 0,
		ePet			= 4,
		eEvolutionStone	= 8,
	}
}
