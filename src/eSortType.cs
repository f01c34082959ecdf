/// <summary>
/// Sort keys numbered from zero; eMax_SortType, 12, equals the number of keys before it.
/// </summary>
public enum eSortType
{
    eSortType_Attack = 0,
    eSortType_Like,
    eSortType_AcquireTime,
    eSortType_Lv,
    eSortType_Grade,
    eSortType_Attribute,
    eSortType_Type,
    eSortType_Hp,
    eSortType_PercentSell,
    eSortType_Exp,
    eSortType_Evolve,
    eSortType_Cost,
    eMax_SortType,
}
