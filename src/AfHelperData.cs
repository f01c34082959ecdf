/// <summary>
/// Plain pair of counters, both starting at zero, with no logic.
/// </summary>
public class AfHelperData {
    public int          m_iHelpCount        = 0;
    public int          m_iFriendPoint      = 0;
}
