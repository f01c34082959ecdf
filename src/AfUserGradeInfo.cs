/// <summary>
/// Grade bands of items and pets (grades 1..6): 1-2 normal, 3-4 rare, 5-6 great.
/// </summary>
public class AfUserGradeInfo
{
	public enum eGrdade
	{
		eNormal		= 1,
		eRare		= 3,
		eGreat		= 5,
		eMax		= 7,
	}
}
