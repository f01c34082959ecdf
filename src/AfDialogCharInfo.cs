/*
 * Runs the character status bar: level, name, coin and jewel counts, stamina text and time,
 * stamina and experience bars, and an option button. Each setter looks up the label or slider
 * under its GameObject and returns quietly if either is missing. The ShowEffectChange coroutines
 * spawn an icon effect at once and update the matching value after a delay. PlayExpAni and
 * PlayStaminaAni start animated bars, while OnChangeStamina and FinishedStaminaProgressAni handle
 * the stamina bar's updates and its end. Init fills the effect anchor list in the order
 * ShowEffect's index relies on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/** <summary>
* This class manage all functions about AfDialogCharInfo.
*</summary>
*/
public class AfDialogCharInfo : AfDialog
{
    /// <summary>
    /// Member order matches m_kEffectList as filled in Init, so each member's integer value equals
    /// its ShowEffect index: eCoin 0, eExp 1, eJewel 2, eStamina 3.
    /// </summary>
    public enum eEffectType
    {
        // 코인
        eCoin,
        // 경험치
        eExp,
        // 보석
        eJewel,
        // 행동력
        eStamina,
    }

    public delegate void Func();

    public GameObject AImg_BG;
    public GameObject ABtn_Option;
    public GameObject Label_Lv;
    public GameObject Label_Name;
    public GameObject Label_Coin;
    public GameObject Label_Cash;
    public GameObject Label_Stamina;
    public GameObject Label_StaminaTime;
    public GameObject ProgressBar_Stamina;
    public GameObject ProgressBar_Exp;
    public GameObject Coin_Effect;
    public GameObject Exp_Effect;
    public GameObject Jewel_Effect;
    public GameObject Stamina_Effect;

    /// <summary>
    /// Gate for OnOptionBtn: the option button does nothing until a caller sets this to true.
    /// </summary>
    public bool m_bBtnActive = false;

    // 행동력 에니메이션의 마지막에 호출할 델리게이트, 대상과 함수이름 
    GameObject StaminaAniTarget;
    /// <summary>
    /// Method name sent to StaminaAniTarget when the stamina bar animation finishes; while it is
    /// empty, no message is sent.
    /// </summary>
    string StaminaAniFunctionName = string.Empty;

    private Func m_kOptionBtn = null;
    /// <summary>
    /// Effect anchors indexed by ShowEffect.
    /// </summary>
    private List<GameObject> m_kEffectList = new List<GameObject>();

    //connect #####################################
    protected override void Init()
    {
        // AImg_BG 등록
        m_ObjUIList.Add(AImg_BG);
        // ABtn_Option 등록
        m_ObjUIList.Add(ABtn_Option);
        // Label_Lv 등록
        m_ObjUIList.Add(Label_Lv);
        // Label_Name 등록
        m_ObjUIList.Add(Label_Name);
        // Label_Coin 등록
        m_ObjUIList.Add(Label_Coin);
        // Label_Cash 등록
        m_ObjUIList.Add(Label_Cash);
        // Label_StaminaTime 등록
        m_ObjUIList.Add(Label_StaminaTime);
        // ProgressBar_Stamina 등록
        m_ObjUIList.Add(ProgressBar_Stamina);
        // ProgressBar_Exp 등록
        m_ObjUIList.Add(ProgressBar_Exp);

        // This order fixes the indices the ShowEffectChange coroutines pass: 0 coin, 1 exp, 2
        // jewel, 3 stamina.
        m_kEffectList.Add(Coin_Effect);
        m_kEffectList.Add(Exp_Effect);
        m_kEffectList.Add(Jewel_Effect);
        m_kEffectList.Add(Stamina_Effect);
    }

    private void Update()
    {
    }

    //connect #####################################
    public void SetOptionBtn(Func a_kDelegate)
    {
        m_kOptionBtn = a_kDelegate;
    }

    /// <summary>
    /// Both values must be set for FinishedStaminaProgressAni to send anything; a null target or an
    /// empty name turns the callback off.
    /// </summary>
    public void StaminaAniDelegates(GameObject a_kTarget, string a_kFunctionName)
    {
        StaminaAniTarget = a_kTarget;
        StaminaAniFunctionName = a_kFunctionName;
    }

    //설정버튼만 킬때
    public void ShowOptionBtn(bool a_bShow)
    {
        ABtn_Option.SetActive(a_bShow);
    }

    /// <summary>
    /// Must be run with StartCoroutine. The effect appears at once, and the coin label changes only
    /// after a_fWaitTime seconds.
    /// </summary>
    public IEnumerator ShowEffectChangeCoin(float a_fWaitTime, int a_iCoin)
    {
        ShowEffect(0);
        yield return new WaitForSeconds(a_fWaitTime);
        SetCoin(a_iCoin);
    }

    public IEnumerator ShowEffectChangeJewel(float a_fWaitTime, int a_iJewel)
    {
        ShowEffect(2);
        yield return new WaitForSeconds(a_fWaitTime);
        SetCash(a_iJewel);
    }

    /// <summary>
    /// After the wait, sets the level text first and then the experience bar.
    /// </summary>
    public IEnumerator ShowEffectChangeExp(float a_fWaitTime, int a_iLv, float a_fRatio)
    {
        ShowEffect(1);
        yield return new WaitForSeconds(a_fWaitTime);
        SetLv(a_iLv);
        SetExpProgress(a_fRatio);
    }

    /// <summary>
    /// After the wait, writes the "current / max" text and then the bar; a ratio of exactly 0
    /// becomes 0.001 inside SetMovementProgress.
    /// </summary>
    public IEnumerator ShowEffectChangeStamina(float a_fWaitTime, int a_iCurrStamina, int a_iMaxStamina, float a_fRatio)
    {
        ShowEffect(3);
        yield return new WaitForSeconds(a_fWaitTime);
        SetMovement(a_iCurrStamina, a_iMaxStamina);
        SetMovementProgress(a_fRatio);
    }

    public void ShowEffect(int a_iType)
    {
        // Loads and instantiates a fresh effect on every call. Valid indices are 0 to 3; any other
        // value makes the list lookup throw.
        GameObject kprefab = (GameObject)Resources.Load("Prefabs/UI/Effect/FXPrefab/FX_UI_ICON");
        kprefab = (GameObject)GameObject.Instantiate(kprefab);
        // Setting the parent keeps the world transform, so position and scale are reset afterwards
        // to put the effect at the anchor at unit scale.
        kprefab.transform.parent = m_kEffectList[a_iType].transform;
        kprefab.transform.localPosition = Vector3.zero;
        kprefab.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public void SetName(string a_kName)
    {
        if (Label_Name == null)
        {
            return;
        }
        UILabel lable = Label_Name.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }
        lable.text = a_kName;
    }

    public void SetLv(int a_iLv)
    {
        if (Label_Lv == null)
        {
            return;
        }
        UILabel lable = Label_Lv.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }

        // The word-table prefix, a dot, then the level: level 7 gives the prefix followed by ".7".
        string kChar = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(103);
        kChar += ".";
        kChar += a_iLv.ToString();

        lable.text = kChar;
    }

    public void SetCoin(int a_iCoin)
    {
        if (Label_Coin == null)
        {
            return;
        }
        UILabel lable = Label_Coin.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }
        lable.text = a_iCoin.ToString();
    }

    public void SetCash(int a_iCash)
    {
        if (Label_Cash == null)
        {
            return;
        }
        UILabel lable = Label_Cash.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }
        lable.text = a_iCash.ToString();
    }

    public void SetMovement(int a_iCurrStamina, int a_iMaxStamina)
    {
        if (Label_Stamina == null)
        {
            return;
        }
        UILabel lable = Label_Stamina.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }

        string kCoin = a_iCurrStamina.ToString() + " / " + a_iMaxStamina.ToString();
        lable.text = kCoin;
    }

    public void SetMovementTime(string a_kTime)
    {
        if (Label_StaminaTime == null)
        {
            return;
        }
        UILabel lable = Label_StaminaTime.GetComponentInChildren<UILabel>();
        if (lable == null)
        {
            return;
        }

        // 해상도 맞추기
        string kFontName = string.Empty;
        float fSize = 0.0f;
        // The exact string "MAX" switches to a different font and a larger scale (28 versus 22).
        // Either font keeps the "_Italic" variant when the current font's name contains it.
        if (a_kTime == "MAX")
        {
            kFontName = "Fonts/JPFont/rgpnow-mu";
            if (lable.font.name.Contains("_Italic"))
            {
                kFontName += "_Italic";
            }
            fSize = 28;
        }
        else
        {
            kFontName = "Fonts/JPFont/TBPGothic";
            if (lable.font.name.Contains("_Italic"))
            {
                kFontName += "_Italic";
            }
            fSize = 22;
        }

        // font
        GameObject kFontObj = Resources.Load(kFontName, typeof(GameObject)) as GameObject;
        lable.font = kFontObj.GetComponent<UIFont>();

        // size
        Vector3 kScale = lable.transform.localScale;
        kScale.x = fSize;
        kScale.y = fSize;
        lable.transform.localScale = kScale;
        
        // text
        lable.text = a_kTime;
    }

    public void SetMovementProgress(float a_fRatio)
    {
        if (ProgressBar_Stamina == null)
        {
            return;
        }
        UISlider progress = ProgressBar_Stamina.GetComponentInChildren<UISlider>();
        if (progress == null)
        {
            return;
        }

        // An exact zero is raised to 0.001, so the slider never receives exactly 0; other values
        // pass through unchanged.
        if (a_fRatio == 0.0f)
        {
            a_fRatio = 0.001f;
        }
        progress.sliderValue = a_fRatio;
    }

    public void SetExpProgress(float a_fRatio)
    {
        if (ProgressBar_Exp == null)
        {
            return;
        }
        UISlider progress = ProgressBar_Exp.GetComponentInChildren<UISlider>();
        if (progress == null)
        {
            return;
        }
        progress.sliderValue = a_fRatio;
    }

    public void PlayExpAni(float a_fFrom, float a_fTo)
    {
        if (ProgressBar_Exp == null)
        {
            return;
        }
        // The bar animation component is given its from and to values before Play starts it.
        AfUIProgressBarAniContorl progress = ProgressBar_Exp.GetComponentInChildren<AfUIProgressBarAniContorl>();
        if (progress == null)
        {
            return;
        }
        progress.SetFrom(a_fFrom);
        progress.SetTo(a_fTo);
        progress.Play();
    }

    public void PlayStaminaAni(float a_fFrom, float a_fTo)
    {
        if (ProgressBar_Stamina == null)
        {
            return;
        }
        AfUIProgressBarAniContorl progress = ProgressBar_Stamina.GetComponentInChildren<AfUIProgressBarAniContorl>();
        if (progress == null)
        {
            return;
        }
        progress.SetFrom(a_fFrom);
        progress.SetTo(a_fTo);
        progress.Play();
    }

    // progress bar ani event
    private void OnChangeStamina(float a_fValue)
    {
        // Turns a bar fraction back into a stamina count using the global maximum. The int cast
        // truncates, so a max of 50 at 0.33 shows "16 / 50".
        int iMaxStamina = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina;
        float kVal = iMaxStamina * a_fValue;
        SetMovement((int)kVal, iMaxStamina);
    }

    // 행동력 에니메이션 끝난 후 콜백
    void FinishedStaminaProgressAni()
    {
        if (StaminaAniTarget != null && !String.IsNullOrEmpty(StaminaAniFunctionName))
        {
            // Passes this dialog as the argument; DontRequireReceiver means a target without the
            // named method raises no error.
            StaminaAniTarget.SendMessage(StaminaAniFunctionName, this, SendMessageOptions.DontRequireReceiver);
        }
    }

    //connect #####################################
    private void OnOptionBtn()
    {
        // Ignores taps until m_bBtnActive is set; the click sound plays after the callback.
        if (m_bBtnActive == false)
        {
            return;
        }

        if (m_kOptionBtn != null)
        {
            m_kOptionBtn();
        }

        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick);
    }
}
