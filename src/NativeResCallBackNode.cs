/// <summary>
/// One request waiting for a bundle: what to answer and where (backMsgID), and the callback
/// NativeResCallBackManager runs when the bundle is ready. Nodes of one bundle are chained by
/// nextNode.
/// </summary>
public class NativeResCallBackNode
{
    public bool isSingle;
    public string sceneName;
    public string bundleName;
    public string resName;
    public ushort backMsgID;
    public NativeResCallBack callBack;
    public NativeResCallBackNode nextNode;

    public NativeResCallBackNode(bool isSingle, string sceneName, string bundleName, string resName, ushort backMsgID, NativeResCallBack callBack)
    {
        this.isSingle = isSingle;
        this.sceneName = sceneName;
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
