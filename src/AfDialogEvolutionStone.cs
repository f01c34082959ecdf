/*
 * Fills and animates a stone panel with five normal and six element slots, each showing an icon, a
 * name, an owned count and an optional add-count badge. SetUp must run first: it builds the slot
 * lists and finds each slot's "AddCount" child, which the setters then index in parallel. ShowAni
 * and HideAni play both tween groups together and set m_bPlayAni, which blocks the back button
 * until FinishedHideAni clears it. After a hide finishes, FinishedHideAni calls the delegate
 * registered through HideAniDelegates, so the owner learns the panel has closed.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AfDialogEvolutionStone : AfDialog
{
	public GameObject AniGroup1; //상단 애니메이션 풀 그룹
	public GameObject ABtn_Back; // 상단 뒤로가기 버튼 라벨
	public GameObject AImgLabel_Title; // 상단 타이틀 라벨
	
	public GameObject AniGroup2; // 하단 애니메이션 풀 그룹
	
	public GameObject AImgLabel_NormalTitle; //하단 노멀 타이틀 라벨
	public GameObject AImg_NormalIcon_0; //하단 노멀 아이콘
	public GameObject AImg_NormalIcon_1; //하단 노멀 아이콘
	public GameObject AImg_NormalIcon_2; //하단 노멀 아이콘
	public GameObject AImg_NormalIcon_3; //하단 노멀 아이콘
	public GameObject AImg_NormalIcon_4; //하단 노멀 아이콘
	
	public GameObject AImgLabel_ElementTitle; //하단 속성 타이틀 라벨
	public GameObject AImg_ElementIcon_0; //하단 속성 아이콘
	public GameObject AImg_ElementIcon_1; //하단 속성 아이콘 
	public GameObject AImg_ElementIcon_2; //하단 속성 아이콘
	public GameObject AImg_ElementIcon_3; //하단 속성 아이콘
	public GameObject AImg_ElementIcon_4; //하단 속성 아이콘
	public GameObject AImg_ElementIcon_5; //하단 속성 아이콘

	public delegate void BtnFunc();
	/// <summary>
	/// This delegate is called from FinishedHideAni once a hide tween completes, not at the moment
	/// back is pressed.
	/// </summary>
	BtnFunc m_kBackDelegate = null;
	
	/// <summary>
	/// m_bShowAni holds the direction of the last play; m_bPlayAni is the input lock set by ShowAni
	/// and HideAni and cleared in FinishedHideAni.
	/// </summary>
	bool m_bShowAni = false;
	bool m_bPlayAni = false;

	List<GameObject> m_kNormalIconList = new List<GameObject>();
	List<GameObject> m_kElementIconList = new List<GameObject>();
	/// <summary>
	/// Filled in SetUp with one "AddCount" child per slot, in slot order. Index i lines up with
	/// slot i only when every slot has such a child.
	/// </summary>
	List<GameObject> m_kNormalIconAddCountList = new List<GameObject>();
	List<GameObject> m_kElementIconAddCountList = new List<GameObject>();
	
	public void SetUp()
	{
		if (m_bSetUp == true)
			return;

		m_kNormalIconList.Add(AImg_NormalIcon_0);
		m_kNormalIconList.Add(AImg_NormalIcon_1);
		m_kNormalIconList.Add(AImg_NormalIcon_2);
		m_kNormalIconList.Add(AImg_NormalIcon_3);
		m_kNormalIconList.Add(AImg_NormalIcon_4);

		for (int nIconIndex = 0; nIconIndex < m_kNormalIconList.Count; ++nIconIndex)
		{
			GameObject kTarget = m_kNormalIconList[nIconIndex];

			for(int nChildIndex = 0 ; nChildIndex < kTarget.transform.childCount ; ++nChildIndex)
			{
				// Takes the first direct child with this exact name and stops looking.
				if(kTarget.transform.GetChild(nChildIndex).name == "AddCount")
				{
					m_kNormalIconAddCountList.Add(kTarget.transform.GetChild(nChildIndex).gameObject);
					break;
				}
			}
		}

		m_kElementIconList.Add(AImg_ElementIcon_0);
		m_kElementIconList.Add(AImg_ElementIcon_1);
		m_kElementIconList.Add(AImg_ElementIcon_2);
		m_kElementIconList.Add(AImg_ElementIcon_3);
		m_kElementIconList.Add(AImg_ElementIcon_4);
		m_kElementIconList.Add(AImg_ElementIcon_5);

		for (int nIconIndex = 0; nIconIndex < m_kElementIconList.Count; ++nIconIndex)
		{
			GameObject kTarget = m_kElementIconList[nIconIndex];
			
			for(int nChildIndex = 0 ; nChildIndex < kTarget.transform.childCount ; ++nChildIndex)
			{
				if(kTarget.transform.GetChild(nChildIndex).name == "AddCount")
				{
					m_kElementIconAddCountList.Add(kTarget.transform.GetChild(nChildIndex).gameObject);
					break;
				}
			}
		}

        SetLabel();
        m_bSetUp = true;
	}

    void SetLabel()
    {
        string name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(239);
        SetObjLabel(AImgLabel_Title, name);
        
        name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(237);
        SetObjLabel(AImgLabel_NormalTitle, name);
        
        name = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(238);
        SetObjLabel(AImgLabel_ElementTitle, name);
    }

	public void SetAndroidBackBtn()
	{
		// Points the global Android back key at OnBackBtn, replacing whatever delegate was there;
		// ShowAni calls this each time the panel opens.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = OnBackBtn;
	}

	public void HideAniDelegates(BtnFunc a_kDelegate)
	{
		m_kBackDelegate = a_kDelegate;
	}

	/// <summary>
	/// An out-of-range index or a null slot is ignored. Children are matched by exact name, and a
	/// zero count dims the icon to half-grey while any other count keeps full colour.
	/// </summary>
	public void SetNormalIcon(int a_iIndex, string a_kIconName, string a_kName, int a_iCount, int a_iAddCount)
	{
		
		if (m_kNormalIconList.Count <= a_iIndex || m_kNormalIconList[a_iIndex] == null) 
		{
			return;
		}
		
		GameObject kTarget = m_kNormalIconList[a_iIndex];

		for (int nTargetChilds = 0; nTargetChilds < kTarget.transform.childCount; ++nTargetChilds) 
		{
			if(kTarget.transform.GetChild(nTargetChilds).name == "Icon")
			{
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = a_kIconName;

				if(a_iCount == 0)
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				}
				else
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}

			}
			
			if(kTarget.transform.GetChild(nTargetChilds).name == "Name")
			{
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = a_kName;
			}
			
			if(kTarget.transform.GetChild(nTargetChilds).name == "Count")
			{			
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = a_iCount.ToString();
			}
		}

		// A positive add count shows the badge with its number, so 3 shows "3"; zero or a negative
		// count hides the badge.
		if (a_iAddCount > 0) 
		{
			m_kNormalIconAddCountList [a_iIndex].SetActive (true);
			m_kNormalIconAddCountList[a_iIndex].GetComponentInChildren<UILabel>().text = a_iAddCount.ToString();
		}
		else
		{
			m_kNormalIconAddCountList [a_iIndex].SetActive (false);
		}
	}

	/// <summary>
	/// Works the same way as SetNormalIcon, but on the six element slots and their own badge list.
	/// </summary>
	public void SetElementIcon(int a_iIndex, string a_kIconName, string a_kName, int a_iCount, int a_iAddCount)
	{
		
		if (m_kElementIconList.Count <= a_iIndex || m_kElementIconList[a_iIndex] == null) 
		{
			return;
		}
		
		GameObject kTarget = m_kElementIconList[a_iIndex];
		
		for (int nTargetChilds = 0; nTargetChilds < kTarget.transform.childCount; ++nTargetChilds) 
		{
			if(kTarget.transform.GetChild(nTargetChilds).name == "Icon")
			{
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().spriteName = a_kIconName;

				if(a_iCount == 0)
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
				}
				else
				{
					kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UISlicedSprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
				}
			}
			
			if(kTarget.transform.GetChild(nTargetChilds).name == "Name")
			{
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = a_kName;
			}
			
			if(kTarget.transform.GetChild(nTargetChilds).name == "Count")
			{			
				kTarget.transform.GetChild(nTargetChilds).gameObject.GetComponent<UILabel>().text = a_iCount.ToString();
			}
		}
		
		
		if (a_iAddCount > 0) 
		{
			m_kElementIconAddCountList [a_iIndex].SetActive (true);
			m_kElementIconAddCountList[a_iIndex].GetComponentInChildren<UILabel>().text = a_iAddCount.ToString();
		}
		else
		{
			m_kElementIconAddCountList [a_iIndex].SetActive (false);
		}
	}

	/// <summary>
	/// Reclaims the Android back key, records the show direction, locks input and plays both groups
	/// with true.
	/// </summary>
	public void ShowAni()
	{
		SetAndroidBackBtn();

		m_bShowAni = true;
		m_bPlayAni = true;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(true);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(true);
	}
	
	/// <summary>
	/// Records the hide direction so FinishedHideAni will call the owner's delegate, and keeps
	/// input locked until then.
	/// </summary>
	public void HideAni()
	{
		m_bShowAni = false;
		m_bPlayAni = true;
		
		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni(false);
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni(false);
	}
	
	/// <summary>
	/// Ignored while the back button is inactive or a tween is running. Otherwise it plays the back
	/// sound and starts the hide; the owner is notified only when the hide tween finishes.
	/// </summary>
	void OnBackBtn()
	{
		if(ABtn_Back.activeSelf == false)
			return;
		
		if(m_bPlayAni == true)
			return;
		
		MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BackClick, false, 0.0f, 0.0f);
		
		HideAni();
	}
	
	/// <summary>
	/// Unlocks input after either direction, but calls the delegate only after a hide and only if
	/// one is registered.
	/// </summary>
	void FinishedHideAni()
	{
		m_bPlayAni = false;
		
		if (m_bShowAni == false && m_kBackDelegate != null)
		{
			m_kBackDelegate();
		}
	}
}
