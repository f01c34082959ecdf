// Stand-in for the Unity engine: UnityEngine.Debug, printing to standard output.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_lock = new object();

		static void Write(string prefix, object message)
		{
			lock (s_lock) Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", exception); }
	}
}
