/// <summary>
/// A network message: the bytes it is sent as.
/// </summary>
public class NetMsgBase
{
    public byte[] buffer;

    public NetMsgBase(byte[] buffer)
    {
        this.buffer = buffer;
    }
}
