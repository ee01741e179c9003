using UnityEngine.Events;

/// <summary>
/// One request waiting for a bundle: what to answer and where (backMsgID), and the callback
/// NativeResCallBackManager runs when the bundle is ready. Nodes of one bundle are chained by
/// nextNode.
/// </summary>
public class NativeResCallBackNode
{
    public string bundleName;
    public string resName;
    public ushort backMsgID;
    public UnityAction<NativeResCallBackNode> callBack;
    public NativeResCallBackNode nextNode;

    public NativeResCallBackNode(string bundleName, string resName, ushort backMsgID, UnityAction<NativeResCallBackNode> callBack)
    {
        this.bundleName = bundleName;
        this.resName = resName;
        this.backMsgID = backMsgID;
        this.callBack = callBack;
    }

    public void Dispose()
    {
        callBack = null;
        nextNode = null;
    }
}
