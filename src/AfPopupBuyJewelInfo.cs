/*
 * Plain data holder: an index, a count and a gold amount.
 */
using UnityEngine;


public class AfPopupBuyJewelInfo
{
    public int iIndex;
    public int iCount;
    public int iGold;
}
