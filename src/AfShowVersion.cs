/*
 * Fills this object's UILabel with the bundle version and server name, then sends that text to the
 * event log.
 */
using UnityEngine;

public class AfShowVersion : MonoBehaviour {
	void Start()
	{
		UILabel label = gameObject.GetComponent<UILabel>();
		
		label.text = string.Format("Version.{0}.{1}",CurrentBundleVersion.version, MonoSingletonPersistent<AfGlobalData>.Instance.g_serverName );

		MonoSingletonPersistent<AFServerLog>.Instance.EventLog(label.text);
	}
}
