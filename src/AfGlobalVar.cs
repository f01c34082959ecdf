using UnityEngine;
using System.Collections.Generic;

/*****************************
	전역변수
 *****************************/
public class AfGlobalVar
{	
	// 로비 메뉴 버튼 (AfLobbyLogic.OnMenuBtn의 번호)
	public enum MenuSelectBtn
	{
		Gacha = 4,
	}

	// 퀘스트 월드 화면에 들어가면 기본 선택할 월드창
	public int m_iWorldIndex;
	/// <summary>
	/// Zone and stage indices go with the world index above as the default selection.
	/// </summary>
	public int m_iZoneIndex;
	public int m_iStageIndex;

	// 무기/연마/방어구 자동정렬종류
	public int m_iWeaponSortType = 5;
	public int m_iDefenseSortType = 7;

	public int m_iBSA_SortType = 3;
	public int m_iBSW_SortType = 5;
    public int m_iBSD_SortType = 7;

	public int m_iMSA_SortType = 9;
	public int m_iMSW_SortType = 5;
    public int m_iMSD_SortType = 9;

	public int m_iFriendListSortType = 1;

	// 실행 방식 설정
	public bool m_bDungeonList = true;

	// 멀티 대기방 정보
	public AfMultiRoomData m_kMultiRoomData;

	// 팻 정렬 타입
	public int m_iPetSortType;

	// 도우미 PET 선택 정보
	public AfHelperPetData	m_kHelperPetData;

	/// <summary>
	/// Country type begins at 255 until set elsewhere.
	/// </summary>
	public int m_iCountryType = 255;

	/// <summary>
	/// Created empty with the object, so readers never see null unless it is replaced.
	/// </summary>
	public List<AfBattleMonsterInfo> m_kBattleInfoList 
								= new List<AfBattleMonsterInfo>();

	// 전투 포기 여부
	public bool		m_bBattleGiveUp;

	// 전투 클리어 여부
	public bool		m_bBattleClear;
	public bool		m_bMultiBattleClear = false;

	// 보석상점에 갔는가
	public bool		m_bJewelShop;

	public bool		m_bItemSell;

	// 이벤트팝업에 갔는가
	public bool		m_bEventPopup;
	public int		m_iEventPopupIndex;

	// 이벤트 뽑기에 갔는가 and 뽑기를 성공했는가
	public bool		m_iEventGacha;
	public bool		m_bEventGacha;

	// 최초 버전 체크시 전투로 이동하기 위한
	// 튜토리얼 타입
	public eTutorialType m_eTutorialType;

	// 친구 정보 갱신 여부
	public bool		m_bUpdateFriendList;
	public bool		m_bUpdateRequestList;
	public bool		m_bUpdateMailList;
	public bool		m_bUpdateInBoxList;

	public bool		m_bTutorialUpdate;

	//-------------------------------------------------
	// 레이드 튜토리얼 플레이했는지 여부
	//-------------------------------------------------
	public bool		m_isStartRaidTutorial = false;
	public bool		m_isDoneRaidTutorial = false;
	public bool		m_isDoneStartTutorial = false;
	public bool		m_isDoneSkillTutorial = false;
	public bool		m_isDoneMultiPlayTutorial = false;



	//-------------------------------------------------
	// 인 캐릭터 Draw 작업 관련 변수
	public float		m_fTweenDelayTime = 0.1f;
	public float		m_fTypeBoundsExp = 1.5f;
	//-------------------------------------------------
}
