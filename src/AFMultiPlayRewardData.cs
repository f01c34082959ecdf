using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plain result holder with public fields and no validation, so callers must fill every value
/// themselves.
/// </summary>
public class AfMultiRewardInfo
{
	public int 		m_iCharLv;			// 캐릭터 레벨.
	public int 		m_iCharCoin;		// 캐릭터 코인.
	public int 		m_iCharJewel; 		// 캐릭터 루비.
	public int 		m_iCharExp;			// 캐릭터 경험치.
	public int 		m_iCharRemainExp; 	// 캐릭터 남은 경험치.
	public int 		m_iMaxCost;			// 캐릭터 최대 코스트.
	public int 		m_iMaxFriendCount;	// 캐릭터 최대 친구수.
	public bool 	m_bStageClear;		// 스테이지 클리어?
	public int		m_iRewardExp;		// 펫 경험치.
	
	/// <summary>
	/// Both lists start empty rather than null, so readers can iterate them without a null check;
	/// the elements are user ids as long values.
	/// </summary>
	public List<long>	m_kPartyUserList 		= new List<long>();		// 파티 유저 리스트
	public List<long>	m_kFriendRequestList	= new List<long>();		// 친구요청 리스트
	
	// 펫( 최대존재는 2마리, LvUP, Master정도. )
	public bool		m_bPet1_LvUp;		// 펫 레벨 업.
	public bool 	m_bPet1_Master;		// 펫 마스터.
	public bool		m_bPet2_LvUp;		// 펫 레벨 업.
	public bool 	m_bPet2_Master;		// 펫 마스터.
}

public class AfMultiRewardItemInfo
{
	public bool 	m_bBounds;			// 보상 받을 아이템인지.
	
	// 아이템
	public AfItemData 				m_kItemData;	
	
	// 펫
	public AfPetData 				m_kPetData;	
	
	// 재료.
	public AfEnhanceMaterialsData 	m_kMaterialsData;

	// 진화석.
	public int 						m_kEvolutionStoneIndex;
	public int 						m_kEvolutionStoneCount;
}

public class AfMultiRewardBonusItemInfo
{
	public int 	m_iIndex; // 뽑기 인덱스.
	public int	m_iLv; 	  // 레벨.
	public int 	m_iCoin;  // 코인.
}
