// Stand-in for Prime31's Google Cloud Messaging plug-in (GoogleCloudMessaging,
// GoogleCloudMessagingManager): register keeps the project number and answers at once with a new
// registration id; no push ever arrives.
using System;
using System.Collections.Generic;

namespace Prime31
{
	public static class GoogleCloudMessagingManager
	{
		public static event Action<Dictionary<string, object>> notificationReceivedEvent;
		public static event Action<string> registrationSucceededEvent;
		public static event Action<string> registrationFailedEvent;
		public static event Action<string> unregistrationFailedEvent;
		public static event Action unregistrationSucceededEvent;

		internal static void RaiseRegistrationSucceeded(string a_strId) { if (registrationSucceededEvent != null) registrationSucceededEvent(a_strId); }
	}

	public static class GoogleCloudMessaging
	{
		public static string projectNumber { get; private set; }
		public static string registrationId { get; private set; }

		public static void register(string a_strProjectNumber)
		{
			projectNumber = a_strProjectNumber;
			registrationId = Guid.NewGuid().ToString("N");
			GoogleCloudMessagingManager.RaiseRegistrationSucceeded(registrationId);
		}
	}
}
