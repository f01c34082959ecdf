/// <summary>
/// Equipment of another player as shown in his equip dialog; lUid tells whose it is, so it is
/// fetched again only for another player.
/// </summary>
public class AfUserPlayerInfo
{
	public long			lUid		= 0;
	public int			iMaxCost	= 0;

	public AfPetData	kPetData_1	= null;
	public AfPetData	kPetData_2	= null;

	public AfItemData	kWeaponData	= null;
	public AfItemData	kHeadData	= null;
	public AfItemData	kBodyData	= null;
	public AfItemData	kPantsData	= null;
}
