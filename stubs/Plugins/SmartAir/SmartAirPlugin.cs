// Stand-in for the SmartAir analytics plug-in (SmartAirPlugin and its native side in namespace
// SmartAir): keeps the settings it is given and logs the progress calls; sends nothing.
using UnityEngine;

public static class SmartAirPlugin
{
	public const string APP_VERSION = "1.0";

	public static string uiid;

	public static void setDebug(bool a_bDebug) { SmartAir.SmartAirNative.debug = a_bDebug; }
	public static void setAppKey(string a_strAppKey) { SmartAir.SmartAirNative.appKey = a_strAppKey; }
	public static void setAppVersion(string a_strAppVersion) { SmartAir.SmartAirNative.appVersion = a_strAppVersion; }
	public static void setUiid(string a_strUiid) { SmartAir.SmartAirNative.uiid = a_strUiid; }

	public static void ProgressOnAwake(bool a_bFlag, string a_strUiid) { SmartAir.SmartAirNative.Log("awake", a_bFlag, a_strUiid); }
	public static void ProgressOnRegister(bool a_bFlag, string a_strUiid) { SmartAir.SmartAirNative.Log("register", a_bFlag, a_strUiid); }
}

namespace SmartAir
{
	/// <summary>The plug-in's device side: holds the settings and logs the progress calls.</summary>
	public static class SmartAirNative
	{
		public static bool debug;
		public static string appKey;
		public static string appVersion;
		public static string uiid;

		internal static void Log(string a_strStep, bool a_bFlag, string a_strUiid)
		{
			Debug.Log("SmartAir " + a_strStep + ": " + a_bFlag + " " + a_strUiid);
		}
	}
}
