/// <summary>
/// Turns the tips touch panel on for the trigger characters with tTag.
/// </summary>
public class TipsTouchPanel_ActiveTouchPanelMsg : MsgBase
{
    public const ushort Msg_ID = 3175;
    public TiggerCharacterTag tTag;

    public TipsTouchPanel_ActiveTouchPanelMsg(TiggerCharacterTag tTag)
    {
        msgID = Msg_ID;
        this.tTag = tTag;
    }
}
