/*
 * Positions 0 to 5 are counted by MaxCount = 6, while None = -1 lies outside that range.
 */
using UnityEngine;

public enum SwordTrailPos
{
    Head = 0,
    RHand,
    LHand,
    RLeg,
    LLeg,
    Tail,

    MaxCount,
    None = -1,
}
