/// <summary>
/// Message carrying a network payload under the given message ID.
/// </summary>
public class TCPMsg : MsgBase
{
    public NetMsgBase netMsg;

    public TCPMsg (ushort tmpID, NetMsgBase netMsg)
    {
        msgID = tmpID;
        this.netMsg = netMsg;
    }
}
