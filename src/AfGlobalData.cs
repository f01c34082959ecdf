/*
 * Holds the game's shared state as one persistent singleton component: server and web endpoints,
 * data-folder paths, and one instance of every table, manager and listener that other code reaches
 * through MonoSingletonPersistent<AfGlobalData>.Instance. Awake builds the paths and creates all
 * of these objects, but the tables are only filled when LoadTable is later called, so LoadTable
 * depends on Awake having run first. Update turns the Escape key into a call of whichever
 * back-button delegate the current screen has registered. The lobby helpers look up the scene
 * object named LobbyLogic and forward UI changes to its dialogs, and most of them skip the call
 * when it is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AfGlobalData : MonoSingletonPersistent<AfGlobalData>
{
	[HideInInspector]
	public string g_svGamePhp = "index.php";

	[HideInInspector]
	public string g_svPushPhp = "APNs/apns_register.php";

	[HideInInspector]
	public AFNetWork g_afNetWork;

	[HideInInspector]
	public string g_svGameServer = string.Empty;

	[HideInInspector]
	public string g_svPushServer = string.Empty;

	/// <summary>
	/// Unlike the neighbouring fields, this one is not marked HideInInspector, so it stays visible
	/// and editable in the Unity Inspector.
	/// </summary>
	public string g_socketServerIP1 = string.Empty;

	[HideInInspector]
	public string g_svDataRoot = string.Empty;

	[HideInInspector]
	public string g_svServerUrl = "http://game-server.example/Prism/";

	/// <summary>
	/// Root of the local data folder, chosen per platform in Awake; the table, texture,
	/// asset-bundle and effect paths below are all built by appending to it.
	/// </summary>
	[HideInInspector]
	public string g_kDataPath;

	[HideInInspector]
	public string g_kTablePath;

	[HideInInspector]
	public string g_kAssetBundlePath;

	[HideInInspector]
	public string g_kTexturePath;

	[HideInInspector]
	public string g_kEffectPath;

	[HideInInspector]
	public AfLocalizingStringTable m_kLocalizingString;

	[HideInInspector]
	public AfLocalizingWordTable m_kLocalizingWord;

	[HideInInspector]
	public AfTextIntegrationTable m_kTextIntegration;

	[HideInInspector]
	public AfLoginData m_kLoginData;

	[HideInInspector]
	public AfHelperData m_kHelperData;

	[HideInInspector]
	public AfCharInfo m_kCharInfo;

	[HideInInspector]
	public AfUserBaseTable m_kUserBaseTable;

	[HideInInspector]
	public AfGlobalVar m_kGlobalVar;

	[HideInInspector]
	public AfGlobalResources m_kGlobalResources;

	[HideInInspector]
	public AfOutputWordTable m_kOutputWordTable;

	[HideInInspector]
	public AfOutputStringTable m_kOutputStringTable;

	[HideInInspector]
	public AfItemManager m_kItemManager;

	[HideInInspector]
	public AfInventoryManager m_kInventoryManager;

	[HideInInspector]
	public AfMonsterDataTable m_kMonsterDataTable;

	[HideInInspector]
	public AfPetDataTable m_kPetDataTable;

	[HideInInspector]
	public AfDungeonData m_kDungeonDataTable;

	[HideInInspector]
	public AfEnhanceMaterialsTable m_kEnhanceMaterialsTable;

	[HideInInspector]
	public AfShopData m_kShopDataTable;

	[HideInInspector]
	public AfShopJewelInfoTable m_kShopJewelInfoTable;

	[HideInInspector]
	public AfMessengerData m_kMessengerData;

	[HideInInspector]
	public AfHomeData m_kHomeData;

	[HideInInspector]
	public AfEvolutionTable m_kEvolutionData;

	[HideInInspector]
	public AfPetEvolutionTable m_kPetEvolutionData;

	[HideInInspector]
	public AfItemExpTable m_kItemExpData;

	[HideInInspector]
	public AfCharExpTable m_kCharExpTable;

	[HideInInspector]
	public AfUtility m_kUtility;

	[HideInInspector]
	public AfJpString m_kJpString;

	[HideInInspector]
	public AfBounusAccumTable m_kBounusAccum;

	[HideInInspector]
	public AfBounusContTable m_kBounusCont;

	/// <summary>
	/// Awake overwrites this with a fixed value, so any serialized value is replaced at startup.
	/// </summary>
	[HideInInspector]
	public int m_iBattleTutorialStageID;

	[HideInInspector]
	public bool m_bScreenResolution;

	/// <summary>
	/// Guard for LoadTable; it starts false and is set to true once every table has loaded.
	/// </summary>
	[HideInInspector]
	public bool m_bLoadedTable;

	[HideInInspector]
	public AfNotification m_kNotification;

	[HideInInspector]
	public AfStoreKitEventListener m_kStoreKitEventListener;

	[HideInInspector]
	public AfGoogleIABEventListener m_kGoogleIABEventListener;

	[HideInInspector]
	public string g_garrezaAccountWeb = "https://account.example/regist";

	[HideInInspector]
	public string g_helpWeb = "http://help.example/prism/helps/";

	[HideInInspector]
	public string g_serverName = "Release.JP";

	[HideInInspector]
	public AfFriendlyDataTable m_kFriendlyDataTable;

	[HideInInspector]
	public List<AfDownLoadImgInfo> m_kGachaDownLoadImgList = new List<AfDownLoadImgInfo>();

	/// <summary>
	/// Back-button handler for the current screen, called from Update; screens assign it and
	/// ChangeHomeScene clears it to null.
	/// </summary>
	[HideInInspector]
	public AfGlobalData.BtnFunc m_kAndroidBackBtnDelegate;

	private void Awake()
	{
		// Caps rendering at 30 frames per second and forces a garbage collection before the many
		// allocations below.
		Application.targetFrameRate = 30;
		GC.Collect();
		// Desktop players and editors read data from a Data folder next to the project's data
		// directory.
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
		{
			this.g_kDataPath = Application.dataPath + "/../Data/";
		}
		else if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// On Android or iPhone the data lives under the writable persistent data path, e.g.
			// persistentDataPath + "/Data/" + "Tables/" gives ".../Data/Tables/" for the table
			// path.
			this.g_kDataPath = Application.persistentDataPath + "/Data/";
		}
		// On any platform not listed above g_kDataPath stays null, and C# string concatenation
		// then yields just the relative suffix, such as "Tables/".
		this.g_kTablePath = this.g_kDataPath + "Tables/";
		this.g_kTexturePath = this.g_kDataPath + "ClientTextures/";
		// Both asset-bundle paths use the AssetBundles/Android subfolder whatever the platform.
		this.g_kAssetBundlePath = this.g_kDataPath + "AssetBundles/Android/";
		this.g_kEffectPath = this.g_kDataPath + "AssetBundles/Android/EffectData/";
		// Components are added to this same GameObject, so they share its lifetime and persist
		// with it across scene loads.
		this.g_afNetWork = base.gameObject.AddComponent<AFNetWork>();
		// These objects are only constructed here; their data is filled later by LoadTable.
		this.m_kLocalizingString = new AfLocalizingStringTable();
		this.m_kLocalizingWord = new AfLocalizingWordTable();
		this.m_kTextIntegration = new AfTextIntegrationTable();
		this.m_kUserBaseTable = new AfUserBaseTable();
		this.m_kLoginData = new AfLoginData();
		this.m_kHelperData = new AfHelperData();
		this.m_kCharInfo = new AfCharInfo();
		this.m_kGlobalVar = new AfGlobalVar();
		this.m_kGlobalResources = new AfGlobalResources();
		this.m_kOutputWordTable = new AfOutputWordTable();
		this.m_kOutputStringTable = new AfOutputStringTable();
		this.m_kItemManager = new AfItemManager();
		this.m_kMonsterDataTable = new AfMonsterDataTable();
		this.m_kPetDataTable = new AfPetDataTable();
		this.m_kDungeonDataTable = new AfDungeonData();
		this.m_kEnhanceMaterialsTable = new AfEnhanceMaterialsTable();
		this.m_kShopDataTable = new AfShopData();
		this.m_kShopJewelInfoTable = new AfShopJewelInfoTable();
		this.m_kInventoryManager = new AfInventoryManager();
		this.m_kMessengerData = new AfMessengerData();
		this.m_kHomeData = new AfHomeData();
		this.m_kEvolutionData = new AfEvolutionTable();
		this.m_kPetEvolutionData = new AfPetEvolutionTable();
		this.m_kCharExpTable = new AfCharExpTable();
		this.m_kItemExpData = new AfItemExpTable();
		this.m_kUtility = new AfUtility();
		this.m_kJpString = new AfJpString();
		this.m_kBounusAccum = new AfBounusAccumTable();
		this.m_kBounusCont = new AfBounusContTable();
		this.m_kFriendlyDataTable = new AfFriendlyDataTable();
		this.m_kNotification = base.gameObject.AddComponent<AfNotification>();
		this.m_kStoreKitEventListener = base.gameObject.AddComponent<AfStoreKitEventListener>();
		this.m_kGoogleIABEventListener = base.gameObject.AddComponent<AfGoogleIABEventListener>();
		this.m_iBattleTutorialStageID = 100101;
		// Keeps this object, and the components added to it above, alive across scene changes.
		UnityEngine.Object.DontDestroyOnLoad(this);
	}

	private void Update()
	{
		// Fires only when all of these hold: running on Android or Windows, Escape held, the
		// global input blocker hidden, a handler registered, the raid tutorial not running, no
		// single-button message box showing, and both the start and multiplayer tutorials
		// finished. Input.GetKey is true on every frame the key stays down, so the handler runs
		// once per frame while it is held.
		if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor) && Input.GetKey(KeyCode.Escape) && !MonoSingletonPersistent<AfGlobalUI>.Instance.m_kBlockInput.activeSelf && this.m_kAndroidBackBtnDelegate != null && !this.m_kGlobalVar.m_isStartRaidTutorial && (!MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox.gameObject.activeSelf || MonoSingletonPersistent<AfGlobalUI>.Instance.m_kDialogMsgBox.m_eBtnType != AfDialogMsgBox.eBtnShowType.eSingle) && this.m_kGlobalVar.m_isDoneMultiPlayTutorial && this.m_kGlobalVar.m_isDoneStartTutorial)
		{
			this.m_kAndroidBackBtnDelegate();
		}
	}

	public void LoadTable()
	{
		// Skips all loading when the tables are already loaded, so repeated calls are cheap.
		if (!this.m_bLoadedTable)
		{
			// Localization word and string tables load first, ahead of the data tables.
			this.m_kLocalizingWord.LoadTable();
			this.m_kLocalizingString.LoadTable();
			this.m_kOutputWordTable.LoadTable();
			this.m_kOutputStringTable.LoadTable();
			this.m_kTextIntegration.LoadTable();
			this.m_kUserBaseTable.Init();
			this.m_kItemExpData.Init();
			this.m_kItemManager.Init();
			this.m_kMonsterDataTable.Init();
			this.m_kPetDataTable.Init();
			this.m_kDungeonDataTable.Init();
			this.m_kEnhanceMaterialsTable.Init();
			this.m_kShopDataTable.Init();
			this.m_kShopJewelInfoTable.LoadTable();
			this.m_kCharExpTable.Init();
			this.m_kEvolutionData.Init();
			this.m_kPetEvolutionData.Init();
			this.m_kMessengerData.Init();
			this.m_kHomeData.Init();
			this.m_kBounusAccum.LoadTable();
			this.m_kBounusCont.LoadTable();
			this.m_kFriendlyDataTable.LoadTable();
			// The flag is set only after every load call has returned, so if one throws, the next
			// call starts again from the first table.
			this.m_bLoadedTable = true;
		}
	}

	public void UpdataLobbyCharInfoUI()
	{
		// Finds the lobby by GameObject name and uses Unity's implicit bool conversion to check
		// that the AfLobbyLogic component exists.
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			component.ShowCharInfo();
		}
	}

	public void UpdataLobbyMenuUI()
	{
		AfLobbyLogic component = GameObject.Find("LobbyLogic").GetComponent<AfLobbyLogic>();
		if (component)
		{
			component.UpdataMenuUI();
		}
	}

	/// <summary>
	/// Passes a_iType unchanged to the lobby menu dialog to mark its selected entry.
	/// </summary>
	public void SetLobbyMenuSelectBtn(int a_iType)
	{
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.m_kDialogLobbyMenu.SetSelectMenu(a_iType);
			}
		}
	}

	/// <summary>
	/// Applies the same active flag to both the lobby menu and character info dialogs.
	/// </summary>
	public void SetActiveLobbyBtn(bool a_bActive)
	{
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.m_kDialogLobbyMenu.m_bBtnActive = a_bActive;
				component.m_kDialogCharInfo.m_bBtnActive = a_bActive;
			}
		}
	}

	public void SetActiveLobbyBtnTutorial(bool a_bActive)
	{
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.m_kDialogLobbyMenu.m_bTutorial = a_bActive;
			}
		}
	}

	public void ChangeHomeScene()
	{
		// Clearing the handler makes Update's null check fail, so Escape does nothing until a new
		// screen registers its own handler.
		MonoSingletonPersistent<AfGlobalData>.Instance.m_kAndroidBackBtnDelegate = null;
	}

	public void ShowBG(eBGType a_eType)
	{
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				component.m_kDialogBG.ShowBG(a_eType);
			}
		}
	}

	/// <summary>
	/// Reads the current background type from the lobby's background dialog.
	/// </summary>
	public eBGType GetBGType()
	{
		// Default returned when the lobby object or its component is not found.
		eBGType result = eBGType.eBase;
		GameObject gameObject = GameObject.Find("LobbyLogic");
		if (gameObject != null)
		{
			AfLobbyLogic component = gameObject.GetComponent<AfLobbyLogic>();
			if (component != null)
			{
				result = component.m_kDialogBG.GetBGType();
			}
		}
		return result;
	}

	[HideInInspector]
	public delegate void BtnFunc();
}
