/*
 * Builds and sends the client's game-server requests. Each public method fills a Unity WWWForm
 * with a numeric "cmd" field from Protocall.SEND_NET_CMD and its own parameters, writes the
 * outgoing packet to the shared AFServerLog, and starts Protocall.SendMsg as a coroutine against
 * the server address held in AfGlobalData. The Protocall reference is created in Awake, so every
 * send depends on Awake having run first. Besides that reference, the only state kept between
 * calls is the device id set through SetDeviceId. It is read by the device, account-creation and
 * Garreza account requests. Nothing here reads the reply; each caller's RecvFuncXML callback is
 * passed straight through to SendMsg.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 

public class AFNetWork : MonoBehaviour 
{
    /// <summary>
    /// Device id posted as the "did" field by SendDeviceID, SendCreateAccount,
    /// SendCreateAccountTutorial, SendAddGarrezaAccount and SendLinkGarrezaAccount. It starts as an
    /// empty string. Any of those requests made before SetDeviceId is called posts and logs an
    /// empty did rather than failing.
    /// </summary>
    string m_deviceId = string.Empty;
	// 멤버변수
    public Protocall m_protoCall;

    /// <summary>
    /// Unity calls Awake once, when the component is created or its GameObject first becomes
    /// active, and before Start. Every Send method dereferences m_protoCall. Calling one on a
    /// component whose Awake has not run yet throws NullReferenceException before any form is
    /// posted.
    /// </summary>
    void Awake()
    {
        // Assigning the public field here replaces any reference set beforehand, for example in
        // the Inspector. From this point the requests go through the Protocall component added to
        // this same GameObject.
        m_protoCall = gameObject.AddComponent<Protocall>();   
    }

    /// <summary>
    /// Stores the id that later device and account requests copy into their forms, and records it
    /// as a "DeviceID" event. Calling it again only affects requests built afterwards, because
    /// earlier forms already hold the old value as a field.
    /// </summary>
    public void SetDeviceId(string kId)
    {
        m_deviceId = kId;
        // The event is logged with whatever was passed, including an empty string. The method
        // itself makes no check on kId before storing or logging it.
        MonoSingletonPersistent<AFServerLog>.Instance.EventLog("DeviceID", m_deviceId);
    }
	/// <summary>
	/// Posts nothing but the command number, with no uid or device id. It returns as soon as the
	/// coroutine is started. The caller learns the result only when recvFunc is invoked.
	/// </summary>
	public void SendCountry(Protocall.RecvFuncXML recvFunc)
	{
        WWWForm pForm = new WWWForm();
        // The enum member is cast to int and converted to decimal text, so the server receives the
        // numeric code rather than the member name. A member whose value is 7 would be posted as
        // cmd=7. Every sender below builds its cmd field in the same way.
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_COUNTRY_CODE);
        pForm.AddField("cmd", strCmd);
        // The packet is logged before the coroutine starts. A log entry therefore exists even for
        // a request whose network call later fails or is stopped.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_COUNTRY_CODE);
        // StartCoroutine runs on this component, so the request belongs to this GameObject, and
        // deactivating or destroying it stops the coroutine. The server address is read from
        // AfGlobalData at this moment. Changing g_svGameServer afterwards only affects requests
        // started later.
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_COUNTRY_CODE, pForm, recvFunc));
	}
    /// <summary>
    /// Like SendCountry, this posts only the command and does not read m_deviceId. It is the
    /// request that can run before any id has been stored.
    /// </summary>
    public void SendCreateDID(Protocall.RecvFuncXML recvFunc)
	{
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_CREATE_DEVICE_ID);
		pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_CREATE_DEVICE_ID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_CREATE_DEVICE_ID, pForm, recvFunc));
	}
    /// <summary>
    /// Posts the stored id under "did". If SetDeviceId has not been called, the field is sent
    /// empty.
    /// </summary>
    public void SendDeviceID(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DEVICE_ID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("did", m_deviceId);
        // The device id is passed to the log as an extra argument, so the log line shows the same
        // did that the form carries.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DEVICE_ID, m_deviceId);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DEVICE_ID, pForm, recvFunc));
    }
	/// <summary>
	/// Posts the stored device id to create an account. It differs from SendCreateAccountTutorial
	/// only in the command code and in having no platform field.
	/// </summary>
	public void SendCreateAccount(Protocall.RecvFuncXML recvFunc)
	{
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("did", m_deviceId);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT, m_deviceId);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT, pForm, recvFunc));
	}
    /// <summary>
    /// Same cmd and did fields as SendCreateAccount under the tutorial command, plus a "platform"
    /// name chosen from Application.platform.
    /// </summary>
    public void SendCreateAccountTutorial(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("did", m_deviceId);

        // Only four runtime platforms are given a name. Any other, such as a desktop standalone
        // player or WebGL, leaves platformString empty.
        string platformString = string.Empty;
        // The branches are exclusive, so at most one name is assigned. On an iPhone build
        // Application.platform is IPhonePlayer and the posted value becomes "IPhonePlayer".
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            platformString = "IPhonePlayer";
        } 
        else if (Application.platform == RuntimePlatform.Android)
        {
            platformString = "Android";
        } 
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            platformString = "WindowsEditor";
        } 
        else if (Application.platform == RuntimePlatform.OSXEditor)
        {
            platformString = "OSXEditor";
        } 

        // The key is added even when the value is empty, so the server always receives a platform
        // field, possibly blank.
        pForm.AddField("platform", platformString);

        // The device id and the chosen platform string are both logged, so an empty platform shows
        // up in the log as well as in the form.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT_TUTORIAL, m_deviceId, platformString);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CREATE_ACCOUNT_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid and the new nickname. The name is added unchanged, and WWWForm's form encoding
    /// takes care of spaces and non-ASCII characters in the request body.
    /// </summary>
    public void SendChangeNickName(long a_UID, string a_kName, Protocall.RecvFuncXML recvFunc)
	{
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CHANGE_NICKNAME);
        pForm.AddField("cmd", strCmd);
        // long.ToString() gives plain decimal text without grouping. For example, uid
        // 1234567890123 is posted as "1234567890123". The same conversion is used for every uid
        // field in this class.
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("nickname", a_kName);
        // Both the uid and the requested name go to the log, so the log line reflects exactly what
        // was posted.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CHANGE_NICKNAME, a_UID, a_kName);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CHANGE_NICKNAME, pForm, recvFunc));
    }
    /// <summary>
    /// Identifies the user by uid alone; no device id or password is attached to this request. The
    /// method returns before the server answers, so follow-up work belongs in recvFunc rather than
    /// after the call.
    /// </summary>
    public void SendLogin(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_LOGIN);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_LOGIN, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_LOGIN, pForm, recvFunc));
    }
    /// <summary>
    /// Asks for the user's data by uid. Its form is identical to SendTutorialUserData's, so the
    /// server can tell the two apart only by the cmd value.
    /// </summary>
    public void SendUserData(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_USER_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_USER_DATA, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_USER_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Tutorial counterpart of SendUserData: same uid-only form, different command, also started
    /// without waiting.
    /// </summary>
    public void SendTutorialUserData(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_TURORIAL_USER_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_TURORIAL_USER_DATA, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_TURORIAL_USER_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid. No amount or time value is sent from here; the request carries nothing
    /// beyond the command and the user.
    /// </summary>
    public void SendChargeStamina(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CHARGE_STAMINA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CHARGE_STAMINA, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CHARGE_STAMINA, pForm, recvFunc));
    }
    /// <summary>
    /// This request and the book, pet and equipment requests that follow share one shape: cmd plus
    /// uid, started without waiting. Each names its SEND_NET_CMD member in three places: the cmd
    /// field, the log call and SendMsg. A new request copied from one of them has to change all
    /// three together to stay consistent.
    /// </summary>
    public void SendItemInventory(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ITEM_INVENTORY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ITEM_INVENTORY, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ITEM_INVENTORY, pForm, recvFunc));
    }
    /// <summary>
    /// Item book rather than inventory. Same uid-only form with a different command.
    /// </summary>
    public void SendItemBook(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ITEM_BOOK);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ITEM_BOOK, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ITEM_BOOK, pForm, recvFunc));
    }
    /// <summary>
    /// Pet inventory uses the same uid-only form as the item inventory request, under its own
    /// command.
    /// </summary>
    public void SendPetInventory(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_PET_INVENTORY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_PET_INVENTORY, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_PET_INVENTORY, pForm, recvFunc));
    }
    /// <summary>
    /// Pet book request. Same form as the item book, with the pet command.
    /// </summary>
    public void SendPetBook(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_PET_BOOK);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_PET_BOOK, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_PET_BOOK, pForm, recvFunc));
    }
    /// <summary>
    /// Requests equipment data by uid only. No page is sent, unlike SendChangeEquipPage and
    /// SendChangeEquipData, which both post a page number.
    /// </summary>
    public void SendEquipData(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_DATA, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// An iterator rather than a void sender. Calling it only creates the enumerator, and nothing
    /// runs until it is iterated, not even the packet log. Run it with StartCoroutine or yield
    /// return; a bare call posts nothing.
    /// </summary>
    public IEnumerator SendRecvFriendData(long a_UID, Protocall.RecvFuncXML recvFunc) 
	{
        WWWForm kForm = new WWWForm();
		string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_RECV_INVITE_FRIEND_DATA);
		kForm.AddField("cmd", strCmd);
		kForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_RECV_INVITE_FRIEND_DATA, a_UID);
		// Yielding on the inner StartCoroutine makes this coroutine resume only when SendMsg's
		// coroutine has finished. A caller that yields on this method therefore waits for the
		// whole request.
		yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_RECV_INVITE_FRIEND_DATA, kForm, recvFunc));
	}
    /// <summary>
    /// Same shape as SendRecvFriendData with a different command, so the friend list and the
    /// received-invite list are fetched by separate requests.
    /// </summary>
    public IEnumerator SendFriendData(long a_UID, Protocall.RecvFuncXML recvFunc) 
	{
        WWWForm kForm = new WWWForm();
		string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_FRIEND_DATA);
		kForm.AddField("cmd", strCmd);
		kForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_FRIEND_DATA, a_UID);
		yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_FRIEND_DATA, kForm, recvFunc));
	}
    /// <summary>
    /// Posts the uid and the page number as decimal text. a_iPage goes out as given, including zero
    /// or negative values, since nothing here bounds it.
    /// </summary>
    public void SendChangeEquipPage(long a_UID, int a_iPage, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_PAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("page", a_iPage.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_PAGE, a_UID, a_iPage);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_PAGE, pForm, recvFunc));
    }
    /// <summary>
    /// EquipList is indexed by the eEquipType slots. It must hold an entry at every index
    /// used below, or List indexing throws ArgumentOutOfRangeException before anything is sent.
    /// </summary>
    public IEnumerator SendChangeEquipData(long a_UID, int a_iPage, List<long> EquipList, Protocall.RecvFuncXML recvFunc)
    {
        // Built like the other senders, but this one is an iterator. The EquipList indexing below,
        // and any exception it throws, happens only when the coroutine is first iterated, not at
        // the call site.
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("page", a_iPage.ToString());
        // Each slot is read by casting an eEquipType member to a list index. EquipList must
        // therefore be ordered by the enum values, not by the order of these form keys. A list
        // built in key order would post guids under the wrong slots wherever the two orders
        // differ.
        pForm.AddField("weapon_guid", EquipList[(int)eEquipType.eWeapon].ToString());
        pForm.AddField("head_guid", EquipList[(int)eEquipType.eHead].ToString());
        pForm.AddField("body_guid", EquipList[(int)eEquipType.eBody].ToString());
        pForm.AddField("pant_guid", EquipList[(int)eEquipType.ePants].ToString());
        // The two pet slots go out as pet_guid1 and pet_guid2, read from the ePet and ePet_2
        // indices.
        pForm.AddField("pet_guid1", EquipList[(int)eEquipType.ePet].ToString());
        pForm.AddField("pet_guid2", EquipList[(int)eEquipType.ePet_2].ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_DATA, a_UID, a_iPage, EquipList);
        // The caller can yield on this coroutine to apply the new equipment only after the send
        // coroutine has finished.
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CHANGE_EQUIP_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Identifies one item by its guid. SendIdentifyItemAll is the bulk form, which posts a kind
    /// value instead of a guid.
    /// </summary>
    public IEnumerator SendIdentifyItem(long a_UID, long a_lItemGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("item_guid", a_lItemGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM, a_UID, a_lItemGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Sets or clears the favourite flag on one item. The flag is posted as a number, not as text.
    /// </summary>
    public IEnumerator SendFavorItem(long a_UID, long a_lItemGuid, bool a_bFavor, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_FAVOR_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("item_guid", a_lItemGuid.ToString());
        // The bool is mapped to 0 or 1 for the "set" field: true posts set=1 and false posts
        // set=0.
        int iFavor = 0;
        if (a_bFavor)
        {
            iFavor = 1;
        }
        pForm.AddField("set", iFavor.ToString());
        // The original bool goes to the log here, while SendFavorPet logs the converted int. The
        // two log lines therefore show the flag in different forms.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_FAVOR_ITEM, a_UID, a_lItemGuid, a_bFavor);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_FAVOR_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Deleting is started without waiting, while selling below is an iterator the caller can wait
    /// on. Both post the same uid and item_guid fields and differ only by command.
    /// </summary>
    public void SendDeleteItem(long a_UID, long a_lItemGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DELETE_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("item_guid", a_lItemGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DELETE_ITEM, a_UID, a_lItemGuid);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DELETE_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Sells one item by guid. The caller can yield on the returned coroutine before refreshing the
    /// inventory.
    /// </summary>
    public IEnumerator SendSellItem(long a_UID, long a_lItemGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELL_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("item_guid", a_lItemGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELL_ITEM, a_UID, a_lItemGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELL_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Posts a base item plus any number of material items. A null a_kMatList throws
    /// NullReferenceException at Count, before anything is logged or sent.
    /// </summary>
    public void SendEnhanceItem(long a_UID, long a_lBaseItemGuid, List<long> a_kMatList, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("base_item_guid", a_lBaseItemGuid.ToString());
        // Materials are numbered from 1 in list order. For example, [501, 502, 503] becomes
        // src_item_guid1=501, src_item_guid2=502 and src_item_guid3=503. An empty list adds no
        // material keys at all. A guid that appears twice is posted twice under two different
        // keys.
        for (int i = 0; i < a_kMatList.Count; ++i )
        {
            string strNum = "src_item_guid";
            // The key is rebuilt on each pass by appending i+1 to the prefix, so index 0 yields
            // the key ending in 1.
            strNum += (i + 1).ToString();
            pForm.AddField(strNum, a_kMatList[i].ToString());
        }
        // The material list object itself is handed to the log along with the uid and base guid.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM, a_UID, a_lBaseItemGuid, a_kMatList);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Tutorial variant of SendEnhanceItem. It uses the same base_item_guid field and the same
    /// 1-based src_item_guidN keys under the tutorial command.
    /// </summary>
    public void SendEnhanceItemTutorial(long a_UID, long a_lBaseItemGuid, List<long> a_kMatList, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("base_item_guid", a_lBaseItemGuid.ToString());
        // Same numbering as the normal enhance request: the first material is suffixed 1, and an
        // empty list sends only the base item.
        for (int i = 0; i < a_kMatList.Count; ++i)
        {
            string strNum = "src_item_guid";
            strNum += (i + 1).ToString();
            pForm.AddField(strNum, a_kMatList[i].ToString());
        }
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM_TUTORIAL, a_UID, a_lBaseItemGuid, a_kMatList);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENHANCE_ITEM_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Uses the item-enhance layout: base_item_guid followed by src_item_guid1 to src_item_guidN.
    /// The same list rules apply; an empty list posts no materials and a null list throws at Count.
    /// </summary>
    public void SendEvolutionItem(long a_UID, long a_lBaseItemGuid, List<long> a_kMatList, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_EVOLUTION_ITEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("base_item_guid", a_lBaseItemGuid.ToString());
        // Keys match the enhance requests exactly, so only the cmd value distinguishes evolving
        // from enhancing.
        for (int i = 0; i < a_kMatList.Count; ++i)
        {
            string strNum = "src_item_guid";
            strNum += (i + 1).ToString();
            pForm.AddField(strNum, a_kMatList[i].ToString());
        }
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_EVOLUTION_ITEM, a_UID, a_lBaseItemGuid, a_kMatList);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_EVOLUTION_ITEM, pForm, recvFunc));
    }
    /// <summary>
    /// Identifies a book entry by an int item index, posted as item_id, rather than by a long guid.
    /// </summary>
    public IEnumerator SendIdentifyItemBook(long a_UID, int a_iItemIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("item_id", a_iItemIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK, a_UID, a_iItemIndex);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK, pForm, recvFunc));
    }
    /// <summary>
    /// Identifies one pet by guid, mirroring SendIdentifyItem with the pet_guid key.
    /// </summary>
    public IEnumerator SendIdentifyPet(long a_UID, long a_lPetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pet_guid", a_lPetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET, a_UID, a_lPetGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Pet version of SendFavorItem. It posts pet_guid and a 0/1 "set" field.
    /// </summary>
    public IEnumerator SendFavorPet(long a_UID, long a_lPetGuid, bool a_bFavor, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_FAVOR_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pet_guid", a_lPetGuid.ToString());
        // true becomes set=1 and false set=0, the same mapping as the item favourite request.
        int iFavor = 0;
        if (a_bFavor)
        {
            iFavor = 1;
        }
        pForm.AddField("set", iFavor.ToString());
        // The converted int, not the bool, is what gets logged for pets.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_FAVOR_PET, a_UID, a_lPetGuid, iFavor);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_FAVOR_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Started without waiting, like SendDeleteItem. It posts uid and pet_guid under the delete
    /// command.
    /// </summary>
    public void SendDeletePet(long a_UID, long a_lPetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DELETE_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pet_guid", a_lPetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DELETE_PET, a_UID, a_lPetGuid);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DELETE_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Iterator counterpart for selling a pet. The caller may yield on it to act after the send
    /// completes.
    /// </summary>
    public IEnumerator SendSellPet(long a_UID, long a_lPetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELL_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pet_guid", a_lPetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELL_PET, a_UID, a_lPetGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELL_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Posts a base pet and its material pets. As with the item requests, a null list throws at
    /// Count before anything is sent.
    /// </summary>
    public void SendEnhancePet(long a_UID, long a_lBasePetGuid, List<long> a_kMatList, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENHANCE_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("base_pet_guid", a_lBasePetGuid.ToString());
        // Pet materials use the shorter prefix src_guid, so [9, 10] becomes src_guid1=9 and
        // src_guid2=10. The item requests use src_item_guid instead; the exact prefix is what
        // reaches the server.
        for (int i = 0; i < a_kMatList.Count; ++i)
        {
            string strNum = "src_guid";
            strNum += (i + 1).ToString();
            pForm.AddField(strNum, a_kMatList[i].ToString());
        }
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENHANCE_PET, a_UID, a_lBasePetGuid, a_kMatList);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENHANCE_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Unlike SendEvolutionItem, this posts only the base pet and takes no material list.
    /// </summary>
    public void SendEvolutionPet(long a_UID, long a_lBasePetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_EVOLUTION_PET);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("base_pet_guid", a_lBasePetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_EVOLUTION_PET, a_UID, a_lBasePetGuid);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_EVOLUTION_PET, pForm, recvFunc));
    }
    /// <summary>
    /// Identifies a pet book entry by int index under the key pet_id, mirroring
    /// SendIdentifyItemBook.
    /// </summary>
    public IEnumerator SendIdentifyPetBook(long a_UID, int a_iPetIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pet_id", a_iPetIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK, a_UID, a_iPetIndex);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid under the evolution stone command. It is an iterator, so it runs only
    /// when iterated.
    /// </summary>
    public IEnumerator SendEvolutionStone(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_EVOLUTION_STONE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_EVOLUTION_STONE, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_EVOLUTION_STONE, pForm, recvFunc));
    }
    /// <summary>
    /// Sends an invite from a_UID to a_lFriendUID. Both ids are formatted as decimal text from
    /// long.
    /// </summary>
    public IEnumerator SendInviteFriend(long a_UID, long a_lFriendUID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("friend_uid", a_lFriendUID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND, a_UID, a_lFriendUID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND, pForm, recvFunc));
    }
    /// <summary>
    /// Accept, reject and delete all post the same uid and friend_uid pair. Only the cmd value
    /// tells them apart on the wire.
    /// </summary>
    public void SendInviteFriendAccept(long a_UID, long a_lFriendUID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_ACCEPT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("friend_uid", a_lFriendUID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_ACCEPT, a_UID, a_lFriendUID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_ACCEPT, pForm, recvFunc));
    }
    /// <summary>
    /// Rejects the invite from a_lFriendUID. It is started without waiting, like the accept
    /// request.
    /// </summary>
    public void SendInviteFriendReject(long a_UID, long a_lFriendUID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_REJECT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("friend_uid", a_lFriendUID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_REJECT, a_UID, a_lFriendUID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INVITE_FRIEND_REJECT, pForm, recvFunc));
    }
    /// <summary>
    /// Removes a friend by numeric id. It returns before the server has answered.
    /// </summary>
    public void SendDeleteFriend(long a_UID, long a_lFriendUID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DELETE_FRIEND);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("friend_uid", a_lFriendUID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DELETE_FRIEND, a_UID, a_lFriendUID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DELETE_FRIEND, pForm, recvFunc));
    }
    /// <summary>
    /// The search text a_kCharGuid is posted unchanged under the key friend_uid. The other friend
    /// requests format that key from a long instead.
    /// </summary>
    public void SendFindFriend(long a_UID, string a_kCharGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_FIND_FRIEND_GUID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("friend_uid", a_kCharGuid);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_FIND_FRIEND_GUID, a_UID, a_kCharGuid);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_FIND_FRIEND_GUID, pForm, recvFunc));
    }
    /// <summary>
    /// Lists the user's own mailbox. The type field marks it as the user list rather than the GM
    /// list.
    /// </summary>
    public IEnumerator SendInBoxList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_USER_MAIL_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // Enum ToString yields the member's name, so "type" carries the text USER rather than a
        // number. The cmd field, by contrast, is cast to int first.
        pForm.AddField("type", Protocall.LOG_TAG_MAIL_USER_GM.USER.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_USER_MAIL_LIST, a_UID, Protocall.LOG_TAG_MAIL_USER_GM.USER.ToString());
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_USER_MAIL_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Sends a mail from a_UID to a_FriendUID. The text is posted unchanged and also passed to the
    /// log in full.
    /// </summary>
    public IEnumerator SendNote(long a_UID, long a_FriendUID, string a_kDesc, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_USER_MAIL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());		// 보내는 사람 uid
        pForm.AddField("friend_uid", a_FriendUID.ToString());	// 받는 사람 uid
        pForm.AddField("contents", a_kDesc);					// 메일 내용
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_USER_MAIL, a_UID, a_FriendUID, a_kDesc);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_USER_MAIL, pForm, recvFunc));
    }
    /// <summary>
    /// Marks one mail read by its id. This request and the delete request below both key the mail
    /// as mail_id.
    /// </summary>
    public IEnumerator SendReadNote(long a_UID, long a_MailID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_READ_MAIL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("mail_id", a_MailID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_READ_MAIL, a_UID, a_MailID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_READ_MAIL, pForm, recvFunc));
    }
    /// <summary>
    /// Deletes one mail. The parameter is named a_ID here, but it is posted under the same mail_id
    /// key as the read request.
    /// </summary>
    public IEnumerator SendDeleteNote(long a_UID, long a_ID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DELETE_MAIL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("mail_id", a_ID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DELETE_MAIL, a_UID, a_ID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DELETE_MAIL, pForm, recvFunc));
    }
    /// <summary>
    /// Lists GM mail. This uses its own command and a type of GM, while the user inbox list sends
    /// USER with a different command.
    /// </summary>
    public IEnumerator SendGMMailList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_GM_MAIL_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("type", Protocall.LOG_TAG_MAIL_USER_GM.GM.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_GM_MAIL_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_GM_MAIL_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts mail_id under the mail-attachment command, so the id selects which GM mail's
    /// attachment is requested.
    /// </summary>
    public IEnumerator SendGetGMMail(long a_UID, long a_lMailID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_RECV_MAIL_ATTACHMENT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("mail_id", a_lMailID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_RECV_MAIL_ATTACHMENT, a_UID, a_lMailID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_RECV_MAIL_ATTACHMENT, pForm, recvFunc));
    }
    /// <summary>
    /// Shares SEND_MAIL_REMOVE_NEW with SendInBoxRemoveNew. The posted type, GM here and USER
    /// there, is the only field that differs between the two.
    /// </summary>
    public IEnumerator SendMailRemoveNew(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("type", Protocall.LOG_TAG_MAIL_USER_GM.GM.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW, a_UID, Protocall.LOG_TAG_MAIL_USER_GM.GM.ToString());
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW, pForm, recvFunc));
    }
    /// <summary>
    /// Requests stage clear data by uid. It is started without waiting, like the other stage
    /// requests that follow.
    /// </summary>
    public void SendStageClearData(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_STAGE_CLEAR_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_STAGE_CLEAR_DATA, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_STAGE_CLEAR_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only world_id, with no uid, so the request does not identify the user.
    /// </summary>
    public IEnumerator SendZoneEventData(int a_iWorldIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ZONE_EVENT_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("world_id", a_iWorldIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ZONE_EVENT_DATA, a_iWorldIndex);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ZONE_EVENT_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts both uid and world_id, pairing the user with the world index passed in.
    /// </summary>
    public IEnumerator SendZoneOpenList(long a_UID, int a_iWorldIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ZONE_OPEN_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("world_id", a_iWorldIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ZONE_OPEN_LIST, a_UID, a_iWorldIndex);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ZONE_OPEN_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Requests the helper list by uid. The result arrives only through recvFunc.
    /// </summary>
    public void SendHelperList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_HELPER_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_HELPER_LIST, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_HELPER_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts stage, helper and equip page together. helper_uid is formatted from long like uid, so
    /// a value of 0 is sent as "0" rather than left out.
    /// </summary>
    public void SendEntranceStage(long a_UID, int a_iStageIndex, long a_HelperUid, int a_iEquipPage, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENTRANCE_STAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        pForm.AddField("helper_uid", a_HelperUid.ToString());
        pForm.AddField("equip_page", a_iEquipPage.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENTRANCE_STAGE, a_UID, a_iStageIndex, a_HelperUid, a_iEquipPage);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENTRANCE_STAGE, pForm, recvFunc));
    }
    /// <summary>
    /// Same four fields as SendEntranceStage under a separate command.
    /// </summary>
    public void SendReEntranceStage(long a_UID, int a_iStageIndex, long a_HelperUid, int a_iEquipPage, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REENTRANCE_STAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        pForm.AddField("helper_uid", a_HelperUid.ToString());
        pForm.AddField("equip_page", a_iEquipPage.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REENTRANCE_STAGE, a_UID, a_iStageIndex, a_HelperUid, a_iEquipPage);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REENTRANCE_STAGE, pForm, recvFunc));

    }
    /// <summary>
    /// Continue, clear and fail share the uid plus stage_id form. All three return before the
    /// server answers.
    /// </summary>
    public void SendContinueStage(long a_UID, int a_iStageIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CONTINUE_STAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CONTINUE_STAGE, a_UID, a_iStageIndex);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CONTINUE_STAGE, pForm, recvFunc));
    }
    /// <summary>
    /// Reports a cleared stage. The form is identical to the continue and fail requests apart from
    /// cmd.
    /// </summary>
    public void SendClearStage(long a_UID, int a_iStageIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CLEAR_STAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CLEAR_STAGE, a_UID, a_iStageIndex);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CLEAR_STAGE, pForm, recvFunc));
    }
    /// <summary>
    /// Reports a failed stage with the same uid and stage_id pair.
    /// </summary>
    public void SendFailStage(long a_UID, int a_iStageIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_FAIL_STAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_FAIL_STAGE, a_UID, a_iStageIndex);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_FAIL_STAGE, pForm, recvFunc));
    }
    /// <summary>
    /// a_iIndex is posted unchanged under the key selected_count. It does not get the +1 that
    /// SendSelectGacha applies to its index.
    /// </summary>
    public IEnumerator SendSelectBonusReward(long a_UID, int a_iIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("selected_count", a_iIndex.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD, a_UID, a_iIndex);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid under the repeat-selection command.
    /// </summary>
    public IEnumerator SendSelectBonusRewardAgain(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD_AGAIN);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD_AGAIN, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELECT_BONUS_REWARD_AGAIN, pForm, recvFunc));
    }

    /// <summary>
    /// Posts the uid under the gacha entrance command as a waitable coroutine.
    /// </summary>
    public IEnumerator SendEntranceGacha(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA, pForm, recvFunc));
    }
    /// <summary>
    /// Adds a level and a lucky flag to the uid for the event gacha entrance.
    /// </summary>
    public IEnumerator SendEntranceGachaEvent(long a_UID, int a_iLv, bool a_bLuck, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA_EVENT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("level", a_iLv.ToString());
        // bool.ToString() gives "True" or "False", and ToLower turns these into "true" or "false".
        // The same lowercase text is logged.
        pForm.AddField("islucky", a_bLuck.ToString().ToLower());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA_EVENT, a_UID, a_iLv, a_bLuck.ToString().ToLower());
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENTRANCE_GACHA_EVENT, pForm, recvFunc));
    }
    /// <summary>
    /// Converts the caller's zero-based box index to the value the form carries.
    /// </summary>
    public IEnumerator SendSelectGacha(long a_UID, int a_iSelectIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELECT_GACHA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // The index is shifted by one: selecting the first box (a_iSelectIndex 0) posts
        // box_index=1, and index 2 posts 3. The log receives the same shifted value.
        pForm.AddField("box_index", (a_iSelectIndex + 1).ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELECT_GACHA, a_UID, (a_iSelectIndex + 1));
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELECT_GACHA, pForm, recvFunc));
    }
    /// <summary>
    /// Tutorial variant of SendSelectGacha, with the same +1 shift on box_index.
    /// </summary>
    public IEnumerator SendSelectGachaTutorial(long a_UID, int a_iSelectIndex, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELECT_GACHA_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // As in the normal selection, index 0 is posted as box_index=1.
        pForm.AddField("box_index", (a_iSelectIndex + 1).ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELECT_GACHA_TUTORIAL, a_UID, (a_iSelectIndex + 1));
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELECT_GACHA_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid under the continue-gacha command.
    /// </summary>
    public IEnumerator SendContinueGacha(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CONTINUE_GACHA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CONTINUE_GACHA, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CONTINUE_GACHA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid under the exit-gacha command. The caller can yield on it before leaving
    /// the gacha flow.
    /// </summary>
    public IEnumerator SendExitGacha(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_EXIT_GACHA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_EXIT_GACHA, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_EXIT_GACHA, pForm, recvFunc));
    }
    /// <summary>
    /// Despite the method's name, this posts the SEND_SELECT_POINT_GACHA command with only the uid.
    /// </summary>
    public IEnumerator SendFriendGacha(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELECT_POINT_GACHA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELECT_POINT_GACHA, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELECT_POINT_GACHA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid and an int index chosen by the caller.
    /// </summary>
    public IEnumerator SendBuyJewel(long a_UID, int a_Index, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_BUY_JEWEL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("index", a_Index.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_BUY_JEWEL, a_UID, a_Index);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_BUY_JEWEL, pForm, recvFunc));
    }
    /// <summary>
    /// Records a store order with eleven values from the caller plus the uid. Every value is posted
    /// as given except a null error.
    /// </summary>
    public IEnumerator SendBuyJewelPrime31(long a_UID, int a_tableID, string a_productID, string a_orderPos, string a_contents, string a_price, int a_jewel, string a_countryCode, string a_transationState, string a_receipt, string a_error, Protocall.RecvFuncXML recvFunc)
    {
        // IsNullOrEmpty is true for both null and "", so the assignment only changes a null into
        // an empty string; an empty one is reassigned unchanged. After this step the error field
        // is never null.
        if(string.IsNullOrEmpty(a_error) == true)
        {
            a_error = string.Empty;
        }

        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INSERT_ORDER);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // table_id and jewel_client use WWWForm's int overload, which converts the number to text
        // itself, so no ToString is needed for them.
        pForm.AddField("table_id", a_tableID);
        pForm.AddField("product_id", a_productID);
        pForm.AddField("order_pos", a_orderPos);
        pForm.AddField("contents", a_contents);
        pForm.AddField("price", a_price);
        pForm.AddField("jewel_client", a_jewel);
        pForm.AddField("country_code", a_countryCode);
        pForm.AddField("transation_state", a_transationState);
        pForm.AddField("receipt", a_receipt);
        pForm.AddField("error", a_error);
        // Every argument, including the receipt and error text, is passed to the packet log.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER, a_UID, a_tableID, a_productID, a_orderPos, a_contents, a_price, a_jewel, a_countryCode, a_transationState, a_receipt, a_error);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER, pForm, recvFunc));
    }
    /// <summary>
    /// Same fields as the first order insert, but the last one is originalJson in place of error,
    /// under the Android purchase command.
    /// </summary>
    public IEnumerator SendBuyJewelPrime31AndroidPurchase(long a_UID, int a_tableID, string a_productID, string a_orderPos, string a_contents, string a_price, int a_jewel, string a_countryCode, string a_transationState, string a_receipt, string a_originalJson, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_PURCHASE_ANDROID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // As in the first order insert, the two int values use the int AddField overload.
        pForm.AddField("table_id", a_tableID);
        pForm.AddField("product_id", a_productID);
        pForm.AddField("order_pos", a_orderPos);
        pForm.AddField("contents", a_contents);
        pForm.AddField("price", a_price);
        pForm.AddField("jewel_client", a_jewel);
        pForm.AddField("country_code", a_countryCode);
        pForm.AddField("transation_state", a_transationState);
        pForm.AddField("receipt", a_receipt);
        pForm.AddField("originalJson", a_originalJson);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_PURCHASE_ANDROID, a_UID, a_tableID, a_productID, a_orderPos, a_contents, a_price, a_jewel, a_countryCode, a_transationState, a_receipt, a_originalJson);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_PURCHASE_ANDROID, pForm, recvFunc));
    }
    /// <summary>
    /// Android consume variant. It turns a null error into an empty string in the same way as the
    /// first order insert before posting.
    /// </summary>
    public IEnumerator SendBuyJewelPrime31AndroidConsume(long a_UID, int a_tableID, string a_productID, string a_orderPos, string a_contents, string a_price, int a_jewel, string a_countryCode, string a_transationState, string a_receipt, string a_error, Protocall.RecvFuncXML recvFunc)
    {
        // Only a null changes here. For example, an error of null is posted as an empty field, and
        // "timeout" is posted unchanged.
        if (string.IsNullOrEmpty(a_error) == true)
        {
            a_error = string.Empty;
        }

        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CONSUME_ANDROID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("table_id", a_tableID);
        pForm.AddField("product_id", a_productID);
        pForm.AddField("order_pos", a_orderPos);
        pForm.AddField("contents", a_contents);
        pForm.AddField("price", a_price);
        pForm.AddField("jewel_client", a_jewel);
        pForm.AddField("country_code", a_countryCode);
        pForm.AddField("transation_state", a_transationState);
        pForm.AddField("receipt", a_receipt);
        pForm.AddField("error", a_error);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CONSUME_ANDROID, a_UID, a_tableID, a_productID, a_orderPos, a_contents, a_price, a_jewel, a_countryCode, a_transationState, a_receipt, a_error);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CONSUME_ANDROID, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the license key command. The key itself comes back only through
    /// recvFunc.
    /// </summary>
    public IEnumerator SendReqAndroidLicenseKey(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_LICENSE_KEY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_LICENSE_KEY, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_LICENSE_KEY, pForm, recvFunc));
    }
    /// <summary>
    /// Posts a payload string and a product id to be checked, along with the uid.
    /// </summary>
    public IEnumerator SendReqAndroidIABPayloadCheck(long a_UID, string a_Payload, string a_ProductID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_PAYLOAD_CHECK);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("payload", a_Payload);
        pForm.AddField("product_id", a_ProductID);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_PAYLOAD_CHECK, a_UID, a_Payload, a_ProductID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ANDROID_PAYLOAD_CHECK, pForm, recvFunc));
    }
    /// <summary>
    /// Same field set as the order insert, posted under the order error command.
    /// </summary>
    public IEnumerator SendBuyJewelPrime31Error(long a_UID, int a_tableID, string a_productID, string a_orderPos, string a_contents, string a_price, int a_jewel, string a_countryCode, string a_transationState, string a_receipt, string a_error, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("table_id", a_tableID);
        pForm.AddField("product_id", a_productID);
        pForm.AddField("order_pos", a_orderPos);
        pForm.AddField("contents", a_contents);
        pForm.AddField("price", a_price);
        pForm.AddField("jewel_client", a_jewel);
        pForm.AddField("country_code", a_countryCode);
        pForm.AddField("transation_state", a_transationState);
        pForm.AddField("receipt", a_receipt);
        pForm.AddField("error", a_error);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR, a_UID, a_tableID, a_productID, a_orderPos, a_contents, a_price, a_jewel, a_countryCode, a_transationState, a_receipt, a_error);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_ERROR, pForm, recvFunc));
    }
    /// <summary>
    /// Same field set again, posted under the order cancel command.
    /// </summary>
    public IEnumerator SendBuyJewelPrime31Canel(long a_UID, int a_tableID, string a_productID, string a_orderPos, string a_contents, string a_price, int a_jewel, string a_countryCode, string a_transationState, string a_receipt, string a_error, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CANCEL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("table_id", a_tableID);
        pForm.AddField("product_id", a_productID);
        pForm.AddField("order_pos", a_orderPos);
        pForm.AddField("contents", a_contents);
        pForm.AddField("price", a_price);
        pForm.AddField("jewel_client", a_jewel);
        pForm.AddField("country_code", a_countryCode);
        pForm.AddField("transation_state", a_transationState);
        pForm.AddField("receipt", a_receipt);
        pForm.AddField("error", a_error);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CANCEL, a_UID, a_tableID, a_productID, a_orderPos, a_contents, a_price, a_jewel, a_countryCode, a_transationState, a_receipt, a_error);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INSERT_ORDER_CANCEL, pForm, recvFunc));
    }
    /// <summary>
    /// Sends a purchase log entry. This is the only sender with no recvFunc parameter.
    /// </summary>
    public IEnumerator SendOrderLog(long a_UID, string a_action, string a_reason, string a_productID, int a_productCount, string a_platform)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ORDER_LOG);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("action", a_action);
        pForm.AddField("reason", a_reason);
        pForm.AddField("product_id", a_productID);
        // product_count goes through the int AddField overload, so the number is converted without
        // a ToString call.
        pForm.AddField("product_count", a_productCount);
        pForm.AddField("platform", a_platform);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ORDER_LOG, a_UID, a_action, a_reason, a_productID, a_productCount, a_platform);
        // null is passed in place of a callback, since this method has none to forward.
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ORDER_LOG, pForm, null));
    }
    /// <summary>
    /// Posts the uid under the stamina purchase command as a waitable coroutine.
    /// </summary>
    public IEnumerator SendBuyStamina(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_BUY_STAMINA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_BUY_STAMINA, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_BUY_STAMINA, pForm, recvFunc));
    }
	/// <summary>
	/// Posts the uid under the inventory purchase command.
	/// </summary>
	public IEnumerator SendBuyInventory(long a_UID, Protocall.RecvFuncXML recvFunc)
	{
		WWWForm pForm = new WWWForm();
		string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_BUY_INVENTORY);
		pForm.AddField("cmd", strCmd);
		pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_BUY_INVENTORY, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_BUY_INVENTORY, pForm, recvFunc));
	}
    /// <summary>
    /// Posts SEND_BUY_FRIEND with the uid.
    /// </summary>
    public IEnumerator SendBuyFriendInventory(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_BUY_FRIEND);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_BUY_FRIEND, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_BUY_FRIEND, pForm, recvFunc));

    }
    /// <summary>
    /// Posts only the command. Notice requests carry no uid.
    /// </summary>
    public IEnumerator SendMainNoticeList(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_MAIN_NOTICE_LIST);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_MAIN_NOTICE_LIST);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_MAIN_NOTICE_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the command, requesting the full notice list rather than the main one.
    /// </summary>
    public IEnumerator SendAllNoticeList(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ALL_NOTICE_LIST);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ALL_NOTICE_LIST);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ALL_NOTICE_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts one notice_id, formatted from an int.
    /// </summary>
    public IEnumerator SendNoticeData(int a_iNoticeId, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("notice_id", a_iNoticeId.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_DATA, a_iNoticeId);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the command for the notice count.
    /// </summary>
    public IEnumerator SendNoticeCount(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_COUNT);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_COUNT);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_COUNT, pForm, recvFunc));
    }
    /// <summary>
    /// Posts a start index and a count. For example, startIndex=20 and count=10 are posted exactly
    /// as passed. These keys are camelCase, unlike the snake_case keys used elsewhere, and that
    /// exact spelling is what the server receives.
    /// </summary>
    public IEnumerator SendNoticePage(int a_iStartIndex, int a_iCount, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_PAGE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("startIndex", a_iStartIndex.ToString());
        pForm.AddField("count", a_iCount.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_PAGE, a_iStartIndex, a_iCount);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_NOTICE_PAGE, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the command for the banner list.
    /// </summary>
    public IEnumerator SendBannerList(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_BANNER_LIST);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_BANNER_LIST);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_BANNER_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts one banner_id as decimal text.
    /// </summary>
    public IEnumerator SendBannerData(int a_iBannerId, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_BANNER_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("banner_id", a_iBannerId.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_BANNER_DATA, a_iBannerId);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_BANNER_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the make-raid list command.
    /// </summary>
    public IEnumerator SendMakeRaidList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_MAKE_RAID_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_MAKE_RAID_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_MAKE_RAID_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the join-raid list command.
    /// </summary>
    public IEnumerator SendJoinRaidList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// a_iRideIndex is posted as raid_id together with the chosen pet_guid.
    /// </summary>
    public IEnumerator SendCreatRaid(long a_UID, int a_iRideIndex, long a_PetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CREATE_RAID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("raid_id", a_iRideIndex.ToString());
        pForm.AddField("pet_guid", a_PetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CREATE_RAID, a_UID, a_iRideIndex, a_PetGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CREATE_RAID, pForm, recvFunc));
    }
    /// <summary>
    /// Joins by room number: a_iRideRoomID is posted as room_id along with the pet guid.
    /// </summary>
    public IEnumerator SendJoinRaid(long a_UID, int a_iRideRoomID, long a_PetGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRideRoomID.ToString());
        pForm.AddField("pet_guid", a_PetGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID, a_UID, a_iRideRoomID, a_PetGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID, pForm, recvFunc));
    }
    /// <summary>
    /// Posts room_id only, with no uid, to fetch the raid room's data.
    /// </summary>
    public IEnumerator SendJoinRaidRoomInfo(int a_iRideRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("room_id", a_iRideRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_DATA, a_iRideRoomID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_JOIN_RAID_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid and room_id under the raid reward command.
    /// </summary>
    public IEnumerator SendRaidReward(long a_UID, int a_iRideRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_RAID_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRideRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_RAID_REWARD, a_UID, a_iRideRoomID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_RAID_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid and room_id under the raid jewel command.
    /// </summary>
    public IEnumerator SendRaidUseJewel(long a_UID, int a_iRideRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_USE_RAID_JEWEL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRideRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_USE_RAID_JEWEL, a_UID, a_iRideRoomID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_USE_RAID_JEWEL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the command. The project number comes back through recvFunc.
    /// </summary>
    public IEnumerator SendReqGCMProjectNumber(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_GCM_PROJECT_NUMBER);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_GCM_PROJECT_NUMBER);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_GCM_PROJECT_NUMBER, pForm, recvFunc));
    }
    /// <summary>
    /// Registers this device for push messages with the registration id the caller obtained. Device
    /// details are read from Unity's SystemInfo, and the push flags are fixed at registration.
    /// </summary>
    public IEnumerator SendGCMRegister(long a_UID, string a_kRegistrationID, Protocall.RecvFuncXML recvFunc)
    {
        // A fixed application name string is posted as appname. The version comes from
        // CurrentBundleVersion.
        string strAppName = "Prism Fantasia";
        string strAppVer = CurrentBundleVersion.version;
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("task", "register");
        pForm.AddField("appname", strAppName);
        pForm.AddField("appversion", strAppVer);
        // SystemInfo.deviceUniqueIdentifier is Unity's per-device identifier. It is separate from
        // m_deviceId, which this request does not post.
        pForm.AddField("deviceuid", SystemInfo.deviceUniqueIdentifier);
        pForm.AddField("registrationid", a_kRegistrationID);
        pForm.AddField("devicename", SystemInfo.deviceName);
        pForm.AddField("devicemodel", SystemInfo.deviceModel);
        // deviceversion is filled from strAppVer, so it carries the same value as appversion.
        pForm.AddField("deviceversion", strAppVer);
        // Push 알림 여부: enabled, disabled
        pForm.AddField("pushbadge", "enabled");
        // These three flags are always posted as "enabled" here. SendUpdatePushOptions is the
        // request that posts caller-chosen values for the same keys.
        pForm.AddField("pushalert", "enabled");
        pForm.AddField("pushsound", "enabled");
        // The uid is added after the device fields. Fields appear in the request body in the order
        // AddField is called.
        pForm.AddField("uid", a_UID.ToString());
        // The log records the registration id and uid, not the device details.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE, a_kRegistrationID, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.GCM_REGISTER_DEVICE, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the three push settings as the strings passed in. Nothing here checks them against the
    /// values used at registration.
    /// </summary>
    public IEnumerator SendUpdatePushOptions(long a_UID, string a_kPushBadge, string a_kPushAlert, string a_kPushSound, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_UPDATE_PUSH_OPTIONS);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("pushbadge", a_kPushBadge);
        pForm.AddField("pushalert", a_kPushAlert);
        pForm.AddField("pushsound", a_kPushSound);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_UPDATE_PUSH_OPTIONS, a_UID, a_kPushBadge, a_kPushAlert, a_kPushSound);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_UPDATE_PUSH_OPTIONS, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the one-day mission command.
    /// </summary>
    public IEnumerator SendOneDayMissionList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ONE_DAY_MISSION);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ONE_DAY_MISSION, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ONE_DAY_MISSION, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the accumulated mission command.
    /// </summary>
    public IEnumerator SendAccumMissionList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION, pForm, recvFunc));
    }
    /// <summary>
    /// An int mission id is posted as mission_guid.
    /// </summary>
    public IEnumerator SendMissionReward(long a_UID, int a_iGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_MISSION_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("mission_guid", a_iGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_MISSION_REWARD, a_UID, a_iGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_MISSION_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Uses the same mission_guid key as SendMissionReward, under the accumulated-reward command.
    /// </summary>
    public IEnumerator SendAccumulateMissionReward(long a_UID, int a_iGuid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("mission_guid", a_iGuid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION_REWARD, a_UID, a_iGuid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_ACCUM_MISSION_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the pet community reward command.
    /// </summary>
    public IEnumerator SendPetCommunityReward(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_REWARD, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the pet community status command.
    /// </summary>
    public IEnumerator SendPetCommunityIsReward(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_IS_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_IS_REWARD, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_PET_COMMNUNITY_IS_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under SEND_UPDATE_EVOLUTION_STONE_NEW.
    /// </summary>
    public IEnumerator SendUpdateEvolutionStoneNew(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_UPDATE_EVOLUTION_STONE_NEW);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_UPDATE_EVOLUTION_STONE_NEW, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_UPDATE_EVOLUTION_STONE_NEW, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the command. No user id is included.
    /// </summary>
    public IEnumerator SendToDayEventPopup(Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_TODAY_EVENT_POPUP);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_TODAY_EVENT_POPUP);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_TODAY_EVENT_POPUP, pForm, recvFunc));
    }
    //SEND_REQ_DOWN_IMAGE
    public IEnumerator SenddownImageList(Protocall.RecvFuncXML recvFunc)
    {
        // Posts only the SEND_REQ_DOWN_IMAGE command as a waitable coroutine.
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_DOWN_IMAGE);
        pForm.AddField("cmd", strCmd);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_DOWN_IMAGE);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_DOWN_IMAGE, pForm, recvFunc));
    }

    /// <summary>
    /// The tutorial requests from here through SendTutorialUpdate are void senders. They return
    /// before the server answers.
    /// </summary>
    public void SendTutorialStep(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the raid tutorial command.
    /// </summary>
    public void SendReqRaidTutorial(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_RAID_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_RAID_TUTORIAL, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_RAID_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the battle tutorial update command.
    /// </summary>
    public void SendUpdateBattleTutorial(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_UPDATE_BATTLE_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_UPDATE_BATTLE_TUTORIAL, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_UPDATE_BATTLE_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the multiplay tutorial update command.
    /// </summary>
    public void SendUpdateMultiPlayTutorial(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_UPDATE_MULTIPLAY_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_UPDATE_MULTIPLAY_TUTORIAL, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_UPDATE_MULTIPLAY_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the tutorial-done query command. The answer is available only in
    /// recvFunc.
    /// </summary>
    public void SendReqTutorialIsDone(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL_IS_DONE);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL_IS_DONE, a_UID);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_TUTORIAL_IS_DONE, pForm, recvFunc));
    }
	/// <summary>
	/// The step is a string and is posted unchanged under "step". The caller decides its format.
	/// </summary>
	public void SendTutorialUpdate(long a_UID, string a_kStep, Protocall.RecvFuncXML recvFunc)
	{
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_UPDATE_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("step", a_kStep);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_UPDATE_TUTORIAL, a_UID, a_kStep);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_UPDATE_TUTORIAL, pForm, recvFunc));
	}
    /// <summary>
    /// Iterator version for the tutorial gacha. It posts only the uid.
    /// </summary>
    public IEnumerator SendGachaTutorial(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_GACHA_TUTORIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_GACHA_TUTORIAL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_GACHA_TUTORIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Despite the method's name, this posts SEND_GACHA_NOTICE_LIST with the uid.
    /// </summary>
    public IEnumerator SendSNSList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_GACHA_NOTICE_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_GACHA_NOTICE_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_GACHA_NOTICE_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the raid tutorial reward command.
    /// </summary>
    public IEnumerator SendRaidTutorialReward(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_RAID_TUTORIAL_REWARD);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_RAID_TUTORIAL_REWARD, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_RAID_TUTORIAL_REWARD, pForm, recvFunc));
    }
    /// <summary>
    /// Bulk identify for items. An int kind is posted in place of an item guid.
    /// </summary>
    public IEnumerator SendIdentifyItemAll(long a_UID,int a_iKind, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_ALL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("kind", a_iKind.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_ALL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_ALL, pForm, recvFunc));
    }
    /// <summary>
    /// Bulk identify for the item book, filtered by the same int kind field.
    /// </summary>
    public IEnumerator SendIdentifyItemBookAll(long a_UID,int a_iKind, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK_ALL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("kind", a_iKind.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK_ALL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_ITEM_BOOK_ALL, pForm, recvFunc));
    }
    /// <summary>
    /// Bulk pet identify. It posts only the uid, with no kind field.
    /// </summary>
    public IEnumerator SendIdentifyPetAll(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_ALL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_ALL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_ALL, pForm, recvFunc));
    }
    /// <summary>
    /// Bulk pet book identify. Like the pet version, it posts only the uid.
    /// </summary>
    public IEnumerator SendIdentifyPetBookAll(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK_ALL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK_ALL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_PET_BOOK_ALL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid, the stored device id, an account id and a password under
    /// SEND_ADD_GARREZA_ACCOUNT.
    /// </summary>
    public IEnumerator SendAddGarrezaAccount(long a_UID, string a_kAg_ID, string a_kPass, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ADD_GARREZA_ACCOUNT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        // did comes from m_deviceId, so it is empty unless SetDeviceId has run.
        pForm.AddField("did", m_deviceId);
        pForm.AddField("ag_id", a_kAg_ID);        
        pForm.AddField("password", a_kPass);
        // The log receives a fixed mask in place of the password, so the real value appears only
        // in the form body.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ADD_GARREZA_ACCOUNT, a_UID, m_deviceId, a_kAg_ID, "******" );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ADD_GARREZA_ACCOUNT, pForm, recvFunc));
    }
    /// <summary>
    /// Posts no uid: did, ag_id and password are the only values after cmd.
    /// </summary>
    public IEnumerator SendLinkGarrezaAccount(string a_kAg_ID, string a_kPass, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_LINK_GARREZA_ACCOUNT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("did", m_deviceId);
        pForm.AddField("ag_id", a_kAg_ID);
        pForm.AddField("password", a_kPass);
        // As in the add-account request, the password is replaced by the mask in the log.
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_LINK_GARREZA_ACCOUNT, m_deviceId, a_kAg_ID, "******");
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_LINK_GARREZA_ACCOUNT, pForm, recvFunc));
    }
    /// <summary>
    /// Posts two ints, segment and step, with the uid under SEND_GARREZA_HELIUM_SYSTEM.
    /// </summary>
    public IEnumerator SendGarrezaHeliumSystem(long a_UID, int a_iSegment, int a_iStep, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_GARREZA_HELIUM_SYSTEM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("segment", a_iSegment.ToString());
        pForm.AddField("step", a_iStep.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_GARREZA_HELIUM_SYSTEM, a_UID, a_iSegment, a_iStep);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_GARREZA_HELIUM_SYSTEM, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only friend_uid, with no uid for the caller.
    /// </summary>
    public IEnumerator SendFriendEquipData(long a_FriendUID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_FRIEND_DATA);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("friend_uid", a_FriendUID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_FRIEND_DATA, a_FriendUID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_EQUIP_FRIEND_DATA, pForm, recvFunc));
    }
    /// <summary>
    /// The recommended id arrives as a string and is posted unchanged under recv_uid.
    /// </summary>
    public IEnumerator SendAddRecommend(long a_UID, string a_kRecommendUid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("recv_uid", a_kRecommendUid);
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND, a_UID, a_kRecommendUid );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the recommend count command.
    /// </summary>
    public IEnumerator SendAddRecommendCount(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND_COUNT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND_COUNT, a_UID );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ADD_RECOMMEND_COUNT, pForm, recvFunc));
    }
    /// <summary>
    /// User-mail counterpart of SendMailRemoveNew. It posts the same command with type USER.
    /// </summary>
    public IEnumerator SendInBoxRemoveNew(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("type", Protocall.LOG_TAG_MAIL_USER_GM.USER.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW, a_UID, string.Empty);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_MAIL_REMOVE_NEW, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under SEND_FRIEND_NEW.
    /// </summary>
    public IEnumerator SendFriendRemoveNew(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_FRIEND_NEW);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_FRIEND_NEW, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_FRIEND_NEW, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under SEND_INVITED_FRIEND_NEW.
    /// </summary>
    public IEnumerator SendRecvFriendRemoveNew(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_INVITED_FRIEND_NEW);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_INVITED_FRIEND_NEW, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_INVITED_FRIEND_NEW, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the friendly master list command.
    /// </summary>
    public IEnumerator SendFriendlyMasterList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_FRIENDLY_MASTER_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_FRIENDLY_MASTER_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_FRIENDLY_MASTER_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under SEND_REQ_MATERIAL_INVENTORY.
    /// </summary>
    public IEnumerator SendEnhanceMaterialsList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_MATERIAL_INVENTORY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_MATERIAL_INVENTORY, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_MATERIAL_INVENTORY, pForm, recvFunc));
    }
    /// <summary>
    /// Deletes one material by guid, posted as material_guid.
    /// </summary>
    public IEnumerator SendDeleteMaterials(long a_UID, long a_Guid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_DELETE_MATERIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("material_guid", a_Guid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_DELETE_MATERIAL, a_UID, a_Guid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_DELETE_MATERIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Sells one material, using the same material_guid key as the delete request.
    /// </summary>
    public IEnumerator SendSellMaterials(long a_UID, long a_Guid, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_SELL_MATERIAL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("material_guid", a_Guid.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_SELL_MATERIAL, a_UID, a_Guid);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_SELL_MATERIAL, pForm, recvFunc));
    }
    /// <summary>
    /// Posts only the uid under SEND_IDENTIFY_MATERIAL_ALL.
    /// </summary>
    public IEnumerator SendIdentifyMaterials(long a_UID,Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_IDENTIFY_MATERIAL_ALL);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_IDENTIFY_MATERIAL_ALL, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_IDENTIFY_MATERIAL_ALL, pForm, recvFunc));

    }
    /// <summary>
    /// Posts stage, equip page and a hide flag along with the uid.
    /// </summary>
    public IEnumerator SendCreateMultiRoomID(long a_UID, int a_iStageIndex, int a_iEquipPage, bool a_bHide, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_MULTI_ROOM_ID);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("stage_id", a_iStageIndex.ToString());
        pForm.AddField("equip_page", a_iEquipPage.ToString());
        // bool.ToString() is posted as is, so the value is "True" or "False".
        // SendEntranceGachaEvent lowercases its flag, but this request does not.
        pForm.AddField("hide", a_bHide.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_MULTI_ROOM_ID, a_UID, a_iStageIndex, a_iEquipPage, a_bHide );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_MULTI_ROOM_ID, pForm, recvFunc));
    }
    /// <summary>
    /// Posts a room id with the uid and equip page under the create-room command.
    /// </summary>
    public IEnumerator SendCreateMultiRoom(long a_UID, int a_iRoomID, int a_iEquipPage, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CREATE_MULTI_ROOM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomID.ToString());
        pForm.AddField("equip_page", a_iEquipPage.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CREATE_MULTI_ROOM, a_UID, a_iRoomID, a_iEquipPage);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CREATE_MULTI_ROOM, pForm, recvFunc));
    }
    /// <summary>
    /// Posts the uid under the multi room list command.
    /// </summary>
    public IEnumerator SendMultiRoomList(long a_UID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_LIST, a_UID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Joins with the same room_id and equip_page keys as SendCreateMultiRoom, under
    /// SEND_JOIN_MULTI_ROOM_CLIENT.
    /// </summary>
    public IEnumerator SendJoinMultiRoom(long a_UID, int a_iRoomID, int a_iEquipPage, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_JOIN_MULTI_ROOM_CLIENT);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomID.ToString());
        pForm.AddField("equip_page", a_iEquipPage.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_JOIN_MULTI_ROOM_CLIENT, a_UID, a_iRoomID, a_iEquipPage);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_JOIN_MULTI_ROOM_CLIENT, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid and room_id under the exit command.
    /// </summary>
    public IEnumerator SendExitMultiRoom(long a_UID, int a_iRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_EXIT_MULTI_ROOM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_EXIT_MULTI_ROOM, a_UID, a_iRoomID );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_EXIT_MULTI_ROOM, pForm, recvFunc));
    }
    /// <summary>
    /// Posts room_id only, with no uid, to list the users in a room.
    /// </summary>
    public IEnumerator SendMultiRoomUserList(int a_iRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_USER_LIST);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("room_id", a_iRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_USER_LIST, a_iRoomID );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_MULTI_ROOM_USER_LIST, pForm, recvFunc));
    }
    /// <summary>
    /// Despite the method's name, this posts SEND_REQ_END_MULTI_PLAY with room_id only.
    /// </summary>
    public IEnumerator SendMultiRoomStart(int a_iRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_END_MULTI_PLAY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("room_id", a_iRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_END_MULTI_PLAY, a_iRoomID );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_END_MULTI_PLAY, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid and room_id under SEND_ENTRANCE_MULTI_PLAY.
    /// </summary>
    public IEnumerator SendEntranceMultiPlay(long a_UID, int a_iRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_ENTRANCE_MULTI_PLAY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_ENTRANCE_MULTI_PLAY, a_UID, a_iRoomID );
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_ENTRANCE_MULTI_PLAY, pForm, recvFunc));
    }
    /// <summary>
    /// Posts uid and room_id under the cancel command.
    /// </summary>
    public IEnumerator SendCancelMultiRoom(long a_UID, int a_iRoomID, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_CANCEL_MULTI_ROOM);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomID.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_CANCEL_MULTI_ROOM, a_UID, a_iRoomID);
        yield return StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_CANCEL_MULTI_ROOM, pForm, recvFunc));
    }
    /// <summary>
    /// The only multi-room request here that is void. It starts the send and returns, so a caller
    /// cannot yield on it.
    /// </summary>
    public void SendClearMulti(long a_UID, int a_iRoomId, Protocall.RecvFuncXML recvFunc)
    {
        WWWForm pForm = new WWWForm();
        string strCmd = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_REQ_CLEAR_MULTI_PLAY);
        pForm.AddField("cmd", strCmd);
        pForm.AddField("uid", a_UID.ToString());
        pForm.AddField("room_id", a_iRoomId.ToString());
        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_REQ_CLEAR_MULTI_PLAY, a_UID, a_iRoomId);
        StartCoroutine(m_protoCall.SendMsg(MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer, Protocall.SEND_NET_CMD.SEND_REQ_CLEAR_MULTI_PLAY, pForm, recvFunc));
    }
}
