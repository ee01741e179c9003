using System.Collections.Generic;
using System.Net.Sockets;

/// <summary>
/// One TCP connection to ip:port, opened in the background. Messages wait in the pool and are
/// written, in order, by Update once the connection is up.
/// </summary>
public class NetworkToServer
{
    private TcpClient client;
    private Queue<NetMsgBase> sendPool = new Queue<NetMsgBase>();

    public NetworkToServer(string ip, ushort port)
    {
        client = new TcpClient();
        client.ConnectAsync(ip, port);
    }

    public void PutSendMsgToPool(NetMsgBase msg)
    {
        sendPool.Enqueue(msg);
    }

    public void Update()
    {
        if (!client.Connected)
        {
            return;
        }
        while (sendPool.Count > 0)
        {
            byte[] data = sendPool.Dequeue().buffer;
            client.GetStream().Write(data, 0, data.Length);
        }
    }
}
