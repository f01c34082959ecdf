/*
 * Drives an item icon with two caption labels. It picks the icon's atlas and frame sprites from
 * equipment type and attribute, tints widgets, and alternates the two labels in a loop.
 * PlayLabelAni shows Label0 and, after a one-second coroutine delay, replays its tweens.
 * FinishedLabelAni_0 and FinishedLabelAni_1 are not called in this class; each swaps to the other
 * label and starts the next delayed replay, so the cycle only continues while something invokes
 * them by name.
 */
using UnityEngine;
using System.Collections;

public class AfItemIconLabelAniControl : MonoBehaviour {

	public UISlicedSprite	Icon;
    public UISlicedSprite	IconAttribute;
    public UISlicedSprite	IconBG;
    public UISlicedSprite	IconBG2;


    public UILabel			Label0;
    public UILabel			Label1;

    public void SetAllColor(Color a_kColor)
    {
		// GetComponentsInChildren without includeInactive skips inactive objects, so a currently
		// hidden label or attribute icon keeps its old color.
		UIWidget[] kWidget = gameObject.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget obj in kWidget){
		
		
			obj.color = a_kColor;

		}
    }

    /// <summary>
    /// Unlike SetAllColor, this tints only the four icon sprites and leaves both labels unchanged.
    /// </summary>
    public void SetIconColor(Color a_kColor)
    {
        if (null != Icon)        {
            Icon.color = a_kColor;
        }

        if (null != IconAttribute)
        {
            IconAttribute.color = a_kColor;
        }

        if (null != IconBG)
        {
            IconBG.color = a_kColor;
        }

        if (null != IconBG2)
        {
            IconBG2.color = a_kColor;
        }                
    }

    // 아이콘 이름을 셋
    public void SetIcon(string a_kIconName, string a_kIconBgName, int iEquipType, int a_iGradeType, int a_iAttributeType)
    {
        if (null != Icon)
        {
            // The question-mark sprite is checked first and always comes from the base atlas,
            // whatever the equipment type.
            if ("i-con_question-mark" == a_kIconName)
            {
                Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            else if ((int)eEquipType.ePet == iEquipType || (int)eEquipType.ePet_2 == iEquipType)
            {
                Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            else if ((int)eEquipType.eWeapon == iEquipType)
            {
                Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
            }
            else
            {
                // Every type not matched above, including unknown values, falls through to the
                // armor atlas.
                Icon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
            }

            Icon.spriteName = a_kIconName;
        }

        // 장비 타입과 속성에 따른 아이콘 BG 셋
        if (null != IconBG)
        {
            IconBG.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(iEquipType, a_iAttributeType);
        }
        // 아이콘 BG2를 셋
        if (null != IconBG2)
        {
            IconBG2.spriteName = a_kIconBgName;
        }
        // 속성 아이콘을 셋
        if (null != IconAttribute)
        {
            // Activated first, then hidden again for non-weapon, non-pet types, so its final state
            // depends only on the type.
            IconAttribute.gameObject.SetActive(true);

            if ((int)eEquipType.eWeapon == iEquipType ||
                (int)eEquipType.ePet == iEquipType ||
                (int)eEquipType.ePet_2 == iEquipType)
            {
                IconAttribute.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
            }
            else
            {
                IconAttribute.gameObject.SetActive(false);
            }
        }
    }

    // 레이블0 텍스트 셋
    public void SetLabel0(string a_kText)
    {
        if (null == Label0)        {            return;        }

        Label0.alpha = 1.0f;
        Label0.gameObject.SetActive(true);
        Label0.text = a_kText;
    }

    // 레이블1 텍스트 셋
    public void SetLabel1(string a_kText)
    {
        if (null == Label1)        {            return;        }

        Label1.alpha = 1.0f;
        Label1.gameObject.SetActive(true);
        Label1.text = a_kText;
    }

    // 에니를 활동
    private void PlayAni(GameObject a_Obj, bool a_bStart)
    {
        if (null == a_Obj)
        {
            return;
        }
        // Collects tweeners on the object itself and its active children; Play(true) runs each one
        // forward.
        UITweener[] kTween = a_Obj.GetComponentsInChildren<UITweener>();
        if (null == kTween)
        {
            return;
        }
        foreach (UITweener Obj in kTween)
        {
            Obj.Play(a_bStart);       
        }
    }

    // 에니를 리셋
    private void ResetAni(GameObject a_Obj)
    {
        if (null == a_Obj)
        {
            return;
        }
        UITweener[] kTween = a_Obj.GetComponentsInChildren<UITweener>();
        if (null == kTween)
        {
            return;
        }
        foreach (UITweener Obj in kTween)
        {
            // Returns each tween to its start before PlayAni runs, so every cycle replays from the
            // beginning.
            Obj.Reset();     
        }
    }

    // 라벨 에니 재생
    public void PlayLabelAni()
    {
        if (null != Label0)
        {
            Label0.alpha = 1.0f;
            Label0.gameObject.SetActive(true);
        }

        if (null != Label1)
        {
            Label1.gameObject.SetActive(false);
        }

        // Each call starts a new coroutine, and Unity stops it if this object is deactivated
        // during the one-second wait.
        StartCoroutine(WaitPlayLabelAni_0());

    }

    public IEnumerator WaitPlayLabelAni_0(){

        yield return new WaitForSeconds(1.0f);
		ResetAni(Label0.gameObject);
		PlayAni(Label0.gameObject, true);
    }



    private void FinishedLabelAni_0()
    {
        if (null != Label0)
        {
            Label0.gameObject.SetActive(false);
        }

        if (null != Label1)
        {
            Label1.alpha = 1.0f;
            Label1.gameObject.SetActive(true);
        }

        // Label1's replay is delayed one second, the same as Label0's.
        StartCoroutine(WaitPlayLabelAni_1());
    }

    public IEnumerator WaitPlayLabelAni_1(){

        yield return new WaitForSeconds(1.0f);
		ResetAni(Label1.gameObject);
		PlayAni(Label1.gameObject, true);
    }


    private void FinishedLabelAni_1()
    {
        if (null != Label0)
        {
            Label0.alpha = 1.0f;
            Label0.gameObject.SetActive(true);
        }

        if (null != Label1)
        {
            Label1.gameObject.SetActive(false);
        }

        // Restarts the Label0 step, closing the loop.
        StartCoroutine(WaitPlayLabelAni_0());
    }
}
