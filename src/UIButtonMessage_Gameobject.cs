/// <summary>
/// Button message that hands the pressed button's GameObject to the receiver, as NGUI's
/// UIButtonMessage does.
/// </summary>
public class UIButtonMessage_Gameobject : UIButtonMessage
{
}
