// Stand-in for Prime31's Etcetera plug-in for Android (EtceteraAndroid, EtceteraAndroidManager):
// local notifications are kept in a list with their ids; nothing is shown on a device.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class EtceteraAndroidManager
	{
		// Raised by the device when the player opens a local notification; nothing raises it here.
		public static event Action<string> notificationReceivedEvent;
	}

	public static class EtceteraAndroid
	{
		public class Notification
		{
			public int id;
			public long secondsFromNow;
			public string title;
			public string subtitle;
			public string tickerText;
			public string extraData;
		}

		private static int s_iNextId = 1;

		/// <summary>The notifications scheduled and not cancelled.</summary>
		public static readonly List<Notification> scheduledNotifications = new List<Notification>();

		public static void initTTS()
		{
		}

		public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
		{
			Notification kNotification = new Notification();
			kNotification.id = requestCode != -1 ? requestCode : s_iNextId++;
			kNotification.secondsFromNow = secondsFromNow;
			kNotification.title = title;
			kNotification.subtitle = subtitle;
			kNotification.tickerText = tickerText;
			kNotification.extraData = extraData;
			scheduledNotifications.Add(kNotification);
			return kNotification.id;
		}

		public static void cancelNotification(int notificationId)
		{
			scheduledNotifications.RemoveAll(n => n.id == notificationId);
		}
	}
}
