/*
 * Drives one reward icon: SetIcon picks an atlas by equipment type and fills the icon, background,
 * second background and attribute sprites. ShowAni replays the UITweener on this object and hides
 * the New badge. FinishedShowAni then shows the badge with its own tween if SetActiveNewIcon asked
 * for it, and calls the delegate stored by SetFinishedShowAniDelegate.
 */
using UnityEngine;

public class AfUIFriendGachaRewardIconControl : MonoBehaviour
{
	public GameObject Icon;
	public GameObject IconBG;
	public GameObject IconBG2;
	public GameObject IconAttribute;
	public GameObject New; 
	
	/// <summary>
	/// Stored until FinishedShowAni; null means nothing is notified.
	/// </summary>
	private BtnFunc m_kShowAniDelegate = null;
	/// <summary>
	/// Read only in FinishedShowAni, so it must be set before the show animation finishes to take
	/// effect.
	/// </summary>
	private bool m_bNewActive = false;
		
	public delegate void BtnFunc();

	public void SetFinishedShowAniDelegate(BtnFunc a_kDelegate)
	{
		m_kShowAniDelegate = a_kDelegate;
	}

	public void SetIcon(string a_kIconName, string a_kIconBgName, int iEquipType, int a_iGradeType, int a_iAttributeType)
	{
		if ( Icon == null || IconBG == null || IconAttribute == null)
		{
			return;
		}

		Icon.SetActive(true);
		IconBG.SetActive(true);
		IconBG2.SetActive(true);
		IconAttribute.SetActive(true);

		UISlicedSprite icon = Icon.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite iconBg = IconBG.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite iconBg2 = IconBG2.GetComponentInChildren<UISlicedSprite>();
		UISlicedSprite attribute = IconAttribute.GetComponentInChildren<UISlicedSprite>();

		if ( iconBg == null || icon == null || attribute == null )
		{
			return;
		}

		//아이콘 설정( EquipType : 0 - 무기 , 1,2,3 - 갑옷,  4,5 - 펫 , 7 - 베이스 )
		if(iEquipType == (int)eEquipType.ePet || 
		   iEquipType == (int)eEquipType.ePet_2){

			// Pets use the pet atlas, weapons the weapon atlas and materials the base atlas; any
			// other type falls back to the armour atlas.
			icon.atlas = (UIAtlas)Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof(UIAtlas));
		}
		else if(iEquipType == (int)eEquipType.eWeapon){
			icon.atlas = (UIAtlas)Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof(UIAtlas));
		}
		else if(iEquipType == (int)eEquipType.eMaterials){
			icon.atlas = (UIAtlas)Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas));
		}
		else{
			icon.atlas = (UIAtlas)Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof(UIAtlas));
		}

		icon.spriteName = a_kIconName;

		//베이스 , 뱃지 부분은 설정
		iconBg.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetIconBGName ( iEquipType, a_iAttributeType );
		// Only weapons and pets show the attribute badge, though the background sprite above is
		// chosen from the attribute for every type.
		if(iEquipType == (int)eEquipType.eWeapon || 
		   iEquipType == (int)eEquipType.ePet ||
		   iEquipType == (int)eEquipType.ePet_2)
		{
			IconAttribute.SetActive(true);
			attribute.spriteName = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
		}
		else
		{
			IconAttribute.SetActive(false);
		}

		iconBg2.spriteName = a_kIconBgName;
	}

	public void SetActiveNewIcon( bool a_bActive )
	{
		m_bNewActive = a_bActive;
	}

	public void ShowAni()
	{
		UITweener tTweenScale = gameObject.GetComponent<UITweener>();
		if (tTweenScale == null)
		{
			return;
		}
		// Reset before Play so the tween restarts from its first frame each time the icon is
		// shown.
		tTweenScale.Reset();
		tTweenScale.Play(true);

		if (New != null)
		{
			New.SetActive(false);
		}
	}

	/// <summary>
	/// Not called from within this class; when it runs, the badge flag decides whether New appears,
	/// and the delegate fires either way.
	/// </summary>
	void FinishedShowAni()
	{
		if ( m_bNewActive )
		{
			PlayNewAni();
		}
		else
		{
			if (New != null)
			{
				New.SetActive(false);
			}
		}

		if ( m_kShowAniDelegate != null )
		{
			m_kShowAniDelegate();
		}
	}

	void PlayNewAni()
	{	
		if (New == null)
		{
			return;
		}

		New.SetActive(true);

		UITweener tTweenScale = New.GetComponent<UITweener>();
		if (tTweenScale == null)
		{
			return;
		}
		tTweenScale.Reset();
		tTweenScale.Play(true);
	}
}
