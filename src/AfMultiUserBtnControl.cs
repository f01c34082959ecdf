/*
 * Drives one user card in the room search list: equipment icons, name, level, HP and attack
 * values, and an icon click callback that carries the card's index. Awake builds the equipment
 * slot list and writes the HP and attack captions from the word table, so SetIcon only works after
 * Awake. SetIcon picks a slot by equip type and passes formatted level and plus-count text to that
 * slot's AfUIItemIconControl.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 *	방찾기 유저 버튼제어
 */
public class AfMultiUserBtnControl : MonoBehaviour {
	
	public delegate void BtnFuncIndex( int a_iIndex );
	
	public GameObject AImg_BG;						//BG
	public GameObject Label_UserName;				//유저이름
	public GameObject Label_UserRank;				//유저레벨
	
	public GameObject AImg_PetIcon;					//펫
	public GameObject AImg_WeponIcon;				//무기
	public GameObject AImg_HeadIcon;				//머리
	public GameObject AImg_BodyIcon;				//몸
	public GameObject AImg_PantsIcon;				//바지
	
	public GameObject Label_HpName;					//HP
	public GameObject Label_AttackName;				//공격력
	public GameObject Label_Hp;						//HP
	public GameObject Label_Attack;					//공격력
	
	private int m_iIndex = 0;						//index
	
	private BtnFuncIndex m_kIconDelegate = null;	//아이콘버튼 클릭시 델리게이트
	private List<GameObject> m_kEquipList = new List<GameObject>();
	
	void Awake()
	{
		// Slot order is fixed: weapon 0, head 1, body 2, pants 3, pet 4. SetIcon's iEquipType
		// indexes this list directly, so values outside 0 to 4 throw.
		this.m_kEquipList.Add( this.AImg_WeponIcon );
		this.m_kEquipList.Add( this.AImg_HeadIcon );
		this.m_kEquipList.Add( this.AImg_BodyIcon );
		this.m_kEquipList.Add( this.AImg_PantsIcon );
		this.m_kEquipList.Add( this.AImg_PetIcon );
		
		SetLabel();
	}
	
	private void SetLabel()
	{
		//HP_Name
		string _HpName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(12);
		// Uses GetComponent, not GetComponentInChildren, so the UILabel must sit on the assigned
		// object itself.
		this.Label_HpName.GetComponent<UILabel>().text = _HpName;
		
		//Attack_Name
		string _AttackName = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(13);
		this.Label_AttackName.GetComponent<UILabel>().text = _AttackName;
	}
	
	/**
	 *	아이콘 버튼 대리자 설정
	 */
	public void SetIconBtnDelegates( BtnFuncIndex a_kDelegate )
	{
		m_kIconDelegate = a_kDelegate;
	}
	
	/**
	 *	인덱스 설정
	 */
	public void SetIndex( int a_iIndex )
	{
		m_iIndex = a_iIndex;
	}
	
	/**
	 *	아이콘 세팅
	 */
	public void SetIcon( string a_kIconName, string a_kIconBgName,
						int iEquipType, int a_iGradeType, int a_iAttributeType,
						int a_iLv, int a_iPlusCount )
	{
		AfUIItemIconControl _Icon = this.m_kEquipList[ iEquipType ].GetComponentInChildren<AfUIItemIconControl>();
		
		string _Lv = string.Empty;
		// Level text is word 19 followed by the number, so level 7 gives that word plus "7". A
		// level of 0 or less leaves it empty. The plus count works the same way: 3 becomes "+3",
		// and 0 or less stays empty.
		if ( a_iLv > 0 )
		{
			_Lv = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(19);
			_Lv += a_iLv;
		}
		
		string _PlusCount = string.Empty;
		if ( a_iPlusCount > 0 )	_PlusCount = "+" + a_iPlusCount;
		
		_Icon.SetIcon( a_kIconName, 
						a_kIconBgName,
						iEquipType,
						a_iGradeType,
						a_iAttributeType,
						_Lv,
						_PlusCount);
	}
	
	/**
	 *	유저 이름 설정
	 */
	public void SetUserName( string a_kName )
	{
		if ( null == this.Label_UserName )
			return;
		
		UILabel _Label = this.Label_UserName.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		_Label.text = a_kName;
	}
	
	/**
	 *	유저 레벨 설정
	 */
	public void SetUserLv( int a_iLv )
	{
		if ( null == this.Label_UserRank )
			return;
		
		UILabel _Label = this.Label_UserRank.GetComponentInChildren<UILabel>();
		if ( null == _Label )
			return;
		
		// The label reads word 103, a space, then the level number.
		string _Text = AfGlobalData.Instance.m_kOutputWordTable.GetOutputWords(103);
		_Text += " ";
		_Text += a_iLv.ToString();
		
		_Label.text = _Text;
	}
	
	/**
	 *	유저 HP 설정
	 */
	public void SetHp( int a_iHp )
	{
		this.Label_Hp.GetComponent<UILabel>().text = a_iHp.ToString();
	}
	
	/**
	 *	유저 공격력 설정
	 */
	public void SetAttack( int a_iAttack )
	{
		this.Label_Attack.GetComponent<UILabel>().text = a_iAttack.ToString();
	}
	
	/**
	 *	버튼 클릭
	 */
	private void OnIconBtnClick()
	{
		if ( m_kIconDelegate != null )
		{
			// Invokes the registered callback with the card index; does nothing if none has been
			// registered.
			m_kIconDelegate.Invoke( m_iIndex );
		}
	}
}
