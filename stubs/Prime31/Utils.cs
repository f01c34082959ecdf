// Stand-in for Prime31's Utils: logObject writes an object, list or dictionary to the log.
using System.Collections;
using System.Text;

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(Describe(obj));
		}

		private static string Describe(object a_kObj)
		{
			if (a_kObj == null || a_kObj is string)
				return a_kObj == null ? "null" : (string)a_kObj;
			StringBuilder kText = new StringBuilder();
			if (a_kObj is IDictionary)
			{
				foreach (DictionaryEntry kEntry in (IDictionary)a_kObj)
					kText.Append(kEntry.Key).Append(": ").Append(Describe(kEntry.Value)).Append('\n');
			}
			else if (a_kObj is IEnumerable)
			{
				foreach (object kItem in (IEnumerable)a_kObj)
					kText.Append(Describe(kItem)).Append('\n');
			}
			else
			{
				// Public fields, as the plug-in's data classes keep their values in them.
				foreach (var kField in a_kObj.GetType().GetFields())
					kText.Append(kField.Name).Append(": ").Append(kField.GetValue(a_kObj)).Append(", ");
			}
			return kText.ToString();
		}
	}
}
