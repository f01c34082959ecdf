/*
 * Two-label HUD: the main label shows the plain number and the sub label the signed modifier.
 */
using UnityEngine;

public class AfHudTwoLabel : AfHudObject
{
    public UILabel mainValueLabel;
    public UILabel subValueLabel;

    public override void SetValue(int value)
    {
        if (mainValueLabel == null)
        {
            return;
        }

        mainValueLabel.text = value.ToString();
    }

    public override void SetValue(int mainValue, int subValue)
    {        
        if (mainValueLabel == null || subValueLabel == null)
        {
            return;
        }

        mainValueLabel.text = mainValue.ToString();
        // The +#;-# format puts a plus before positive values and a minus before negative ones,
        // e.g. 30 becomes +30 and -30 becomes -30.
        subValueLabel.text = string.Format("{0:+#;-#}", subValue);
    }

    /// <summary>
    /// Only the main label is tinted; the sub label keeps its own color.
    /// </summary>
    public override void SetTextColor(Color color)
    {
        if (mainValueLabel != null)
        {
            mainValueLabel.color = color;
        }
    }
}
