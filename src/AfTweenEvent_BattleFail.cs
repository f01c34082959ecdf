/*
 * Sequences the battle-failure window as coroutines that a caller must run with StartCoroutine.
 * Each start sequence hides the images, then at 0.6 second intervals plays the window tween and
 * reveals either the fail background or the time-over label with its tween. It finally shows the
 * fail image. EndEvent plays the closing tween on this object, then after 0.4 seconds restores the
 * images' scales and hides the fail background and the time-over label, so the next start begins
 * from the same layout.
 */
using UnityEngine;
using System.Collections;

public class AfTweenEvent_BattleFail : MonoBehaviour
{
    public GameObject AImg_BG;
    public GameObject AImg_FailBG;
    public GameObject AImg_Fail;
    public GameObject AImg_TimeOver;

    public IEnumerator StartNormalEvent()
    {
        HideGameObject();
        yield return new WaitForSeconds(0.6f);
        iTweenEvent.GetEvent(AImg_BG, "BattleFailWindowStart").Play();
        yield return new WaitForSeconds(0.6f);
        AImg_FailBG.SetActive(true);
        iTweenEvent.GetEvent(AImg_FailBG, "BattleFailImg").Play();
        yield return new WaitForSeconds(0.6f);
        AImg_Fail.SetActive(true);
    }

    public IEnumerator StartTimeOverEvent()
    {
        HideGameObject();
        yield return new WaitForSeconds(0.6f);
        iTweenEvent.GetEvent(AImg_BG, "BattleFailWindowStart").Play();
        yield return new WaitForSeconds(0.6f);
        AImg_TimeOver.SetActive(true);
        iTweenEvent.GetEvent(AImg_TimeOver, "BattleFailLabel_TimeOver").Play();
        yield return new WaitForSeconds(0.6f);
        AImg_Fail.SetActive(true);
    }

    public IEnumerator EndEvent()
    {
        iTweenEvent.GetEvent(gameObject, "BattleFailWindowEnd").Play();
        yield return new WaitForSeconds(0.4f);

        AImg_BG.transform.localScale = new Vector3(100.0f, 314.0f, 1.0f);
        AImg_FailBG.transform.localScale = Vector2.one;
        AImg_FailBG.SetActive(false);
        AImg_TimeOver.transform.localScale = Vector2.one;
        AImg_TimeOver.SetActive(false);
    }

    /// <summary>
    /// Runs at the start of each sequence so that images left visible by an earlier run do not
    /// appear early.
    /// </summary>
    private void HideGameObject()
    {
        AImg_FailBG.SetActive(false);
        AImg_Fail.SetActive(false);
        AImg_TimeOver.SetActive(false);
    }
}
