/// <summary>
/// Plain values with no logic: one flag starting false and two day counters starting at zero.
/// </summary>
public class AfLoginData {
    public bool         m_bNewDay           = false;
    public int          m_iContinueDays     = 0;
    public int          m_iAccumDays        = 0;
}
