using UnityEngine;

/// <summary>
/// Delivers the Asset family (6000-8999); everything else goes to MsgCenter.
/// </summary>
public class AssetManager : ManagerBase
{
    private static AssetManager instance;

    public static AssetManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.AssetManager)
            ProcessEvent(msg);
        else
            MsgCenter.Instance.SendToMsg(msg);
    }
}
