using UnityEngine;

/// <summary>
/// The game's access to PlayerPrefs: the saved options, the device id and the tutorial and popup
/// flags. Save writes the values to storage.
/// </summary>
public static class PlayerPrefsManager
{
	public static int GetInt(string a_kKey)							{ return PlayerPrefs.GetInt(a_kKey); }
	public static int GetInt(string a_kKey, int a_iDefault)			{ return PlayerPrefs.GetInt(a_kKey, a_iDefault); }
	public static void SetInt(string a_kKey, int a_iValue)			{ PlayerPrefs.SetInt(a_kKey, a_iValue); }
	public static string GetString(string a_kKey)					{ return PlayerPrefs.GetString(a_kKey); }
	public static string GetString(string a_kKey, string a_kDefault)	{ return PlayerPrefs.GetString(a_kKey, a_kDefault); }
	public static void SetString(string a_kKey, string a_kValue)	{ PlayerPrefs.SetString(a_kKey, a_kValue); }
	public static bool HasKey(string a_kKey)						{ return PlayerPrefs.HasKey(a_kKey); }
	public static void DeleteKey(string a_kKey)						{ PlayerPrefs.DeleteKey(a_kKey); }
	public static void DeleteAll()									{ PlayerPrefs.DeleteAll(); }
	public static void Save()										{ PlayerPrefs.Save(); }
}

/// <summary>
/// Values of the on/off options (Option_Push, Option_LowMode, Option_Element) as they are saved.
/// </summary>
public static class eGameOption
{
	public const int eGameOff	= 0;
	public const int eGameOn	= 1;
}

/// <summary>
/// Saved value of a sound option (Option_BGM, Option_FX) that is on.
/// </summary>
public static class eGameSoundOption
{
	public const int eGSO_On	= 1;
}
