/// <summary>
/// Grade bands of items and pets (eItemGradeType 1..6): 1-2 normal, 3-4 rare, 5-6 great.
/// </summary>
public class AfUserGradeInfo
{
	public enum eGrdade
	{
		eNormal		= (int)eItemGradeType.eGT_1,
		eRare		= (int)eItemGradeType.eGT_3,
		eGreat		= (int)eItemGradeType.eGT_5,
		eMax		= (int)eItemGradeType.eMax_ItemGradeType,
	}
}
