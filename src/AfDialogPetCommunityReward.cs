/*
 * Shows one pet-community reward as a description and an icon, then closes itself. SetInfo picks
 * an icon layout from the reward type: an equipment layout for items and pets, a stone layout for
 * evolution stones, and fixed sprites for cash, coin and friendship points. ShowAni plays the
 * dialog in, accepts taps after one second and closes it after five; a tap on the background in
 * between calls the touch delegate, cancels both waits and plays the dialog out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Filled by the caller; kDesc is always read, while the icon name, background name, equip type and
/// attribute are read for items and pets, and the icon name and stone type for evolution stones.
/// </summary>
public class AfPetCommunityRewardInfo
{
	public string kDesc = string.Empty;
	public string m_kIconName = string.Empty;
	public eGMRewardType m_eIconType;
	public int m_iIconAttribute = 0;
	public string m_kIconBgName = string.Empty;
	public int m_iEquipType = 0;
	public int m_iGradeType = 0;
	public int m_iStoneType = 0;
}

public class AfDialogPetCommunityReward : AfDialog 
{
	//-----------------------------------------------------------
	public delegate void BtnFunc();
	//-----------------------------------------------------------
	public GameObject AImgLabel_Desc;
	public GameObject Img_BG;
	public GameObject Icon;
	public GameObject IconElement;
	public GameObject IconBG;
	public GameObject IconBG2;
	
	
	//-----------------------------------------------------------
	bool m_bTouch = false;
	BtnFunc m_kTouchDelegate = null;
	
	
	//-----------------------------------------------------------

	public void SetTouchDelegate(BtnFunc a_kDelegate)
	{
		m_kTouchDelegate = a_kDelegate;
	}
	
	//------------------------------------------------
	
	public void SetInfo(AfPetCommunityRewardInfo a_kInfo)
	{
		
		// A null info leaves whatever the dialog showed before.
		if(a_kInfo == null)
		{
			return;
		}
		
		SetDesc(a_kInfo.kDesc);
		
		if(a_kInfo.m_eIconType == eGMRewardType.eItem || a_kInfo.m_eIconType == eGMRewardType.ePet)
		{
			SetIcon(a_kInfo.m_kIconName, a_kInfo.m_kIconBgName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType, a_kInfo.m_iIconAttribute);
		}
		else if(a_kInfo.m_eIconType == eGMRewardType.eEvolutionStone)
		{
			SetIcon(a_kInfo.m_kIconName, a_kInfo.m_iStoneType);
		}
		else
		{	
			SetIcon(a_kInfo.m_eIconType);
		}
	}
	
	//------------------------------------------------
	
	private void SetDesc(string a_kText)
	{
		if (AImgLabel_Desc == null)
		{
			return ; 
		}
		
		UILabel kLabel = AImgLabel_Desc.GetComponentInChildren<UILabel>();
		
		if (kLabel == null)
		{
			return ;
		}
		
		kLabel.text = a_kText;
	}
	
	
	//------------------------------------------------
	
	private void SetIcon(string a_kIconName, int aiStoneType)
	{
		IconElement.SetActive(false);
		
		string kBGName = string.Empty;
		// Stone type 1 uses background index 4 and any other type index 6; the icon comes from the
		// base atlas.
		if (aiStoneType == 1)
		{
			kBGName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetStoneIconBGName(4);
		}
		else
		{
			kBGName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetStoneIconBGName(6);
		}
		
		
		IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = kBGName;
		IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
		
		
		
		UISlicedSprite kSprite = Icon.GetComponentInChildren<UISlicedSprite>();
		kSprite.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
		kSprite.spriteName = a_kIconName;
	}
	
	//------------------------------------------------
	
	private void SetIcon(eGMRewardType a_eType)
	{
		IconElement.SetActive(false);
		// Currency rewards get a fixed box background; cash, coin and friendship points each set
		// their own sprite, and any other type keeps the sprite name left from before.
		IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX";
		IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBG2Name(0);
		
		
		UISlicedSprite kSprite = Icon.GetComponentInChildren<UISlicedSprite>();
		kSprite.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;

		switch(a_eType)
		{
		case eGMRewardType.eCash:
			kSprite.spriteName = "mail_stone_icon";
			break;
		case eGMRewardType.eCoin:
			kSprite.spriteName = "mail_coin_icon";
			break;
		case eGMRewardType.eFriendShipPoint:
			kSprite.spriteName = "mail_friendship_icon";
			break;
		}
		
	}
	
	//------------------------------------------------
	
	private void SetIcon(string a_kIconName, string a_kIconBgName, int a_iEquipType, int a_iGradeType, int a_iAttributeType)
	{
		
		// Equip types 4 and 5 use the pet atlas and type 0 the weapon atlas, all three with an
		// attribute element icon; every other type uses the armor atlas with no element icon.
		if(a_iEquipType == 4 ||
			a_iEquipType == 5 ||
			a_iEquipType == 0)
		{
			IconElement.SetActive(true);
			IconElement.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
		}
		else
		{
			IconElement.SetActive(false);
		}
		
		IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName(a_iEquipType, a_iAttributeType);
		
		if(a_iEquipType == 4 ||
			a_iEquipType == 5)
		{
			Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}
		else if(a_iEquipType == 0)
		{
			Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}
		else
		{
			Icon.GetComponentInChildren<UISlicedSprite>().atlas = Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas)) as UIAtlas;
		}
		
		IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconBgName;
		Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
	}
	
	//------------------------------------------------
	
	public void ShowAni()
	{
		PlayDialogAni(true);
		m_bTouch = false;
		// Two timers run at once: one closes the dialog after five seconds, the other accepts taps
		// after one second.
		StartCoroutine(HideAni(5.0f));		
		StartCoroutine(OnTouchActive());
	}

	private IEnumerator OnTouchActive()
	{
		yield return new WaitForSeconds(1.0f);		
		m_bTouch = true;
	}

	//------------------------------------------------
	private void OnBGClick()
	{
		if(m_bTouch == false)
		{
			return ;
		}
		
		if (m_kTouchDelegate != null)
		{
			m_kTouchDelegate.Invoke();
		}
		
		// Stopping the coroutines keeps the five-second close from playing the out animation a
		// second time.
		StopAllCoroutines();
		PlayDialogAni(false);		
	}

	private IEnumerator HideAni(float a_fWaitTime)
	{
		yield return new WaitForSeconds(a_fWaitTime);		
		PlayDialogAni(false);
	}
}
