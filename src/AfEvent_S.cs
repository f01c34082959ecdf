/// <summary>
/// Values of the mannequin animator's "eventState" while its actionState is PE_STATE.Event:
/// AE_EVENT plays the event scene.
/// </summary>
public enum AfEvent_S
{
	AE_EVENT,
}
