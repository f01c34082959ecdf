/// <summary>
/// Player equipment slots, numbered as the skill info dialog lists them: items 0-3, pets 4-5.
/// </summary>
public class AfPlayerDataBase
{
	public enum eEquipType
	{
		eET_Weapon		= 0,
		eET_Head		= 1,
		eET_Body		= 2,
		eET_Pants		= 3,
		eET_Pet_1		= 4,
		eET_Pet_2		= 5,
	}
}
