/*
 * Shows an equipped-skill info screen with seven slot objects, which are four item slots followed
 * by three pet slots. SetUp collects the slots once and fills the title, the section labels and
 * each slot's "not equipped" label. SetSkillInfo then fills one slot from an AfInfo record, using
 * iEquipType as the index into the slot list. ShowAni and HideAni slide both animation groups in
 * or out, and OnFinishedHideAni re-enables the lobby buttons and runs the delegate stored by
 * HideAniDelegates. SetUp must run before SetSkillInfo, because until then the slot list is empty
 * and every index is rejected.
 */
using UnityEngine;
using System.Collections.Generic;

public class AfDialogBattleSkillInfo : AfDialog {

	 public GameObject	AniGroup1;

    public GameObject	ABtn_Back;
    public GameObject	AImgLabel_Title;

    // 슬라이드로 움직이는 화면
    public GameObject	AniGroup2;

    public GameObject	AImg_BG1;
    public GameObject	AImg_BG2;
    public GameObject	AImg_BG3;

    public GameObject	AImgLabel_ItemSkill;
    public GameObject	AImgLabel_PetSkill;

    public GameObject	Pet_1;
    public GameObject	Pet_2;
    public GameObject	Pet_3;

    public GameObject	Item_1;
    public GameObject	Item_2;
    public GameObject	Item_3;
    public GameObject	Item_4;
   
	// 애니 끝에서 호출될 델리게이트
	public delegate void BtnFunc();
	
	// 나가는 애니메이션이 끝난 후 호출될 함수
	private  BtnFunc m_kHideAniDelegate;
	
	/// <summary>
	/// Set to true by ShowAni and to false by HideAni, so OnFinishedHideAni runs the hide delegate
	/// only after an outgoing animation, not after an incoming one.
	/// </summary>
	bool m_bShowAni;

	// 장착 스킬 정보 리스트
	List<GameObject>	m_kSkillInoList	= new List<GameObject>();

	/// <summary>
	/// Data for one slot. iEquipType selects the slot (0–3 item, 4–6 pet) and is also passed to the
	/// icon as its type; both skill flags default to true, so skill labels show the empty-skill
	/// text unless a caller clears them.
	/// </summary>
	public class AfInfo {
		
		public bool		bNoEquip	= false;
		public int		iEquipType	= 0;
		public string	kIconName	= string.Empty;
		public string	kIconBgName	= string.Empty;

		public int		iGrade		= 0;
		public int		iElement	= 0;

		public bool		bNoSkill_1	= true;
		public bool		bNoSkill_2	= true;
	
		public string	kSkillName_1= string.Empty;
		public string	kSkillName_2= string.Empty;

		public int		iLv_1		= 0;
		public int		iLv_2		= 0;

		public int		iMaxLv_1	= 0;
		public int		iMaxLv_2	= 0;
		
		public string	kSkillDesc_1= string.Empty;
		public string	kSkillDesc_2= string.Empty;
	};

	public void SetUp() {
		// m_bSetUp guards against adding the seven slots to the list a second time on repeated
		// calls.
		if ( m_bSetUp == true )  return;
		
		// 스킬을 끼는 위치를 리스트에 넣어둔다.
		m_kSkillInoList.Add ( Item_1 );
		m_kSkillInoList.Add ( Item_2 );
		m_kSkillInoList.Add ( Item_3 );
		m_kSkillInoList.Add ( Item_4 );

        // Pets are added after the four items, so indices 4–6 are pet slots; the "> 3" tests in
        // SetLabel and SetSkillInfo depend on this order.
        m_kSkillInoList.Add ( Pet_1 );
		m_kSkillInoList.Add ( Pet_2 );
		m_kSkillInoList.Add ( Pet_3 );

		// 라벨을 셋팅 한다.
		SetLabel ();
		
		m_bSetUp = true;
	}

    /// <summary>
    /// Reads localized words by id for the title and the two section labels, then writes the
    /// default "not equipped" text into every slot.
    /// </summary>
    void SetLabel() {

        //장착 스킬리스트 다이얼로그 제목 
        string kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords ( (int)eWordClient.Client_Word_233 );
        SetObjLabel ( AImgLabel_Title, kMsg );
        
        // 펫 스킬
        kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords ( (int)eWordClient.Client_Word_234 );
        SetObjLabel ( AImgLabel_PetSkill, kMsg );

		// 아이템 스킬
		kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords ( (int)eWordClient.Client_Word_235 );
        SetObjLabel ( AImgLabel_ItemSkill, kMsg );

        // 장착 x 를 셋팅하는 부분
        
		for ( int i = 0 ; i < m_kSkillInoList.Count ; i++ )
		{
			// Only direct children of each slot are scanned; the first one named Label_NoEquip
			// gets the text, written into the first UILabel on it or below it, and the break stops
			// the search for that slot.
			for ( int j = 0 ; j < m_kSkillInoList[i].transform.childCount ; j++ )
			{
				GameObject kLabelInfo	= m_kSkillInoList[i].transform.GetChild(j).gameObject;

				if ( kLabelInfo.gameObject.name != "Label_NoEquip" ) continue;

                // Index i follows the Add order in SetUp, so i of 4, 5 or 6 gets the pet message
                // and 0 to 3 get the item message.
                if ( i > 3 )		kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString ( (int)eStringTable.SKILL_NONE_PET );
				else				kMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString ( (int)eStringTable.SKILL_NONE_ITEM );

				kLabelInfo.GetComponentInChildren<UILabel>().text = kMsg;

				break;
			}
		}
    }

	public void SetSkillInfo ( AfInfo a_kInfo ) {

       if ( a_kInfo == null ) return;
       // An index at or past the slot count, for example 7 with seven slots, leaves every slot
       // untouched.
       if ( a_kInfo.iEquipType >= m_kSkillInoList.Count ) {
            return;
        }

       GameObject oSkillInfo		= m_kSkillInoList[a_kInfo.iEquipType];
	   GameObject oBgIcon			= null;
	   GameObject oIcon				= null;
	   GameObject oLabel_NoEquip	= null;
	   GameObject oLabel_Skill_1	= null;
	   GameObject olabel_Skill_2	= null;

	   // Each part is found by exact child name; if two children share a name, the later one wins.
	   for ( int i = 0 ; i < oSkillInfo.transform.childCount ; i++ )
	   {
		    string cname1		= oSkillInfo.transform.GetChild(i).name;

			switch ( cname1 )
			{
			case "AImg_BG":
				oBgIcon			= oSkillInfo.transform.GetChild(i).gameObject;
				break;
			case "AImg_Icon":
				oIcon			= oSkillInfo.transform.GetChild(i).gameObject;
				break;
			case "Label_NoEquip":
				oLabel_NoEquip	= oSkillInfo.transform.GetChild(i).gameObject;
				break;
			case "Label_Skill_1":
				oLabel_Skill_1	= oSkillInfo.transform.GetChild(i).gameObject;
				break;
			case "Label_Skill_2":
				olabel_Skill_2	= oSkillInfo.transform.GetChild(i).gameObject;
				break;
			}
	   }
	   
       // If any of the five named parts is missing, the slot is left as it was.
       if ( oBgIcon == null || oIcon == null || oLabel_NoEquip == null || oLabel_Skill_1 == null || olabel_Skill_2 == null ) return;
       
        // 장착이 되어 있으면.
        if ( a_kInfo.bNoEquip == false ) {

	        oBgIcon.GetComponentInChildren<UISlicedSprite>().spriteName = "Pet_Skill_Bg";
			
			// 미장착 라벨 감추기
			oLabel_NoEquip.GetComponentInChildren<UILabel>().text = string.Empty;

			AfUIItemIconControl kItemIcon = oIcon.GetComponent<AfUIItemIconControl>();
			if(kItemIcon != null) {
				// 특정 EquipType 이상이면 BoxType으로 만드자
				if ( a_kInfo.iEquipType > 5)	a_kInfo.iEquipType = 5;
				kItemIcon.SetIcon ( a_kInfo.kIconName, a_kInfo.kIconBgName, a_kInfo.iEquipType, a_kInfo.iGrade, a_kInfo.iElement );
			}

            // 안장착 메세지
            string kSkillMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString ( (int)eStringTable.SKILL_NONE );

            // 스킬이 장착되어 있으면 스킬이름, 레벨, 설명
			if ( a_kInfo.bNoSkill_1 == false ) {
			
				// Builds "name " + word-table entry 19 + "current / max" + newline + description;
				// for example, name "Fire", level 3, max 10 gives "Fire " + entry 19 + "3 / 10",
				// then the description on the next line.
				kSkillMsg	 = a_kInfo.kSkillName_1 + " ";
				string kLvMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
				kLvMsg			+= a_kInfo.iLv_1;
                kLvMsg          += " / ";
                kLvMsg			+= a_kInfo.iMaxLv_1;

                kSkillMsg   += kLvMsg;
                kSkillMsg   += "\n";
                kSkillMsg   += a_kInfo.kSkillDesc_1;
			}

            // 스킬1 라벨 셋팅
			oLabel_Skill_1.GetComponentInChildren<UILabel>().text = kSkillMsg;


            // 안장착 메세지
            kSkillMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString ( (int)eStringTable.SKILL_NONE );

			// 스킬이 장착되어 있으면 스킬이름, 레벨, 설명
			if(a_kInfo.bNoSkill_2 == false) {

				// Same layout as skill 1, using the second set of fields; if bNoSkill_2 is true,
				// the label keeps the SKILL_NONE text fetched just above.
				kSkillMsg	 = a_kInfo.kSkillName_2 + " ";
				string kLvMsg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(19);
				kLvMsg			+= a_kInfo.iLv_2;
                kLvMsg			+= " / ";
                kLvMsg			+= a_kInfo.iMaxLv_2;
                kSkillMsg       += kLvMsg;	
                kSkillMsg       += "\n";
                kSkillMsg       += a_kInfo.kSkillDesc_2;
			}

            // 스킬2 라벨 셋팅
			olabel_Skill_2.GetComponentInChildren<UILabel>().text = kSkillMsg;

        }

        // 장착이 안돼어 있으면.
        else {

            // 스킬을 장착 하지 않았을 경우 노 스킬이라는 메세지
            oBgIcon.GetComponentInChildren<UISlicedSprite>().spriteName = "Pet_Skill_Bg_no";

			// 미장착 라벨 셋팅
			string kNoEquipMsg			= string.Empty;
			// A pet slot (index 4–6) shows the pet "none" message and an item slot (0–3) shows the
			// item message, matching SetLabel.
			if ( a_kInfo.iEquipType > 3 )	kNoEquipMsg	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eStringTable.SKILL_NONE_PET );
			else							kNoEquipMsg	= MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString((int)eStringTable.SKILL_NONE_ITEM );

			oLabel_NoEquip.GetComponentInChildren<UILabel>().text	= kNoEquipMsg;
			oLabel_Skill_1.GetComponentInChildren<UILabel>().text	= string.Empty;
			olabel_Skill_2.GetComponentInChildren<UILabel>().text	= string.Empty;

			AfUIItemIconControl kItemIcon = oIcon.GetComponent<AfUIItemIconControl>();
			if(kItemIcon != null)
				kItemIcon.SetIcon(string.Empty, string.Empty, a_kInfo.iEquipType, 0, 0);
		}
	}
	
	public void ShowAni () {

        // Routes the global Android back handler to OnBackBtn, so the hardware back key follows
        // the same path as the on-screen button.
        MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = new AfGlobalData.BtnFunc ( OnBackBtn );
        
		m_bShowAni = true;

		// Lobby buttons stay disabled until OnFinishedHideAni turns them back on.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( false );

		AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni ( true );
		AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni ( true );
	}

    public void HideAni () {

        m_bShowAni = false;

        // Lobby buttons are switched off here too, so they stay off while the screen slides out.
        MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( false );

        AniGroup1.GetComponent<AfTweenPosAniControl>().PlayAni ( false );
        AniGroup2.GetComponent<AfTweenPosAniControl>().PlayAni ( false );
    }

	/// <summary>
	/// 나가는 애니메이션이 끝난 후 호출될 함수 지정
	/// </summary>
	public void	HideAniDelegates ( BtnFunc a_kDelegate )
	{
		m_kHideAniDelegate	= a_kDelegate;
	}

	/// <summary>
	/// 애니매이션이 끝난 후 호출될 함수
	/// </summary>
    void OnFinishedHideAni () {

		// 로비 버튼을 활성화 시킨다.
		MonoSingletonPersistent<AfGlobalData>.Instance.SetActiveLobbyBtn ( true );

		// The hide delegate runs only when the finished animation followed HideAni and a delegate
		// has been set.
		if ( m_bShowAni == false && m_kHideAniDelegate != null )
			m_kHideAniDelegate();
    }

	/// <summary>
	/// 뒤로 버튼을 누른 경우.
	/// </summary>
    void OnBackBtn () {

        // 버튼이 비활성화면 이벤트를 무시한다.
        if ( ABtn_Back.activeSelf == false ) return;

        // Plays the back sound and starts the slide-out; the delegate from HideAniDelegates runs
        // later, in OnFinishedHideAni.
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound( SoundIndex.FX_BackClick, false, 0.0f, 0.0f );

        HideAni();
    }

}
