/// <summary>
/// Delivers the Character family (15000-17999); everything else goes to MsgCenter.
/// </summary>
public class CharacterManager : ManagerBase
{
    private static CharacterManager instance;

    public static CharacterManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.CharacterManager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }
}
