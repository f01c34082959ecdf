/*
 * Runs the startup scene. A maintenance request returns the server bundle version and the server
 * addresses, and the bundle version is checked against it. A chain of network callbacks then sets
 * up the device id, the account and the tutorial step, with each Ret handler calling the next Send
 * only on success. The resource check downloads the version file and the hash tables, hashes each
 * listed local file and queues every folder's missing files, or that folder's zip when every one
 * of its files is missing. Downloads run one at a time, sharing _www, m_fFileSaveProgress and
 * _downloadFail with Update and with their callers. DownloadComplete then changes scene, either
 * directly or after loading the user's data, stamina, inventories, equipment and stones in
 * sequence.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Jboy;
using SmartAir;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// A MonoBehaviour whose inspector fields bind the scene's dialogs and buttons; Unity calls Awake,
/// Start and Update, while the On...Btn and On...Ani handlers are not called anywhere in this
/// class.
/// </summary>
public class DownProgress : UnityEngine.MonoBehaviour
{
    //Dialog
    public AfDialogDataDownLoad m_kDialogDataDownLoad;
    /// <summary>
    /// Confirmation box shown before downloading when this is not a tutorial update; its OK button
    /// starts the download dialog.
    /// </summary>
    public AfDialogDataDownLoadMsgBox m_kDialogMsgBox;

	/// <summary>
	/// Backdrop shown by CheckMaintenance and deactivated once the download dialog's show animation
	/// finishes.
	/// </summary>
	public AfDialogMain			m_kDialogMain;
    /// <summary>
    /// Maintenance dialog; it is shown for server errors and for any failed download, and closing
    /// it restarts the whole startup check.
    /// </summary>
    public AfDialog m_kDialogMaintenance;
    /// <summary>
    /// Version-mismatch dialog; its OK button quits the application, so a mismatched bundle never
    /// gets past this scene.
    /// </summary>
    public AfDialog m_kDialogVerInfo;
    /// <summary>
    /// Account-link dialog; it returns the mail and password through the delegate set in
    /// ShowDialogAccount.
    /// </summary>
    public AfDialogAccount m_kDialogAccount;

    /// <summary>
    /// The three nickname edit-box objects are each null-checked when shown or hidden, but
    /// OnEditBoxOkBtn reads EditBox directly.
    /// </summary>
    public GameObject AImgLabel_EditBoxBG;
    public GameObject EditBox;
    public GameObject ABtnLabel_EditBoxOk;

    /// <summary>
    /// Tap target that begins the resource check; it appears once the account and tutorial state
    /// are known.
    /// </summary>
    public GameObject m_kStartImg;

    /// <summary>
    /// Opens the account-link dialog; ShowAccountBtn ignores the call when this is unassigned.
    /// </summary>
    public GameObject m_kAccountBtn;

    /// <summary>
    /// Request of the ServerFileDownload call in progress; it is null between downloads, and Update
    /// reads it to fill the progress bar.
    /// </summary>
    private WWW _www;

	/// <summary>
	/// Saving progress of the current file, from 0 to 1; each download resets it to 0, and the XML,
	/// chunked and zip savers raise it as they write.
	/// </summary>
	private float m_fFileSaveProgress = 0f;
	/// <summary>
	/// True only while DownLoadResources runs, so the progress bar moves only during the main file
	/// download and not during the hash-table or texture fetches.
	/// </summary>
	private bool m_bResourcesLoad = false;

    /// <summary>
    /// Reset at the start of every ServerFileDownload and set when its request ended with an error;
    /// callers read it right after yielding on that download.
    /// </summary>
    private bool _downloadFail = false;
    /// <summary>
    /// True for a new device or account, or when the tutorial is not finished; it selects the
    /// tutorial hash tables and stops DownloadComplete from saving the new VerInfo.
    /// </summary>
    private bool _tutorialDownload = false;

    /// <summary>
    /// Local root for every downloaded file; the trailing slash lets file names and hash-table
    /// paths be appended directly.
    /// </summary>
    private string m_DataPath = string.Empty;

	/// <summary>
	/// Local copies of the hash tables and of the version file, set in Awake; the server versions
	/// below are downloaded over them.
	/// </summary>
	private string m_HashDataPath = string.Empty;
	private string m_HashDataPathZip = string.Empty;
	private string m_HashDataPathForTutorial = string.Empty;
	private string m_HashDataPathForTutorialZip = string.Empty;
    private string m_HashDataPathTextures = string.Empty;
    private string m_HashDataPathTexturesZip = string.Empty;
    private string m_HashDataPathLoadingTextures = string.Empty;
    private string m_VerInfoDataPath = string.Empty;

    /// <summary>
    /// Server addresses of the same files, built from g_svDataRoot once the maintenance reply
    /// arrives; they stay empty until then.
    /// </summary>
    private string m_HashDataPath_SV = string.Empty;
    private string m_HashDataPathZip_SV = string.Empty; 
    private string m_HashDataPathForTutorial_SV = string.Empty; 
    private string m_HashDataPathForTutorialZip_SV = string.Empty;
    private string m_HashDataPathTextures_SV = string.Empty; 
    private string m_HashDataPathTexturesZip_SV = string.Empty; 
    private string m_HashDataPathLoadingTextures_SV = string.Empty; 
    private string m_VerInfoDataPath_SV = string.Empty;

    #region NewDownload

    /// <summary>
    /// Number of files needing download in each folder (keyed by pathName), filled by
    /// CalculateRealTotalFileCount; each pass clears it first, because the texture and hash-table
    /// passes share it.
    /// </summary>
    private Dictionary<string, int> _downloadTotalCountPerPath = new Dictionary<string, int>();
    /// <summary>
    /// Entries DownLoadResources fetches; they come from either the per-file lists or the
    /// per-folder zip lists.
    /// </summary>
    private List<FileHashInfo> _downloadList = new List<FileHashInfo>();
    /// <summary>
    /// Loading-texture entries that are missing or changed, kept only while DownLoadingTexture
    /// chooses which of them to fetch.
    /// </summary>
    private List<FileHashInfo> _downloadTextureList = new List<FileHashInfo>();

    #endregion

    // Bundle Version
    private string m_kVersion = string.Empty;

    // Server Version
    private bool m_bShowVerInfo = false;
    /// <summary>
    /// The hide-animation callbacks check this flag and act only when the dialog was really closed,
    /// not when the show animation ends.
    /// </summary>
    private bool m_bShowMaintenance = false;

    /// <summary>
    /// Stays false until the first maintenance reply has been checked; while false, a bundle newer
    /// than the server makes CheckServerVersion ask again, now using the server address from that
    /// reply.
    /// </summary>
    private bool _receivedServerUrl = false;

    /// <summary>
    /// Nickname held between SendChangeNickName and its reply, so the name is stored locally only
    /// once the server accepts it.
    /// </summary>
    string m_kNickName = string.Empty;

    /// <summary>
    /// Makes sure the global data object exists before anything uses it, then builds every local
    /// file path under the persistent data folder.
    /// </summary>
    void Awake()
    {
        // The device is kept awake so the screen does not sleep during long downloads.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
		// Uses an existing AfGlobalData object if one is found; otherwise a new one is made from
		// the prefab.
		GameObject avatarGo = GameObject.Find("AfGlobalData");

		if(avatarGo == null)
		{
			avatarGo = Resources.Load("Prefabs/AfGlobalData") as GameObject;
			GameObject ins = UnityEngine.Object.Instantiate(avatarGo) as GameObject;
			// Renamed because Unity appends "(Clone)" to instantiated objects, which would stop
			// later Find("AfGlobalData") calls from matching it.
			ins.name = "AfGlobalData";
		}
	
		// Example: with a persistent path of /app, this gives /app/Data/, and the hash table
		// becomes /app/Data/FileHashTableA.xml.
		m_DataPath = Application.persistentDataPath + "/Data/";

		m_HashDataPath = m_DataPath + "FileHashTableA.xml";
		m_HashDataPathZip = m_DataPath + "FileHashTableAZ.xml";
		m_HashDataPathForTutorial = m_DataPath + "FileHashTableAT.xml";
		m_HashDataPathForTutorialZip = m_DataPath + "FileHashTableATZ.xml";
		m_HashDataPathTextures = m_DataPath + "TexturesFileHashTable.xml";
		m_HashDataPathTexturesZip = m_DataPath + "TexturesFileHashTableZ.xml";
        m_HashDataPathLoadingTextures = m_DataPath + "DownLoadingTexturesFileHashTable.xml";        
        m_VerInfoDataPath = m_DataPath + "VerInfo.xml";
    }

    /// <summary>
    /// Clears the pause key and starts the looping music (unless the saved option turns it off),
    /// then starts the maintenance check.
    /// </summary>
    void Start()
    {
        // PauseDate 지우기
        PlayerPrefsManager.DeleteKey("PauseDate");

        // BGM - 계속 재생
        if (PlayerPrefsManager.HasKey("Option_BGM"))
        {
            // The default value is the "on" setting, so a key holding an unexpected value still
            // decides playback only by comparison with eGSO_On.
            int iBGM = PlayerPrefsManager.GetInt("Option_BGM", eGameSoundOption.eGSO_On);
            if (iBGM == eGameSoundOption.eGSO_On)
            {
                AudioSource audioSource = this.gameObject.GetComponent<AudioSource>();
                audioSource.loop = true;
                audioSource.Play();
            }
        }
        else
        {
            // No saved option means music plays, which matches the default that CheckOption writes
            // later.
            AudioSource audioSource = this.gameObject.GetComponent<AudioSource>();
            audioSource.loop = true;
            audioSource.Play();
        }

        CheckMaintenance();
    }

    /// <summary>
    /// Splits the bar evenly between network progress and saving progress. Example: network 0.8 and
    /// saving 0.25 give 0.4 + 0.125 = 0.525.
    /// </summary>
    void Update () 
    {
		if(m_bResourcesLoad && _www != null && string.IsNullOrEmpty(_www.error))
		{
			m_kDialogDataDownLoad.SetProgressBar((_www.progress * 0.5f) + (m_fFileSaveProgress * 0.5f));
		}
    }

    #region Server Version Check

    /// <summary>
    /// Resets the screen to the main backdrop with every dialog and button hidden, then asks the
    /// server whether it is under maintenance; closing the maintenance dialog calls this again.
    /// </summary>
    private void CheckMaintenance()
    {
        // The alpha is forced back to 1, because the main dialog's tween may have faded it during
        // an earlier attempt.
        m_kDialogMain.SetActive(true);
        m_kDialogMain.gameObject.GetComponent<UIPanel>().alpha = 1.0f;
        m_kDialogMain.LoadImg();
        m_kStartImg.SetActive(false);
        m_kAccountBtn.SetActive(false);
        m_kDialogAccount.SetActive(false);
        m_kDialogDataDownLoad.SetActive(false);
        m_kDialogMsgBox.SetActive(false);

        m_kDialogMaintenance.SetActive(false);
        m_kDialogVerInfo.SetActive(false);

        StartCoroutine(SendMaintenance());
    }

    /// <summary>
    /// Posts the command number and the bundle version. A success reply carrying a "path" object
    /// sets the server addresses and moves on to the version check; any other reply, or a network
    /// error, shows the maintenance dialog.
    /// </summary>
    IEnumerator SendMaintenance()
    {
        WWWForm form = new WWWForm();
        
        string cmdString = System.Convert.ToString((int)Protocall.SEND_NET_CMD.SEND_MAINTENANCE);
        form.AddField("cmd", cmdString);
        form.AddField("version", CurrentBundleVersion.version);

        MonoSingletonPersistent<AFServerLog>.Instance.PacketLog(true, Protocall.SEND_NET_CMD.SEND_MAINTENANCE,
                            CurrentBundleVersion.version);

        // Built from the current g_svServerUrl, which a success reply replaces, so a second call
        // goes to the address returned by the first.
        string url = MonoSingletonPersistent<AfGlobalData>.Instance.g_svServerUrl + "Maintenance.php";
        using (WWW www = new WWW(url, form))
        {
            // Yielding on the request suspends the coroutine until it finishes, whether it
            // succeeded or failed.
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                string JBoyData = www.text.Trim();
                JsonTree jTree = JsonTree.ReadTree(JBoyData);
                JsonObject jObj = jTree.AsObject;

                // A missing or non-numeric "ret" field breaks parsing before any branch is
                // reached.
                int Result = (int)jObj["ret"].AsNumber;
                if (Result == Defines.kRetSuccess)
                {
                    m_kVersion = jObj["version"].AsString;

                    // A success reply without a path object is handled as maintenance and shown
                    // with the default description text.
                    if (jObj["path"].IsObject)
                    {
                        MonoSingletonPersistent<AfGlobalData>.Instance.g_svServerUrl = jObj["path"].AsObject["url"].AsString;
                        // The game and push addresses are the new base address plus the fixed
                        // script names kept in AfGlobalData.
                        MonoSingletonPersistent<AfGlobalData>.Instance.g_svGameServer = MonoSingletonPersistent<AfGlobalData>.Instance.g_svServerUrl + MonoSingletonPersistent<AfGlobalData>.Instance.g_svGamePhp;
                        MonoSingletonPersistent<AfGlobalData>.Instance.g_svPushServer = MonoSingletonPersistent<AfGlobalData>.Instance.g_svServerUrl + MonoSingletonPersistent<AfGlobalData>.Instance.g_svPushPhp;

                        // The "multi" field is stored as the first socket server IP.
                        MonoSingletonPersistent<AfGlobalData>.Instance.g_socketServerIP1 = jObj["path"].AsObject["multi"].AsString;

                        MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot = jObj["path"].AsObject["data"].AsString;

                        // The data root is joined to each file name with no separator, so it must
                        // carry its own trailing slash.
                        m_HashDataPath_SV = string.Format("{0}FileHashTableA.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathZip_SV = string.Format("{0}FileHashTableAZ.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathForTutorial_SV = string.Format("{0}FileHashTableAT.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathForTutorialZip_SV = string.Format("{0}FileHashTableATZ.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathTextures_SV = string.Format("{0}TexturesFileHashTable.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathTexturesZip_SV = string.Format("{0}TexturesFileHashTableZ.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_HashDataPathLoadingTextures_SV = string.Format("{0}DownLoadingTexturesFileHashTable.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);
                        m_VerInfoDataPath_SV = string.Format("{0}VerInfo.xml", MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot);

                        // CheckServerVersion runs before the flag is set, so on the first reply a
                        // bundle newer than the server leads to one more maintenance request
                        // rather than the mismatch dialog.
                        CheckServerVersion();
                        _receivedServerUrl = true;
                    }
                    else
                    {
                        // The default maintenance text is used here because the reply carries no
                        // reason of its own.
                        ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
                    }
                }
                else
                {
                    // The server's reason string is shown exactly as received.
                    string reason = jObj["reason"].AsString;
                    ShowMaintenance(reason);
                }
            }
            else if(!string.IsNullOrEmpty(www.error.Trim()))
            {
                ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);

                MonoSingletonPersistent<AFServerLog>.Instance.EventLog(url, www.error.Trim());
                yield break;
            }
        }
    }

    /// <summary>
    /// Logs both versions and compares them with System.Version. Example: bundle 1.2.0 against
    /// server 1.2.0 gives 0 and continues to SendCountry; 1.1.0 against 1.2.0 gives -1 and shows
    /// the mismatch dialog.
    /// </summary>
    private void CheckServerVersion()
    {
        MonoSingletonPersistent<AFServerLog>.Instance.EventLog(string.Format("CurrentBundleVersion: {0}  ServerBundleVersion: {1}",
                                                CurrentBundleVersion.version, m_kVersion));
        // System.Version throws on a string it cannot parse, and it treats missing parts as lower,
        // so "1.2" compares below "1.2.0" rather than equal.
        System.Version bundleV = new System.Version(CurrentBundleVersion.version);
        System.Version serverV = new System.Version(m_kVersion);

        int ret = bundleV.CompareTo(serverV);
        switch(ret)
        {
            // Equal versions go on to the country request, which starts the login chain.
            case 0:
            {
                SendCountry();
            }
            break;
            // Bundle newer than server: the first time, the request is repeated against the server
            // address just received; after that, the mismatch dialog is shown.
            case 1:
            {
                if (_receivedServerUrl)
                {
                    ShowNotMatchVersion();
                }
                else
                {
                    MonoSingletonPersistent<AFServerLog>.Instance.EventLog("Change Server URL");
                    StartCoroutine(SendMaintenance());
                }
            }
            break;
            // Bundle older than the server: the player can only quit.
            case -1:
            {
                ShowNotMatchVersion();
            }
            break;
        }
    }

    /// <summary>
    /// Sets the flag before playing the show tween, so the animation-finished callback ignores the
    /// end of this show animation.
    /// </summary>
    private void ShowMaintenance(string a_kDesc)
    {
        m_bShowMaintenance = true;

        m_kDialogMaintenance.SetActive(true);
        // The description goes to the label under the child named "Label_Desc"; the dialog's
        // layout must keep that child name.
        m_kDialogMaintenance.transform.FindChild("Label_Desc").gameObject.GetComponentInChildren<UILabel>().text = a_kDesc;
        m_kDialogMaintenance.GetComponent<TweenScale>().Play(true);
        // The global fade is turned off so the dialog is not covered.
        MonoSingletonPersistent<AfGlobalUI>.Instance.SetFadeActive(false);
    }

    /// <summary>
    /// Clears the flag first, so the callback that fires when the reverse tween ends does the
    /// cleanup.
    /// </summary>
    private void HideMaintenance()
    {
        m_bShowMaintenance = false;

        m_kDialogMaintenance.GetComponent<TweenScale>().Play(false);
    }

    void OnMaintenanceOkBtn()
    {
        HideMaintenance();
    }

    /// <summary>
    /// Runs when either direction of the scale tween ends; only after a hide does it deactivate the
    /// dialog and restart the whole startup check.
    /// </summary>
    void OnFinishedMaintenanceHideAni()
    {
        if (m_bShowMaintenance)
            return;

        m_kDialogMaintenance.SetActive(false);

        CheckMaintenance();
    }
     
    #endregion

    #region Login & LoadResources

    /// <summary>
    /// Country EU Server
    /// </summary>
    private void SendCountry()
    {
        // Requests the player's country; RetCountry continues the chain.
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendCountry(
                                                                RetCountry);
    }

    /// <summary>
    /// Stores the country code and moves on to the device id; a failed reply ends the chain and
    /// leaves the screen as it is.
    /// </summary>
    private void RetCountry(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            int iCountry = (int)jObj["code"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_iCountryType = iCountry;

            CheckDeviceID();
        }
    }

    /// <summary>
    /// With a stored did this logs in with it; otherwise the install is treated as new and goes
    /// through the tutorial account-creation path.
    /// </summary>
    private void CheckDeviceID()
    {
        if (PlayerPrefsManager.HasKey("did"))
        {
            string did = PlayerPrefsManager.GetString("did");
            MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SetDeviceId(did);

            SendDeviceID();
        }
        else
        {
            // Every saved preference is wiped before a new id is made, so options such as
            // Option_BGM go back to their defaults when CheckOption runs later.
            PlayerPrefsManager.DeleteAll();

            // A new device always downloads the tutorial resource set first.
            _tutorialDownload = true;
            SendCreateDID();
        }
    }

    #region [Tutorial]: Create UUID
    private void SendCreateDID()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendCreateDID(
                                                                RetCreateDID);
    }

    /// <summary>
    /// Saves the new did at once, so a later start takes the stored-did branch, then creates the
    /// account for it.
    /// </summary>
    private void RetCreateDID(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            string did = jObj["did"].AsString;

            PlayerPrefsManager.SetString("did", did);
            PlayerPrefsManager.Save();

            MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SetDeviceId(did);
            // Creates the account only after the did is both saved and set on the network object,
            // so the request carries it.
            SendCreateAccount();
        }
    }
    #endregion

    #region [Tutorial]: Create Account
    private void SendCreateAccount()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendCreateAccountTutorial(
                                                                RetCreateAccount);
    }

    /// <summary>
    /// Stores the new uid and the optional ticket, then waits for the start tap. A failure shows
    /// the account-error box, whose OK button retries account creation.
    /// </summary>
    private void RetCreateAccount(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            string uid = jObj["uid"].AsString;
            // smart air
            SmartAirPlugin.uiid = uid;

            // The uid arrives as a string and is parsed to long; a non-numeric value throws here.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID = long.Parse(uid);

            // The ticket is optional and is set only when the reply contains it.
            if (jObj.Contains("ticket"))
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.ticket = jObj["ticket"].AsString;

            // A new account skips the tutorial-type and tutorial-done queries and goes straight to
            // the start screen.
            ShowStartImg(true);
            ShowAccountBtn(true);
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;

            string kMsgBox = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kAccountError;
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBox, SendCreateAccount);
        }
    }
    #endregion

    /// <summary>
    /// Logs in with the did already set on the network object.
    /// </summary>
    private void SendDeviceID()
    {
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendDeviceID(
                                                                RetDeviceID);
    }

    /// <summary>
    /// On success this stores the uid and the optional ticket, then asks for the tutorial step; on
    /// failure it recreates the account for the existing did.
    /// </summary>
    private void RetDeviceID(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            string uid = jObj["uid"].AsString;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID = long.Parse(uid);
            // smart air
            SmartAirPlugin.uiid = uid;

            if (jObj.Contains("ticket"))
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.ticket = jObj["ticket"].AsString;

            SendTutorialType();
        }
        else
        {
            // 깔린 어플은 되고 PlayerPref는 날리면 Did는 존재하나 Account는 없는 상태가 됨
            // 이때는 계정 생성을 다시 하게 한다.
            SendCreateAccount();
            // Set after the request is sent, which works because its reply arrives later through
            // the callback; the recreated account then uses the tutorial resource set.
            _tutorialDownload = true;
        }
    }

    #region Tutorial
    /// <summary>
    /// Asks the server which tutorial step this uid has reached.
    /// </summary>
    private void SendTutorialType()
    {
        long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialStep(
                                                                lUID,
                                                                RetTutorialType);
    }

    /// <summary>
    /// Turns the step string into a tutorial enum. The nickname step asks for a name before
    /// anything else; any step other than eEnd selects the tutorial download, and both of those
    /// paths go on to the tutorial-done query.
    /// </summary>
    private void RetTutorialType(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            string step = jObj["step"].AsString;
            // The step string is mapped by the utility's GetTutorialStep.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStep(step);
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eNickName)
            {
                // Tables are loaded here because this branch returns before DownloadComplete, the
                // other place that loads them, and the messages shown next come from the output
                // string table.
                MonoSingletonPersistent<AfGlobalData>.Instance.LoadTable();
                ShowNickNameMsg();
                return;
            }

			// Only eEnd counts as finished; every other step, including intro and battle,
			// downloads the tutorial set.
			if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnd)
            {
                _tutorialDownload = false;
            }
            else
            {
                _tutorialDownload = true;
            }

            SendReqTutorialIsDone();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;            
        }
    }

#endregion // Tutorial

	/// <summary>
	/// Joins two output strings with a line break; the box's OK button opens the nickname edit box.
	/// </summary>
	private void ShowNickNameMsg()
	{
		string kMsgBox1 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10042);
		string kMsgBox2 = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10043);
		string kMsgBox = kMsgBox1 + '\n';
		kMsgBox += kMsgBox2;
		MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBox, ShowEditBox);
	}

	#region Edit Box

	/// <summary>
	/// Shows the three edit-box parts and fills their labels from the string and word tables; each
	/// part is skipped when unassigned.
	/// </summary>
	void ShowEditBox()
	{
		if (AImgLabel_EditBoxBG != null)
		{
			AImgLabel_EditBoxBG.SetActive(true);

			UILabel label = AImgLabel_EditBoxBG.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10021);
				label.text = kString;
			}
		}

		if (EditBox != null)
		{
			EditBox.SetActive(true);

			UILabel label = EditBox.GetComponentInChildren<UILabel>();
			if (label != null)
			{
				// The input label is emptied, so text from an earlier attempt is not sent again.
				label.text = string.Empty;
			}
		}

		if (ABtnLabel_EditBoxOk != null)
		{
			ABtnLabel_EditBoxOk.SetActive(true);

			UILabel label = ABtnLabel_EditBoxOk.GetComponentInChildren<UILabel>();
			if (label != null)
			{
                string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputWordTable.GetOutputWords(26);
                label.text = kString;
			}
		}
	}

	/// <summary>
	/// Hides all three parts; it is called once the server accepts the name.
	/// </summary>
	public void HideEditBox()
	{
		if (AImgLabel_EditBoxBG != null)
		{
			AImgLabel_EditBoxBG.SetActive(false);
		}

		if (EditBox != null)
		{
			EditBox.SetActive(false);
		}

		if (ABtnLabel_EditBoxOk != null)
		{
			ABtnLabel_EditBoxOk.SetActive(false);
		}
	}

	/// <summary>
	/// Checks, in order: the name is not empty, it is at most 8 characters, and it passes the
	/// NG-word table. Each failure shows its own message and keeps the box open for another try.
	/// </summary>
	void OnEditBoxOkBtn()
	{
		UILabel label = EditBox.GetComponentInChildren<UILabel>();

		if (label == null)
			return;

		string nickName = label.text;

		if (string.IsNullOrEmpty(nickName))
		{
			string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10007);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kString);
			return;
		}

		// The length counts .NET chars: "abcdefgh" (8) passes and "abcdefghi" (9) is rejected.
		if (nickName.Length > 8)
		{
			string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10237);
			MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kString);
			return;
		}

        // NG 닉네임 체크
        if (!MonoSingletonPersistent<AfNGWordTable>.Instance.CheckNGWord(nickName, false))
        {
            // CheckNGWord returning false means the name is rejected.
            string kString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kOutputStringTable.GetOutputString(10186);
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kString);
            return;
        }

        // Only a name that passed all three checks reaches the server.
        SendChangeNickName(nickName);
	}

	#endregion

    #region Change NickName

    /// <summary>
    /// Keeps the name so that RetChangeNickName can store it once the server accepts it.
    /// </summary>
    private void SendChangeNickName(string a_kNickName)
    {
        m_kNickName = a_kNickName;

        long lUID = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChangeNickName(
                                                                lUID, a_kNickName,
                                                                RetChangeNickName);
    }

    /// <summary>
    /// On success, hides the edit box, stores the name locally and marks the tutorial as finished
    /// on the server; a failure leaves the box open.
    /// </summary>
    private void RetChangeNickName(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            HideEditBox();

            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = m_kNickName;
            // The nickname is the last tutorial step, so accepting it moves the account straight
            // to eEnd.
            SendTutorialUpdateEnd();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
    #endregion
    #region Tutorial End
    /// <summary>
    /// Sends the string form of eEnd as the new step.
    /// </summary>
    private void SendTutorialUpdateEnd()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        string tutorialStep = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStepString(eTutorialType.eEnd);
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialUpdate(
                                                                lUid, tutorialStep,
                                                                RetTutorialUpdateEnd);
    }

    /// <summary>
    /// On success, sets the local step to eEnd and clears the inventory manager, then asks which
    /// tutorials are done.
    /// </summary>
    private void RetTutorialUpdateEnd(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType = eTutorialType.eEnd;
            // The inventory is emptied here, and the user-data chain loads it again for steps that
            // go through SendUserData.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.RemoveAll();

            SendReqTutorialIsDone();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
    #endregion // Tutorial End

    #region Tutorial is Done
    /// <summary>
    /// Asks which individual tutorials are complete; it is reached both from the tutorial-type
    /// reply and from the end of the nickname flow.
    /// </summary>
    private void SendReqTutorialIsDone()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendReqTutorialIsDone(
                                                                lUid,
                                                                RetReqTutorialIsDone);
    }

    /// <summary>
    /// Stores the raid, start-battle and multiplay completion flags, then either starts the
    /// resource check at once during a tutorial update or shows the start screen.
    /// </summary>
    private void RetReqTutorialIsDone(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneRaidTutorial = jObj["raid_done"].AsBoolean;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial = jObj["battle_done"].AsBoolean;
			MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneMultiPlayTutorial = jObj["multiplay_done"].AsBoolean;

			// The skill tutorial counts as done whenever the start tutorial is done; a false value
			// does not clear it.
			if(MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneStartTutorial == true)
			{
				MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_isDoneSkillTutorial = true;
			}

            // During a tutorial update no tap is waited for; the resource check starts straight
            // away.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bTutorialUpdate)
            {
                StartCoroutine(this.CheckResouceVersion());
            }
            else
            {
                ShowStartImg(true);
                ShowAccountBtn(true);
            }
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
    #endregion // Tutorial is Done

    /// <summary>
    /// Showing activates the image and plays its alpha tween forward; hiding only deactivates it.
    /// </summary>
    private void ShowStartImg(bool a_bShow)
    {
        m_kStartImg.SetActive(a_bShow);
        if (a_bShow)
        {
            m_kStartImg.GetComponent<TweenAlpha>().Play(true);
        }
    }

    /// <summary>
    /// Hides the start image and the account button so they cannot be pressed twice, resets the
    /// EventPopup preference to 0, then starts the resource check.
    /// </summary>
    private void OnStartImgBtn()
    {
        ShowStartImg(false);
        ShowAccountBtn(false);

        PlayerPrefsManager.SetInt("EventPopup", 0);
        PlayerPrefsManager.Save();

        StartCoroutine(this.CheckResouceVersion());
    }
    #endregion

    #region Not Match Version

    /// <summary>
    /// Sets the flag before playing the show tween, for the same callback guard as the maintenance
    /// dialog.
    /// </summary>
    private void ShowNotMatchVersion()
    {
        m_bShowVerInfo = true;

        m_kDialogVerInfo.SetActive(true);
        m_kDialogVerInfo.GetComponent<TweenScale>().Play(true);
    }

    private void HideNotMatchVersion()
    {
        m_bShowVerInfo = false;

        m_kDialogVerInfo.GetComponent<TweenScale>().Play(false);
    }

    /// <summary>
    /// There is no way past a version mismatch; OK quits the application.
    /// </summary>
    void OnVerInfoOkBtn()
    {
        Application.Quit();
    }

    /// <summary>
    /// Deactivates the dialog only after a hide; the end of the show animation returns early.
    /// </summary>
    void OnFinishedVerInfoHideAni()
    {
        if (m_bShowVerInfo)
            return;

        m_kDialogVerInfo.SetActive(false);
    }

    #endregion

    /// <summary>
    /// Ignores the call when the button is not assigned, so scenes without it still work.
    /// </summary>
    private void ShowAccountBtn(bool a_bShow)
    {
        if (m_kAccountBtn == null)
            return;

        m_kAccountBtn.SetActive(a_bShow);
    }

    /// <summary>
    /// Plays the click sound, then opens the account dialog.
    /// </summary>
    private void OnAccountBtn()
    {
        MonoSingletonPersistent<AfSoundManager>.Instance.PlaySound(SoundIndex.FX_BtnClick, false);

        ShowDialogAccount();
    }

    /// <summary>
    /// Sets the labels and the OK delegate every time the dialog opens, then plays its show
    /// animation.
    /// </summary>
    private void ShowDialogAccount()
    {
        if( m_kDialogAccount == null)
        {
            return;
        }
        
        m_kDialogAccount.SetActive(true);
        m_kDialogAccount.SetLabel();
        m_kDialogAccount.SetAccountDelegate(OnDialogAccountOkBtn);
        m_kDialogAccount.ShowAni();
    }

    /// <summary>
    /// Rejects an empty mail, then an empty password, each with its own message. Otherwise it shows
    /// the protocol loading overlay and sends the mail together with
    /// FileHashUtil.ComputeMD5ByString of the password, not the password itself.
    /// </summary>
    private void OnDialogAccountOkBtn(string a_kMail, string a_kPass)
    {
        if (string.IsNullOrEmpty(a_kMail))
        {
            string okString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kEUOk;
            string kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kNotMail;
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBoxString, okString);
        }
        else if (string.IsNullOrEmpty(a_kPass))
        {
            string okString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kEUOk;
            string kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kNotPass;
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBoxString, okString);
        }
        else
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowProtocolLoading();
            // Unlike most requests here, this network call is an iterator, so it must be started
            // as a coroutine.
            StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendLinkGarrezaAccount(a_kMail, FileHashUtil.ComputeMD5ByString(a_kPass),
                                                                RetLinkGarrezaAccount));
        }
    }

    /// <summary>
    /// Hides the loading overlay before parsing, so both branches clear it.
    /// </summary>
    private void RetLinkGarrezaAccount(string JBoyData)
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.HideProtocolLoading();

        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;

        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            string kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kSuccessLinkGarrezaAccount;
            string okString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kEUOk;

            // OK on the success box closes the account dialog and logs in again.
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBoxString, okString, OnLinkGarrezaAccountMsgBoxOkBtn);
        }
        else
        {
            // Each of four reason codes picks its own message field, and any other code shows the
            // generic account error.
            int reasonCode = (int)jObj["reason"].AsNumber;
            string kMsgBoxString = string.Empty;            
            if (reasonCode == 700001)            {                kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kErrorMail;            }
            else if (reasonCode == 700005)            {                kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kErrorPass;            }            else if (reasonCode == 700100)            {                kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kErrorUserData;            }            
            else if (reasonCode == 700103)            {                kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kErrorAccountSameMachine; }            else            {                kMsgBoxString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kErrorGarrezaAccount;            }            string okString = MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kEUOk;
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowMsgBox(kMsgBoxString, okString);
        }
    }

    /// <summary>
    /// Hides the account dialog, then reruns the device-id login, which reads the stored did again.
    /// </summary>
    private void OnLinkGarrezaAccountMsgBoxOkBtn()
    {
        if (m_kDialogAccount != null)
        {
            m_kDialogAccount.HideAni();
        }

        CheckDeviceID();
    }

    #region Download NEW

    /// <summary>
    /// Makes sure the data folder exists and downloads the server version file under its own name.
    /// If the local VerInfo matches it, no resources are downloaded; otherwise the loading textures
    /// are fetched first, then the hash tables.
    /// </summary>
    private IEnumerator CheckResouceVersion()
    {
        // The version file's parent folder is m_DataPath itself, so this creates the folder every
        // later download writes into.
        CheckDirectory(m_VerInfoDataPath);

        // Saved as SvVerInfo.xml, so the local VerInfo.xml keeps the last completed version until
        // ChangeVerInfo copies over it.
        yield return StartCoroutine(ServerFileDownload(m_VerInfoDataPath_SV, DownProgress.eSaveType.eXML, m_DataPath + "SvVerInfo.xml"));
        
        if (_downloadFail)
        {
            ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
            yield break;
        }

        // Matching versions skip every hash check and go straight to DownloadComplete.
        bool bSame = CheckVerInfo();
        if (bSame)
        {
            DownloadComplete();
        }
        else
        {
            // The loading textures download first, then the hash tables, since both passes count
            // into the same dictionary.
            yield return StartCoroutine(DownLoadingTexture());
            StartCoroutine(DownLoadHashTable());
        }
    }

    /// <summary>
    /// Downloads the loading-texture hash table and finds the listed textures that are missing or
    /// changed. It keeps only those whose names contain an image name used by the loading talk
    /// entries for this session type, and downloads them before the main download begins. It clears
    /// the shared count and texture lists when done.
    /// </summary>
    IEnumerator DownLoadingTexture()
    {
        yield return StartCoroutine(ServerFileTextureDownload(m_HashDataPathLoadingTextures_SV, DownProgress.eSaveType.eXML, m_HashDataPathLoadingTextures));
        if (_downloadFail)
        {
            ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
            yield break;
        }


        // Both shared collections are cleared first, because CalculateRealTotalFileCount adds to
        // whatever they already hold.
        _downloadTextureList.Clear();
        _downloadTotalCountPerPath.Clear();
        List<FileHashInfo> texturesFileHashList = new List<FileHashInfo>();
        Dictionary<string, int> texturesFileCountPerPath = new Dictionary<string, int>();
        // LoadHashTable fills the entry list and also the number of entries in each folder.
        FileHashUtil.LoadHashTable(m_HashDataPathLoadingTextures, ref texturesFileHashList, ref texturesFileCountPerPath);

        // This runs before DownLoadHashTable, which clears and refills the same
        // _downloadTotalCountPerPath afterwards.
        yield return StartCoroutine(CalculateRealTotalFileCount(texturesFileHashList, null));

        // Queues every changed texture in each counted folder that the table lists; the count is
        // not compared here, so no zip is ever chosen for loading textures.
        foreach (var pair in _downloadTotalCountPerPath)
        {
            int readCount = 0;
            if (texturesFileCountPerPath.TryGetValue(pair.Key, out readCount))
            {
                AddTextureDownloadList(pair.Key, texturesFileHashList, null);
            }
        }

        // Load Text
        m_kDialogDataDownLoad.LoadTalkTabel();

        //텍스쳐 보여질 지점
        AfDialogDataDownLoad.eType type = AfDialogDataDownLoad.eType.eTutorial;
        // Tutorial downloads use the tutorial talk entries; otherwise a saved StartTutorialPlay of
        // 1 selects the played-tutorial entries, and any other value, or no key, selects plain
        // resources.
        if (!_tutorialDownload)
        {
            if (PlayerPrefsManager.HasKey("StartTutorialPlay"))
            {
                bool bPlay = PlayerPrefsManager.GetInt("StartTutorialPlay") == 1 ? true : false;
                type = bPlay ? AfDialogDataDownLoad.eType.eResourcesTutorialPlayed : AfDialogDataDownLoad.eType.eResources;
            }
            else
            {
                type = AfDialogDataDownLoad.eType.eResources;
            }
        };

        List<AfLoadingTalkInfo> kList = m_kDialogDataDownLoad.GetTalkInfoList(type);

        List<FileHashInfo> downloadList = new List<FileHashInfo>();
        // For each talk entry this takes the first queued texture whose file name contains its
        // image name. The match is a substring test: image name "bg01" also matches
        // "bg01_big.png". Two talk entries can therefore queue the same file twice.
        for (int i = 0; i < kList.Count; ++i)
        {
            for (int j = 0; j < _downloadTextureList.Count; ++j)
            {
                if (_downloadTextureList[j].fileName.Contains(kList[i].m_kImgName))
                {
                    downloadList.Add(_downloadTextureList[j]);
                    break;
                }
            }
        }

        //Download
        for (int i = 0; i < downloadList.Count; ++i)
        {
            FileHashInfo info = downloadList[i];
            DownProgress.eSaveType eType = DownProgress.eSaveType.eNo;

            // Only entries that failed the hash check are downloaded.
            if (!info.exist)
            {
                // A name containing ".zip" anywhere is extracted into its folder; any other file
                // is saved as received.
                if (info.fileName.Contains(".zip"))
                {
                    eType = DownProgress.eSaveType.eZip;
                }
                else
                {
                    eType = DownProgress.eSaveType.eAsset;
                }

                // The server address is the data root plus the entry's relative path, and the same
                // relative path is used under m_DataPath locally.
                yield return StartCoroutine(ServerFileTextureDownload(MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot+info.fullPath, eType, m_DataPath + info.fullPath));

				// _downloadFail is set only by ServerFileDownload, so this check reflects the last
				// download made through it.
				if (_downloadFail)
				{
					ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
					yield break;
				}
			}
		}

        // Emptied here so DownLoadHashTable starts from no counts and no queued textures.
        downloadList.Clear();
        _downloadTextureList.Clear();
        _downloadTotalCountPerPath.Clear();
    }

    /// <summary>
    /// Works like ServerFileDownload but with its own local request, so neither _www nor
    /// _downloadFail changes; an error is only logged. It does reset and update
    /// m_fFileSaveProgress.
    /// </summary>
    private IEnumerator ServerFileTextureDownload(string url, DownProgress.eSaveType eType, string localpath)
    {
        WWW www;
        string wwwError;
        // The request is disposed when the using block ends, so anything read from it must be read
        // inside the block.
        using (www = new WWW(url))
        {
            m_fFileSaveProgress = 0;
            yield return www;

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                switch (eType)
                {
                    case eSaveType.eXML:
                        {
                            FileSaveXml(www.text, localpath);
                        }
                        break;
                    case eSaveType.eAsset:
                        {
                            yield return StartCoroutine(FileSaveAssetBundle(www.bytes, localpath));
                        }
                        break;
                    case eSaveType.eZip:
                        {
                            yield return StartCoroutine(this.ExtractZip(www.bytes, localpath));
                        }
                        break;
                    default:
                        break;
                }
            }

            // The error is copied before disposal so that it can be logged after the block.
            wwwError = www.error;
        }

        // www가 using안에 있기 때문에 null을 넣어줌
        www = null;

        if (!string.IsNullOrEmpty(wwwError))
        {
            MonoSingletonPersistent<AFServerLog>.Instance.EventLog(url, wwwError.Trim());
        }
    }

    /// <summary>
    /// Returns false when no local VerInfo exists, so a fresh install always goes through the hash
    /// check. Example: server 105 against local 104 gives false, and a download follows.
    /// </summary>
    private bool CheckVerInfo()
    {
        bool bSame = false;

        FileInfo localVerInfo = new FileInfo(m_VerInfoDataPath);
        if (localVerInfo.Exists)
        {
            long serverVerInfo = GetVerInfoData(m_DataPath + "SvVerInfo.xml");
            long localVerInfoData = GetVerInfoData(m_VerInfoDataPath);

            // Both values are compared as numbers, so surrounding whitespace or leading zeros in
            // the files do not matter.
            bSame = serverVerInfo == localVerInfoData;
        }

        return bSame;
    }

    /// <summary>
    /// Reads the number in Data/VerInfo. A file missing either element, or holding a non-numeric
    /// value, throws here.
    /// </summary>
    private long GetVerInfoData(string a_kPath)
    {
        long verInfo = 0;

        using (StreamReader reader = new StreamReader(a_kPath))
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With a null resolver, the parser fetches no external DTDs or entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(reader.ReadToEnd());

            XmlNode dataNode = xmlDoc.SelectSingleNode("Data");
            XmlNode verInfoNode = dataNode.SelectSingleNode("VerInfo");
            verInfo = long.Parse(verInfoNode.InnerText);
        }

        return verInfo;
    }

    /// <summary>
    /// Downloads the six hash tables, counts the missing textures, then the missing tutorial or
    /// main files, and queues each folder either as individual files or as its zip. If anything is
    /// queued it opens the download dialog or the confirmation box; otherwise it completes at once.
    /// It also shows or hides the loading overlay that matches the mode.
    /// </summary>
    IEnumerator DownLoadHashTable()
    {
        bool bTutorialUpdate = MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bTutorialUpdate;

        // A tutorial update uses the black loading screen shown elsewhere, so the normal overlay
        // is shown only for regular starts.
        if (!bTutorialUpdate)
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.ShowLoading();
        }

        // server path, local path
        string[,] hashTables = new string[,]
        {
            { m_HashDataPathForTutorial_SV, m_HashDataPathForTutorial },
            { m_HashDataPathForTutorialZip_SV, m_HashDataPathForTutorialZip },
            { m_HashDataPath_SV, m_HashDataPath },
            { m_HashDataPathZip_SV, m_HashDataPathZip },
            { m_HashDataPathTextures_SV, m_DataPath + "TexturesFileHashTable.xml" },
            { m_HashDataPathTexturesZip_SV, m_DataPath + "TexturesFileHashTableZ.xml" },
        };

        // The tables are fetched in the listed order, and the first failure stops everything and
        // shows maintenance; the tables already saved stay on disk.
        for (int i = 0; i < hashTables.GetLength(0); ++i)
        {
            yield return StartCoroutine(ServerFileDownload(hashTables[i, 0], DownProgress.eSaveType.eXML, hashTables[i, 1]));
            if (_downloadFail)
            {
                ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
                yield break;
            }
        }

        // Both shared collections are cleared before counting, because the loading-texture pass
        // used them too.
        _downloadList.Clear();
        _downloadTotalCountPerPath.Clear();

        // Textures
        List<FileHashInfo> texturesFileHashList = new List<FileHashInfo>();
        Dictionary<string, int> texturesFileCountPerPath = new Dictionary<string, int>();
        // The per-file and per-folder-zip texture tables are loaded separately; only the per-file
        // list is hashed.
        FileHashUtil.LoadHashTable(m_HashDataPathTextures, ref texturesFileHashList, ref texturesFileCountPerPath);

        List<FileHashInfo> texturesFileHashListZip = new List<FileHashInfo>();
        Dictionary<string, int> texturesFileCountPerPathZip = new Dictionary<string, int>();
        FileHashUtil.LoadHashTable(m_HashDataPathTexturesZip, ref texturesFileHashListZip, ref texturesFileCountPerPathZip);

        // Counts, for each folder, the textures whose local copy is missing or has a different
        // SHA-1.
        yield return StartCoroutine(CalculateRealTotalFileCount(texturesFileHashList, null));

        // A folder is queued as its zip only when every listed file in it is missing or changed.
        // Example: folder "ui" lists 12 files; 12 bad files queue the "ui" entries of the zip
        // table, while 3 bad files queue just those 3.
        foreach (var pair in _downloadTotalCountPerPath)
        {
            int readCount;
            if (!texturesFileCountPerPath.TryGetValue(pair.Key, out readCount))
                continue;

            // the whole folder is missing: take the zip
            if (pair.Value == readCount)
                AddDownloadList(pair.Key, texturesFileHashListZip, null);
            else
                AddDownloadList(pair.Key, texturesFileHashList, null);
        }

        // Tutorial mode adds its folders the same way, using the tutorial and tutorial-zip tables.
        if (_tutorialDownload)
        {
            m_kDialogDataDownLoad.SetTalkInfoType(AfDialogDataDownLoad.eType.eTutorial);

            List<FileHashInfo> fileHashList = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPath = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPathForTutorial, ref fileHashList, ref fileCountPerPath);

            List<FileHashInfo> fileHashListForZip = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPathForZip = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPathForTutorialZip, ref fileHashListForZip, ref fileCountPerPathForZip);

            // The counts from the texture pass are not cleared first, so a folder name that
            // appears in both tables adds up both counts before the comparison below.
            yield return StartCoroutine(CalculateRealTotalFileCount(fileHashList, null));

            foreach (var pair in _downloadTotalCountPerPath)
            {
                int readCount;
                if (!fileCountPerPath.TryGetValue(pair.Key, out readCount))
                    continue;

                if (pair.Value == readCount)
                    AddDownloadList(pair.Key, fileHashListForZip, null);
                else
                    AddDownloadList(pair.Key, fileHashList, null);
            }
        }
        else
        {
            // Regular mode discards the texture counts, whose folders were already queued above,
            // so only main-table folders are compared here.
            _downloadTotalCountPerPath.Clear();

            List<FileHashInfo> fileHashList = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPath = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPath, ref fileHashList, ref fileCountPerPath);

            List<FileHashInfo> fileHashListForZip = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPathForZip = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPathZip, ref fileHashListForZip, ref fileCountPerPathForZip);

            List<FileHashInfo> fileHashListForTutorial = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPathForTutorial = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPathForTutorial, ref fileHashListForTutorial, ref fileCountPerPathForTutorial);

            List<FileHashInfo> fileHashListForTutorialZip = new List<FileHashInfo>();
            Dictionary<string, int> fileCountPerPathForTutorialZip = new Dictionary<string, int>();
            FileHashUtil.LoadHashTable(m_HashDataPathForTutorialZip, ref fileHashListForTutorialZip, ref fileCountPerPathForTutorialZip);

            // The tutorial files are hashed first; those found present are skipped when the main
            // files are counted next.
            yield return StartCoroutine(CalculateRealTotalFileCount(fileHashListForTutorial, null));

            // True when no tutorial file needs downloading; in that case the zip table is counted,
            // otherwise the per-file main table.
            bool tutorialFilesAreUpToDate = _downloadTotalCountPerPath.Count == 0;
            if (tutorialFilesAreUpToDate)
            {
                // Zip entries whose path matches a tutorial entry found present are marked present
                // without being hashed again.
                yield return StartCoroutine(CalculateRealTotalFileCount(fileHashListForZip, fileHashListForTutorial));
            }
            else
            {
                _downloadTotalCountPerPath.Clear();
                yield return StartCoroutine(CalculateRealTotalFileCount(fileHashList, fileHashListForTutorial));
            }

            // Folders missing from the main table are skipped. A full count queues both zip
            // tables' entries for the folder; otherwise the main zip entries are queued when the
            // tutorial is up to date, and the individual main files when it is not.
            foreach (var pair in _downloadTotalCountPerPath)
            {
                int readCount;
                if (!fileCountPerPath.TryGetValue(pair.Key, out readCount))
                    continue;

                if (pair.Value == readCount)
                    AddDownloadList(pair.Key, fileHashListForTutorialZip, fileHashListForZip);
                else if (tutorialFilesAreUpToDate)
                    AddDownloadList(pair.Key, fileHashListForZip, null);
                else
                    AddDownloadList(pair.Key, fileHashList, null);
            }

            // A saved StartTutorialPlay of 1 selects the played-tutorial talk entries; any other
            // value, or no key, selects plain resources.
            if (PlayerPrefsManager.HasKey("StartTutorialPlay"))
            {
                bool bPlay = PlayerPrefsManager.GetInt("StartTutorialPlay") == 1 ? true : false;
                m_kDialogDataDownLoad.SetTalkInfoType(bPlay ? AfDialogDataDownLoad.eType.eResourcesTutorialPlayed : AfDialogDataDownLoad.eType.eResources);
            }
            else
            {
                m_kDialogDataDownLoad.SetTalkInfoType(AfDialogDataDownLoad.eType.eResources);
            }
        }

        // A tutorial update replays the main dialog's tween and starts downloading without asking;
        // a regular start first shows the confirmation box.
        if (_downloadList.Count > 0)
        {
            if (bTutorialUpdate)
            {
                m_kDialogMain.gameObject.GetComponent<UITweener>().Reset();
                m_kDialogMain.gameObject.GetComponent<UITweener>().Play(true);

                ShowDataDownLoad();
            }
            else
            {
                ShowDownLoadMsgBox();
            }
        }
        else
        {
            // Nothing is queued, so completion runs at once, which also saves the new VerInfo
            // outside tutorial mode.
            DownloadComplete();
        }

        // The short wait lets the dialog appear before the black loading screen lifts.
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bTutorialUpdate)
        {
            yield return new WaitForSeconds(0.2f);
            MonoSingletonPersistent<AfGlobalUI>.Instance.HideBlackLoading();
        }
        else
        {
            MonoSingletonPersistent<AfGlobalUI>.Instance.HideLoading();
        }
    }

    /// <summary>
    /// Creates the parent folder of the given file path, including any missing intermediate
    /// folders; an existing folder is left alone.
    /// </summary>
    private void CheckDirectory(string a_kPath)
    {
        FileInfo saveFileInfo = new FileInfo(a_kPath);
        if (!saveFileInfo.Directory.Exists)
        {
            Directory.CreateDirectory(saveFileInfo.Directory.FullName);
        }
    }

    /// <summary>
    /// Overwrites the local version file with the server copy; it runs only after a complete
    /// non-tutorial pass, so an interrupted download gets checked again on the next start.
    /// </summary>
    private void ChangeVerInfo()
    {
        File.Copy(m_DataPath + "SvVerInfo.xml", m_VerInfoDataPath, true);
    }
    /// <summary>
    /// Downloads the server texture table as SvTexturesFileHashTable.xml when no such copy exists,
    /// then copies it over the local texture table.
    /// </summary>
    IEnumerator ChangeTexturesFileHashTable()
    {
        FileInfo fi = new FileInfo(m_DataPath + "SvTexturesFileHashTable.xml");

        if (!fi.Exists)
        {
            yield return StartCoroutine(ServerFileDownload(m_HashDataPathTextures_SV, DownProgress.eSaveType.eXML, m_DataPath + "SvTexturesFileHashTable.xml"));
        }

        // File.Copy with overwrite true replaces any existing local table.
        File.Copy(m_DataPath + "SvTexturesFileHashTable.xml", m_HashDataPathTextures, true);
    }

    #region Option Check

    /// <summary>
    /// Applies the saved music and effect settings to the sound manager, writing the defaults for
    /// any missing option: music, effects, push and element on, low mode off. Each default is saved
    /// as soon as it is written.
    /// </summary>
    private void CheckOption()
    {
        // BGM
        if (PlayerPrefsManager.HasKey("Option_BGM"))
        {
            int iBGM = PlayerPrefsManager.GetInt("Option_BGM", eGameSoundOption.eGSO_On);
            bool bBGM = iBGM == eGameSoundOption.eGSO_On ? true : false;
            MonoSingletonPersistent<AfSoundManager>.Instance.SetBGMVolume(bBGM);
        }
        else
        {
            // A missing music option is written as on and applied, matching the music Start
            // played.
            PlayerPrefsManager.SetInt("Option_BGM", eGameSoundOption.eGSO_On);
            PlayerPrefsManager.Save();
            MonoSingletonPersistent<AfSoundManager>.Instance.SetBGMVolume(true);
        }

        // Effect Sound
        if (PlayerPrefsManager.HasKey("Option_FX"))
        {
            int iFX = PlayerPrefsManager.GetInt("Option_FX", eGameSoundOption.eGSO_On);
            bool bFX = iFX == eGameSoundOption.eGSO_On ? true : false;
            MonoSingletonPersistent<AfSoundManager>.Instance.SetEffectVolume(bFX);
        }
        else
        {
            PlayerPrefsManager.SetInt("Option_FX", eGameSoundOption.eGSO_On);
            PlayerPrefsManager.Save();
            MonoSingletonPersistent<AfSoundManager>.Instance.SetEffectVolume(true);
        }

        // Push
        if (!PlayerPrefsManager.HasKey("Option_Push"))
        {
            // The push, low-mode and element options are only given defaults here; nothing else is
            // applied to them in this class.
            PlayerPrefsManager.SetInt("Option_Push", eGameOption.eGameOn);
            PlayerPrefsManager.Save();
        }

        // 저사양 모드
        if(!PlayerPrefsManager.HasKey("Option_LowMode"))
        {
            PlayerPrefsManager.SetInt("Option_LowMode", eGameOption.eGameOff);
            PlayerPrefsManager.Save();
        }

        if (!PlayerPrefsManager.HasKey("Option_Element"))
        {
            PlayerPrefsManager.SetInt("Option_Element", eGameOption.eGameOn);
            PlayerPrefsManager.Save();
        }
    }

    #endregion // Option Check

#region Get User Data
    /// <summary>
    /// Starts the user-data chain. Each reply calls the next request: stamina, items, pets,
    /// equipment, then evolution stones, which finish by changing scene. A failure at any step ends
    /// the chain where it is.
    /// </summary>
    private void SendUserData()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendUserData(
                                                                lUid,
                                                                RetUserData);
    }

    /// <summary>
    /// Clears the local name and copies the user's rank, experience, currencies, limits, friend
    /// points, equipped page and helper counts from the reply.
    /// </summary>
    private void RetUserData(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            // The name is reset to empty, because user_data carries no name field here.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iName = string.Empty;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iLv = (int)jObj["user_data"].AsObject["rank"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iExp = (int)jObj["user_data"].AsObject["exp"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainExp = (int)jObj["user_data"].AsObject["remain_exp"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCoin = (int)jObj["user_data"].AsObject["coin"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iJewel = (int)jObj["user_data"].AsObject["jewel"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iCost = (int)jObj["user_data"].AsObject["max_cost"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxFriendCount = (int)jObj["user_data"].AsObject["max_friend"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxInventoryCount = (int)jObj["user_data"].AsObject["max_inventory"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iFriendPoint = (int)jObj["user_data"].AsObject["friend_point"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.m_iEquipPage = (int)jObj["user_data"].AsObject["equip_page"].AsNumber;

            // Helper Data
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iHelpCount = (int)jObj["helper_data"].AsObject["help_count"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kHelperData.m_iFriendPoint = (int)jObj["helper_data"].AsObject["recv_friend_point"].AsNumber;

            // Stamina is requested only after the user data has been stored.
            SendChargeStamina();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Get User Data

#region Charge Stamina
    private void SendChargeStamina()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendChargeStamina(
                                                                lUid,
                                                                RetChargeStamina);
    }

    /// <summary>
    /// Stores the maximum stamina, the current stamina and the time remaining before moving on to
    /// the items.
    /// </summary>
    private void RetChargeStamina(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iMaxStamina = (int)jObj["stamina_data"].AsObject["max_stamina"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iStamina = (int)jObj["stamina_data"].AsObject["curr_stamina"].AsNumber;
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_iRemainTime = (int)jObj["stamina_data"].AsObject["remain_time"].AsNumber;

            SendItemInventory();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Check Stamina

#region Get Item Inventory
    private void SendItemInventory()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendItemInventory(
                                                                lUid,
                                                                RetItemInventory);
    }

    /// <summary>
    /// Reads "count" entries from item_data, skips ids missing from the item table, clones the
    /// table entry, applies the server's level, experience, bonuses, skills and flags, and adds the
    /// clone to the inventory.
    /// </summary>
    private void RetItemInventory(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            // The loop trusts "count"; the item_data array must hold at least that many entries.
            int iCount = (int)jObj["count"].AsNumber;
            for (int i = 0; i < iCount; ++i)
            {
                JsonObject jGachaObj = jObj["item_data"].AsArray[i].AsObject;

                int iItemID = (int)jGachaObj["item_id"].AsNumber;
                AfItemData kItemData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kItemManager.GetItemData(iItemID);
                if (kItemData == null)
                    continue;

                // The template is cloned so that the shared item table is not changed by one
                // player's values.
                AfItemData kItem = (AfItemData)kItemData.Clone();
                string guid = jGachaObj["guid"].AsString;
                kItem.m_lGuid = long.Parse(guid);
                kItem.m_iLv = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["level"].AsNumber;
                kItem.m_iMaxLv = (int)jGachaObj["max_level"].AsNumber;
                kItem.m_iExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["exp"].AsNumber;
                kItem.m_iRemainExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["remain_exp"].AsNumber;
                kItem.m_iPlusAttack = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["attack_plus"].AsNumber;
                kItem.m_iPlusHp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["hp_plus"].AsNumber;
                kItem.m_iPlusCritcal = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["critical_plus"].AsNumber;

                // Up to five skills are read, but only as many as the template defines. Example: a
                // template with 3 skills reads skill[0] to skill[2], and skips j = 3 and 4.
                for (int j = 0; j < 5; ++j)
                {
                    if (kItem.m_kSkillList.Count <= j)
                        continue;

                    JsonObject jSkillObj = jGachaObj["skill"].AsArray[j].AsObject;
                    kItem.m_kSkillList[j].iLv = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["level"].AsNumber;
                    kItem.m_kSkillList[j].iExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["exp"].AsNumber;
                    kItem.m_kSkillList[j].iRamainExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["remain_exp"].AsNumber;
                }

                // New and favourite flags come straight from the server.
                kItem.m_bNew = jGachaObj["is_new"].AsBoolean;
                kItem.m_bFavor = jGachaObj["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddItem(kItem);
            }

            SendPetInventory();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Get Item Inventory

#region Get Pet Inventory
    private void SendPetInventory()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendPetInventory(
                                                                lUid,
                                                                RetPetInventory);
    }

    /// <summary>
    /// Same pattern as the items, using pet_data, the pet table, and the extra friendly count.
    /// </summary>
    private void RetPetInventory(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            int iCount = (int)jObj["count"].AsNumber;
            for (int i = 0; i < iCount; ++i)
            {
                JsonObject jGachaObj = jObj["pet_data"].AsArray[i].AsObject;

                int iPetID = (int)jGachaObj["pet_id"].AsNumber;
                AfPetData kPetData = MonoSingletonPersistent<AfGlobalData>.Instance.m_kPetDataTable.GetPetData(iPetID);
                if (kPetData == null)
                    continue;

                AfPetData kPet = (AfPetData)kPetData.Clone();
                string guid = jGachaObj["guid"].AsString;
                kPet.m_lGuid = long.Parse(guid);
                kPet.m_iLv = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["level"].AsNumber;
				kPet.m_iMaxLv = (int)jGachaObj["max_level"].AsNumber;
                kPet.m_iExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["exp"].AsNumber;
                kPet.m_iRemainExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["remain_exp"].AsNumber;
                kPet.m_iFriendlyCount = (int)jGachaObj["friendly"].AsNumber;
                kPet.m_iPlusAttack = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["attack_plus"].AsNumber;
                // The pet's HP bonus is read from "hp_boost_plus", unlike the "hp_plus" field used
                // for items.
                kPet.m_iPlusHp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["hp_boost_plus"].AsNumber;
                kPet.m_iPlusCritcal = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jGachaObj["critical_plus"].AsNumber;

                // The same five-skill limit as items, bounded by the template's skill count.
                for (int j = 0; j < 5; ++j)
                {
                    if (kPet.m_kSkillList.Count <= j)
                        continue;

                    JsonObject jSkillObj = jGachaObj["skill"].AsArray[j].AsObject;
                    kPet.m_kSkillList[j].iLv = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["level"].AsNumber;
                    kPet.m_kSkillList[j].iExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["exp"].AsNumber;
                    kPet.m_kSkillList[j].iRamainExp = (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt)(int)jSkillObj["remain_exp"].AsNumber;
                }

                kPet.m_bNew = jGachaObj["is_new"].AsBoolean;
                kPet.m_bFavor = jGachaObj["is_favor"].AsBoolean;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddPet(kPet);
            }

            SendEquipData();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Get Pet Inventory

#region Get Equip Data
    private void SendEquipData()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEquipData(
                                                                lUid,
                                                                RetEquipData);
    }

    /// <summary>
    /// Reads exactly five equipment sets (indices 0 to 4), parsing each guid string to long, and
    /// sets them on the inventory; the reply must contain five entries.
    /// </summary>
    private void RetEquipData(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            for (int i = 0; i < 5; ++i)
            {
                JsonObject jGachaObj = jObj["equip_data"].AsArray[i].AsObject;

                string petguid1 = jGachaObj["pet_guid1"].AsString;
                string petguid2 = jGachaObj["pet_guid2"].AsString;
                string weapon = jGachaObj["weapon_guid"].AsString;
                string head = jGachaObj["head_guid"].AsString;
                string body = jGachaObj["body_guid"].AsString;
                string pant = jGachaObj["pant_guid"].AsString;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, (int)eEquipType.eWeapon,  long.Parse(weapon));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, (int)eEquipType.eHead,  long.Parse(head));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, (int)eEquipType.eBody, long.Parse(body));

                // Only the pants slot treats guid 0 as empty and unequips it; every other slot is
                // set with whatever guid arrives, including 0.
                if (long.Parse(pant) == 0)
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.UnEquipItem(i, (int)eEquipType.ePants);
                }
                else
                {
                    MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, (int)eEquipType.ePants, long.Parse(pant));
                }

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i,(int)eEquipType.ePet,  long.Parse(petguid1));
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.SetEquipItem(i, (int)eEquipType.ePet_2, long.Parse(petguid2));
            }

            SendEvolutionStoneData();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Get Equip Data

#region Get Evolution Stone Data
    /// <summary>
    /// This request is an iterator on the network object, so it is started as a coroutine, unlike
    /// the earlier steps in the chain.
    /// </summary>
    private void SendEvolutionStoneData()
    {
        long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
        StartCoroutine(MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendEvolutionStone(
                                                                lUid,
                                                                RetEvolutionStoneData));
    }

    /// <summary>
    /// Adds every stone found in the stone table with its current and new counts, sorts the
    /// inventory, loads the global resources, then changes scene.
    /// </summary>
    private void RetEvolutionStoneData(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {
            int iCount = (int)jObj["count"].AsNumber;
            for (int i = 0; i < iCount; ++i)
            {
                JsonObject jGachaObj = jObj["stone_data"].AsArray[i].AsObject;

                int iStoneID = (int)jGachaObj["stone_id"].AsNumber;

                // Stone ids that are not in the table are skipped.
                AfEvolutionStoneData kStoneData = MonoSingletonPersistent<AfEvolutionStoneDataTable>.Instance.GetEvolutionStoneData(iStoneID);
                if (kStoneData == null)
                    continue;

                AfEvolutionStoneData kStone = (AfEvolutionStoneData)kStoneData.Clone();
                kStone.iCount = (int)jGachaObj["curr_count"].AsNumber;
                kStone.iNewCount = (int)jGachaObj["new_count"].AsNumber;

                MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.AddEvolutionStoneData(iStoneID, kStone);
            }

            // Sorting runs once, after all items, pets and stones have been added.
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kInventoryManager.Sort();
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.LoadResources();

            ChangeScenes();
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }
#endregion // Get Evolution Stone Data

    /// <summary>
    /// Enables multitouch and picks the next scene from the tutorial step. eStart first records
    /// eIntro on the server, while eIntro and eBattle go straight to TutorialIntro. eGacha and
    /// eEnhance load TutorialEnhance after a short wait, and eEnd and eNickName load Login. Any
    /// other step changes nothing.
    /// </summary>
    private void ChangeScenes()
    {
        Input.multiTouchEnabled = true;

        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eStart ||
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eIntro ||
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eBattle)
        {
            // eStart waits for the server to record the intro step before loading, so the next
            // launch resumes at eIntro.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eStart)
            {
                long lUid = MonoSingletonPersistent<AfGlobalData>.Instance.m_kCharInfo.m_UID;
                string tutorialStep = MonoSingletonPersistent<AfGlobalData>.Instance.m_kUtility.GetTutorialStepString(eTutorialType.eIntro);
                MonoSingletonPersistent<AfGlobalData>.Instance.g_afNetWork.SendTutorialUpdate(
                                                                        lUid, tutorialStep,
                                                                        RetTutorialUpdateIntro);
            }
            else
            {
                MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.LoadResources();
                MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("TutorialIntro");
            }
        }
        else if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eGacha ||
                 MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnhance)
        {
            // The black loading screen is shown half a second before the scene load starts.
            StartCoroutine(WaitAndLoad());
        }
        else if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnd ||
                 MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eNickName)
        {
            MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("Login");
        }
    }

    /// <summary>
    /// Loads the resources and the intro scene only after the server accepts the intro step; a
    /// failure leaves the player on this screen.
    /// </summary>
    private void RetTutorialUpdateIntro(string JBoyData)
    {
        JsonTree rootNode = JsonTree.ReadTree(JBoyData);
        JsonObject jObj = rootNode.AsObject;
        
        int iRet = (int)jObj["ret"].AsNumber;
        if (Defines.kRetSuccess == iRet)
        {    
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalResources.LoadResources();
            MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("TutorialIntro");
        }
        else
        {
            int iReason = (int)jObj["reason"].AsNumber;
        }
    }

    /// <summary>
    /// Shows the black loading screen, waits 0.5 s, then loads TutorialEnhance.
    /// </summary>
    IEnumerator WaitAndLoad()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();
        yield return new WaitForSeconds(0.5f);
        MonoSingletonPersistent<AfScenesManager>.Instance.LoadLevelAsync("TutorialEnhance");
    }
    #endregion
    /// <summary>
    /// Finishes the download phase: saves the version file outside tutorial mode, applies the
    /// options and loads the tables. It then changes scene for the listed tutorial steps, or first
    /// fetches the user data for any other step, such as eGacha or eEnhance.
    /// </summary>
    private void DownloadComplete()
    {
        // A tutorial-only download leaves VerInfo unchanged, so the next regular start compares
        // versions again and downloads the full resource set.
        if (!_tutorialDownload)
            ChangeVerInfo();

        CheckOption();

        // The tables load after every download has finished, so they read the new files.
        MonoSingletonPersistent<AfGlobalData>.Instance.LoadTable();

        // These steps change scene without the user-data chain; every other step goes through
        // SendUserData, which ends in ChangeScenes.
        if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eStart || 
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eIntro ||
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eBattle ||
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eEnd ||
            MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_eTutorialType == eTutorialType.eNickName)
        {
            // A tutorial update shows the black loading screen for half a second before changing
            // scene.
            if (MonoSingletonPersistent<AfGlobalData>.Instance.m_kGlobalVar.m_bTutorialUpdate)
            {
                StartCoroutine(WaitForChangeScenes());
            }
            else
            {
                ChangeScenes();
            }
        }
        else
        {
            SendUserData();
        }
    }    

    /// <summary>
    /// Shows the black loading screen, waits 0.5 s, then changes scene.
    /// </summary>
    IEnumerator WaitForChangeScenes()
    {
        MonoSingletonPersistent<AfGlobalUI>.Instance.ShowBlackLoading();

        yield return new WaitForSeconds(0.5f);

        ChangeScenes();
    }

	/// <summary>
	/// For each entry, marks it present if the ignore list holds a present entry with the same
	/// fullPath, or if the local file's SHA-1 equals the listed hash; otherwise it adds one to the
	/// count for the entry's folder. An entry already marked present is never cleared here.
	/// </summary>
	private IEnumerator CalculateRealTotalFileCount(List<FileHashInfo> fileHashList, List<FileHashInfo> ignoreFileHashList)
	{
		for (int i = 0; i < fileHashList.Count; ++i)
		{
			FileHashInfo info = fileHashList[i];

			if (ignoreFileHashList != null
                && ignoreFileHashList.Exists(ignore => ignore.exist && ignore.fullPath == info.fullPath))
			{
				info.exist = true;
			}

			// The file is hashed even when the ignore list has already marked the entry present.
			FileInfo kFiliInfo = new FileInfo(m_DataPath + info.fullPath);
			if (kFiliInfo.Exists)
			{
                string kLocalHashCode = FileHashUtil.ComputeSHA1Hash(m_DataPath + info.fullPath);
				if (string.Equals(info.hashCode, kLocalHashCode))
				{
					info.exist = true;
				}
			}

			// The first missing file in a folder adds that folder with count 1; each later one
			// raises the count by one.
			if (info.exist == false)
			{
                int fileCount;
                if (_downloadTotalCountPerPath.TryGetValue(info.pathName, out fileCount))
                {
                    _downloadTotalCountPerPath[info.pathName] = fileCount + 1;
                }
                else
                {
                    _downloadTotalCountPerPath.Add(info.pathName, 1);
                }
			}

            // Yields at i = 0, 10, 20 and so on, so hashing spreads over frames. Example: 25
            // entries yield three times.
            if (i % 10 == 0)
                yield return null;
		}
	}

    /// <summary>
    /// Appends every entry of the given folder that is not marked present, from the first list and
    /// then from the optional second one; duplicates are not removed.
    /// </summary>
    private void AddDownloadList(string path, List<FileHashInfo> fileHashList1, List<FileHashInfo> fileHashList2)
    {
        for (int i = 0; i < fileHashList1.Count; ++i)
        {
            FileHashInfo info = fileHashList1[i];
            if (info.pathName == path && !info.exist)
            {
                _downloadList.Add(info);
            }
        }
        if (fileHashList2 != null)
        {
            for (int i = 0; i < fileHashList2.Count; ++i)
            {
                FileHashInfo info = fileHashList2[i];
                if (info.pathName == path && !info.exist)
                {
                    _downloadList.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Same selection as AddDownloadList, but it appends to the loading-texture list.
    /// </summary>
    private void AddTextureDownloadList(string path, List<FileHashInfo> fileHashList1, List<FileHashInfo> fileHashList2)
    {
        for (int i = 0; i < fileHashList1.Count; ++i)
        {
            FileHashInfo info = fileHashList1[i];
            if (info.pathName == path && !info.exist)
            {
                _downloadTextureList.Add(info);
            }
        }
        if (fileHashList2 != null)
        {
            for (int i = 0; i < fileHashList2.Count; ++i)
            {
                FileHashInfo info = fileHashList2[i];
                if (info.pathName == path && !info.exist)
                {
                    _downloadTextureList.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Fills the confirmation box's labels and wires its OK button to start the download.
    /// </summary>
    private void ShowDownLoadMsgBox()
    {
        m_kDialogMsgBox.SetActive(true);
        m_kDialogMsgBox.SetLabel();
        m_kDialogMsgBox.SetOkBtnDelegate(OnDownLoadMsgBoxBtn);
        m_kDialogMsgBox.Show();
    }

    /// <summary>
    /// Replays the main dialog's tween from the start, then shows the download dialog.
    /// </summary>
    private void OnDownLoadMsgBoxBtn()
    {
        m_kDialogMain.gameObject.GetComponent<UITweener>().Reset();
        m_kDialogMain.gameObject.GetComponent<UITweener>().Play(true);

        ShowDataDownLoad();
    }

	/// <summary>
	/// Resets the bar and the counter and shows the dialog; the downloads start only when its show
	/// animation finishes.
	/// </summary>
	private void ShowDataDownLoad()
	{
		m_kDialogDataDownLoad.SetActive(true);
		m_kDialogDataDownLoad.SetShowAniDelegate(OnFinishedDataDownLoadShowAni);
		m_kDialogDataDownLoad.SetProgressBar(0);
        // Counter starts at 1 of N; DownLoadResources then reports the file index from 0.
        m_kDialogDataDownLoad.SetCount(1, _downloadList.Count);
        m_kDialogDataDownLoad.Show();
	}

	/// <summary>
	/// Deactivates the main backdrop once the download dialog covers it, then starts the downloads.
	/// </summary>
	private void OnFinishedDataDownLoadShowAni()
	{
		m_kDialogMain.SetActive(false);

		StartCoroutine(DownLoadResources());
	}

	/// <summary>
	/// Downloads each queued entry in order, one at a time. The first failure stops everything and
	/// shows maintenance, whose close restarts the whole check; otherwise it completes.
	/// </summary>
	private IEnumerator DownLoadResources()
	{
		// Turns on Update's progress bar for the length of this loop.
		m_bResourcesLoad = true;

        int iCurrentFileNumber = 0;

        for (int i = 0; i < _downloadList.Count; ++i)
        {
            FileHashInfo info = _downloadList[i];
            DownProgress.eSaveType eType = DownProgress.eSaveType.eNo;

            if (!info.exist)
            {
                // Post-increment, so with 3 files the counter reads 0, 1 and 2 of 3.
                m_kDialogDataDownLoad.SetCount(iCurrentFileNumber++, _downloadList.Count);

                // A name containing ".zip" is extracted; any other file is saved as received.
                if (info.fileName.Contains(".zip"))
                {
                    eType = DownProgress.eSaveType.eZip;
                }
                else
                {
                    eType = DownProgress.eSaveType.eAsset;
                }

                yield return StartCoroutine(ServerFileDownload(MonoSingletonPersistent<AfGlobalData>.Instance.g_svDataRoot + info.fullPath, eType, m_DataPath + info.fullPath));
                // The flag must be turned off before stopping, or Update would keep reading a
                // finished request.
                if (_downloadFail)
                {
                    m_bResourcesLoad = false;
                    ShowMaintenance(MonoSingletonPersistent<AfGlobalData>.Instance.m_kJpString.m_kMaintenanceDesc);
                    yield break;
                }

            }
        }


        m_bResourcesLoad = false;
        // The flag is cleared before completion, because DownloadComplete may change scene.
        DownloadComplete();
	}

	/// <summary>
	/// Downloads one file and saves it according to the save type. It exposes the request through
	/// _www for Update, and sets _downloadFail when the request ended with an error. Callers must
	/// check that flag right after yielding on this routine.
	/// </summary>
	private IEnumerator ServerFileDownload(string url, DownProgress.eSaveType eType, string localpath)
	{
        // Reset at the start, so a failure from an earlier file does not stop this one.
        _downloadFail = false;

        string wwwError;
        using (_www = new WWW(url))
		{
			// Saving progress restarts at 0, so Update's second half begins empty for each file.
			m_fFileSaveProgress = 0;
            yield return _www;

			// Saving happens only on success; eNo, or any other type, downloads without writing
			// anything.
			if (_www.isDone && string.IsNullOrEmpty(_www.error))
			{
				switch (eType)
				{
					case eSaveType.eXML:
					{
						FileSaveXml(_www.text, localpath);
					}
					break;
					case eSaveType.eAsset:
					{
						yield return StartCoroutine(FileSaveAssetBundle(_www.bytes, localpath));
					}
                    break;
                    case eSaveType.eZip:
                    {
                        yield return StartCoroutine(this.ExtractZip(_www.bytes, localpath));
                    }
                    break;
					default:
					break;
				}
			}

            // The error is copied inside the block, because the request is disposed when the block
            // ends.
            wwwError = _www.error;
        }

        // www가 using안에 있기 때문에 null을 넣어줌
        _www = null;

		// Any non-empty error marks the download as failed and logs it with the URL.
		if (!string.IsNullOrEmpty(wwwError))
		{
            _downloadFail = true;
			MonoSingletonPersistent<AFServerLog>.Instance.EventLog(url, wwwError.Trim());
        }
    }

	#region File Save
	/// <summary>
	/// Creates the folder if needed, writes the text, replacing any existing file, and marks saving
	/// as complete.
	/// </summary>
	private void FileSaveXml(string data, string savepath)
	{
		CheckDirectory(savepath);

		StreamWriter file = new StreamWriter(savepath);
		file.Write(data);
		file.Close();
		m_fFileSaveProgress = 1;
	}

	/// <summary>
	/// Creates or truncates the file and writes the bytes in 32768-byte chunks, one chunk per
	/// frame, raising the saving progress after each. An empty array produces an empty file, and
	/// the progress stays at 0.
	/// </summary>
	private IEnumerator FileSaveAssetBundle(byte[] bytes, string savepath)
	{
		CheckDirectory(savepath);

		int offset = 0;
		const int numberOfBytes = 32768;
		int length = bytes.Length;

		FileStream fs = new FileStream(savepath, FileMode.Create);
		while (length > offset)
		{
            int chunk = numberOfBytes;

            // The last chunk is cut to what remains. Example: 100000 bytes are written as 32768,
            // 32768, 32768 and 1696, and progress reads about 0.33, 0.66, 0.98, then 1.0.
            if (offset + chunk > length)
            {
                chunk = length - offset;
            }

            fs.Write(bytes, offset, chunk);
			
            offset += chunk;

			m_fFileSaveProgress = (float)offset / (float)length;
			yield return null;
		}

		fs.Close();
	}

    /// <summary>
    /// Extracts the zip held in memory into the folder of savepath; the zip itself is never written
    /// to disk. Directory entries, and entries whose resolved path falls outside that folder, are
    /// skipped. One file is written per frame.
    /// </summary>
    private IEnumerator ExtractZip(byte[] bytes, string savepath)
    {
        using (MemoryStream ms = new MemoryStream(bytes))
        using (ZipFile zf = new ZipFile(ms))
        {
            // Example: savepath .../Data/ui/pack.zip gives pathOnly .../Data/ui and basePrefix
            // .../Data/ui/; an entry named ../x resolves to .../Data/x, fails the prefix test and
            // is skipped.
            string pathOnly = new FileInfo(savepath).DirectoryName;
            string basePrefix = Path.GetFullPath(pathOnly);
            // The trailing separator keeps a sibling folder such as .../Data/ui2/ from passing the
            // prefix test for .../Data/ui.
            if (!basePrefix.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePrefix += Path.DirectorySeparatorChar;
            }

            // The total counts every entry, including directories and skipped ones, so progress
            // can stop below 1. Example: 4 entries with 1 directory end at 3/4.
            int total = (int)zf.Count;
            int current = 0;

            foreach (ZipEntry ze in zf)
            {
                if (!ze.IsFile) { continue; }

                if (!System.IO.Directory.Exists(pathOnly))
                {
                    System.IO.Directory.CreateDirectory(pathOnly);
                }

                // The entry name can include subfolders; only the base folder is created here.
                string entryFullPath = Path.GetFullPath(Path.Combine(pathOnly, ze.Name));
                if (!entryFullPath.StartsWith(basePrefix, StringComparison.Ordinal))
                {
                    continue;
                }

                byte[] buffer = new byte[4096];
                Stream zipStream = zf.GetInputStream(ze);
                using (FileStream streamWriter = File.Create(entryFullPath))
                {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }

                // Progress rises only after each extracted file.
                m_fFileSaveProgress = (float)(++current) / total;
                yield return null;
            }
        }
    }
    #endregion

    /// <summary>
    /// Tells the download routines how to store the received data; eNo downloads without saving.
    /// </summary>
    public enum eSaveType : int
    {
        eNo = 0,
        eXML = 1,
        eAsset = 2,
        eZip = 3,
    }
}
