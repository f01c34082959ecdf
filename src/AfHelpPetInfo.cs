/// <summary>
/// Data record for one helper pet entry. Numeric fields start at -1, strings start empty, and
/// m_bFriend starts false until assigned.
/// </summary>
public class AfHelpPetInfo
{
    public bool m_bFriend;

    public int m_iIndex = -1;

    public string m_kIconName = string.Empty;

    public string m_kIconBGName = string.Empty;

    public int m_iAttribute = -1;

    public string m_kFriendName = string.Empty;

    public int m_iFriendLv = -1;

    public int m_iPetLv = -1;

    public int m_iPetPlusCount = -1;

    public int m_iPoint = -1;
}
