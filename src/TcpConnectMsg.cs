/// <summary>
/// Connect request carrying the IP and port that TcpSocket uses for ID 9001.
/// </summary>
public class TcpConnectMsg : MsgBase
{
    public string ip;
    public ushort port;

    public TcpConnectMsg (ushort tmpID, string ip, ushort port)
    {
        msgID = tmpID;
        this.ip = ip;
        this.port = port;
    }
}
