/*
 * Single-label HUD that prints the value with a plus sign, e.g. 25 as +25; the two-value overload
 * ignores subValue.
 */
using UnityEngine;

public class AfHudOneLabel : AfHudObject
{
    public UILabel mainValueLabel;

    public override void SetValue(int value)
    {
        if (mainValueLabel == null)
        {
            return;
        }

        mainValueLabel.text = string.Format("+{0}", value);
    }

    public override void SetValue(int mainValue, int subValue)
    {
      SetValue(mainValue);
    }
}
