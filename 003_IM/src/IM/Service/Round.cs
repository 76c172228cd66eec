using System;
using System.Threading;
using IM.Sockets;

namespace IM.Service
{
    /// <summary>
    /// The keep-alive and read loop of a logged-in connection, started once by Sockets after the
    /// login: keeps one read armed for what the server sends unasked, and sends a keep-alive header
    /// when nothing was sent for half of ALIVE_MILLISECONDS. It ends when the socket is replaced or
    /// the login ends.
    /// </summary>
    public class Round
    {
        public Round(Func<bool> receive)
        {
            System.Net.Sockets.Socket socket = IM.Sockets.Sockets.mySocket;
            Thread loop = new Thread(delegate()
            {
                while (true)
                {
                    lock (Receives.sync)
                    {
                        if (socket != IM.Sockets.Sockets.mySocket || IM.Sockets.Sockets.SocketClient == null
                            || Data.runningOldStatus != Consts.E_RUNNING_STATUS.LOGIN)
                        {
                            return;
                        }
                        if (Environment.TickCount - Talk.lastSend >= Consts.ALIVE_MILLISECONDS / 2)
                        {
                            Talk.KeepAlive();
                        }
                        receive();
                    }
                    Receives.received.WaitOne(Consts.ALIVE_MILLISECONDS / 6);
                }
            });
            loop.IsBackground = true;
            loop.Start();
        }
    }
}
