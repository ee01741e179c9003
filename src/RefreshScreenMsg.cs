/// <summary>
/// Asks the screen to refresh; sent when a Lv3 tool is pressed or dragged.
/// </summary>
public class RefreshScreenMsg : MsgBase
{
    public const ushort Msg_ID = 3174;

    public RefreshScreenMsg()
    {
        msgID = Msg_ID;
    }
}
