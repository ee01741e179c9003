/*
 * Registers for IDs 9001 and 9002 on Awake. A 9001 TcpConnectMsg creates a new NetworkToServer,
 * replacing any earlier one. A 9002 TCPMsg queues its payload on that connection.
 */
using UnityEngine;

public class TcpSocket : NetBase
{
    private NetworkToServer socket;


    public TcpSocket ()
    {
    }

    public override void ProcessEvent (MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID) {
        case 9001:
                TcpConnectMsg msgConnent = (TcpConnectMsg)tmpMsg;
                socket = new NetworkToServer (msgConnent.ip, msgConnent.port);
                break;
        case 9002:
                TCPMsg msg = (TCPMsg)tmpMsg;
                socket.PutSendMsgToPool (msg.netMsg);
                break;
        }
    }

    // Use this for initialization
    void Awake ()
    {
        msgIDs = new ushort[]{ 9001,9002 };
        RegistSelf (this, msgIDs);
    }

    // Update is called once per frame
    void Update ()
    {
        // The connection is pumped every frame once a 9001 message has created it.
        if (socket != null) {
            socket.Update ();
        }
    }
}
