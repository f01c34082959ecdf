using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The messenger's data: friends, incoming friend requests and the mailbox, each keyed by its uid
/// or mail id, as the messenger protocol fills them from the server's replies. The friend list is
/// also kept in one order per sort type (FRIEND_LIST_SORT), rebuilt by SortFriendList.
/// </summary>
public class AfMessengerData
{
	private Dictionary<long, AfFriendData>			m_kFriendMap		= new Dictionary<long, AfFriendData>();
	public Dictionary<long, AfFriendRequestData>	m_kFriendRequestMap	= new Dictionary<long, AfFriendRequestData>();
	public Dictionary<long, AfInBoxData>			m_kInBoxMap			= new Dictionary<long, AfInBoxData>();

	private List<List<long>> m_kFriendSortList = new List<List<long>>();

	public AfMessengerData()
	{
		for( int i = 0; i < (int)FRIEND_LIST_SORT.MAX_TYPE; ++i )
		{
			m_kFriendSortList.Add( new List<long>() );
		}
	}

	public void Init()
	{
		m_kFriendMap.Clear();
		m_kFriendRequestMap.Clear();
		m_kInBoxMap.Clear();

		for( int i = 0; i < m_kFriendSortList.Count; ++i )
		{
			m_kFriendSortList[i].Clear();
		}
	}

	#region 친구

	// A friend already in the list is replaced by the new data.
	public void AddFriend( AfFriendData a_kData )
	{
		m_kFriendMap[ a_kData.m_lCharGuid ] = a_kData;
	}

	public void RemoveFriend( long a_lCharGuid )
	{
		m_kFriendMap.Remove( a_lCharGuid );
	}

	public void AllRemoveFriend()
	{
		m_kFriendMap.Clear();
	}

	public AfFriendData GetFriendData( long a_lCharGuid )
	{
		AfFriendData kData = null;
		m_kFriendMap.TryGetValue( a_lCharGuid, out kData );
		return kData;
	}

	/// <summary>
	/// Sort types: 0 pet level, 1 pet attack, 2 pet HP, all ascending; 3 last play, newest first;
	/// 4 last play, oldest first. Equal values keep the order the friends were added in.
	/// </summary>
	public void SortFriendList()
	{
		List<AfFriendData> kList = m_kFriendMap.Values.ToList();

		SetFriendSortList( 0, kList.OrderBy( k => k.m_iPetLv ) );
		SetFriendSortList( 1, kList.OrderBy( k => PetValue( k, true ) ) );
		SetFriendSortList( 2, kList.OrderBy( k => PetValue( k, false ) ) );
		SetFriendSortList( 3, kList.OrderByDescending( k => k.m_iLastPalyTime ) );
		SetFriendSortList( 4, kList.OrderBy( k => k.m_iLastPalyTime ) );
	}

	private void SetFriendSortList( int a_iSortType, IEnumerable<AfFriendData> a_kSorted )
	{
		m_kFriendSortList[ a_iSortType ].Clear();
		m_kFriendSortList[ a_iSortType ].AddRange( a_kSorted.Select( k => k.m_lCharGuid ) );
	}

	// 공격력 / 체력 (펫이 없으면 0)
	private static int PetValue( AfFriendData a_kData, bool a_bAttack )
	{
		if( a_kData.m_kPetData == null )
			return 0;

		return a_bAttack ? (int)a_kData.m_kPetData.m_iAttack : (int)a_kData.m_kPetData.m_iAddCharHp;
	}

	/// <summary>
	/// The friends' uids in the order of the sort type, or null for an unknown type.
	/// </summary>
	public List<long> GetFriendSortList( int a_iSortType )
	{
		if( a_iSortType < 0 || m_kFriendSortList.Count <= a_iSortType )
			return null;

		return m_kFriendSortList[ a_iSortType ];
	}

	public int GetNewFriendCount()
	{
		return m_kFriendMap.Values.Count( k => k.m_bNew );
	}

	// 친구 목록을 봤다
	public void ReadFriendList()
	{
		foreach( AfFriendData kData in m_kFriendMap.Values )
		{
			kData.m_bNew = false;
		}
	}

	#endregion

	#region 친구 요청

	public void AddFriendRequest( AfFriendRequestData a_kData )
	{
		m_kFriendRequestMap[ a_kData.m_lCharGuid ] = a_kData;
	}

	public void RemoveFriendRequest( long a_lCharGuid )
	{
		m_kFriendRequestMap.Remove( a_lCharGuid );
	}

	public void AllRemoveFriendRequest()
	{
		m_kFriendRequestMap.Clear();
	}

	public AfFriendRequestData GetFriendRequestData( long a_lCharGuid )
	{
		AfFriendRequestData kData = null;
		m_kFriendRequestMap.TryGetValue( a_lCharGuid, out kData );
		return kData;
	}

	/// <summary>
	/// The a_iIndex-th request in the map's order, counting only entries that are set: the same
	/// numbering the request list gives its rows. Null when there is no such request.
	/// </summary>
	public AfFriendRequestData GetFriendRequestDataCountIndex( int a_iIndex )
	{
		int iCount = 0;
		foreach( KeyValuePair<long, AfFriendRequestData> kPair in m_kFriendRequestMap )
		{
			if( kPair.Value == null )
				continue;

			if( iCount == a_iIndex )
				return kPair.Value;

			iCount++;
		}

		return null;
	}

	public int GetNewFriendRequestCount()
	{
		return m_kFriendRequestMap.Values.Count( k => k.m_bNew );
	}

	// 친구 요청 목록을 봤다
	public void ReadFriendRequestList()
	{
		foreach( AfFriendRequestData kData in m_kFriendRequestMap.Values )
		{
			kData.m_bNew = false;
		}
	}

	#endregion

	#region 쪽지함

	public void AddInBoxData( long a_lIndex, AfInBoxData a_kData )
	{
		m_kInBoxMap[ a_lIndex ] = a_kData;
	}

	public void RemoveInBoxData( long a_lIndex )
	{
		m_kInBoxMap.Remove( a_lIndex );
	}

	public void AllRemoveInBoxData()
	{
		m_kInBoxMap.Clear();
	}

	public AfInBoxData GetInBoxData( long a_lIndex )
	{
		AfInBoxData kData = null;
		m_kInBoxMap.TryGetValue( a_lIndex, out kData );
		return kData;
	}

	public int GetNewInBoxCount()
	{
		return m_kInBoxMap.Values.Count( k => k.m_bNew );
	}

	#endregion
}
