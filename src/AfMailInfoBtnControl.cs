/*
 * Fills one mail row from an AfMailInfo and reports clicks on its claim button. SetInfo copies the
 * row index and picks one of three SetIcon overloads by reward type. It then writes the title,
 * description and reward text, toggles the New marker, and shows either the claim button or the
 * claimed button. Awake fills both button captions once from the shared word table. A claim click
 * forwards the stored index through SendMessage to the target and method name registered with
 * SetGetBtnDelegates, so that registration must happen before clicks have any effect.
 */
using UnityEngine;


/**
 *	메일내용제어
 */
public class AfMailInfoBtnControl : MonoBehaviour
{
	#region 변수.
	
	public GameObject ABtnLabel_Get;				//받기
	public GameObject ABtnLabel_GetFinished;		//받았어요
	public GameObject AImg_BG;						//BG
	public GameObject AImg_BG2;
	
	public GameObject AImg_Icon;
	public GameObject AImg_IconAttribute;
	public GameObject AImg_IconBG;
	public GameObject AImg_IconBG2;
	
	public GameObject AImg_New;						//New
	public GameObject Label_Desc;
	public GameObject Label_GetItem;
	public GameObject Label_Title;
	
	/// <summary>
	/// Set only by SetGetBtnDelegates; OnGetBtn sends nothing while this is null or the function
	/// name is empty.
	/// </summary>
	private GameObject GetBtnTarget;				//받기버튼 네시지 보낼 클래스 
	private string GetBtnFunctionName = string.Empty;		//받기버튼 네시지 보낼 함수
	
	/// <summary>
	/// Copied from the row info in SetInfo and passed as the single SendMessage argument, so the
	/// receiver can tell which row was claimed.
	/// </summary>
	private int m_iIndex = 0;						//인덱스
	
	#endregion
	
	#region 함수.
	#region 내부함수.
	
	/**
	 *	초기화
	 */
	void Awake()
	{
		// Captions are written once here; SetInfo later only shows or hides these button objects
		// and never rewrites their text.
		SetGetBtnLabel();
		SetGetFinishedBtnLabel();
	}
	
	/**
	 *	버튼라벨 설정
	 */
	void SetGetBtnLabel()
	{
		if ( null == this.ABtnLabel_Get )
			return;
		
		UILabel _Label = this.ABtnLabel_Get.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		// Looked up by id 54 in the shared word table; the caption is written only when the button
		// object and a child UILabel both exist.
		string _LabelData = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(54);
		_Label.text = _LabelData;
	}
	
	void SetGetFinishedBtnLabel()
	{
		if ( null == this.ABtnLabel_GetFinished )
			return;
		
		UILabel _Label = this.ABtnLabel_GetFinished.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		string _LabelData = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(55);
		_Label.text = _LabelData;
	}
	
	#endregion
	
	#region API함수.
	
	/**
	 *	받기버튼 Delegates
	 */
	public void SetGetBtnDelegates( GameObject a_kTarget, string a_kFunctionName )
	{
		GetBtnTarget = a_kTarget;
		GetBtnFunctionName = a_kFunctionName;
	}
	
	/**
	 *	버튼 클릭
	 */
	private void OnGetBtn()
	{
		if ( GetBtnTarget != null &&
			!string.IsNullOrEmpty( GetBtnFunctionName ) )
		{
			// Unity's SendMessage calls every method with this name on the target's components and
			// passes the row index; with default options it logs an error if no component receives
			// it.
			GetBtnTarget.SendMessage(GetBtnFunctionName, m_iIndex);
		}
	}
	
	#endregion
	
	#region 1Row 정보 세팅.
	
	/**
	 *	버튼 정보 세팅
	 */
	public void SetInfo( AfMailInfo a_kInfo )
	{
		m_iIndex = a_kInfo.m_iIndex;
		
		// Currency rewards use fixed sprites, evolution stones take their background from grade,
		// and every other type gets equipment styling with an attribute badge, a per-type atlas
		// and the supplied frame name.
		if ( eGMRewardType.eCash == a_kInfo.m_eIconType ||
			eGMRewardType.eCoin == a_kInfo.m_eIconType ||
			eGMRewardType.eFriendShipPoint == a_kInfo.m_eIconType )
		{
			SetIcon(a_kInfo.m_eIconType);
		}
		else if ( eGMRewardType.eEvolutionStone == a_kInfo.m_eIconType )
		{
			SetIcon(a_kInfo.m_kIconName, a_kInfo.m_iEquipType, a_kInfo.m_iGradeType);
		}
		else
		{
			SetIcon(a_kInfo.m_kIconName, a_kInfo.m_kIconBgName,
					a_kInfo.m_iEquipType, a_kInfo.m_iGradeType, a_kInfo.m_iIconAttribute);
		}
		
		// The text and toggle steps below skip silently when their object or label is missing,
		// unlike the icon steps, which dereference their objects directly.
		SetTitle(a_kInfo.m_kTitle);
		SetDesc(a_kInfo.m_kDesc);
		SetGetItemLabel(a_kInfo.m_kGetItemLabel);
		ShowNewIcon(a_kInfo.m_bNew);
		// m_bGetItem true means already claimed, so the claim button hides and the claimed button
		// shows.
		SetGetItemBtn(a_kInfo.m_bGetItem);
	}
	
	/**
	 *	아이콘 세팅 - 재화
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
		// The atlas is assigned before the sprite name, so the name resolves in the base atlas; a
		// type not listed below would keep the sprite name from an earlier use of this row, though
		// SetInfo passes only these three.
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
		}
	}
	
	
	/**
	 *	아이콘 세팅
	 */
	void SetIcon( string a_kIconName, int a_iEquipType, int a_iGradeType )
	{
		//속성
		AImg_IconAttribute.SetActive(false);
		
		//둥근사각형
		AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName =
			AfGlobalData.Instance.m_kUtility.GetStoneIconBGName( a_iGradeType );
		
		//아이콘
		AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
		// Background comes from grade, and the square frame always uses the weapon frame name.
		AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas =
			UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof( UIAtlas )) as UIAtlas;
		
		//사각테두리
		AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName =
			AfGlobalData.Instance.m_kUtility.GetIconBG2Name((int)eEquipType.eWeapon);
	}
	
	/**
	 *	아이콘 세팅
	 */
	void SetIcon( string a_kIconName, string a_kIconBgName,
	             int a_iEquipType, int a_iGradeType, int a_iIconAttribute )
	{	
		// Only pet, second pet and weapon show the attribute badge, named from a_iIconAttribute;
		// other equip types hide it, so a reused row drops an earlier badge.
		if ( (int)eEquipType.ePet == a_iEquipType ||
			(int)eEquipType.ePet_2 == a_iEquipType ||
			(int)eEquipType.eWeapon == a_iEquipType )
		{
		   AImg_IconAttribute.SetActive(true);
		   AImg_IconAttribute.GetComponentInChildren<UISlicedSprite>().spriteName =
		   AfGlobalData.Instance.m_kUtility.GetAttributeIconName(a_iIconAttribute);
		}
		else
		{
			AImg_IconAttribute.SetActive(false);
		}
		
		//둥근사각형
		AImg_IconBG.GetComponentInChildren<UISlicedSprite>().spriteName =
			AfGlobalData.Instance.m_kUtility.GetIconBGName( a_iEquipType, a_iIconAttribute);
		
		//아이콘
		if ( (int)eEquipType.ePet == a_iEquipType ||
			(int)eEquipType.ePet_2 == a_iEquipType )
		{
			// Atlas choice: both pet types use the pet atlas, weapons use the weapon atlas,
			// materials use the base atlas, and any other value falls back to the armor atlas.
			AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas =
				UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/PetIconAtlas", typeof( UIAtlas )) as UIAtlas;
		}
		else if ( (int)eEquipType.eWeapon == a_iEquipType )
		{
			AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas =
				UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/WeaponIconAtlas", typeof( UIAtlas )) as UIAtlas;
		}
		else if ( (int)eEquipType.eMaterials == a_iEquipType )
		{
			AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas =
				UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/BaseIconAtlas", typeof( UIAtlas )) as UIAtlas;
		}
		else
		{
			AImg_Icon.GetComponentInChildren<UISlicedSprite>().atlas =
				UnityEngine.Resources.Load("Prefabs/UI/Atlas/Icon/ArmorIconAtlas", typeof( UIAtlas )) as UIAtlas;
		}
		
		//사각테두리
		AImg_IconBG2.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconBgName;
		// The sprite name is applied after the atlas switch, so it resolves in the newly chosen
		// atlas.
		AImg_Icon.GetComponentInChildren<UISlicedSprite>().spriteName = a_kIconName;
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
	 *	내용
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
	 *	받을 아이템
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
	 *	New 아이콘 보여주기
	 */
	void ShowNewIcon( bool a_bShow )
	{
		if ( null == this.AImg_New )
			return;
		
		this.AImg_New.SetActive( a_bShow );
	}
	
	/**
	 *	아이템 받기 버튼 설정
	 */
	void SetGetItemBtn( bool a_bGet )
	{
		// When both objects exist, exactly one of the two buttons ends up active.
		ShowGetBtn( !a_bGet );
		ShowGetFinishedBtn( a_bGet );
	}
	
	/**
	 *	받기 버튼 보여주기
	 */
	void ShowGetBtn( bool a_bShow )
	{
		if ( null == this.ABtnLabel_Get )
			return;
		
		this.ABtnLabel_Get.SetActive( a_bShow );
	}
	
	/**
	 *	받았어요 버튼 보여주기
	 */
	void ShowGetFinishedBtn( bool a_bShow )
	{
		if ( null == this.ABtnLabel_GetFinished )
			return;
		
		this.ABtnLabel_GetFinished.SetActive( a_bShow );
	}
	
	#endregion
	
	#region 버튼 동작.
	
	/**
	 *	Start버튼에 Ani 동작 준다.
	 */
	public void SetPlayStartBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		// Reset rewinds the tween before the new endpoints are set; a press grows the object from
		// 1 to 1.1 over 0.15 seconds.
		_Scale.Reset();
		_Scale.duration = 0.15f;
		_Scale.from = new Vector3( 1.0f, 1.0f, 1.0f );
		_Scale.to = new Vector3( 1.1f, 1.1f, 1.1f );
		_Scale.Play(true);
	}
	
	/**
	 *	End버튼에 Ani 동작 준다.
	 */
	public void SetPlayEndBtnAni( GameObject a_Obj )
	{
		if ( null == a_Obj )
			return;
		
		TweenScale _Scale = a_Obj.GetComponent<TweenScale>();
		if ( null == _Scale )
			return;
		
		_Scale.Reset();
		_Scale.duration = 0.15f;
		// Starting from the current scale means a release mid-grow, for example at 1.05, shrinks
		// back to 1 without first snapping to 1.1.
		_Scale.from = a_Obj.transform.localScale;
		_Scale.to = new Vector3( 1.0f, 1.0f, 1.0f );
		_Scale.Play(true);
	}
	
	#endregion
	#endregion
}
