/// <summary>
/// Shows the left tool panel again.
/// </summary>
public class LeftPanel_ShowLeftPanelMsg : MsgBase
{
    public const ushort Msg_ID = 3172;
    public int state;

    public LeftPanel_ShowLeftPanelMsg(int state)
    {
        msgID = Msg_ID;
        this.state = state;
    }
}
