/*
 * Single-label HUD that, after its tweens start, waits half a second and then moves toward
 * targetUIPosition every frame until StopAni stops the coroutine.
 */
using UnityEngine;
using System.Collections;

public class AfHudOneLabelFlyToUI : AfHudObject
{
    public UILabel mainValueLabel;
    public Vector3 targetUIPosition;

    public override void StartAni()
    {
        base.StartAni();
        StartCoroutine(FlyToUI());
    }

    public override void StopAni()
    {
        base.StopAni();
        StopAllCoroutines();
    }

    IEnumerator FlyToUI()
    {
        yield return new WaitForSeconds(0.5f);
        while (true)
        {
            // Moves up to 680 local units per frame, so the label reaches nearby targets within a
            // frame or two and then stays there.
            transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetUIPosition, 680f);
            yield return null;
        }
    }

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
