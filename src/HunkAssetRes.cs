/// <summary>
/// An asset request to the asset family: msgID is the kind (6001 load, 6002 release object, 6005
/// release bundle, 6007 release a scene's assets); the reply goes to backMsgID.
/// </summary>
public class HunkAssetRes : MsgBase
{
    public bool isSingle;
    public string sceneName;
    public string bundleName;
    public string resName;
    public ushort backMsgID;

    public HunkAssetRes(bool isSingle, string sceneName, string bundleName, string resName, ushort backMsgID, ushort msgID)
    {
        this.msgID = msgID;
        this.isSingle = isSingle;
        this.sceneName = sceneName;
        this.bundleName = bundleName;
        this.resName = resName;
        this.backMsgID = backMsgID;
    }
}
