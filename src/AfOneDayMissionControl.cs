/*
 * Holds the data for one daily mission row and the component that displays it. SetInfo copies the
 * index, sets a reward icon using a fixed sprite per reward type, and writes the title,
 * description and reward text. It then either marks the mission cleared and hides both buttons, or
 * shows one button and writes its caption. A Get click invokes the registered FuncIndex callback
 * with the row index.
 */
using UnityEngine;

/**
 *	일일미션 1Row 정보.
 */
public class AfOneDayMissionControlInfo
{
	/// <summary>
	/// Defaults to -1 until filled; SetInfo copies it as the index reported on Get clicks.
	/// </summary>
	public int m_iIndex = -1;											//현재 인덱스.
	
	public eGMRewardType m_eIconType;									//아이콘 타입
	public string m_kTitle = string.Empty;								//타이틀
	public string m_kDesc = string.Empty;								//설명
	public string m_kGetItemLabel = string.Empty;						//보상아이템
	
	public bool m_bGetItem = false;										//보상아이템 받았는지.
	
	public string m_kIconName = string.Empty;							//아이콘 이름
	public int m_iIconAttribute = 0;									//속성
	public int m_iEquipType = 0;										//아이콘 타입.
	public int m_iGradeType = 0;										//아이콘 티어
	
	public string m_kGetBtnLabel = string.Empty;						//버튼라벨 받기.
	/// <summary>
	/// When true, SetInfo shows the clear images and hides both buttons, ignoring m_bGetItem and
	/// m_kGetBtnLabel.
	/// </summary>
	public bool m_bAllHideBtn = false;									//UI모두 숨기기 
}

/**
 *	일일미션 제어
 */
public class AfOneDayMissionControl : MonoBehaviour
{
	public delegate void FuncIndex( int a_iIndex );			//인덱스 대리자.
	
	#region 변수.
	
	public GameObject ABtnLabel_Get;				//받기
	public GameObject ABtnLabel_NotGet;				//받았어요
	public GameObject AImg_BG;						//BG
	public GameObject AImg_BG2;						//BG2
	public GameObject AImg_Clear;					//처리완료.
	public GameObject AImg_ClearBG;					//배경.
	
	public GameObject AImg_Icon;					//아이콘
	public GameObject AImg_IconAttribute;			//아이콘속성
	public GameObject AImg_IconBG;					//아이콘 BG
	public GameObject AImg_IconBG2;					//아이콘 BG2
	
	public GameObject Label_Desc;					//설명
	public GameObject Label_GetItem;				//받을아이템
	public GameObject Label_Title;					//타이틀
	
	
	private FuncIndex m_kGetBtnDelegate = null;		//Get버튼 대리자.
	private int m_iIndex = 0;						//현재 인덱스.
	
	#endregion
	
	#region 함수.
	
	#region API함수.
	
	/**
	 *	Get버튼 대리자 설정.
	 */
	public void SetGetBtnDelegates( FuncIndex a_kDelegates )
	{
		m_kGetBtnDelegate = a_kDelegates;
	}
	
	/**
	 *	버튼 정보 세팅
	 */
	public void SetInfo( AfOneDayMissionControlInfo a_kInfo )
	{
		m_iIndex = a_kInfo.m_iIndex;
		
		SetIcon(a_kInfo.m_eIconType);
		SetTitle(a_kInfo.m_kTitle);
		SetDesc(a_kInfo.m_kDesc);
		SetGetItemLabel(a_kInfo.m_kGetItemLabel);
		
		
		// The clear images follow m_bAllHideBtn in both directions, so a reused row loses its
		// cleared look when the flag is false.
		this.AImg_ClearBG.SetActive(a_kInfo.m_bAllHideBtn);
		this.AImg_Clear.SetActive(a_kInfo.m_bAllHideBtn);
		if (a_kInfo.m_bAllHideBtn)
		{
			ABtnLabel_Get.SetActive(false);
			ABtnLabel_NotGet.SetActive(false);
		}
		else
		{
			// Buttons are toggled before the caption is set, because SetBtnLabel writes only to
			// whichever button is currently active.
			SetGetItemBtn(a_kInfo.m_bGetItem);
			SetBtnLabel(a_kInfo.m_kGetBtnLabel);
		}
		
	}
	
	/**
	 *	아이콘 세팅
	 */
	void SetIcon( eGMRewardType a_eType )
	{
		//속성
		AImg_IconAttribute.SetActive(false);
		
		//둥근사각형
		AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName = "item_general_BOX";
		
		//사각테두리
		AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName =
			AfGlobalData.Instance.m_kUtility.GetIconBG2Name((int)eEquipType.eWeapon);
		
		//아이콘
		UISlicedSprite spriteIcon = AImg_Icon.GetComponentInChildren<UISlicedSprite>();
		// Every reward type draws from the base atlas. Items and enhancement materials share one
		// box sprite, and pets show an egg. A type not listed keeps the sprite name set earlier on
		// this row.
		spriteIcon.atlas = 
			UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof( UIAtlas )) as UIAtlas;
		
		switch ( a_eType )
		{
		case eGMRewardType.eCash:
			spriteIcon.spriteName = "mail_stone_icon";
			break;
		case eGMRewardType.eCoin:
			spriteIcon.spriteName = "mail_coin_icon";
			break;
		case eGMRewardType.eFriendShipPoint:
			spriteIcon.spriteName = "mail_friendship_icon";
			break;
		case eGMRewardType.eItem:
			spriteIcon.spriteName = "Item_Box_rare";
			break;
		case eGMRewardType.ePet:
			spriteIcon.spriteName = "Item_Egg_rare";
			break;
		case eGMRewardType.eEnhaceMaterials:
			spriteIcon.spriteName = "Item_Box_rare";
			break;
		}
	}
	
	/**
	 *	타이틀 설정
	 */
	void SetTitle( string a_kTitle )
	{
		if ( null == this.Label_Title )
			return;
		
		UILabel _Label = this.Label_Title.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kTitle;
	}
	
	/**
	 *	내용 설정
	 */
	void SetDesc( string a_kDesc )
	{
		if ( null == this.Label_Desc )
			return;
		
		UILabel _Label = this.Label_Desc.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kDesc;
	}
	
	/**
	 *	받을 아이템 설정
	 */
	void SetGetItemLabel( string a_kGetItem )
	{
		if ( null == this.Label_GetItem )
			return;
		
		UILabel _Label = this.Label_GetItem.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kGetItem;
	}
	
	/**
	 *	아이템 버튼 설정.
	 */
	void SetGetItemBtn( bool a_bGet )
	{
		// Here m_bGetItem true shows the Get button and false shows the other one, so exactly one
		// is active afterwards.
		ABtnLabel_Get.SetActive( a_bGet );
		ABtnLabel_NotGet.SetActive( !a_bGet );
	}
	
	/**
	 *	버튼 이름
	 */
	void SetBtnLabel( string a_kLabel )
	{
		// activeSelf checks only this object's own flag, not its parents', so the caption goes to
		// whichever button SetGetItemBtn just enabled.
		if ( ABtnLabel_Get.activeSelf == true  )
		{
			ABtnLabel_Get.GetComponentInChildren<UILabel>().text = a_kLabel;
		}

		
		
		if ( ABtnLabel_NotGet.activeSelf == true )
		{
			ABtnLabel_NotGet.GetComponentInChildren<UILabel>().text = a_kLabel;
		}
		
		
		
	}
	
	#endregion
	
	#region 내부함수.

	/**
	 *	버튼 클릭.
	 */
	void OnGetBtn()
	{
		if ( null != m_kGetBtnDelegate )
		{
			// Nothing happens until SetGetBtnDelegates has set a callback.
			m_kGetBtnDelegate( m_iIndex );
		}
	}
	
	/**
	 *	Start버튼에 Ani 동작 준다.
	 */
	void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		// A press grows the button from 1 to 1.1 over 0.15 seconds; the release tween starts at
		// the current scale, so it never jumps.
		_Scale.Reset();
		_Scale.duration = 0.15f;
		_Scale.from = new Vector3( 1.0f, 1.0f, 1.0f );
		_Scale.to = new Vector3( 1.1f, 1.1f, 1.1f );
		_Scale.Play(true);
	}
	
	/**
	 *	End버튼에 Ani 동작 준다.
	 */
	void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		_Scale.Reset();
		_Scale.duration = 0.15f;
		_Scale.from = a_Obj.transform.localScale;
		_Scale.to = new Vector3( 1.0f, 1.0f, 1.0f );
		_Scale.Play(true);
	}
	
	#endregion
	
	#endregion
}
