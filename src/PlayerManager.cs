/*
 * Player-side manager singleton, set in Awake. SendMsg handles messages addressed to PlayerManager
 * through ProcessEvent and hands all others to MsgCenter, which routes PlayerManager messages back
 * here.
 */
using UnityEngine;

public class PlayerManager : ManagerBase
{
    private static PlayerManager instance = null;

    public PlayerManager ()
    {

    }

    public static PlayerManager Instance {
        get {
            return instance;
        }
    }

    void Awake ()
    {
        instance = this;
    }

    /// <summary>
    /// 消息分发
    /// </summary>
    public void SendMsg (MsgBase msg)
    {
        if (msg.GetManager () == ManagerID.PlayerManager) {
            ProcessEvent (msg);
        } else {
            MsgCenter.Instance.SendToMsg (msg);
        }
    }
}
