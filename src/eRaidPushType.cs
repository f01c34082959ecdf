/// <summary>
/// Raid push kinds are numbered from 1, so 0 names none.
/// </summary>
public enum eRaidPushType
{
	eRaidCreate		= 1
,	eRaidFinish		= 2
,	eRaidUseJewel	= 3
,	eRaidCancel		= 4
}
