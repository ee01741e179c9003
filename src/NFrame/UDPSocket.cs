using System.Net;
using System.Net.Sockets;
using UnityEngine.Events;

namespace NFrame
{
    /// <summary>
    /// A UDP socket that may send to broadcast addresses, bound to a local port when that port is
    /// free (else the first send takes any port). Nothing is received: the only caller passes no
    /// receive callback.
    /// </summary>
    public class UDPSocket
    {
        private Socket socket;

        public void BindSocket(int port, int bufferLength, UnityAction<byte[]> recvCallBack)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.EnableBroadcast = true;
            try
            {
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            catch (SocketException)
            {
            }
        }

        public void SendData(string ip, byte[] data, int port)
        {
            socket.SendTo(data, new IPEndPoint(IPAddress.Parse(ip), port));
        }
    }
}
