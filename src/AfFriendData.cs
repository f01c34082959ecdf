/// <summary>
/// Holds one friend's data; AfNote reads its name, level, last play time and pet data to fill list
/// rows, pet info and reply targets.
/// </summary>
public class AfFriendData
{
	public long m_lCharGuid = 0;
	public string m_kCharName = null;
	public int m_iCharLv = 0;
	public int m_iPetIndex = 0;
	public int m_iPetLv = 0;
	public uint m_iLastPalyTime = 0;
	public uint m_iHelpUserTime = 0;
	public bool m_bNew = false;
	public AfPetData m_kPetData = null;
} // class AfFriendData
