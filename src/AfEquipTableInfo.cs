/// <summary>
/// Equip types of a reward icon, numbered as the icons take them (AfUtility.eEquipType).
/// </summary>
public class AfEquipTableInfo
{
	public enum eEquipType
	{
		eWeapon			= (int)AfUtility.eEquipType.Weapon,
		ePet			= (int)AfUtility.eEquipType.ePet,
		eEvolutionStone	= (int)AfUtility.eEquipType.eStone,
	}
}
