using UnityEngine;

/// <summary>
/// Delivers the Asset family (6000-8999); everything else goes to MsgCenter. A load request (6001)
/// waits with its bundle's callbacks; the host's assets are ready at once, so the asset registered
/// as "bundleName/resName" goes back to the request's backMsgID before SendMsg returns. The
/// releases (6002, 6005, 6007) have nothing to unload and are only delivered.
/// </summary>
public class AssetManager : ManagerBase
{
    private static AssetManager instance;

    private NativeResCallBackManager callBackManager = new NativeResCallBackManager();

    public static AssetManager Instance { get { return instance; } }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.AssetManager)
        {
            if (msg.msgID == 6001)
                LoadAsset((HunkAssetRes)msg);
            ProcessEvent(msg);
        }
        else
            MsgCenter.Instance.SendToMsg(msg);
    }

    private void LoadAsset(HunkAssetRes msg)
    {
        callBackManager.AddBundle(msg.bundleName, new NativeResCallBackNode(msg.bundleName, msg.resName, msg.backMsgID, SendBackAsset));
        callBackManager.CallBackRes(msg.bundleName);
        callBackManager.Dispose(msg.bundleName);
    }

    private void SendBackAsset(NativeResCallBackNode node)
    {
        SendMsg(new HunkAssetResBack(node.backMsgID, Resources.Load(node.bundleName + "/" + node.resName)));
    }
}
