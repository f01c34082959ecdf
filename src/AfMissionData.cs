/// <summary>
/// Plain records for daily mission rewards and accumulated mission targets.
/// </summary>
public class AfOneDayMissionData
{
    public int iRewardIndex;
    public string kDesc = string.Empty;
}

public class AfAccumulateMissionData
{
    public int iAccumulateCount;
    public int iRewardIndex;
}
