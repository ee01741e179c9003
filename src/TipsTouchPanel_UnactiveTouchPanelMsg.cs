/// <summary>
/// Turns the tips touch panel off.
/// </summary>
public class TipsTouchPanel_UnactiveTouchPanelMsg : MsgBase
{
    public const ushort Msg_ID = 3176;

    public TipsTouchPanel_UnactiveTouchPanelMsg()
    {
        msgID = Msg_ID;
    }
}
