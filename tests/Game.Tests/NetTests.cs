using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NFrame;
using UnityEngine;
using Xunit;

/// <summary>
/// TCP messages through TcpSocket and the UDP debug log. Loopback only.
/// </summary>
public class NetTests
{
    // Reads from the accepted client until count bytes came, pumping the engine meanwhile.
    static string Receive(TcpListener listener, ref TcpClient conn, int count)
    {
        byte[] buf = new byte[64];
        int got = 0;
        DateTime end = DateTime.Now.AddSeconds(5);
        while (got < count && DateTime.Now < end)
        {
            EngineLoop.Step();
            if (conn == null && listener.Pending())
                conn = listener.AcceptTcpClient();
            if (conn != null && conn.Available > 0)
                got += conn.GetStream().Read(buf, got, buf.Length - got);
        }
        return Encoding.ASCII.GetString(buf, 0, got);
    }

    static void Send(string text)
    {
        MsgCenter.Instance.SendToMsg(new TCPMsg(9002, new NetMsgBase(Encoding.ASCII.GetBytes(text))));
    }

    [Fact]
    public void ConnectSendsQueuedMessagesInOrderAndReconnectReplacesTheConnection()
    {
        TestWorld.Boot();
        new GameObject("TcpSocket").AddComponent<TcpSocket>();
        TcpListener first = new TcpListener(IPAddress.Loopback, 0);
        TcpListener second = new TcpListener(IPAddress.Loopback, 0);
        first.Start();
        second.Start();
        TcpClient a = null, b = null;
        try
        {
            // Queued before the background connect is up: both wait in the pool, then go in order.
            MsgCenter.Instance.SendToMsg(new TcpConnectMsg(9001, "127.0.0.1", (ushort)((IPEndPoint)first.LocalEndpoint).Port));
            Send("one;");
            Send("two;");
            Assert.Equal("one;two;", Receive(first, ref a, 8));

            MsgCenter.Instance.SendToMsg(new TcpConnectMsg(9001, "127.0.0.1", (ushort)((IPEndPoint)second.LocalEndpoint).Port));
            Send("three;");
            Assert.Equal("three;", Receive(second, ref b, 6));
            Assert.Equal(0, a.Available);
            Assert.Empty(EngineLoop.Errors);
        }
        finally
        {
            a?.Close();
            b?.Close();
            first.Stop();
            second.Stop();
        }
    }

    [Fact]
    public void DebugLogReachesTheListenerOnPort18001()
    {
        // The stand-in runs as a player (not an editor), so Log takes the UDP branch. The default stays
        // the broadcast address; it is pointed at loopback before any log goes out.
        Assert.Equal("255.255.255.255", Debugger.BroadcastIP);
        Debugger.BroadcastIP = "127.0.0.1";
        using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 18001)))
        {
            listener.Client.ReceiveTimeout = 5000;
            Debugger.Log("level 3 started", null);
            IPEndPoint from = null;
            Assert.Equal("level 3 started", Encoding.Default.GetString(listener.Receive(ref from)));
        }
    }
}
