/*
 * Single-label HUD that prints the value with a plus sign, can be tinted, and scales its label by
 * digit count so larger numbers appear bigger.
 */
using UnityEngine;

public class AfHudOneLabelAutoSize : AfHudObject
{
    public UILabel mainValueLabel;
    [SerializeField]
    private int _maxFontSize = 62;
    [SerializeField]
    private int _minFontSize = 42;

    public override void SetValue(int value)
    {
        if (mainValueLabel == null)
        {
            return;
        }

        mainValueLabel.text = string.Format("+{0}", value);
        mainValueLabel.transform.localScale = CalculateFontSize(value);
    }

    public override void SetValue(int mainValue, int subValue)
    {
      SetValue(mainValue);
    }

    public override void SetTextColor(Color color)
    {
        if (mainValueLabel == null)
        {
            return;
        }

        mainValueLabel.color = color;
    }

    /// <summary>
    /// Divides the gap between min and max into quarters. With 42 and 62 the step is 5, so 1 to 4
    /// digits give scales 42, 47, 52 and 57; e.g. 1500 has 4 digits and gets 57.
    /// </summary>
    private Vector3 CalculateFontSize(int value)
    {
        int valueDecimal = GetDecimal(value);
        for (int i = 1; i <= 4; i++)
        {
            if (i == valueDecimal)
            {
                var padding = (_maxFontSize - _minFontSize) / 4f;
                var size = (padding * (i - 1)) + _minFontSize;
                return new Vector3(size, size, 1);
            }
        }

        return new Vector3(_maxFontSize, _maxFontSize, 1);
    }

    /// <summary>
    /// Counts digits up to 4: values of 1000 or more all count as 4, and zero or negative values
    /// count as 1 because none of the divisions is positive.
    /// </summary>
    private int GetDecimal(int value)
    {
        if (value / 1000 > 0)
            return 4;

        if (value / 100 > 0)
            return 3;

        if (value / 10 > 0)
            return 2;

        return 1;
    }
}
