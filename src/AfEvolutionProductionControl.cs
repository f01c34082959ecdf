/*
 * Drives the icons of the evolution animation. SetBaseIcon and SetRewardIcon fill the two fixed
 * icon objects, SetMatIcon fills material slots by index and reveals them, and Reset hides every
 * material and grade object beforehand. SetRewardIcon also stores the grade that ShowGread later
 * reveals, so it must run before ShowGread. AfEvolutionProductionEventReceiver reaches ShowGread
 * and OnFinishedEvolutionProduction, and the latter forwards to whatever m_kFinishedDelegate the
 * caller assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfEvolutionProductionControl : MonoBehaviour
{
	public delegate void BtnFunc ();

	public GameObject m_objBaseIcon;
	public GameObject m_objRewardIcon;

	public List<GameObject> m_kMatList = new List<GameObject>();
	public List<GameObject> m_kGradeList = new List<GameObject>();

	public BtnFunc m_kFinishedDelegate;

	/// <summary>
	/// One-based grade. It starts at 1 and is replaced only by SetRewardIcon.
	/// </summary>
	private int m_iGradeType = 1;

	// Use this for initialization
	void Start ()
	{

	}
	
	/// <summary>
	/// Hides all material slots and grade markers, so only the ones later set or shown become
	/// visible.
	/// </summary>
	public void Reset()
	{
		for(int i = 0; i < m_kMatList.Count; i++)
		{
			m_kMatList[i].SetActive(false);
		}

		for(int i = 0; i < m_kGradeList.Count; i++)
		{
			m_kGradeList[i].SetActive(false);
		}
	}

	/// <summary>
	/// BG, BG2, Element and Icon must each be a direct child of m_objBaseIcon with a UISprite, or
	/// the lookup chain throws.
	/// </summary>
	public void SetBaseIcon(string a_kIconName, string a_kIconBgName , int a_iGradeType , int a_iAttributeType)
	{
		UISprite kIconBg = m_objBaseIcon.transform.FindChild("BG").gameObject.GetComponent<UISprite>();
		UISprite kIconBg2 = m_objBaseIcon.transform.FindChild("BG2").gameObject.GetComponent<UISprite>();
		UISprite kIconElement = m_objBaseIcon.transform.FindChild("Element").gameObject.GetComponent<UISprite>();
		UISprite kIcon = m_objBaseIcon.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();

		// Assigned before the sprite name so that the name below is looked up in the pet icon
		// atlas.
		kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas" , typeof(UIAtlas)) as UIAtlas;
		
		kIcon.spriteName = a_kIconName;
		kIconBg.spriteName = AfGlobalData.Instance.m_kUtility.GetIconBGName(4 ,a_iAttributeType );
		kIconBg2.spriteName = a_kIconBgName;
		kIconElement.spriteName = AfGlobalData.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);
	}

	public void SetRewardIcon(string a_kIconName, string a_kIconBgName, int a_iGradeType , int a_iAttributeType)
	{
		UISprite kIconBg = m_objRewardIcon.transform.FindChild("BG").gameObject.GetComponent<UISprite>();
		UISprite kIconBg2 = m_objRewardIcon.transform.FindChild("BG2").gameObject.GetComponent<UISprite>();
		UISprite kIconElement = m_objRewardIcon.transform.FindChild("Element").gameObject.GetComponent<UISprite>();
		UISprite kIcon = m_objRewardIcon.transform.FindChild("Icon").gameObject.GetComponent<UISprite>();

		kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas" , typeof(UIAtlas)) as UIAtlas;
		
		kIcon.spriteName = a_kIconName;
		kIconBg.spriteName = AfGlobalData.Instance.m_kUtility.GetIconBGName(4 ,a_iAttributeType );
		kIconBg2.spriteName = a_kIconBgName;
		kIconElement.spriteName = AfGlobalData.Instance.m_kUtility.GetAttributeIconName(a_iAttributeType);

		// Kept for ShowGread, which uses it to pick the grade marker shown for the reward.
		m_iGradeType = a_iGradeType;
	}

	/// <summary>
	/// a_iIndex must lie in 0..m_kMatList.Count-1. The slot is switched on first so that a slot
	/// hidden by Reset appears. Material icons use the base icon atlas and a stone background
	/// chosen by grade.
	/// </summary>
	public void SetMatIcon(int a_iIndex , string a_kStoneIconName , int a_iGradeType)
	{
		m_kMatList[a_iIndex].SetActive(true);

		UISprite kIconBg = m_kMatList[a_iIndex].transform.FindChild("BG").gameObject.GetComponent<UISprite>();
		UISprite kIconBg2 = m_kMatList[a_iIndex].transform.FindChild("BG2").gameObject.GetComponent<UISprite>();
		UISprite kIconElement = m_kMatList[a_iIndex].transform.FindChild("Element").gameObject.GetComponent<UISprite>();
		UISprite kIcon = m_kMatList[a_iIndex].transform.FindChild("Icon").gameObject.GetComponent<UISprite>();
		
		kIcon.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas" , typeof(UIAtlas)) as UIAtlas;
		
		kIcon.spriteName = a_kStoneIconName;
		kIconBg.spriteName = AfGlobalData.Instance.m_kUtility.GetStoneIconBGName(a_iGradeType);
		kIconBg2.spriteName = AfGlobalData.Instance.m_kUtility.GetIconBG2Name(0);
		// Material slots hide their Element sprite, whereas the base and reward icons fill it.
		kIconElement.gameObject.SetActive(false);
	}

	/// <summary>
	/// Grade type 1 shows m_kGradeList[0] and grade type 3 shows m_kGradeList[2]. The stored grade
	/// must lie between 1 and the list count.
	/// </summary>
	public void ShowGread()
	{
		m_kGradeList[m_iGradeType - 1].SetActive(true);
	}

	public void OnFinishedEvolutionProduction()
	{
		if(m_kFinishedDelegate != null)
		{
			m_kFinishedDelegate();
		}
	}
}
