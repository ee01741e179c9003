/// <summary>
/// Delivers the Net family (9000-11999); everything else goes to MsgCenter.
/// </summary>
public class NetManager : ManagerBase
{
    private static NetManager instance;

    public static NetManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.NetManager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }
}
