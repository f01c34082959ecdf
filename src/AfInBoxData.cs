/// <summary>
/// Holds one inbox mail. AfNote treats type "USER" as player mail from m_lFriendUID and any other
/// type as system mail shown by its subject.
/// </summary>
public class AfInBoxData
{
	public string m_kType = string.Empty;
	public long m_lFriendUID = 0;
	public string m_kSubject = string.Empty;
	public string m_kDesc = string.Empty;
	public uint m_iSendTime = 0;
	public bool m_bNew = false;

} // class AfInBoxData
