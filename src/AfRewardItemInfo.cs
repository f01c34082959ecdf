/// <summary>
/// Data holder for one reward: a flag, item, pet or material data, and an evolution-stone index and
/// count.
/// </summary>
public class AfRewardItemInfo
{
	public bool m_bBounds;

	public AfItemData m_kItemData;

	public AfPetData m_kPetData;

	public AfEnhanceMaterialsData m_kMaterialsData;

	public int m_kEvolutionStoneIndex;

	public int m_kEvolutionStoneCount;

	public AfRewardItemInfo()
		: base()
	{
	}
}
