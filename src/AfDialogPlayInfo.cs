/*
 * Drives the battle HUD, where movement and skill buttons forward presses to callbacks given to
 * SetBtnDelegate. Public setters take skill cooldowns, element matchups, HP, fever and drop
 * counts. Init links each skill slot's button, icon, element icon, ready effect, lock and arrows
 * through seven parallel lists indexed 0 to 2. Show subscribes SetFever to the battle fever data,
 * and Hide removes it. HP uses a front and a back progress bar, so a change snaps one bar and
 * animates the other behind it.
 */
using System.Collections.Generic;
using UnityEngine;
using MultiplayBattle;

public class AfDialogPlayInfo : AfDialog
{
    public GameObject ABtn_LeftMove;
    public GameObject ABtn_RightMove;

    public GameObject AImg_Element;

    public GameObject ABtn_SkillBG;

    public GameObject ABtn_Skill1;
    public GameObject AImg_Icon_Skill1;
    public GameObject AImg_Element_Skill1;
    public GameObject Effect_Skill1;
	public GameObject Lock_Skill1;
    public GameObject Img_Arrow_Up1;
    public GameObject Img_Arrow_Down1;

    public GameObject ABtn_Skill2;
    public GameObject AImg_Icon_Skill2;
    public GameObject AImg_Element_Skill2;
    public GameObject Effect_Skill2;
	public GameObject Lock_Skill2;
    public GameObject Img_Arrow_Up2;
    public GameObject Img_Arrow_Down2;
    
    public GameObject ABtn_Skill3;
    public GameObject AImg_Icon_Skill3;
    public GameObject AImg_Element_Skill3;
    public GameObject Effect_Skill3;
	public GameObject Lock_Skill3;
    public GameObject Img_Arrow_Up3;
    public GameObject Img_Arrow_Down3;

    public GameObject AImg_WeaponElement;
    public GameObject Img_WeaponArrow_Up;
    public GameObject Img_WeaponArrow_Down;

    public GameObject ProgressBar_Fever;
    public GameObject ProgressBar_FeverImg;

    public GameObject ProgressBar_Hp;
    public GameObject ProgressBar_HpAni;
    public GameObject Label_HP;

    public GameObject	DropBox;
    public UILabel		DropBoxCount;
    public GameObject   DropEgg;
    public UILabel      DropEggCount;

    private UILabel		m_kHPLabel;
    private AfUIProgressBarAniContorl m_kHPProgressBar;
    private AfUIProgressBarAniContorl m_kHPProgressBarBack;
    
	/// <summary>
	/// A null callback makes its button do nothing.
	/// </summary>
	private System.Action	m_kLeftMoveBtnDelegate;
	private System.Action	m_kRightMoveBtnDelegate;
	private System.Action<int> m_kSkillBtnDelegate;

    /// <summary>
    /// The same index picks the same skill slot in each list, so they must be filled in the same
    /// order.
    /// </summary>
    private List<GameObject> m_kSkillBtnList = new List<GameObject>();
    private List<GameObject> m_kSkillIconList = new List<GameObject>();
    private List<GameObject> m_kSkillIconElementList = new List<GameObject>();
    private List<GameObject> m_kSkillEffectList = new List<GameObject>();
    private List<GameObject> m_kSkillLockList = new List<GameObject>();
    private List<GameObject> m_kSkillUpArrowList = new List<GameObject>();
    private List<GameObject> m_kSkillDownArrowList = new List<GameObject>();

    /// <summary>
    /// Enemy element used for the matchup arrows; unless SetMonsterElement runs first,
    /// ShowSkillButton and SetWeaponElement judge against Dark.
    /// </summary>
    private eElementType m_eMonsterElement = eElementType.Dark;

    protected override void Init()      
	{
		m_ObjUIList.Add(ABtn_LeftMove);
		m_ObjUIList.Add(ABtn_RightMove);

        // Skill
        m_kSkillBtnList.Add(ABtn_Skill1);
        m_kSkillBtnList.Add(ABtn_Skill2);
        m_kSkillBtnList.Add(ABtn_Skill3);

        m_kSkillIconList.Add(AImg_Icon_Skill1);
        m_kSkillIconList.Add(AImg_Icon_Skill2);
        m_kSkillIconList.Add(AImg_Icon_Skill3);

        m_kSkillIconElementList.Add(AImg_Element_Skill1);
        m_kSkillIconElementList.Add(AImg_Element_Skill2);
        m_kSkillIconElementList.Add(AImg_Element_Skill3);

        m_kSkillEffectList.Add(Effect_Skill1);
        m_kSkillEffectList.Add(Effect_Skill2);
        m_kSkillEffectList.Add(Effect_Skill3);

		m_kSkillLockList.Add(Lock_Skill1);
		m_kSkillLockList.Add(Lock_Skill2);
		m_kSkillLockList.Add(Lock_Skill3);

        m_kSkillUpArrowList.Add(Img_Arrow_Up1);
        m_kSkillUpArrowList.Add(Img_Arrow_Up2);
        m_kSkillUpArrowList.Add(Img_Arrow_Up3);

        m_kSkillDownArrowList.Add(Img_Arrow_Down1);
        m_kSkillDownArrowList.Add(Img_Arrow_Down2);
        m_kSkillDownArrowList.Add(Img_Arrow_Down3);

        for (int i = 0; i < m_kSkillBtnList.Count; ++i)
        {
            m_ObjUIList.Add(m_kSkillBtnList[i]);
        }

        m_ObjUIList.Add(ProgressBar_Fever);
        m_ObjUIList.Add(ProgressBar_Hp);
        m_ObjUIList.Add(ProgressBar_HpAni);
        m_ObjUIList.Add(Label_HP);

        // Cached once here; the HP methods skip their work when a lookup found nothing.
        m_kHPLabel = Label_HP.GetComponentInChildren<UILabel>();
        m_kHPProgressBar = ProgressBar_Hp.GetComponentInChildren<AfUIProgressBarAniContorl>();
        m_kHPProgressBarBack = ProgressBar_HpAni.GetComponentInChildren<AfUIProgressBarAniContorl>();
    }
    
	public void SetBtnDelegate(System.Action a_kLeftBtn, System.Action a_kRightBtn, System.Action<int> a_kSkillBtnDelegate)
	{
		m_kLeftMoveBtnDelegate = a_kLeftBtn;
		m_kRightMoveBtnDelegate = a_kRightBtn;
		m_kSkillBtnDelegate = a_kSkillBtnDelegate;
	}

	public void Show()
	{
		SetActive(true);

		AfBattleFeverData battleFeverData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>();
		// Each Show adds another subscription, so Show and Hide must be paired or SetFever runs
		// more than once per update.
		battleFeverData.onUpdateValue += this.SetFever;
	}

	public void Hide()
	{
		SetActive(false);
		
		AfBattleFeverData battleFeverData = MonoSingleton<AfBattleManager>.Instance.GetData<AfBattleFeverData>();
		// Unsubscribing stops the fever data from calling into this dialog while it is hidden.
		battleFeverData.onUpdateValue -= this.SetFever;
	}

    public void HideAllSkillButtons()
    {
        for (int i = 0; i < m_kSkillBtnList.Count; ++i)
        {
            m_kSkillBtnList[i].SetActive(false);
            // Ready effects are moved off too, so a hidden slot leaves none on screen.
            HideSkillReadyEffect(i);
        }

        ABtn_SkillBG.SetActive(false);
    }

    public void SetMonsterElement(eElementType element)
    {
        m_eMonsterElement = element;
    }

    public void ShowSkillButton(int a_iIndex, string iconName, eElementType elementType, PetType petType)
    {
        // Indexes past the three slots are ignored.
        if (m_kSkillBtnList.Count <= a_iIndex)
            return;

        ABtn_SkillBG.SetActive(true);

        // A correlation above 1 shows the up arrow, below 1 the down arrow, and exactly 1 shows
        // neither.
        float correlation = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetElementCorrelation(elementType, m_eMonsterElement);

        m_kSkillUpArrowList[a_iIndex].SetActive(correlation > 1f ? true : false);
        m_kSkillDownArrowList[a_iIndex].SetActive(correlation < 1f ? true : false);
        m_kSkillBtnList[a_iIndex].SetActive(true);

        if(m_kSkillIconList[a_iIndex].GetComponent<UISlicedSprite>() != null)
        {
            m_kSkillIconList[a_iIndex].GetComponent<UISlicedSprite>().spriteName = iconName;

            // 스킬 아이콘 잘라주기
            m_kSkillIconList[a_iIndex].GetComponent<AfCutOutSprite>().CutOut(iconName);
        }

        m_kSkillIconElementList[a_iIndex].GetComponent<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName((int)elementType);

        UIFilledSprite filledSprite = m_kSkillBtnList[a_iIndex].GetComponentInChildren<UIFilledSprite>();
        if (filledSprite != null)
        {
            // A fill of 0.0001 or less counts as cooldown finished, so the ready effect appears as
            // soon as the button is shown.
            if (filledSprite.fillAmount <= 0.0001f)
            {
                // 스킬 사용 가능
                ShowSkillReadyEffect(a_iIndex);
            }

            // Traveler pets get the lock and no cooldown fill; other pet types get the fill and no
            // lock.
            if (petType == PetType.Traveler)
            {
                filledSprite.enabled = false;
            }
            else
            {
                filledSprite.enabled = true;
            }
        }

        if (petType == PetType.Traveler)
        {
            m_kSkillLockList[a_iIndex].SetActive(true);
        }
        else
        {
            m_kSkillLockList[a_iIndex].SetActive(false);
        }
    }
    
	public void EnableSkillButtons()
	{
        for (int i = 0; i < m_kSkillBtnList.Count; ++i)
        {
            // Only the colliders change, so buttons stay visible but stop taking clicks.
            m_kSkillBtnList[i].GetComponent<BoxCollider>().enabled = true;
        }
	}

	public void DisableSkillButtons()
	{
        for (int i = 0; i < m_kSkillBtnList.Count; ++i)
        {
            m_kSkillBtnList[i].GetComponent<BoxCollider>().enabled = false;
        }
	}

	public void SetupSkillCoolTime(int a_iIndex)
	{
        if (m_kSkillBtnList.Count <= a_iIndex)
            return;

        UIFilledSprite sprite = m_kSkillBtnList[a_iIndex].GetComponentInChildren<UIFilledSprite>();
		if(sprite == null)
			return;

        // A full fill starts a cooldown, and the ready effect stays hidden until the ratio reaches
        // 0.
        sprite.fillAmount = 1f;
        HideSkillReadyEffect(a_iIndex);
    }

    public void SetCurrentSkillCoolTime(int a_iIndex, float a_fRatio)
    {
        if (m_kSkillBtnList.Count <= a_iIndex)
            return;

        UIFilledSprite sprite = m_kSkillBtnList[a_iIndex].GetComponentInChildren<UIFilledSprite>();
        if (sprite == null)
            return;

        // The ratio is clamped to 0..1: 0.35 fills 35 percent, 1.7 becomes 1, and -0.2 becomes 0
        // and shows the ready effect, which happens again on each call at or below 0.
        if (a_fRatio <= 0f)
        {
            a_fRatio = 0f;
            // 스킬 사용 가능
            ShowSkillReadyEffect(a_iIndex);
        }

        if (a_fRatio > 1f)
            a_fRatio = 1f;

        sprite.fillAmount = a_fRatio;
    }

    private void ShowSkillReadyEffect(int index)
    {
        // The effect is shown or hidden by moving its local x to 0 or 1000 while keeping y and z,
        // not by deactivating it.
        m_kSkillEffectList[index].transform.localPosition = new Vector3(0f, m_kSkillEffectList[index].transform.localPosition.y, m_kSkillEffectList[index].transform.localPosition.z);
    }

    private void HideSkillReadyEffect(int index)
    {
        m_kSkillEffectList[index].transform.localPosition = new Vector3(1000f, m_kSkillEffectList[index].transform.localPosition.y, m_kSkillEffectList[index].transform.localPosition.z);
    } 

	public void SetWeaponElement(eElementType type)
	{
		if(AImg_WeaponElement == null)
			return;

        float correlation = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetElementCorrelation(type, m_eMonsterElement);

        Img_WeaponArrow_Up.SetActive(correlation > 1f ? true : false);
        Img_WeaponArrow_Down.SetActive(correlation < 1f ? true : false);

        string icon_name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName((int)type);
        AImg_WeaponElement.GetComponentInChildren<UISlicedSprite>().spriteName = icon_name;


    }
	
	public void InitHp(int a_iCurrHp, int a_iMaxHp)
	{     
        SetHpLabel(a_iCurrHp, a_iMaxHp);

        // Converting before dividing makes 350 of 1000 give 0.35 rather than 0.
        float ratio = (float)a_iCurrHp / (float)a_iMaxHp;
        if (ratio < 0)
            ratio = 0f;
        if (ratio > 1)
            ratio = 1f;

        if (m_kHPProgressBar != null)
        {
            m_kHPProgressBar.Duration = 0.5f;
            // Setting both ends to the same ratio makes the bar jump straight to the value; the
            // 0.5 duration is not changed by SetHp, so its animations use it.
            m_kHPProgressBar.SetTo(ratio);
            m_kHPProgressBar.SetFrom(ratio);
            m_kHPProgressBar.Play();
        }

        if (m_kHPProgressBarBack != null)
        {
            m_kHPProgressBarBack.Duration = 0.5f;
            m_kHPProgressBarBack.SetTo(ratio);
            m_kHPProgressBarBack.SetFrom(ratio);
            m_kHPProgressBarBack.Play();
        }
	}

    public void SetHp(int a_iCurrHp, int a_iMaxHp)
    {
        SetHpLabel(a_iCurrHp, a_iMaxHp);

        // The label still updates when either bar is missing.
        if (m_kHPProgressBar == null || m_kHPProgressBarBack == null)
            return;

        float ratio = (float)a_iCurrHp / (float)a_iMaxHp;
        if (ratio < 0)
            ratio = 0f;
        if (ratio > 1)
            ratio = 1f;

        // The front bar's target decides the case: a lower new ratio is damage, a higher one a
        // heal, and an equal one changes only the label.
        float fTemp = m_kHPProgressBar.GetTo();

        if (fTemp > ratio)
        {
            // If the front bar is enabled and still set to rise from an earlier heal, it is
            // retargeted and the back bar snaps to the new ratio.
            if (m_kHPProgressBar.enabled && m_kHPProgressBar.GetTo() > m_kHPProgressBar.GetFrom())
            {
                m_kHPProgressBar.SetTo(ratio);

                m_kHPProgressBarBack.SetFrom(ratio);
                m_kHPProgressBarBack.SetTo(ratio);
                m_kHPProgressBarBack.Play();
            }
            else
            {
                // Damage normally snaps the front bar and slides the back bar down: a front target
                // of 0.8 and a hit to 0.6 puts the front at 0.6 at once while the back moves from
                // 0.8 to 0.6.
                m_kHPProgressBar.SetTo(ratio);
                m_kHPProgressBar.SetFrom(ratio);
                m_kHPProgressBar.Play();

                m_kHPProgressBarBack.SetFrom(m_kHPProgressBarBack.GetTo());
                m_kHPProgressBarBack.SetTo(ratio);
                m_kHPProgressBarBack.Play();
            }
        }
        else if (fTemp < ratio)
        {
            // Mirror case: a back bar still set to fall is retargeted, and the front snaps.
            if (m_kHPProgressBarBack.enabled && m_kHPProgressBarBack.GetTo() < m_kHPProgressBarBack.GetFrom())
            {
                m_kHPProgressBarBack.SetTo(ratio);

                m_kHPProgressBar.SetFrom(ratio);
                m_kHPProgressBar.SetTo(ratio);
                m_kHPProgressBar.Play();
            }
            else
            {       
                // A heal normally slides the front bar up from its old target while the back bar
                // snaps to the new ratio beneath it.
                m_kHPProgressBar.SetFrom(m_kHPProgressBar.GetTo());
                m_kHPProgressBar.SetTo(ratio);
                m_kHPProgressBar.Play();

                m_kHPProgressBarBack.SetTo(ratio);
                m_kHPProgressBarBack.SetFrom(ratio);
                m_kHPProgressBarBack.Play();
            }
        }
    }

    void SetHpLabel(int a_iCurrHp, int a_iMaxHp)
    {
        if (m_kHPLabel == null)
            return;
        
        // The label reads current over max, for example "350 / 1000".
        string text = a_iCurrHp.ToString() + " / ";
        text += a_iMaxHp.ToString();

        m_kHPLabel.text = text;
    }

	public void SetFever(float a_fRatio)
	{
		if(ProgressBar_Fever == null)
			return;
		
		UISlider slider = ProgressBar_Fever.GetComponentInChildren<UISlider>();
		if(slider == null)
			return;
		
		if(a_fRatio < 0)
			a_fRatio = 0.0f;
		if(a_fRatio > 1)
			a_fRatio = 1.0f;
		
		slider.sliderValue = a_fRatio;
	}

	public void PlayFeverAni(bool a_bPlay)
	{
		if(ProgressBar_Fever == null
		   || ProgressBar_FeverImg == null)
			return;

		TweenColor kTCr = ProgressBar_Fever.GetComponentInChildren<TweenColor>();
		if(kTCr == null)
			return;

		// The fever image is reset to opaque white on both start and stop, so stopping leaves no
		// partial tint.
		ProgressBar_FeverImg.GetComponentInChildren<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

		if(a_bPlay)
		{
			// Playing starts the color tween, while stopping only disables the component.
			kTCr.Play(a_bPlay);
		}
		else
		{
			kTCr.enabled = a_bPlay;
		}
	}

	// 드랍 박스 갯수 설정
	public void SetDropBoxCount(int count)
	{
		if(DropBox == null
			|| DropBoxCount == null)
			return;

		// The animation plays only for a positive count; zero just sets the text to "x0", and 3
		// shows "x3".
		if(count > 0)
		{
			iTweenEvent.GetEvent(DropBox, "AddBox").Play();
		}

		DropBoxCount.text = string.Format("x{0}", count);
	}

	public void SetDropEggCount(int count)
	{
		if (DropEgg == null || DropEggCount == null)
			return;

		if (count > 0)
		{
			// Same rule as the drop box, using the "AddEgg" event.
			iTweenEvent.GetEvent(DropEgg, "AddEgg").Play();
		}
		
		DropEggCount.text = string.Format("x{0}", count);
	}

    public void ShowElementGuide(bool a_bActive)
    {
        if (AImg_Element == null)
            return;

        AImg_Element.SetActive(a_bActive);
    }
	
	void OnLeftMoveBtn()
	{
		// The null check lets the button be pressed before SetBtnDelegate is called.
		if(m_kLeftMoveBtnDelegate == null)
			return;
		
		m_kLeftMoveBtnDelegate();
	}
	
	void OnRightMoveBtn()
	{
		if(m_kRightMoveBtnDelegate == null)
			return;
		
		m_kRightMoveBtnDelegate();
	}

    void OnSkillBtn(int a_iIndex)
    {
        if (m_kSkillBtnDelegate == null)
            return;

        m_kSkillBtnDelegate(a_iIndex);
    }
}
