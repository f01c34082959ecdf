using UnityEngine;
using System.Collections;
using Jboy;

public class Protocall : MonoBehaviour
{
	// RecvFuncXML 에 요청에 대한 서버 응답 문자열이 전달된다
	 public delegate void RecvFuncXML( string xmlText);

	/// <summary>
	/// Coroutine, so callers must start it with StartCoroutine. The reply string reaches recvFunc
	/// only when the request has no error, the body is non-empty and the ticket check passes. A
	/// successful reply with an empty body ends silently: no callback, no ServerFail, and any
	/// loading indicator the caller showed stays up.
	/// </summary>
	public IEnumerator SendMsg( string url, SEND_NET_CMD cmd, WWWForm form, RecvFuncXML recvFunc )
	{
		// The ticket is added only once a login has stored one. Requests sent before that, such as
		// device ID checks or account creation, go out without the field.
		if ( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.ticket != null )
		{
			form.AddField( "ticket", MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.ticket );
		}

		// The using block disposes the WWW when the coroutine finishes or is stopped, so the
		// request's resources are released on every path out of this method.
		using ( WWW www = new WWW( url, form ) )
		{
			yield return www;

			// After the yield the request has finished, so isDone is expected to be true here. The
			// error string is what separates success from network failure.
			if ( www.isDone && string.IsNullOrEmpty( www.error ) )
			{
				if ( www.text.Length > 0 )
				{
					// Surrounding whitespace is trimmed before logging, parsing and the callback.
					// The callback never sees the raw text.
					string recvString = www.text.Trim();
					// The reply is logged before the ticket check, so a rejected-ticket reply
					// still appears in the packet log.
					MonoSingletonPersistent<AFServerLog>.Instance.PacketLog( false, cmd, recvString );

					// A ticket rejection skips the callback and goes straight to the restart flow.
					// Callers therefore never have to handle ERR_TICKET themselves.
					if ( CheckTicket( recvString ) )
					{
						// A null callback is allowed for fire-and-forget requests. The reply is
						// still logged and ticket-checked.
						if ( recvFunc != null )
						{
							recvFunc( recvString );
						}
					}
					else
					{
						// Same recovery as a network error: the message box, then a return to the
						// download scene.
						ServerFail();
					}
				}
			}
			else if ( !string.IsNullOrEmpty( www.error ) )
			{
				// Only the error text is logged here. Any response body that came with the failed
				// request is neither logged nor passed on.
				MonoSingletonPersistent<AFServerLog>.Instance.PacketLog( false, cmd, www.error.Trim() );
				ServerFail();
			}
		}
	}

	/// <summary>
	/// Shared failure path for network errors and rejected tickets. It undoes the UI state a
	/// pending request may have left (loading indicator, input block) so the message box can be
	/// pressed.
	/// </summary>
	private void ServerFail()
	{
		MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

		// Input is unblocked only if it is currently blocked, so BlockInput(false) is never called
		// on an already-unblocked UI.
		if ( MonoSingletonPersistent<AfGlobalUI>.Instance.IsBlockInput() )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.BlockInput( false );
		}

		// Message 10025 comes from the downloaded output string table. It may be empty, for
		// example if the table has not been loaded yet.
		string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString( 10025 );
		// Fallback path: when the table has no text, the maintenance description and the OK label
		// from m_kJpString are used. Both branches end in the same restart callback.
		if ( msg.Length > 0 )
		{
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( msg, new AfDialogMsgBox.BtnFunc( ErrorMsgBoxCancelBtn ) );
		}
		else
		{
			msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc;
			string okText = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kOk;
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox( msg, okText, new AfDialogMsgBox.BtnFunc( ErrorMsgBoxCancelBtn ) );
		}
	}

	/// <summary>
	/// Runs when the failure message box is closed. It tears down the session and reloads the
	/// DataDownLoad scene, so the game restarts from the download step rather than resuming.
	/// </summary>
	private void ErrorMsgBoxCancelBtn()
	{
		// The lobby exists only in some scenes, so a missing object or component is skipped rather
		// than treated as an error.
		GameObject lobbyObject = GameObject.Find( "LobbyLogic" );
		if ( lobbyObject )
		{
			AfLobbyLogic lobbyLogic = lobbyObject.GetComponent<AfLobbyLogic>();
			if ( lobbyLogic != null )
			{
				// The lobby is released first, while AfGlobalData and AfGlobalUI still exist. They
				// are destroyed on the next lines.
				lobbyLogic.Release();
			}
		}

		// Destroying the persistent singletons' objects clears the stored character info,
		// including the ticket. The next Instance access is expected to create fresh ones after
		// the scene load.
		Object.Destroy( MonoSingletonPersistent<AfGlobalData>.Instance.gameObject );
		Object.Destroy( MonoSingletonPersistent<AfGlobalUI>.Instance.gameObject );
		// All sounds are stopped with a 0f argument before the scene change.
		MonoSingletonPersistent<AfSoundManager>.Instance.StopSoundAll( 0f );
		MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync( "DataDownLoad" );
	}

	// 인증티켓이 틀린 응답이면 false
	private bool CheckTicket( string recvString )
	{
		JsonTree tree = JsonTree.ReadTree( recvString );
		JsonObject root = tree.AsObject;

		// The reply must be a JSON object with a numeric "ret" field. The value is cast to int
		// before comparing with the enum.
		int ret = (int)root["ret"].AsNumber;
		if ( ret == (int)RES_MSG.RES_FALSE && root.Contains( "ticket" ) )
		{
			int ticketError = (int)root["ticket"].AsNumber;
			if ( ticketError == (int)RES_ERRORMSG.ERR_TICKET )
			{
				return false;
			}
		}

		return true;
	}

	// 서버에 보낼 명령은 내부에서 명확하게 정의해서 사용해야 되므로 strring이 아닌 명령어를 전달해야 된다
	// 이 명명은 ACC->ServerDefine.h 와 동일하게 일치시켜줘야 된다
	public enum SEND_NET_CMD
	{
		SEND_MAINTENANCE = 1, //점검 중 패킷 신호

		// 회원 가입 관련 명령어
		SEND_COUNTRY_CODE = 1000,
		SEND_DEVICE_ID = 1001, // ID 존재 유무 체크
		SEND_CREATE_ACCOUNT = 1002, // 회원 가입
		SEND_LOGIN				 = 1003, // 로그인
		SEND_REQ_DOWN_IMAGE = 1005, //이미지 다운로드 요청
		SEND_CREATE_ACCOUNT_TUTORIAL = 1006,	// 튜토리얼에서 회원 가입
		SEND_CHANGE_NICKNAME = 1007, // 닉네임 변경 요청
		SEND_REQ_CREATE_DEVICE_ID = 1008, // DeviceID 요청 
		SEND_REQ_USER_DATA			= 1010, // 로그인시 유저 데이타 초기화 및 동기화
		SEND_REQ_TURORIAL_USER_DATA	= 1011, // 튜토리얼 회원가입 후 로그인 데이터

		// 스테미나 관련 명령어
		SEND_CHARGE_STAMINA = 1020, //젬을 사용하여 스테미나 충전

		// 아이템 관련 명령어
		SEND_REQ_ITEM_INVENTORY = 1100, // 아이템 인벤토리 정보 요청
		SEND_REQ_ITEM_BOOK = 1101, // 아이템 도감 정보 요청
		SEND_ADD_ITEM_BOOK = 1102, // 아이템 도감 정보 변경
		SEND_DELETE_ITEM = 1103, // 아이템 버리기 ( 슬롯에 장착된 아이템을 버릴때는 슬롯에 기본 아이템으로 교체 )
		SEND_SELL_ITEM	= 1104,	// 아이템 판매하기
		SEND_IDENTIFY_ITEM = 1105, // 아이템 감정하기 ( new flag false => true )
		SEND_FAVOR_ITEM		= 1106,	// 아이템 즐겨찾기 true, false
		SEND_ENHANCE_ITEM = 1107,	// 아이템 강화하기
		SEND_EVOLUTION_ITEM = 1108,	// 아이템 진화하기
		SEND_IDENTIFY_ITEM_BOOK = 1109, // 아이템 도감 숨김 설정 ( hide flag false => true )
		SEND_IDENTIFY_ITEM_ALL  = 1110, // 아이템 감정하기 모두 ( new flag false => true )
		SEND_IDENTIFY_ITEM_BOOK_ALL = 1111, // 아이템 도감 숨김 설정 모두 ( hide flag false => true )

		//펫 관련 명령어
		SEND_REQ_PET_INVENTORY = 1200, // 펫 인벤토리 정보 요청
		SEND_REQ_PET_BOOK = 1201, // 펫 도감 정보 요청
		SEND_ADD_PET_BOOK = 1202, // 펫 도감 정보 변경 ( 획득또는 진화시 펫 등급 업데이트 )
		SEND_DELETE_PET = 1203, // 펫 버리기 ( 슬롯에 장착된 펫을 버릴때는 슬롯에 기본 펫으로 교체 )
		SEND_SELL_PET	= 1204,	// 펫 판매하기
		SEND_IDENTIFY_PET = 1205, // 펫 감정하기 ( new flag false => true )
		SEND_FAVOR_PET		= 1206,	// 펫 즐겨찾기 true, false
		SEND_ENHANCE_PET = 1207,	// 펫 강화하기
		SEND_EVOLUTION_PET = 1208,	// 펫 진화하기
		SEND_IDENTIFY_PET_BOOK = 1209, // 펫 도감 감정하기 ( hide flag false => true )
		SEND_EVOLUTION_STONE = 1210, // 진화석 가지고 오기
		SEND_UPDATE_EVOLUTION_STONE_NEW = 1212, // 에볼루션 스톤 new
		SEND_IDENTIFY_PET_ALL = 1213,	// 펫 모두 감정하기
		SEND_IDENTIFY_PET_BOOK_ALL = 1214,	// 펫 도감 모두 숨김처리하기

		// 장비 관련 명령어
		SEND_REQ_EQUIP_DATA = 1300, // 장비 데이타 요청
		SEND_CHANGE_EQUIP_PAGE = 1301, // 장비 페이지 변경
		SEND_CHANGE_EQUIP_DATA = 1302, // 장비 데이타 변경
		SEND_REQ_EQUIP_FRIEND_DATA = 1303,	// 친구의 장비 데이타 요청

		// 스테이지 관련 명령어
		SEND_REQ_STAGE_CLEAR_DATA = 1400, // 스테이지 클리어 데이타 요청 (HELPER는 별도로)
		SEND_REQ_ZONE_EVENT_DATA = 1401, // 지역 이벤트 데이타 요청 
		SEND_REQ_ZONE_OPEN_LIST = 1402, // 오픈된 지역 리스트 요청
		SEND_REQ_HELPER_LIST = 1403, // HELPER 리스트 요청
		SEND_ENTRANCE_STAGE = 1404, // 스테이지 입장
		SEND_CLEAR_STAGE = 1405, //스테이지 클리어
		SEND_FAIL_STAGE = 1406, // 스테이지 실패
		SEND_CONTINUE_STAGE = 1407, // 스테이지 부활
		SEND_REENTRANCE_STAGE = 1408, // 스테이지 재도전

		// 보상 상자 명령어 (1500번대 일때는 이쪽에서 강제 관련)
		SEND_SELECT_BONUS_REWARD = 1409, //보상 박스에서 선택 후 다른 선택 시 체크 하기위해 사용
		SEND_SELECT_BONUS_REWARD_AGAIN = 1410, //보상 박스 다시 뽑기

		// 친구 관련 명령어
		SEND_REQ_FRIEND_DATA = 1500, // 내 친구 요청
		SEND_REQ_RECV_INVITE_FRIEND_DATA = 1501,// 내가 받은 친구 요청
		SEND_INVITE_FRIEND = 1502, //친구 신청
		SEND_INVITE_FRIEND_ACCEPT = 1503, // 친구 수락
		SEND_INVITE_FRIEND_REJECT = 1504, // 친구 거절
		SEND_DELETE_FRIEND = 1505, // 친구 차단
		SEND_FIND_FRIEND = 1506, // 친구 검색
		SEND_REQ_USER_MAIL_LIST = 1507, // 유저 우편 리스트 요청
		SEND_USER_MAIL	= 1508,	// 유저 메일 전송
		SEND_READ_MAIL		= 1509,	// 메일 읽기
		SEND_RECV_MAIL_ATTACHMENT = 1510, // 아이템, 펫 우편 수령
		SEND_DELETE_MAIL = 1511,	// 메일 삭제
		SEND_REQ_GM_MAIL_LIST = 1512, // GM 우편 리스트 요청
		SEND_MAIL_REMOVE_NEW = 1513,	// 뉴 메시지 삭제
		SEND_FIND_FRIEND_GUID = 1516,	// 친구 코드로 검색
		SEND_FRIEND_NEW = 1517,	// 나의 친구 신규 표시
		SEND_INVITED_FRIEND_NEW = 1518,	// 내가 받은 친구 신규 표시

		// 가챠 관련 명령어
		SEND_ENTRANCE_GACHA = 1600, // 가챠 입장
		SEND_SELECT_GACHA = 1601, // 가챠 선택
		SEND_CONTINUE_GACHA = 1602, // 가챠 계속
		SEND_EXIT_GACHA = 1603, // 가챠 빠져 나감
		SEND_SELECT_POINT_GACHA = 1604, // 포인트 가챠
		SEND_ENTRANCE_GACHA_EVENT = 1605, // 저장된 잭팟 가챠 리스트 가져오기
		SEND_GACHA_NOTICE_LIST = 1607, // 가챠 공지 리스트

		// jp 상품 구매 관련 명령어
		SEND_BUY_JEWEL = 1700, // 젬 구매하기
		SEND_BUY_STAMINA = 1701,	// 스테미나 구매하기
		SEND_BUY_FRIEND = 1702,	// 친구 구매하기
		SEND_BUY_INVENTORY = 1703,	// 인벤토리 구매하기
		SEND_INSERT_ORDER = 1704, // 오더 정보 저장
		SEND_INSERT_ORDER_ERROR = 1705, // 오더 정보 저장 결제 에러
		SEND_INSERT_ORDER_CANCEL = 1706, // 오더 정보 저장 취소
		SEND_ORDER_LOG = 1707, // 오더 구조체 초기화 에러
		SEND_INSERT_ORDER_PURCHASE_ANDROID = 1708, // 안드로이드 오더 구매 정보
		SEND_INSERT_ORDER_CONSUME_ANDROID =  1709, // 안드로이드 인앱 아이템 대체 소비
		SEND_REQ_ANDROID_LICENSE_KEY = 1710, //! @brief 안드로이드 LICENSE_KEY 전송
		SEND_REQ_ANDROID_PAYLOAD_CHECK =  1711, //! @brief 안드로이드 CHARGE 후 PAYLOAD_DATA 전송

		// 이벤트&공지사항 확인
		SEND_REQ_MAIN_NOTICE_LIST = 1800, // 공지사항 요청 리스트(메인화면에서 처음 표시)
		SEND_REQ_ALL_NOTICE_LIST	= 1801, // 공지사항 요청 리스트(다음에도 보지 않기에 체크시)
		SEND_REQ_NOTICE_DATA		= 1802, // 상단 공지사항이 들어왔을 때
		SEND_REQ_NOTICE_COUNT		= 1803,	// 공지사항 카운트 요청
		SEND_REQ_NOTICE_PAGE		= 1804,	// 지정한 page의 1개만
		SEND_REQ_BANNER_LIST		= 1805,	// 배너 리스트
		SEND_REQ_BANNER_DATA		= 1806, // 메인화면에서 배너를 터치 했을 때
		SEND_REQ_TODAY_EVENT_POPUP	= 1807, // 팝업 이벤트

		// apns
		APNS_REGISTER_DEVICE = 1900, // 장치 토큰값 확인 후 디바이스 등록
		SEND_REQ_PUSH_FRIENDS		= 1901, // 장치 토근값 보낼 프렌즈 리스트
		SEND_REQ_PUSH_DEVICE		= 1902,
		SEND_UPDATE_PUSH_OPTIONS	= 1903, // 푸시 옵션 설정 TRUE, FALSE
		SEND_REQ_APNS_DVICE_UID		= 1906, // 푸시받을 장치 토큰 리스트 요청

		// Google Android Apps API
		GCM_REGISTER_DEVICE			= 1910, // 장치 토큰값 확인 후 디바이스 등록
		SEND_REQ_GCM_PROJECT_NUMBER	= 1911, // 레지스터 ID 푸시메시지 보낼 프로젝트 넘버 요청

		// raid
		SEND_REQ_MAKE_RAID_LIST	= 2000, //공략 가능한 레이드 목록 보내기
		SEND_REQ_JOIN_RAID_LIST	= 2001, // 참석한 레이드 목록
		SEND_CREATE_RAID			= 2002, // 레이드 생성
		SEND_REQ_JOIN_RAID		= 2003, // 레이드 참석
		SEND_REQ_JOIN_RAID_DATA	= 2004, // 참석한 레이드 보냈을 때 현재 진행 참가자 목록

		SEND_REQ_RAID_REWARD	= 2007, // 레이드 보상 요청
		SEND_USE_RAID_JEWEL	= 2008,	// 레이드 젬

		SEND_RAID_TUTORIAL_REWARD	= 2013, // 레이드 튜토리얼 보상

		SEND_REQ_FRIENDLY_MASTER_LIST =	2100, // 프렌드리 마스터 요청(베스트 10)

		// material
		SEND_REQ_MATERIAL_INVENTORY	= 2200, // 재료 인벤토리 가져오기
		SEND_DELETE_MATERIAL			= 2201, // 재료 버리기 ( 슬롯에 장착된 재료를 버릴때는 슬롯에 기본 재료로 교체 )
		SEND_SELL_MATERIAL			= 2202,	// 재료 판매하기
		SEND_IDENTIFY_MATERIAL		= 2203, // 재료 감정하기 ( new flag false => true )
		SEND_IDENTIFY_MATERIAL_ALL	= 2204, // 재료 감정하기 모두 ( new flag false => true )

		// 미션
		SEND_REQ_ONE_DAY_MISSION	= 3000, // 1일 미션 리스트
		SEND_REQ_MISSION_REWARD		= 3001, // 1일 미션 보상

		// 업적
		SEND_REQ_ACCUM_MISSION		= 4000, // 누적 미션
		SEND_REQ_ACCUM_MISSION_REWARD = 4001,	// 누적 미션 보상

		// 도감
		SEND_PET_COMMNUNITY_REWARD		= 5000,	// 도감 누적 보상
		SEND_PET_COMMNUNITY_IS_REWARD	= 5001,	// 도감 누적 보상 받았는지 체크

		// 튜토리얼
		SEND_UPDATE_TUTORIAL			= 6001,	// 튜토리얼 수정
		SEND_REQ_TUTORIAL				= 6002, // 튜토리얼 요청
		SEND_GACHA_TUTORIAL				= 6003, // 튜토리얼 가챠 생성
		SEND_REQ_RAID_TUTORIAL			= 6004,	// 튜토리얼 레이드 생성
		SEND_UPDATE_BATTLE_TUTORIAL		= 6006, // 튜토리얼 전투
		SEND_UPDATE_MULTIPLAY_TUTORIAL	= 6007, // 멀티 플레이 설명

		SEND_REQ_TUTORIAL_IS_DONE		= 6008,	// 튜토리얼 완료 요청
		SEND_SELECT_GACHA_TUTORIAL		= 6009, // 튜토리얼 가챠 결과 요청
		SEND_ENHANCE_ITEM_TUTORIAL		= 6010,	// 튜토리얼 강화

		// 에리아
		SEND_ADD_GARREZA_ACCOUNT	= 7000,	// Aeria 계정 연결
		SEND_LINK_GARREZA_ACCOUNT	= 7001, // Link Aeria 계정

		SEND_GARREZA_HELIUM_SYSTEM	= 7004, // Aeria , Helium System (날짜변경선및 점검)

		// 추천인 시스템
		SEND_ADD_RECOMMEND			= 7200, // 추천인 등록
		SEND_ADD_RECOMMEND_COUNT	= 7201,	// 추천인 현재 카운트

		// 멀티
		SEND_REQ_MULTI_ROOM_ID		= 7300, // 멀티 방 번호
		SEND_CREATE_MULTI_ROOM		= 7301, // 멀티 방 생성
		SEND_MULTI_ROOM_LIST		= 7302, // 멀티 방 리스트
		SEND_MULTI_ROOM_USER_LIST	= 7303, // 멀티 방 유저 리스트
		SEND_JOIN_MULTI_ROOM		= 7304,	// 멀티 참가
		SEND_EXIT_MULTI_ROOM		= 7305,	// 멀티 나가기
		SEND_CANCEL_MULTI_ROOM		= 7308, // 멀티 방 취소
		SEND_ENTRANCE_MULTI_PLAY		= 7309,	// 멀티 중 소재지 변경
		/// <summary>
		/// A single command reports both clear and fail. The outcome comes back as
		/// ERR_SEND_CLEAR_MULTI_PLAY_SUCCESS or _FAILED.
		/// </summary>
		SEND_REQ_CLEAR_MULTI_PLAY		= 7310,	// 멀티 클리어, 실패
		SEND_JOIN_MULTI_ROOM_CLIENT	= 7313,	// 방만들 때 참석 신청했을 때의 값을 던진다.
		SEND_REQ_END_MULTI_PLAY		= 7399,
	}

	/// <summary>
	/// Mailbox asked for by the mail list requests; the member name itself is sent as "type".
	/// </summary>
	public enum LOG_TAG_MAIL_USER_GM
	{
		USER,
		GM,
	}

	/// <summary>
	/// Values of the reply's "ret" field. CheckTicket relies on RES_FALSE being 0.
	/// </summary>
	public enum RES_MSG
	{
		RES_OK = 1,
		RES_FALSE = 0,
		RES_SERVER_DOWN = 10,
	}

	/// <summary>
	/// Server error codes, read from reply fields such as "ticket". Many codes are the related
	/// command number times 100, plus an offset. For example, SEND_ENTRANCE_STAGE 1404 gives 140400
	/// (ERR_SEND_ENTRANCE_STAGE_CLOSE), SEND_CLEAR_STAGE 1405 gives 140500, and SEND_INVITE_FRIEND
	/// 1502 gives 150200.
	/// </summary>
	public enum RES_ERRORMSG
	{
		ERR_DB = 100000,			// DB 오류
		ERR_DB_ROW_NOT_FOUND = 100001, // 발견되지 않는 유저 
		// 파라미터 확인
		ERR_TICKET = 100002, // 인증티켓 틀림
		ERR_PARAM_DEVICE_ID_INVALID = 100010, // 디바이스 유효성 체크
		ERR_PARAM_NICKNAME_INVALID = 100011, // 닉네임 유효성 체크
		ERR_PARAM_USER_ID_INVALID = 100012, // 유저 유효성 체크
		ERR_PARAM_LEVEL_INVALID = 100013,	// 레벨 유효성 체크
		ERR_PARAM_ITEM_ID_INVALID = 100014,	// 아이템 ID 유효성 체크
		ERR_PARAM_ITEM_ID_DEFAULT = 100015,	// 아이템 ID Default 유효성 체크
		ERR_PARAM_ITEM_ID_EQUIPPED = 100016,	// 아이템 ID 장착하고 있는 Item 유효성 체크
		ERR_PARAM_COIN_NOT_ENOUGH = 100017, // 코인 부족
		ERR_PARAM_JEWEL_NOT_ENOUGH = 100018, // 젬 부족
		ERR_PARAM_STAMINA_NOT_ENOUGH = 100019, // 스태미나 부족
		ERR_PARAM_COIN_FULL = 100020, // 코인 최대치상한
		ERR_PARAM_JEWEL_FULL = 100021, // 젬 최대치상한
		ERR_PARAM_EQUIP_PAGE_INVALID = 100022,	// 장비 페이지 유효성 체크
		ERR_PARAM_EQUIP_PART_INVALID = 100023,	// 장비 페이지 유효성 체크
		ERR_PARAM_FRIEND_UID_INVALID = 100024,	// 친구 UID 유효성 체크
		ERR_PARAM_FRIEND_NICKNAME_INVALID = 100025,	// 친구 NICKNAME 유효성 체크
		ERR_PARAM_WORLD_ID_INVALID = 100026,	// 월드 아이디 유효성 체크
		ERR_PARAM_ZONE_ID_INVALID = 100027,	// 존 아이디 유효성 체크
		ERR_PARAM_STAGE_ID_INVALID = 100028,	// 스테이지 아이디 유효성 체크
		ERR_PARAM_GACHA_INDEX_INVALID = 100029,	// 가챠 인덱스 유효성 체크
		ERR_PARAM_NOTICE_ID_INVALID	= 100030,	// 공지사항 ID 유효성 체크
		ERR_PARAM_BANNER_ID_INVALID = 100031,	// 배너 ID 유효성 체크
		ERR_PARAM_FRIEND_POINT_NOT_ENOUGH	= 100032,	// 친구 포인트 부족
		ERR_PARAM_JEWELID_INVALID = 100033,	// 젬 구매시 사용하는 id
		ERR_PARAM_BONUS_REWARD_INDEX_INVALID	= 100034, // 보상박스 ID 유효성 체크
		ERR_PARAM_EQUIP_SAME_PET	= 100035,	// 장착되어 있는 펫
		ERR_PARAM_EQUIP_MAX_COST_OVER = 100036,		// 펫 정보의 maxHaveCost가 cost보다 큰 경우

		ERR_PARAM_PET_INVENOTRY_DATA		= 100037,	// 데이터가 없을   때
		ERR_PARAM_PET_INVENOTRY_INFO		= 100038,	// 펫 테이블이 잘못되었을 때

		ERR_PARAM_NEW_COIN					= 100039, //new codin 유효성 체크

		// 내부 전송 오류
		ERR_SEND_DEVICE_ID_NOT_FOUND = 100100,		// 미사용 코드
		ERR_SEND_CREATE_ACCOUNT_EXIST = 100200,		// 디바이스 등록 시 확인사항
		ERR_SEND_CREATE_ACCOUNT_NAME_EXIST = 100201, // 닉네임 생성 시 확인 사항
		ERR_SEND_ENHANCE_ITEM_NOT_EFFECT = 110700, // 이팩트가 없음
		ERR_SEND_USER_CREATE_USER = 100701,		// USER 생성 오류
		ERR_SEND_STAMINA_CREATE_USER = 100702,		// STAMINA 생성 오류
		ERR_SEND_HELPER_CREATE_USER = 100703,		// HELPER 생성 오류
		ERR_SEND_EQUIP_CREATE_USER = 100704,		// EQUIP 생성 오류
		ERR_SEND_ACCUM_MISSION_CREATE_USER = 100705,	// 누적 미션 생성
		ERR_SEND_PET_COMMUNITY_CREATE_USER = 100706,	// 펫 커뮤니티 생성
		ERR_SEND_EVOLUTION_STONE_CREATE_USER = 100707,	// 진화석 생성
		ERR_SEND_CREATE_DEFAUL_TITEM = 100708, // 기본 아이템 생성
		ERR_SEND_CREATE_TUTORIAL_TITEM = 100709, // 튜토리얼 아이템 생성
		ERR_SEND_CREATE_DEFAULT_PET = 100710,	// 기본 펫 생성
		ERR_SEND_GACHA_CREATE_USER = 100711, // 가챠 유저 생성
		ERR_SEND_EVOLUTION_ITEM_NOT_MAX_LEVEL = 110800, // 진화할 아이템을 획득한 경우
		ERR_SEND_EVOLUTION_ITEM_BASE_INVALID = 110801, // 진화할 대상의 아이템이 Base 아이템 아님
		ERR_SEND_EVOLUTION_ITEM_SRC_INVALID = 110802, // 진화할 대상의 재료 아이템이 Src 아이템 아님

		ERR_SEND_ENHANCE_PET_NOT_EFFECT = 120700,	// 강화펫 이팩트 적용보상 없음
		ERR_SEND_EVOLUTION_PET_NOT_MAX_LEVEL = 120800,	// 진화시 max레벨 일때
		ERR_SEND_EVOLUTION_PET_BASE_INVALID = 120801,	// 진화할 대상의 아이템이 Base 아이템 아님
		ERR_SEND_EVOLUTION_PET_SRC_INVALID = 120802,	// 진화할 대상의 재료 아이템이 Src 아이템 아님
		ERR_SEND_CREATE_EVOLUTION_STONE_EXIST	= 120803, // evolution_stone 신규 생성 에러 , 이미 존재하는 진화석
		ERR_SEND_EVOLUTION_STONE_INFO			= 120804, // 진화석 테이블 잘못되었을 때

		ERR_EVOLUTION_STONE_DATA					= 120806, // 진화석 데이터 없을 때

		ERR_PARAM_EVOLUTION_STONE_NOT_ENOUGH		= 120807, // 진화석 부족
		ERR_PARAM_EVOLUTION_STONE_ID				= 120808, // 진화석 ID 잘못 들어 옴

		ERR_SEND_ENTRANCE_STAGE_CLOSE				= 140400, // 스테이지 입장 에러 , 닫힌스테이지 OR 지역,월드가 열려 있지 않음
		ERR_SEND_ENTRANCE_STAGE_LIMIT_RANK			= 140401, // 입장시 랭크 제한 확인
		ERR_SEND_CLEAR_STAGE_TIME_INVALID			= 140500, // 비정상적인 스테이지 클리어
		ERR_SEND_CLEAR_STAGE_DONT_START				= 140501, // 스테이지 시작 신호 없이 바로 클리어 한 경우
		ERR_SEND_FAIL_STAGE_DONT_START				= 140600, // 스테이지 시작 신호 없이 바로 실패 한 경우
		ERR_SEND_CONTINUE_STAGE_DONT_START			= 140700, // 스테이지 시작 신호 없이 바로 부활
		ERR_SEND_SELECT_BONUS_REWARD_INVALID		= 140900, // 보상박스 상품 받기 실패

		ERR_PARAM_ENTRANCE_STAGE_REWARD_CLEANUP		= 140010, // 잔류된 리워드 처리 실패
		ERR_PARAM_ENTRANCE_STAGE_PROCESS_CLEANUP	= 140011, // 잔류된 진행사항 처리 실패
		ERR_PARAM_ENTRANCE_STAGE_ADD_REWARD_DATA	= 140012, // 진행시간 , 골드등 추가 실패
		ERR_PARAM_ENTRANCE_STAGE_ADD_PROCESS_DATA	= 140013, // 스테이지 진행 추가 실패
		ERR_PARAM_ENTRANCE_STAGE_USE_STAMINA		= 140014, // 스테미너 사용 실패
		ERR_PARAM_ENTRANCE_STAGE_ADD_HELPER_COUNT	= 140015, // 헬퍼 카운트 추가 에러
		ERR_PARAM_ENTRANCE_STAGE_CHANGE_EQUIP		= 140016, // EQUIP 아이템 변경 실패
		ERR_PARAM_ENTRANCE_STAGE_SET_CLEAR_DATA		= 140017, // CLEAR 정보 체크 실패
		ERR_PARAM_ENTRANCE_STAGE_EQUIP_DATA			= 140018, // 스테이지 진행 EQUIP 데이터 없음
		ERR_PARAM_ENTRANCE_STAGE_GET_EQUIP_SKILL	= 140018, // 스테이지 스킬 발동

		// 친구 초대 에러 부분들
		ERR_SEND_INVITE_FRIEND_FULL					= 150200, // 원하는 A가 친구를 맺을 수 있는 상황이 아님 (FULL || 이미 요청받음(요청한 상태) || 이미 친구임)
		ERR_SEND_INVITE_FRIEND_DUPLICATE			= 150201, // A가 원하는 B가 초대할수 있는 상황이 아님 (FULL 또는 이미 요청한 상태 또는 이미 친구)
		ERR_SEND_INVITE_FRIEND_ALREADY				= 150202, // 이미 친구 관계
		ERR_SEND_INVITE_FRIEND_DELETE_TIME			= 150203, // 24시간 정책에 위배되어 실패
		ERR_SEND_INVITE_FRIEND_ACCEPT_FULL			= 150300, // 자신의 FULL로 수락실패
		ERR_SEND_FIND_FRIEND_NOT_FOUND				= 150600, // 검색에 해당하는 유저가 없는 상태

		// 우편 에러 부분들
		ERR_SEND_REQ_MAIL_LIST_NOT_FOUND			= 150700, // 메일 내용 가져오기 오류
		ERR_SEND_USER_MAIL_CONTENTS_INVALID			= 150800, // 유저 메일 내용 유효성
		ERR_SEND_GM_MAIL_CONTENTS_INVALID			= 150801, // GM 메일 내용 유효성
		ERR_SEND_GM_MAIL_SUBJECT_INVALID			= 150802, // GM 메일 제목 유효성
		ERR_SEND_READ_MAIL_INVALID					= 150900, // 메일 읽기 오류
		ERR_SEND_RECV_MAIL_ATTACHMENT_INVALID		= 151000, // 메일 수령 오류
		ERR_SEND_RECV_MAIL_ATTACHMENT_ALREADY		= 151001, // 메일 수령 이미 받음
		ERR_SEND_DELETE_MAIL_INVALID				= 151100, // 메일 제거 오류
		ERR_SEND_RECV_MAIL_ATTACHMENT_ALL			= 151500, // 메일 아이템 모두 받기 오류

		// gacha
		ERR_SEND_CREATE_GACHA_USER					= 160600, // 유저 정보 생성시 gacha 테이블 생성 실패
		ERR_PARAM_GACHA_NOTICE_LIST_NONE			= 160700, // 가챠 공지 리스트 없음

		// 상품 구매 에러 부분들
		ERR_PARAM_JEWEL_COUNT						= 170001, // 젬 구매 실패
		ERR_SEND_INSERT_ORDER						= 170400, // 오더 정보 입력 실패
		ERR_SEND_INSERT_ORDER_ERROR					= 170500, // 오더 에러 정보 입력 실패
		ERR_SEND_INSERT_ORDER_CANCEL				= 170600, // 오더 캔슬 정보 입력 실패
		ERR_PRODUCT_DATA							= 170501, // 스타미너, 가방칸, 친구뽑기 구매실패

		// 공지사항 에러 부분들
		ERR_PARAM_BANNER_LIST						= 180500, // 유저가 봐야될 배너가 없음
		ERR_PARAM_TODAY_EVENT_POPUP_NONE			= 180700, // 팝업에 대한 컨테츠 없음
		ERR_PARAM_TODAY_EVENT_POPUP_LIST			= 180701, // 팝업 이벤트에 대한 리스트 없음

		// push apns
		ERR_PARAM_DEVICETOKKEY_INVALID				= 190000, // 디바이스 유효성 체크
		ERR_CREATE_PUSH_DATA						= 190001, // 푸시 정보 신규 생성 에러
		ERR_PARAM_PUSH_SUBTITLE_INVALID				= 190002, // push subtitle
		ERR_PARAM_PUSH_TICKERTEXT_INVALID			= 190003, // push 티커 텍스트
		ERR_PARAM_PUSH_MSG_INVALID					= 190004, // 에러 팝업 메시지

		// raid 에러 부분들
		ERR_PARAM_RAID_ID_INVALID					= 200000, // 레이드 ID 유효성
		ERR_PARAM_RAID_INFO_INVALID					= 200001, // 레이드 정보 테이블, 잘못된 경우
		ERR_PARAM_RAID_CREATE_ROOM					= 200002, // create room fail
		ERR_PARAM_RAID_INCREASE_JOINUSER			= 200003, // increase joinuser fail
		ERR_PARAM_RAID_ROOM_INVALID					= 200004, // raid 방 ID유효성
		ERR_PARAM_RAID_STATUS_READY					= 200005, // 레이드 방 상태 준비 상태 아님
		ERR_PARAM_RAID_ALREADY_JOINED				= 200006, // raid에 이미 들어감
		ERR_PARAM_RAID_STARTED						= 200007, // raid 가 시작됨
		ERR_PARAM_RAID_AP_DATE_INVALID				= 200008, // raid 가 시작됨
		ERR_PARAM_RAID_STATUS_INVALID				= 200009, // 레이드 상태가 적합하지 않음
		ERR_PARAM_RAID_JOIN_PET_INVALID				= 200010, // 레이드 참가 펫 유효성 체크
		ERR_PARAM_RAID_JOIN_USER_INVALID			= 200011, // 레이드 참가 유저 유효성 체크
		ERR_PARAM_RAID_USER_DATA					= 200012, // 유저 정보가 없음
		ERR_PARAM_RAID_CANCEL						= 200013, // 레이드 취소 인지 체크
		ERR_PARAM_RAID_DIFFICULTY					= 200014, // 레이드 난이도 판단
		ERR_RAID_NOT_JOIN							= 200015, // 레이드에 들어가 있지 않는 사용자가 보상 받으려 함
		ERR_RAID_ROOM_EMPTY							= 200016, // 레이드 방이 존재하지 않는 경우
		ERR_RAID_PLAY_YET							= 200017, // 레이드 종료 전에 리워드 받으려 했음
		ERR_PARAM_UPDATE_ROOM_RESULT				= 200018, // 레이드 룸 결과 업데이트 실패
		ERR_PARAM_RAID_USER_RANK					= 200019, // 레이드 참가 유저 1위 존재
		ERR_PARAM_MAKED_RAID_LIST					= 200020, // 생성된 레이드 리스트 정보 가져오기

		ERR_SEND_REQ_RAID_USER_FULL					= 200100, // raid userlist가 full일 때 (MAXUSER_RANK, MAXUSER_HN)
		ERR_PARAM_JOIN_RAID_INVALID					= 200200, // 다시 joinraid할 때 이미 참가하였을 때
		ERR_PARAM_RAID_CLOSED						= 200201, // 종료된 레이드에 참가할 때
		ERR_PARAM_RAID_ROOM_ALREADY_CREATED			= 200300, // 방장이 이미 생성되어 있음
		ERR_SEND_REQ_JOIN_RAID						= 200400, // 참가한 방이 아님
		ERR_PARAM_RAID_STATUS_READY_TO_PLAY			= 200500, // 레이드 시작 시 플레이 상태 ok
		ERR_PARAM_RAID_STATUS_PLAY_TO_FINISH		= 200501, // 레이드 끝 시 종료 상태 ok
		ERR_PARAM_RAID_STATUS_READY_TO_CANCEL		= 200502, // 레이드 시작 컨디션 아닌 경우 cancel로
		ERR_SEND_REQ_RAID_PET_SCORE					= 200600, // 펫 점수 획득 실패
		ERR_SEND_REQ_RAID_MON_SCORE					= 200601, // 몬스터 점수 획득 실패
		ERR_PARAM_RAID_REWARD_INFO_INVALID			= 200700, // 레이드 리워드 테이블 정보
		ERR_PARAM_RAID_REWARD_NOT_FINISHED			= 200701, // 레이드 미종료
		ERR_PARAM_RAID_REWARD_ALREADY				= 200702, // 레이드 리워드 이미 받음

		ERR_SEND_USE_RAID_JEWEL						= 200800, // 레이드 젬 보상

		// 미션
		ERR_SEND_REQ_ONE_DAY_MISSION				= 300000,	// 1일 미션 요청
		ERR_PARAM_ONE_DAY_MISSION_IDS				= 300001,	// 1일 미션 정보
		ERR_CREATE_ONE_DAY_MISSION_IDS				= 300002,	// 1일 미션 ID 생성

		ERR_SEND_REQ_ONE_DAY_USER_MISSION			= 300003,	// 1일 미션 유저 요청
		ERR_CREATE_ONE_DAY_USER_MISSION				= 300004,	// 1일 미션 유저 생성
		ERR_GLOBAL_ONE_DAY_MISSION					= 300005,	// 1일 미션 전역 데이터
		ERR_ONE_DAY_MISSION_INFO					= 300006,	// 1일 미션 정보
		ERR_MISSION_REWARD_INFO						= 300007,		// 1일 미션 보상 정보

		ERR_SEND_REQ_MISSION_REWARD					= 300100,	// 1일 미션 보상 정보 요청
		ERR_PARAM_MISSION_REWARD_ALREADY			= 300101,	// 1일 미션 보상 이미 받음
		ERR_PARAM_MISSION_NOT_SUCCESS				= 300102,	// 1일 미션 보상 실패 여부 체크

		// 업적
		ERR_SEND_REQ_ACCUM_MISSION					= 400000,	// 누적 미션 요청 에러
		ERR_SEND_CREATE_ACCUM_MISSION_EXIST			= 400001,	// 누적 미션 신규 생성 에러

		ERR_SEND_REQ_ACCUM_USER_MISSION				= 400002,	// 누적 유저 미션 요청
		ERR_ACCUM_MISSION_ACHIEVE_INFO				= 400003,	// 모두 달성한 정보인지 여부 파악
		ERR_UPDATE_ACCUM_MISSION					= 400004,	// 누적 미션 업데이트 실패

		ERR_ACCUM_MISSION_ACHIEVE_COUNT				= 400005,	// 달성 미션 수 증가 실패
		ERR_ACCUM_MISSION_ACHIEVE_COUNT_UPDATE		= 400006,	// 달성 미션 수 업데이트 실패

		ERR_ACCUM_MISSION_CREATE_USER				= 400007,	// 누적 미션 유저 생성
		ERR_ACCUM_MISSION_ACHIEVE_END				= 400008,	// 누적 다 달성

		// 도감
		ERR_SEND_PET_COMMNUNITY_REWARD				= 500000,	// 도감 보상 요청
		ERR_SEND_CREATE_PET_COMMNUNITY_REWARD_EXIST	= 500001,	// 도감 보상 신규 생성 에러
		ERR_PET_COMMNUNITY_REWARD_UPDATE			= 500002,	// 도감 보상 업데이트 실패
		ERR_PET_COMMNUNITY_REWARD_ALREADY			= 500003,	// 도감 보상 이미 받음

		ERR_PET_COMMNUNITY_REWARD_USER_DATA			= 500004,	// 누적 보상 USER 데이타 없음
		ERR_PET_COMMNUNITY_REWARD_CHECK				= 500005,	// 누적 보상 Flag 체크

		ERR_SEND_PET_COMMNUNITY_IS_REWARD			= 500100,	// 펫 도감 누적 보상 받았는지 체크

		// 튜토리얼
		ERR_SEND_CREATE_TUTORIAL					= 600000,	// 튜토리얼 생성
		ERR_SEND_UPDATE_TUTORIAL					= 600001,	// 튜토리얼 수정
		ERR_SEND_REQ_TUTORIAL						= 600002,	// 튜토리얼 요청

		// Aeria
		ERR_PARAM_AGID_INVALID						= 700000,	// AGID 값 유효성
		ERR_SEND_ADD_PARAM_AGID_TYPE				= 700001,	// Aeria sub id 타입 불일치
		ERR_SEND_ADD_INSERT_DATA					= 700002,	// Aeria insert db 실패
		ERR_SEND_ADD_PARAM_DID_ALREADY				= 700004,	// DeviceID 가 이미 존재하는 경우
		ERR_SEND_ADD_PARAM_PASSWORD_INVALID			= 700005,	// Aeria PassWord 유효성 체크
		ERR_SEND_ADD_PARAM_AERIA_RETURN				= 700006,	// Aeria return 값 실패
		ERR_SEND_ADD_PARAM_AERIA_PASSWORD			= 700007,	// Aeria Pass Not Match

		ERR_SEND_LINK_ACCOUNT_NOT_USER_DATA			= 700100,	// 링크 계정에서 등록 중이 아닌 UserData 정보
		ERR_SEND_LINK_ACCOUNT_UPDATE_NEW_DID		= 700101,	// 링크계정에서 user data Insert 실패
		ERR_SEND_LINK_ACCOUNT_UPDATE_LINK_YN		= 700102,	// 링크계정에서 Link 테이블에 LINK_YN UPDATE 실패
		ERR_SEND_LINK_ACCOUNT_SAME_MACHINE			= 700103,	// 같은 기기
		ERR_SEND_LINK_ACCOUNT_UPDATE_DISCARD		= 700104,	// UPDATE 폐기 처분

		// 사전 예약
		ERR_SEND_ADD_PRE_EVENT_INSERT_DB			= 700200, // 사전 예약 insert db 실패
		ERR_SEND_ADD_PRE_EVENT_GEN_SERIAL_CODE		= 700201, // 사전 예약 시리얼 코드 자리수 안맞음
		ERR_SEND_USE_PRE_EVENT_DATA_INVALID			= 700202, // 사전 예약 이미 사용한 시리얼 코드
		ERR_SEND_ADD_PRE_EVENT_INVALID_DATA			= 700203, // 사전 예약 유효하지 않은 건
		ERR_SEND_ADD_PRE_EVENT_EXSIT_SERIAL_CODE	= 700204, // 사전 예약 시리얼 코드가 이미 존재
		ERR_SEND_USE_PRE_EVENT_DATA_UPDATE			= 700205, // 사전 예약 시리얼 코드 사용중인 코드 갱신 실패
		ERR_SEND_USE_PRE_EVENT_DATA_ALREADY_USE		= 700206, // 사전 예약 시리얼 코드 사용 완료

		// 추천인 시스템
		ERR_SEND_ADD_RECOMMEND_OVER_COUNT			= 720000, // 추천인 카운트 25 초과된 상태
		ERR_SEND_ADD_RECOMMEND_RECVER_INVALID		= 720001, // 추천인 등록 이미 되어져 있음
		ERR_SEND_ADD_RECOMMEND_ADD					= 720002, // 추천인 uid 테이블에 insert 중 실패
		ERR_SEND_ADD_RECOMMEND_RECV_UID_INVALID		= 720003, // 추천인 등록 UID 값 유효성
		ERR_SEND_ADD_RECOMMEND_RECV_COUNT			= 720004, // 추천인 카운트 마지막 CLEAR UID 수와 일치 하지 않음
		ERR_SEND_ADD_RECOMMEND_SEND_REWARD_INFO_INVALID	= 720005, // 추천인 테이블에 sendRewardCode가 없는 타입
		ERR_SEND_ADD_RECOMMEND_RECV_REWARD_INFO_INVALID	= 720006, // 추천인 테이블에 recvRewardCode가 없는 타입
		ERR_SEND_ADD_RECOMMEND_REWARD_INFO_INVALID	= 720007, // 추천인 리워드 GlobalData 테이블 정보
		ERR_SEND_ADD_RECOMMEND_SEND_REWARD_MAIL		= 720008, // 추천인 보낸 사람 리워드 메일 전송 실패
		ERR_SEND_ADD_RECOMMEND_RECV_REWARD_MAIL		= 720009, // 추천인 받는 사람 리워드 메일 전송 실패

		//멀티 플레이
		ERR_SEND_REQ_MULTI_ROOM_ID					= 730000, // 멀티 방 번호 요청
		ERR_PARAM_MULTI_ROOM_PASSWORD				= 730001, // 멀티 비밀번호
		ERR_PARAM_MULTI_ROOM_DATA					= 730002, // 멀티 룸 데이터에 없는 경우
		ERR_MULTI_ROOM_ALREADY_JOIN					= 730303, // 멀티 이미 참여 요청함
		ERR_PARAM_MULTI_ROOM_STATUS_REQUEST			= 730304, // 멀티 오류
		ERR_PARAM_MULTI_ROOM_STATUS_CREATE			= 730305, // 멀티 오류
		ERR_PARAM_MULTI_ROOM_USER_DATA				= 730006, // 멀티 룸 리스트에 없는 경우
		ERR_PARAM_MULTI_ROOM_MASTER_UID				= 730007, // 멀티 마스터 ID 데이터 정확하지 않음
		ERR_PARAM_MULTI_REMOVE_USER_INFO			= 730008, // 멀티 참여자를 찾을 수 없는 경우
		ERR_PARAM_MULTI_USER_EXIT					= 730009, // 멀티 유저가 나간경우
		ERR_PARAM_MULTI_USER_KICK					= 730010, // 멀티 유저 추방당한 경우
		ERR_PARAM_MULTI_USER_OVER					= 730011, // 멀티 유저가 전부 받아짐
		ERR_PARAM_MULTI_ROOM_STATUS_PLAY			= 730012, // 멀티 플레이 시작하지 않음
		ERR_PARAM_MULTI_ADD_PROCESS_DATA			= 730013, // 멀티 진행사항 보낼 때 유효성
		ERR_PARAM_MULTI_PROCESS_CLEANUP				= 730014, // 멀티 진행사항 data cleanup
		ERR_PARAM_MULTI_PROCESS_DATA				= 730015, // 멀티 진행사항 data 없을 때
		ERR_SEND_CLEAR_MULTI_DONT_START				= 730016, // 멀티 시작 신호 없이 바로 클리어

		ERR_SEND_CREATE_MULTI_ROOM					= 730100, // 멀티 룸 번호 없을 때
		ERR_MULTI_ROOM_JOIN_USER					= 730101, // 멀티 참여 객체가 없는 경우
		ERR_MULTI_ROOM_JOIN_USER_INCREASE			= 730102, // 멀티 참여 후 참여 인원 증가 못한 경우

		ERR_SEND_REQ_MULTI_ROOM_LIST				= 730200, // 멀티 리스트 없음
		ERR_PARAM_JOIN_MULTI_ROOM_INVALID			= 730201, // 멀티 방 id 유효하지 않은 것

		ERR_SEND_REQ_MULTI_ROOM_USER_LIST			= 730300, // 멀티 유저 리스트 오류
		ERR_SEND_REQ_MULTI_ROOM_USER_INVALID		= 730301, // 멀티 유저 아이디 이상 없는 상태에서 오류

		ERR_SEND_JOIN_MULTI_ROOM					= 730400, // 멀티 참여 오류

		ERR_SEND_CHANGE_MASTER_MULTI_ROOM			= 730700, // 멀티 마스터 변경 전체 오류
		ERR_PARAM_CHANGE_MASTER_USER_TRUE			= 730701, // 유저 마스터가 추가적인 경우
		ERR_PARAM_CHANGE_MASTER_USER_FALSE			= 730702, // 유저 추가되지 않는 경우
		ERR_PARAM_DELETE_USERS						= 730703, // 멀티 전원 나간 경우
		ERR_PARAM_DELETE_ROOM						= 730704, // 멀티 room 삭제 오류

		//멀티 결과
		ERR_SEND_CLEAR_MULTI_PLAY_SUCCESS			= 730801, // 멀티 성공
		ERR_SEND_CLEAR_MULTI_PLAY_FAILED			= 730802, // 멀티 실패
		ERR_SEND_FAIL_MULTI_STAGE_DONT_START		= 730803, // 스테이지 시작 신호 없이 바로 실패 한 경우

		// 계정 삭제
		ERR_SEND_DELETE_ACCOUNT_NOT_EXIST =	900000,	// 계정 삭제 에러
		// 아이템 에러
		ERR_SEND_CREATE_ITEM_EXIST = 901000, // 아이템 신규 생성 에러
		// 펫 에러
		ERR_SEND_CREATE_PET_EXIST = 902000, // 펫 신규 생성 에러

		// 지역 이벤트
		ERR_SEND_ADD_ZONE_EVENT_EXIST					= 906000, // 지역 이벤트 등록 중복 에러
		ERR_SEND_ADD_ZONE_EVENT_TIME_INVALID			= 906001, // 지역 이벤트 유효하지 않은 타임

		ERR_PARAM_EVENT_POPUP_ID_INVALID				= 907500, // 이벤트 팝업 ID 유효하지 않은 경우
		ERR_PARAM_EVENT_POPUP_IMAGE_INVALID				= 907501, // 이벤트 팝업 이미지 파일 없음
		ERR_SEND_CREATE_EVENT_POPUP						= 907502, // 이벤트 팝업 등록
	}
}
