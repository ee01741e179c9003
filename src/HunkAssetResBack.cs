/// <summary>
/// The reply to a HunkAssetRes, sent to its backMsgID; value[0] is the loaded asset.
/// </summary>
public class HunkAssetResBack : MsgBase
{
    public object[] value;

    public HunkAssetResBack(ushort msgID, params object[] value)
    {
        this.msgID = msgID;
        this.value = value;
    }
}
