// Stand-in for the Unity engine: UnityEngine.Screen, SleepTimeout, SystemInfo.
using System;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Screen
	{
		// a landscape phone screen
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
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
