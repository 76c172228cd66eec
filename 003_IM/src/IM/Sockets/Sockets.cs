using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IM.Sockets
{
    /// <summary>
    /// Holds a single static socket, so each call to Connect replaces the one used by Send, Receive
    /// and Close.
    /// </summary>
    public class Sockets
    {
        public static Socket mySocket = null;

        public static Sockets SocketClient;

        public static bool roundStarted = false;
        public Sockets() { }
        /// <summary>
        /// The returned text is set only inside the Completed handler, which normally runs after
        /// this method has returned.
        /// </summary>
        public string Connect(string hostName, int portNumber)
        {
            string errorInfo = string.Empty;
            DnsEndPoint hostEntry = new DnsEndPoint(hostName, portNumber);
            mySocket = new Socket(AddressFamily.InterNetwork,
                        SocketType.Stream, ProtocolType.Tcp);

            // Create a SocketAsyncEvntArgs object to be used in the connection request
            SocketAsyncEventArgs socketEventArg = new SocketAsyncEventArgs();
            socketEventArg.RemoteEndPoint = hostEntry;

            // Inline event handler for the Completed event.
            EventHandler<SocketAsyncEventArgs> connected = (s, e) =>
            {
                errorInfo = e.SocketError.ToString();
                if (e.SocketError == SocketError.Success)
                {
                    // The handshake starts only after a successful connect. On any other
                    // SocketError nothing more is sent.
                    Talk.HandShake(Service.Consts.E_CONNECT_STATUS.SHAKE_HAND_FIRST);
                }
            };
            socketEventArg.Completed += connected;

            // A connect that completes at once raises no Completed event.
            if (!mySocket.ConnectAsync(socketEventArg))
            {
                connected(mySocket, socketEventArg);
            }

            return errorInfo;
        }

        public bool Connect()
        {
            // This is set before connecting so that the first reads use the header-sized buffer of
            // 512 bytes.
            Receives.recvBufferSize = Service.Consts.HEADER_RECIEVE_BUFFER_SIZE;
            Connect(Service.Consts.REMOTE_HOST, Service.Consts.ECHO_PORT);

            // Always returns true, because the connect outcome arrives later in the callback.
            return true;
        }

        public bool Send(byte[] payload)
        {
            bool ret = false;
            if (mySocket != null)
            {
                SocketAsyncEventArgs socketEvent = new SocketAsyncEventArgs();
                socketEvent.RemoteEndPoint = mySocket.RemoteEndPoint;
                socketEvent.UserToken = null;

                // Each successful send arms a receive, unless one is still pending (Receive keeps one
                // at a time).
                socketEvent.Completed += (s, e) =>
                {

                    if (e.SocketError == SocketError.Success)
                    {
                        Receive();
                    }
                };

                // With a null or empty payload no buffer is set.
                if (payload != null && payload.Length > 0)
                {
                    socketEvent.SetBuffer(payload, 0, payload.Length);
                }
                // A send that completes at once raises no Completed event.
                if (!mySocket.SendAsync(socketEvent) && socketEvent.SocketError == SocketError.Success)
                {
                    Receive();
                }
                ret = socketEvent.SocketError == SocketError.Success;
            }
            else
            {
                ret = false;
            }
            return ret;
        }

        public bool Receive()
        {
            bool ret = false;
            // One read at a time, so the bytes are taken in the order the server sent them.
            if (mySocket != null && Interlocked.CompareExchange(ref Receives.reading, 1, 0) == 0)
            {
                SocketAsyncEventArgs socketEvent = new SocketAsyncEventArgs();
                socketEvent.RemoteEndPoint = mySocket.RemoteEndPoint;
                // The size is read at call time, so a later change to recvBufferSize affects only
                // later reads.
                socketEvent.SetBuffer(new byte[Receives.recvBufferSize], 0, Receives.recvBufferSize);
                //开启异步应接收事件
                socketEvent.Completed += new EventHandler<SocketAsyncEventArgs>(socketEventArg_Completed);
                if (!mySocket.ReceiveAsync(socketEvent))
                {
                    socketEventArg_Completed(mySocket, socketEvent);
                }
                ret = socketEvent.SocketError == SocketError.Success;
            }
            else
            {
                ret = false;
            }
            return ret;

        }
        void socketEventArg_Completed(object sender, SocketAsyncEventArgs e)
        {
            // roundStarted lets Round start only once, on the first completed read while
            // runningOldStatus is LOGIN. Nothing in this class sets it back to false.
            if (Service.Data.runningOldStatus == Service.Consts.E_RUNNING_STATUS.LOGIN && !roundStarted)
            {
                roundStarted = true;
                new IM.Service.Round(Receive);
            }

            Receives.Receive(sender, e);
        }
        public void Close()
        {
            if (mySocket != null)
            {
                mySocket.Close();
            }
        }
    }
}
