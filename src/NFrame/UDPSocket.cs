using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine.Events;

namespace NFrame
{
    /// <summary>
    /// A UDP socket bound to a local port that may send to broadcast addresses. With a receive
    /// callback, each datagram (up to bufferLength bytes) is handed to it on a pool thread.
    /// </summary>
    public class UDPSocket
    {
        private Socket socket;
        private byte[] recvBuffer;
        private UnityAction<byte[]> recvCallBack;

        public bool BindSocket(int port, int bufferLength, UnityAction<byte[]> recvCallBack)
        {
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.EnableBroadcast = true;
            try
            {
                socket.Bind(new IPEndPoint(IPAddress.Any, port));
            }
            catch (SocketException)
            {
                return false;
            }
            recvBuffer = new byte[bufferLength];
            this.recvCallBack = recvCallBack;
            if (recvCallBack != null)
            {
                socket.BeginReceive(recvBuffer, 0, recvBuffer.Length, SocketFlags.None, OnReceive, null);
            }
            return true;
        }

        public int SendData(string ip, byte[] data, int port)
        {
            return socket.SendTo(data, new IPEndPoint(IPAddress.Parse(ip), port));
        }

        private void OnReceive(IAsyncResult ar)
        {
            try
            {
                int length = socket.EndReceive(ar);
                byte[] data = new byte[length];
                Array.Copy(recvBuffer, data, length);
                recvCallBack(data);
                socket.BeginReceive(recvBuffer, 0, recvBuffer.Length, SocketFlags.None, OnReceive, null);
            }
            catch (SocketException)
            {
                // The socket failed; receiving stops.
            }
        }
    }
}
