using UnityEngine;

/// <summary>
/// 데이터을 미리 AfAccumulateMissionInfo 에 다 셋팅 해준 후 SetData( AfAccumulateMissionInfo ) 를 통해 화면 셋팅 처리
/// 
/// AfGlobalData 나,  csv 를 참조 하지 않고 Control 은 데이터만 참조해서 셋팅 해준다
/// </summary>
public class AfAccumlateMissionControl : MonoBehaviour
{
	#region member var
	public GameObject ABtnLabel_Get;	// 받기 버튼 label
	public GameObject ABtnLabel_NotGet;	// 받기 못하는 버튼 label
	public GameObject PorgressBar_Count;// 진행 상황 프로그래스 바
	public GameObject AImg_BG;			// 배경 두개 있음
	public GameObject AImg_BG2;			// 배경 두개 있음
	public GameObject AImg_ClearBG;		// 끝나면 나타나는 배경
	public GameObject AImg_Clear;		// 끝나면 나타나는 Icon
	public GameObject AImg_Icon;		// iicon 넣어 줌
	public GameObject AImg_IconAttribute;// Circle 보여줘야 하는 item 일 경우 Sprite
	public GameObject AImg_IconBG;		// Circle 보여줘야 하는 item 일 경우 Sprite
	public GameObject AImg_IconBG2;		// Circle 보여줘야 하는 item 일 경우 Sprite
	public GameObject Label_Desc;		// 설명 label
	public GameObject Label_GetItem;	// 받을 아이템 label
	public GameObject Label_Count;		// 개수 표시
	
	// 버튼 delegete
	public delegate void FuncIndex(int a_iIndex);
	private FuncIndex m_kGetBtnDelegate = null;
	
	private int m_iIndex;				// 인덱스
	#endregion
	
	#region Set Control functions
	/// <summary>
	/// 버튼 delegate 셋팅
	/// </summary>
	public void SetGetBtnDelegates(FuncIndex a_kDelegates)
	{
		m_kGetBtnDelegate = a_kDelegates;
	}
	/// <summary>
	/// 데어터 전체 셋팅
	/// </summary>
	public void SetInfo(AfAccumulateMissionControlInfo a_kInfo)
	{
		m_iIndex = a_kInfo.m_iIndex;
		SetIcon(a_kInfo.m_eIconType);
		SetCount(a_kInfo.m_iCount, a_kInfo.m_iMaxCount);
		SetProgressBar(a_kInfo.m_fRatio);
		SetDesc(a_kInfo.m_kDesc);
		SetGetItemLabel(a_kInfo.m_kGetItemLabel);
		
		// m_bAllHideBtn marks a finished mission: the clear background and icon show and both
		// buttons hide.
		AImg_ClearBG.SetActive(a_kInfo.m_bAllHideBtn);
		AImg_Clear.SetActive(a_kInfo.m_bAllHideBtn);
		
		if(a_kInfo.m_bAllHideBtn)
		{
			ABtnLabel_Get.SetActive(false);
			ABtnLabel_NotGet.SetActive(false);
		}
		else
		{
			// The button state must be set before its label, because SetBtnLabel only writes to
			// the active button.
			SetGetItemBtn(a_kInfo.m_bGetItem);
			SetBtnLabel(a_kInfo.m_kGetBtnLabel);
		}
	}
	#endregion
	
	#region private method
	private void SetIcon(eGMRewardType a_eType)
	{
		AImg_IconAttribute.SetActive(false);
		// The reward icon always gets the same box background and attribute circle off, whatever
		// the type.
		AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX";
		AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName =  AfGlobalData.Instance.m_kUtility.GetIconBG2Name(0);
		
		UISlicedSprite pkSlicedSprite = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
		pkSlicedSprite.atlas = Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof(UIAtlas)) as UIAtlas;
		
		switch(a_eType)
		{			
		// Types not listed keep the sprite name set before.
		case eGMRewardType.eCash: 					pkSlicedSprite.spriteName = "mail_stone_icon";			break;
		case eGMRewardType.eCoin: 					pkSlicedSprite.spriteName = "mail_coin_icon";			break;
		case eGMRewardType.eFriendShipPoint: 		pkSlicedSprite.spriteName = "mail_friendship_icon";		break;
		case eGMRewardType.eItem: 					pkSlicedSprite.spriteName = "Item_Box_rare";			break;
		case eGMRewardType.ePet: 					pkSlicedSprite.spriteName = "Item_Egg_rare";			break;
		case eGMRewardType.eEnhaceMaterials: 		pkSlicedSprite.spriteName = "Item_Box_rare";			break;
		}
	}
	private void SetCount(int a_iCount, int a_iMaxCount)
	{
		if(null == Label_Count)
		{
			return;
		}
		
		UILabel kLabel = Label_Count.GetComponentInChildren<UILabel>();
		if(null == kLabel)
		{
			return;
		}
		
		string kStr = a_iCount.ToString() + " / ";
		kStr += a_iMaxCount.ToString();
		
		kLabel.text = kStr;
	}
	private void SetProgressBar(float a_fRatio)
	{
		if(null == PorgressBar_Count)
		{
			return;
		}
		
		UISlider kSlider = PorgressBar_Count.GetComponentInChildren<UISlider>();
		if(null == kSlider)
		{
			return;
		}
		
		// Only exactly zero is raised to 0.0001; negative values pass through unchanged.
		if(a_fRatio == 0f)
			a_fRatio = 0.0001f;
		
		if(a_fRatio > 1f)
			a_fRatio = 1f;
		
		kSlider.sliderValue = a_fRatio;
	}
	private void SetDesc(string a_kDesc)
	{
		if(null == Label_Desc)
		{
			return;
		}
		
		UILabel kLabel = Label_Desc.GetComponentInChildren<UILabel>();
		if(null == kLabel)
		{
			return;
		}
		
		kLabel.text = a_kDesc;
	}
	private void ShowClear(bool a_bShow)
	{
		AImg_Clear.SetActive(a_bShow);
	}
	private void SetGetItemLabel(string a_kGetItem)
	{
		if(null == Label_GetItem)
		{
			return;
		}
		
		UILabel kLabel = Label_GetItem.GetComponentInChildren<UILabel>();
		if(null == kLabel)
		{
			return;
		}
		
		kLabel.text = a_kGetItem;
	}
	private void SetGetItemBtn(bool a_bGet)
	{
		ABtnLabel_Get.SetActive(a_bGet);
		ABtnLabel_NotGet.SetActive(! a_bGet);
	}
	private void SetBtnLabel(string a_kLabel)
	{
		if(ABtnLabel_Get.activeSelf)
		{
			ABtnLabel_Get.GetComponentInChildren<UILabel>().text = a_kLabel;
		}
		if(ABtnLabel_NotGet.activeSelf)
		{
			ABtnLabel_NotGet.GetComponentInChildren<UILabel>().text = a_kLabel;
		}
	}
	
	private void OnGetBtn()
	{
		if(null != m_kGetBtnDelegate)
		{
			m_kGetBtnDelegate(m_iIndex);
		}
	}
	#endregion
	
		#region ui ani control
	/// <summary>
	/// Reached by name through button messages, so the private access is fine but the name must
	/// stay unchanged.
	/// </summary>
	private void SetPlayStartBtnAni(GameObject a_Obj) // Btn Down
	{
		if(null == a_Obj)
		{
			return;
		}
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if(null == kTweenScale)
		{
			return;
		}
		kTweenScale.Reset();
		
		kTweenScale.duration = 0.15f;
		kTweenScale.from = new Vector3(1f, 1f, 1f);
		kTweenScale.to = new Vector3(1.1f, 1.1f, 1.1f);
		kTweenScale.Play(true);
	}
	private void SetPlayEndBtnAni(GameObject a_Obj) // Btn Up
	{
		if(null == a_Obj)
		{
			return;
		}
		TweenScale kTweenScale = a_Obj.GetComponent<TweenScale>();
		if(null == kTweenScale)
		{
			return;
		}
		kTweenScale.Reset();
		
		kTweenScale.duration = 0.15f;
		kTweenScale.from = a_Obj.transform.localScale;
		kTweenScale.to = new Vector3(1f, 1f, 1f);
		// Like the press, the release tween is played forward, from the current scale to normal.
		kTweenScale.Play(true);
	}
	#endregion
}
