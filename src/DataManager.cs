/// <summary>
/// Delivers the Data family (21000-23999); everything else goes to MsgCenter.
/// </summary>
public class DataManager : ManagerBase
{
    private static DataManager instance;

    public static DataManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.DataManager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }
}
