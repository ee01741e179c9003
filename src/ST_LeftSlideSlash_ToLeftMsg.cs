/// <summary>
/// Slides the left panel out to the left.
/// </summary>
public class ST_LeftSlideSlash_ToLeftMsg : MsgBase
{
    public const ushort Msg_ID = 3173;

    public ST_LeftSlideSlash_ToLeftMsg()
    {
        msgID = Msg_ID;
    }
}
