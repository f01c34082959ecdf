/*
 * A persistent singleton Unity component that runs this client's session with one socket server.
 * InitCompoment hooks NetSocket's connect, disconnect and room-command events to private handlers,
 * and registers this object so its [PocketRPC] methods receive server calls. Send methods pass
 * command names and arguments through m_Socket on m_ServerConnection. Incoming RPCs are forwarded
 * to public delegate fields that other code assigns. m_State moves from eInit to eConnecting,
 * eConnected, eEnteredRoom and eStartedGame, drops back to eConnected when this client's own slot
 * leaves, and returns to eInit on disconnect.
 */
using UnityEngine;
using PocketNet;
using Jboy;
using System.Xml.Serialization;



/// <summary>
/// RequireComponent makes sure both components exist on this GameObject, so the GetComponent calls
/// in InitCompoment find them.
/// </summary>
[RequireComponent(typeof(NetSocket), typeof(NetViewManager))]
public class ClientSocketProcess : MonoSingletonPersistent<ClientSocketProcess>  
{	
	private NetSocket m_Socket;
	public NetConnection m_ServerConnection { get; private set; }
	public NetViewManager m_NetViewManager { get; private set; }

	/// <summary>
	/// amIRoomMaster compares these values as integers, so the order matters: states after
	/// eConnected mean in a room or in a game.
	/// </summary>
	public enum eSessionState
	{
		eInit,
		eConnecting,
		eConnected,
		eEnteredRoom,
		eStartedGame,

		// 접속하지 않은 상태
		eNone = eInit,
	}

	/// <summary>
	/// Starts as eInit (value 0) until ConnecteToServer runs.
	/// </summary>
	eSessionState m_State;

	/// <summary>
	/// State becomes eConnecting before the socket starts, so Connected is already true during the
	/// attempt.
	/// </summary>
	public void ConnecteToServer(long uid) {
		MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "ConnecteToServer", m_State, uid);
		m_State = eSessionState.eConnecting;
			
		m_Socket.StartSocket();
		m_Socket.UserId = uid; 
		m_Socket.Connect(AfGlobalData.Instance.g_socketServerIP1);
	}

	private void ConnectedToServer(NetConnection connection) {
		// The endpoint is compared as a string with the configured address. Any other endpoint is
		// only logged and does not set the connection or the state.
		if (connection.Endpoint.ToString() == AfGlobalData.Instance.g_socketServerIP1) {
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "ConnecteToServer : Main Server", connection.Endpoint);
			m_ServerConnection = connection;
			// Both branches set eConnected, so the room and stage ids do not change the outcome.
			if (m_room_id == -1 && m_stage_id == -1) {
				m_State = eSessionState.eConnected;
			}
			else {				
				m_State = eSessionState.eConnected;
			}	
		} else {
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "ConnecteToServer : Server", connection.Endpoint);
		}			
	}
	
	/// <summary>
	/// Returns silently when there is no server connection. Otherwise it only sends ReqExitRoom.
	/// The state is left alone here and is reset only if the socket later reports a disconnect.
	/// </summary>
	public void Disconnect() {
        if ( m_ServerConnection == null ) {
            return;
        }

        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "Disconnect", m_State);

		SendRequestExitRoom();
	}


	public delegate void OnDisconnectedFromServer();
	public OnDisconnectedFromServer onDisconnectedFromServer;	
	/// <summary>
	/// Views served by the connection are destroyed first, then the state and connection are
	/// cleared, and only then is the callback run. Subscribers therefore already see eInit and a
	/// null connection.
	/// </summary>
	private void DisconnectedFromServer(NetConnection serv) {
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "DisconnectedFromServer", m_State, serv.Endpoint);

        m_NetViewManager.DestroyViewsServing(serv);

		m_State = eSessionState.eInit;
		m_ServerConnection = null;

		if (onDisconnectedFromServer != null) { onDisconnectedFromServer(); }
	}


	public override void Init() {
		InitCompoment();
	}
	
	/// <summary>
	/// Must run before any send method, because m_Socket is assigned only here. It also resets both
	/// ids to -1.
	/// </summary>
	public void InitCompoment() {
		m_Socket = GetComponent<NetSocket>();		
		m_NetViewManager = GetComponent<NetViewManager>();
		
		m_Socket.Events.OnDisconnectedFromServer = DisconnectedFromServer;
		m_Socket.Events.OnConnectedToServer = ConnectedToServer;			
		m_Socket.Events.OnRoomCmdReponse = RoomCmdReponseEvent;

		// Registering this object lets the socket dispatch [PocketRPC] methods here, including
		// private ones.
		m_Socket.RegisterRpcListener(this);				
		
		m_room_id = -1;
		m_stage_id = -1;				
	}

	public eSessionState getState() {
		return m_State;
	}

	/// <summary>
	/// True only when the slot is 0 and the state is eEnteredRoom or eStartedGame. For example,
	/// slot 0 in eConnected (2 &gt; 2 is false) gives false.
	/// </summary>
	public bool amIRoomMaster() {
		return (m_iMyRoomSlot == 0 && (int)m_State > (int)eSessionState.eConnected);
	}
	
	/// <summary>
	/// Any state except eInit counts as connected, including eConnecting before the endpoint
	/// answers.
	/// </summary>
	public bool Connected {
		get { return m_State != eSessionState.eInit; }
	}

	/// <summary>
	/// Sends m_room_id, which is -1 after InitCompoment unless a caller sets it first.
	/// </summary>
	public void SendCreateRoom() {		
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendCreateRoom", m_State);
        m_Socket.SendRequestCreateRoom(m_ServerConnection, m_room_id);
	}

	public void SendRequestEnterRoom(int iRoomUID) {	
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendRequestEnterRoom", m_State, iRoomUID);
        m_Socket.SendRequestEnterRoom(m_ServerConnection, iRoomUID);
	}

	public void SendRequestStartGame() {
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendRequestStartGame", m_State);
        m_Socket.Send("ReqStartGame", m_ServerConnection);
	}

	public void SendRequestGetReady() {
		m_Socket.Send("ReqPlayerReady", m_ServerConnection);
	}

	public void SendRequestExitRoom() {
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendRequestExitRoom", m_State);

		m_Socket.Send("ReqExitRoom", m_ServerConnection);
	}


	/// <summary>
	/// This method, SendFinishLoading and SendBattleReady skip sending in eInit. The other send
	/// methods have no such guard.
	/// </summary>
	public void SendDestroyView(int iViewId) {
        if ( m_State == eSessionState.eInit) return;
            
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendDestroyView", m_State, iViewId);

		m_Socket.Send("DestoyPlayerTest", m_ServerConnection, iViewId);
	}

	public void SendFinishLoading() {
        if (m_State == eSessionState.eInit) return;

        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendFinishLoading", m_State);

		m_Socket.Send("FinishLoading", m_ServerConnection);
	}

	public void SendBattleReady() {
        if (m_State == eSessionState.eInit) return;
       
        MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(true, "SendBattleReady", m_State);

		m_Socket.Send("SendBattleReady", m_ServerConnection);
	}
	
	public void SendRebirth(int viewID) {
		m_Socket.Send("ReqCharacterRebirth", m_ServerConnection, viewID);
	}

	public void SendGiveUp() {
		m_Socket.Send("ReqCharacterGiveUp", m_ServerConnection);
	}


	/// <summary>
	/// onStartSkillSync and onFinishSkillSync are C# events, so outside code can only add or remove
	/// handlers. The other callbacks are plain delegate fields that any holder can overwrite.
	/// </summary>
	public delegate void OnStartSkillSync(int viewID, int button);
	public event OnStartSkillSync onStartSkillSync;


	public delegate void OnFinishSkillSync();
	public event OnFinishSkillSync onFinishSkillSync;

	/// <summary>
	/// The second argument goes out as skillID and comes back into StartSkillSync as button.
	/// </summary>
	public void SendStartSkillSync(int viewID, int skillID) {
		m_Socket.Send("StartSkillSync", m_ServerConnection, viewID, skillID);
	}

	public void SendFinishSkillSync() {
		m_Socket.Send("FinishSkillSync", m_ServerConnection);
	}

	public void SendStartFeverSync() {
		m_Socket.Send("StartFeverSync", m_ServerConnection);
	}

	public void SendFinishFeverSync() {
		m_Socket.Send("FinishFeverSync", m_ServerConnection);
	}


	[PocketRPC]
	private void RoomMasterIsOut() 
	{		
	} 

	public delegate void OnRoomUserInfo(short RoomSlotIndex, long UserId, string Nickname, int Rank, int MaxCost, int PetCount, int ItemCount);
	public OnRoomUserInfo onRoomUserInfo;

	[PocketRPC]
	private void RoomUserInfo(short RoomSlotIndex, long UserId, string Nickname, int Rank, int MaxCost, int PetCount, int ItemCount) 
	{
		if(onRoomUserInfo != null) {
			onRoomUserInfo(RoomSlotIndex, UserId, Nickname, Rank, MaxCost, PetCount, ItemCount);
		}
	}

	public delegate void OnAddRoomUserPetInfo(short RoomSlotIndex, long guid, int pet_id, int pet_type, int friendly, int level, int attack_plus, int critical_plus, int hp_boost_plus);
	public OnAddRoomUserPetInfo onAddRoomUserPetInfo;

	/// <summary>
	/// The server sends shorts here, and they are widened to int for the delegate.
	/// </summary>
	[PocketRPC]
	private void AddRoomUserPetInfo(short RoomSlotIndex, long guid, int pet_id, short pet_type, short friendly, short level, short attack_plus, short critical_plus, short hp_boost_plus)
	{
		if (onAddRoomUserPetInfo != null){ 
			onAddRoomUserPetInfo(RoomSlotIndex, guid, pet_id, pet_type, friendly, level, attack_plus, critical_plus, hp_boost_plus);
		}
	}

	public delegate void OnAddRoomUesrPetSKillInfo(long guid, int skill_id, int level);
	public OnAddRoomUesrPetSKillInfo onAddRoomUesrPetSKillInfo;

	[PocketRPC]
	private void AddRoomUesrPetSKillInfo(long guid, short skill_id, short level)
	{
		if (onAddRoomUesrPetSKillInfo != null)
		{
			onAddRoomUesrPetSKillInfo(guid, skill_id, level);
		}
	}

	public delegate void OnAddRoomUserItemInfo(short RoomSlotIndex, long guid, int item_id, int level, int attack_plus, int critical_plus, int hp_plus);
	public OnAddRoomUserItemInfo onAddRoomUserItemInfo;

	[PocketRPC]
	private void AddRoomUserItemInfo(short RoomSlotIndex, long guid, int item_id, short level, short attack_plus, short critical_plus, short hp_plus)
	{
		if (onAddRoomUserItemInfo != null){ 
			onAddRoomUserItemInfo(RoomSlotIndex, guid, item_id, level, attack_plus, critical_plus, hp_plus);
		}
	}

	public delegate void OnAddRoomUesrItemSKillInfo(long guid, int skill_id, int level);
	public OnAddRoomUesrItemSKillInfo onAddRoomUesrItemSKillInfo;

	[PocketRPC]
	private void AddRoomUesrItemSKillInfo(long guid, short skill_id, short level) 
	{
		if (onAddRoomUesrItemSKillInfo != null) { onAddRoomUesrItemSKillInfo(guid, skill_id, level); }
	}

	[PocketRPC]
	private void DoneSendingNewUserInfo(short iRoomSlotIndex) 
	{
	}

	public delegate void OnStartLoading(short monster_count, bool has_awake, int[] type, int[] monster_id, short[] level, short[] skill1, short[] skill2, short[] time, short[] drop_type);
	public OnStartLoading onStartLoading;

	public delegate void OnFailToStartGame(int reason);
	public OnFailToStartGame onFailToStartGame;
	
	[PocketRPC]
	private void FailToStartGame(int reason) {
        if (onFailToStartGame != null) { onFailToStartGame(reason); }
	}

	public delegate void OnUsersFailedToPlay(long[] FailedUsersArr, int[] FailedReasonArr, int[] FailedResultArr);
	public OnUsersFailedToPlay onUsersFailedToPlay;

	[PocketRPC]
	private void UsersFailedToPlay(long[] FailedUsersArr, int[] FailedReasonArr, int[] FailedResultArr)
	{
		if (onUsersFailedToPlay != null) { onUsersFailedToPlay(FailedUsersArr, FailedReasonArr, FailedResultArr); }
	}

	/// <summary>
	/// The arrays are handed to the subscriber unchanged. Their lengths are not checked against
	/// monster_count.
	/// </summary>
	[PocketRPC]
	private void StartLoading(short monster_count, bool has_awake, int[] type, int[] monster_id, short[] level, short[] skill1, short[] skill2, short[] time, short[] drop_type) 
	{
        if (onStartLoading != null) { onStartLoading(monster_count, has_awake, type, monster_id, level, skill1, skill2, time, drop_type); }
	}
	
	public delegate void OnLoadingTimerOver(long iUserID);
	public OnLoadingTimerOver onLoadingTimerOver;
	
	/// <summary>
	/// The callback runs first, then Disconnect sends the exit request if a connection still
	/// exists.
	/// </summary>
	[PocketRPC]
	private void LoadingTimerOver(long iUserID)
	{
        if (onLoadingTimerOver != null) { onLoadingTimerOver(iUserID); }
		Disconnect();
	}

	public delegate void OnStartBattle();
	public OnStartBattle onStartBattle;
	
	[PocketRPC]
	private void StartBattle() 
	{
		// The state is set before the callback, so subscribers see eStartedGame.
		m_State = eSessionState.eStartedGame;

        if (onStartBattle != null) { onStartBattle(); }
	}

	public delegate void OnResCharacterRebirth(int result, int reason, int jewel);
	public OnResCharacterRebirth onResCharacterRebirth;

	[PocketRPC]
	private void ResCharacterRebirth(int result, int reason, int jewel) {
		if (onResCharacterRebirth!= null) { onResCharacterRebirth(result, reason, jewel); }
	}

	public delegate void OnResCharacterGiveUp(int ret, int reason);
	public OnResCharacterGiveUp onResCharacterGiveUp;

	[PocketRPC]
	public void ResCharacterGiveUp(int ret, int reason) {
		if (onResCharacterGiveUp != null) { onResCharacterGiveUp(ret, reason); }
	}


	public delegate void OnResEndStageMultiPlay(int ret, int reason, int success);
	public OnResEndStageMultiPlay onResEndStageMultiPlay;

	[PocketRPC]
	public void ResEndStageMultiPlay(int ret, int reason, int success) {
		if (onResEndStageMultiPlay != null) { onResEndStageMultiPlay(ret, reason, success); }
	}

	[PocketRPC]
	private void StartSkillSync(int viewID, int button) {
		if (onStartSkillSync != null) { onStartSkillSync(viewID, button); }
	}

	[PocketRPC]
	private void FinishSkillSync() {
		if (onFinishSkillSync != null) { onFinishSkillSync(); }
	}

	public delegate void OnStartFeverSync();
	public OnStartFeverSync onStartFeverSync;

	[PocketRPC]
	private void StartFeverSync() {
		if (onStartFeverSync != null) { onStartFeverSync(); }
	}

	public delegate void OnFinishFeverSync();
	public OnFinishFeverSync onFinishFeverSync;

	[PocketRPC]
	private void FinishFeverSync() {
		if (onFinishFeverSync != null) { onFinishFeverSync(); }
	}

	public delegate void OnBerserkMode(bool bEnable);
	public OnBerserkMode onBerserkMode;

	[PocketRPC]
	private void BerserkMode(bool bEnable) {
		if (onBerserkMode != null) { onBerserkMode(bEnable); }
	}


	/// <summary>
	/// Both ids are -1 after InitCompoment. m_room_id is what SendCreateRoom sends.
	/// </summary>
	public int m_room_id { get; set; }
	public int m_stage_id { get; set; }

	/// <summary>
	/// -1 means no slot. It is set only by create or enter responses with a non-negative slot, and
	/// it is not cleared on leaving or disconnect.
	/// </summary>
	private short m_iMyRoomSlot = -1;

	public delegate void OnResponseEventCreateRoom(short slot, bool isMaster);
	public OnResponseEventCreateRoom onResponseEventCreateRoom;

	public delegate void OnResponseEventEnterRoom(short slot, bool isMaster);
	public OnResponseEventEnterRoom onResponseEventEnterRoom;

	public delegate void OnResponseEventLeftUser(short slot);
	public OnResponseEventLeftUser onResponseEventLeftUser;

	/// <summary>
	/// The ushort command is cast to RoomCmd. Values that match no case are ignored.
	/// </summary>
	void RoomCmdReponseEvent(ushort iCmd, short iSlotIndex, NetConnection connection)
	{
		switch ((RoomCmd)iCmd)
		{
		case RoomCmd.ResponseCreateRoom:
			// A negative slot means the request was refused. The state and the slot stay
			// unchanged, and no callback fires.
			if(iSlotIndex >= 0) {
				m_iMyRoomSlot = iSlotIndex;

				m_State = eSessionState.eEnteredRoom;				
				MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "RoomCmd.ResponseCreateRoom", m_State, m_iMyRoomSlot);

				// The flag passed is true here and false for enter, so the room creator is treated
				// as master.
				if (onResponseEventCreateRoom != null) { onResponseEventCreateRoom(m_iMyRoomSlot, true); }
            }
            break;
		case RoomCmd.ResponseEnterRoom:
			if(iSlotIndex >= 0) {
				m_iMyRoomSlot = iSlotIndex;

				m_State = eSessionState.eEnteredRoom;				
				MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "RoomCmd.ResponseEnterRoom", m_State, m_iMyRoomSlot);

				if (onResponseEventEnterRoom != null) { onResponseEventEnterRoom(m_iMyRoomSlot, false); }
			}
			break;
		case RoomCmd.RoomMasterSlot:
			break;
		case RoomCmd.EnteredUser:
        	break;
		// The callback fires for every leaving slot. Only this client's own slot returns the state
		// to eConnected. For example, with my slot 2, LeftUser(2) drops to eConnected while
		// LeftUser(1) leaves the state as is.
		case RoomCmd.LeftUser:
			MonoSingletonPersistent<AFServerLog>.Instance.SocketLog(false, "RoomCmd.LeftUser", m_State, iSlotIndex);

			if(onResponseEventLeftUser != null) { onResponseEventLeftUser(iSlotIndex); }

			if (m_iMyRoomSlot == iSlotIndex) {
				m_State = eSessionState.eConnected;								
			}
			break;
		}
	}
}
