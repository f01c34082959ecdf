// Stand-in for the Unity engine: UnityEngine.Screen, SleepTimeout, SystemInfo.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Screen
	{
		// a phone screen of the size the game's layout is made for (640 x 1136, AfDialog.ReSize)
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class SystemInfo
	{
		const string IdKey = "unity.deviceUniqueIdentifier";

		// a stable id of this installation, made once and kept in PlayerPrefs
		public static string deviceUniqueIdentifier
		{
			get
			{
				string id = PlayerPrefs.GetString(IdKey, "");
				if (id.Length == 0) PlayerPrefs.SetString(IdKey, id = Guid.NewGuid().ToString("N"));
				return id;
			}
		}
		public static string deviceName { get { return Environment.MachineName; } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; } }
	}
}
