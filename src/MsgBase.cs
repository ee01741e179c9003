/// <summary>
/// A message. The ID's family (msgID / MSGSpan) names the manager that delivers it.
/// </summary>
public class MsgBase
{
    public ushort msgID;

    public MsgBase()
    {
    }

    public MsgBase(ushort msgID)
    {
        this.msgID = msgID;
    }

    public ManagerID GetManager()
    {
        return GetManager(msgID);
    }

    public static ManagerID GetManager(ushort msgID)
    {
        return (ManagerID)(msgID / FrameTools.MSGSpan * FrameTools.MSGSpan);
    }
}
