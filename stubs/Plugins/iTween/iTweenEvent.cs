// Stand-in for iTween's iTweenEvent (an iTween set up in the editor, found by name): GetEvent
// finds the named event on the object; Play and Stop move nothing, as the tween's settings are editor
// data that is not in the repository and it only moves what is drawn.
using UnityEngine;

public class iTweenEvent : MonoBehaviour
{
	public string tweenName = string.Empty;

	/// <summary>The named event on the object; one is added under that name when the object
	/// carries none, as the scene data that would hold it is missing.</summary>
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		foreach (iTweenEvent kEvent in obj.GetComponents<iTweenEvent>())
		{
			if (kEvent.tweenName == name)
				return kEvent;
		}
		iTweenEvent kAdded = obj.AddComponent<iTweenEvent>();
		kAdded.tweenName = name;
		return kAdded;
	}

	public void Play()
	{
	}

	public void Stop()
	{
	}
}
