/*
 * Routes log output. When EnableLog is on, messages go to the Unity console in the Windows or
 * macOS editor; on other platforms they are turned into bytes with Encoding.Default and sent over
 * UDP to BroadcastIP on port 18001.
 */
using UnityEngine;
using NFrame;

namespace NFrame
{
    public class Debugger
    {
        public static UDPSocket udpSocket;
        public static bool EnableLog = true;
        public static string BroadcastIP = "255.255.255.255";

        /// <summary>
        /// The socket is created and bound to port 18001 on first access only, then reused.
        /// </summary>
        public static UDPSocket UDPSocket {
            get {
                if (udpSocket == null) {
                    udpSocket = new UDPSocket ();
                    udpSocket.BindSocket (18001, 1024, null);
                }
                return udpSocket;
            }
        }

        public static void Log (object message, Object context)
        {
            if (EnableLog) {
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
                    Debug.Log (message, context);
                } else {
                    byte[] data = System.Text.Encoding.Default.GetBytes (message.ToString ());
                    UDPSocket.SendData (BroadcastIP, data, 18001);
                }
            }
        }
    }
}
