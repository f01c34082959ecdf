using UnityEngine;

/// <summary>
/// Stand-in for the clipboard plug-in (a native bridge on the device): ExportString keeps the
/// copied text, as no system clipboard is reached. It lives in src/ because it derives from the
/// project's MonoSingleton.
/// </summary>
public class Clipboard : MonoSingleton<Clipboard>
{
	public string m_strText = string.Empty;

	public void ExportString(string a_strText)
	{
		m_strText = a_strText;
	}
}
