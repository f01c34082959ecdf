/// <summary>
/// Holds one incoming friend request: the requester's character and pet fields, plus a receive time
/// and an unread flag.
/// </summary>
public class AfFriendRequestData
{
	public long m_lCharGuid = 0;
	public string m_kCharName = null;
	public int m_iCharLv = 0;
	public int m_iPetIndex = 0;
	public int m_iPetLv = 0;
	public uint m_iLastPalyTime = 0;
	public uint m_iReceiveTime = 0;
	public bool m_bNew = false;
	public AfPetData m_kPetData = null;
} // class AfFriendRequestData
