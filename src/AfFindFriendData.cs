/// <summary>
/// Holds one friend-search result: character id, name and level, pet index and level, last play
/// time, and pet data.
/// </summary>
public class AfFindFriendData
{
	public long m_lCharGuid = 0;
	public string m_kCharName = null;
	public int m_iCharLv = 0;
	public int m_iPetIndex = 0;
	public int m_iPetLv = 0;
	public uint m_iLastPalyTime = 0;
	public AfPetData m_kPetData = null;
} // class AfFindFriendData
