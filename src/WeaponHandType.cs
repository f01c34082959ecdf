using UnityEngine;

public enum WeaponHandType
{
    /// <summary>
    /// RightHand is 0, so it is the default for an unset field.
    /// </summary>
    RightHand = 0,
    TwoHand,
    /// <summary>
    /// A one-handed weapon is held in the right hand.
    /// </summary>
    OneHand = RightHand,
}
