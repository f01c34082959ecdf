// Stand-in for the Mecanim Event System plug-in (MecanimEventData, MecanimEventEmitterWithData):
// the emitter keeps the animator and event data it is given. The event data is an editor asset
// that is not in the repository, so no animation event is sent.
using UnityEngine;

public class MecanimEventData : Object
{
}

public class MecanimEventEmitterWithData : MonoBehaviour
{
	public Object animatorController;
	public Animator animator;
	public MecanimEventData data;
}
