/*
 * Turns Android local notifications and cloud-messaging pushes into in-game push messages through
 * the global UI. Remote setup is a chain of calls. RequestGCMProjectNumber asks the server for a
 * project number, and RetGCMProjectNumber registers with that number. registrationSucceededEvent
 * then sends the new registration id with the player's UID back to the server. Raid start and end
 * notifications are scheduled per room, with their ids kept in a room-keyed map. A stamina
 * reminder is scheduled when the app pauses and cancelled when it resumes.
 */
using UnityEngine;
using Prime31;
using System;
using System.Collections.Generic;

/// <summary>
/// AfNotification CS
/// </summary>
public class AfNotification : MonoBehaviour {


	/// <summary>
	/// Id of the last scheduled stamina reminder; it is read back on resume so that reminder can be
	/// cancelled.
	/// </summary>
	private int _staminaNotificationID;

	private string _title = "Prism Fantasia";

	/// <summary>
	/// Raid notification ids keyed by room id; each room has one record, which is reused and
	/// overwritten on every new schedule.
	/// </summary>
	private Dictionary<int,AfNotificationInfo> _notificationInfos = new Dictionary<int, AfNotificationInfo>();

	void Start(){
		EtceteraAndroid.initTTS();
	}

	void OnEnable(){
		// Each handler added here is removed in OnDisable with the same delegate, so a disabled
		// object stops getting the static events.
		EtceteraAndroidManager.notificationReceivedEvent += notificationReceivedEventLocal;

		// register for the events
		GoogleCloudMessagingManager.notificationReceivedEvent += notificationReceivedEventRemote; 
		GoogleCloudMessagingManager.registrationSucceededEvent += registrationSucceededEvent;
		GoogleCloudMessagingManager.unregistrationFailedEvent += unregistrationFailedEvent;
		GoogleCloudMessagingManager.registrationFailedEvent += registrationFailedEvent;
		GoogleCloudMessagingManager.unregistrationSucceededEvent += unregistrationSucceededEvent;
	}

	void OnDisable(){
		EtceteraAndroidManager.notificationReceivedEvent -= notificationReceivedEventLocal;

		// unregister for the events
		GoogleCloudMessagingManager.notificationReceivedEvent -= notificationReceivedEventRemote;
		GoogleCloudMessagingManager.registrationSucceededEvent -= registrationSucceededEvent;
		GoogleCloudMessagingManager.unregistrationFailedEvent -= unregistrationFailedEvent;
		GoogleCloudMessagingManager.registrationFailedEvent -= registrationFailedEvent;
		GoogleCloudMessagingManager.unregistrationSucceededEvent -= unregistrationSucceededEvent;
	}

	// Notification
	public void RegisterRemoteNotification()
	{
	}
	
	public void GetEnabledRemoteNotificationTypes()
	{
	}
	
	private void RetEnabledRemoteNotificationTypes( string JBoyData )
	{
	}
	
	// Notification

	void notificationReceivedEventLocal( string extraData )
	{
		if(!string.IsNullOrEmpty(extraData))
			MonoSingletonPersistent<AfGlobalUI>.Instance.AddPushMessage(extraData);
	}

	void notificationReceivedEventRemote( Dictionary<string,object> dict )
	{
		Utils.logObject( dict );
		
		foreach( KeyValuePair<string, object> pair in dict )
		{
			// Only the ticker text entry becomes a push message; every other payload key is only
			// logged above.
			if( pair.Key == "tickerText" )
			{
				MonoSingletonPersistent<AfGlobalUI>.Instance.AddPushMessage(pair.Value.ToString());
			}
		}
	}
	
	void registrationSucceededEvent( string registrationId )
	{
		// Started as a coroutine on this object with a null reply callback, so this class does not
		// handle the server's answer.
		StartCoroutine( MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendGCMRegister( MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID, registrationId, null ) );
	}
	
	
	void unregistrationFailedEvent( string error )
	{
	}
	
	
	void registrationFailedEvent( string error )
	{
	}
	
	
	void unregistrationSucceededEvent()
	{
	}

	public void SetRaidLocalNotification(int roomID,long readySeconds,long playSeconds){
		string ready = "RAID START.";
		string finish = "RAID END.";

		// Both delays count seconds from now; the returned ids are what cancelNotification needs
		// later.
		int readyId = EtceteraAndroid.scheduleNotification(readySeconds, _title, ready, ready, ready, -1);
		int finishId = EtceteraAndroid.scheduleNotification(playSeconds, _title, finish, finish, finish, -1);
		AfNotificationInfo info = null;
		// Scheduling again for the same room reuses its record, so the earlier ids are replaced in
		// the map rather than cancelled.
		if (_notificationInfos.ContainsKey(roomID)) {
			info = _notificationInfos[roomID];
		} else {
			info = new AfNotificationInfo();
			_notificationInfos.Add(roomID,info);
		}
		info._raidPlayID = readyId;
		info._raidFinishID = finishId;
	}
	public void cancelFinishNotification(int roomID){
		AfRaidData raid = MonoSingletonPersistent<AfRaidDataTable>.Instance.GetRaidData(roomID);
		// Cancels only when the raid table knows the room and a record exists for it; the start
		// notification stays scheduled.
		if (raid != null) {
			AfNotificationInfo info = null;
			if (_notificationInfos.ContainsKey(roomID)) {
				info = _notificationInfos[roomID];
				EtceteraAndroid.cancelNotification(info._raidFinishID);
			}
		}

	}

	private void SetStaminaPush(bool setPush)
	{
		long remainTime = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime;

		// True means the app is going to the background, so a reminder is set after the remaining
		// time if any is left; false means it is back, so the reminder is cancelled.
		if (setPush) {
			if (remainTime > 0) {
				string title = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString (10196);
				string msg = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString (10196);
				string tag = string.Empty;

				_staminaNotificationID = EtceteraAndroid.scheduleNotification (remainTime, _title, title, msg, tag, -1);
			}
		} else {
			if(_staminaNotificationID != -1)
			{
				EtceteraAndroid.cancelNotification(_staminaNotificationID);
			}
		}
	}

	public void RequestGCMProjectNumber()
	{
		StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendReqGCMProjectNumber( new Protocall.RecvFuncXML( RetGCMProjectNumber ) )); 
	}
	
	private void RetGCMProjectNumber( string JBoyData )
	{
		Jboy.JsonTree kTree = Jboy.JsonTree.ReadTree(JBoyData);
		Jboy.JsonObject kObject = kTree.AsObject;
		
		int iRet = (int)kObject["ret"].AsNumber;
		
		// Registration starts only on an OK result with a non-empty project number; the plugin
		// then reports the outcome through the registration events.
		if( iRet == (int)Protocall.RES_MSG.RES_OK )
		{
			if( kObject.Contains( "project_number" ) )
			{
				string szProNum = kObject["project_number"].AsString;
				
				if( string.IsNullOrEmpty( szProNum ) == false )
				{
					GoogleCloudMessaging.register( szProNum );
				}
			}
		}
		else
		{
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		SetStaminaPush(pauseStatus);
	}

}
