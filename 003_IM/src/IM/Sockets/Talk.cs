using System;
using Google.ProtocolBuffers;
using IM.Service;

namespace IM.Sockets
{
    /// <summary>
    /// Numbers and wraps what the client sends in a CPBPack envelope.
    /// </summary>
    public static class Body
    {
        /// <summary>
        /// The sequence of the last request numbered; a response carries it back.
        /// </summary>
        public static uint sequence;

        /// <summary>
        /// A request with the next sequence.
        /// </summary>
        public static CPBPack Request(string cmd, string subCmd, IMessage payload)
        {
            return Pack(cmd, subCmd, ++sequence, payload);
        }

        public static CPBPack Pack(string cmd, string subCmd, uint seq, IMessage payload)
        {
            CPBPack.Builder pack = CPBPack.CreateBuilder().SetCmd(cmd).SetSubCmd(subCmd).SetSeq(seq)
                .SetType((uint)EConstPackTypes.PACK_TYPE_REQ);
            if (payload != null)
            {
                pack.SetBody(ByteString.CopyFrom(payload.ToByteArray()));
            }
            return pack.Build();
        }
    }

    /// <summary>
    /// Sends the client's packets on Sockets.SocketClient: the handshake, the login, chat messages,
    /// the other requests and keep-alives. Nothing is sent while there is no SocketClient.
    /// </summary>
    public static class Talk
    {
        /// <summary>
        /// Environment.TickCount at the last send, for the keep-alive of Round.
        /// </summary>
        internal static int lastSend;

        public static void HandShake(Consts.E_CONNECT_STATUS status)
        {
            if (status == Consts.E_CONNECT_STATUS.SHAKE_HAND_FIRST)
            {
                Receives.Begin();
            }
            Header header = new Header();
            header.SetHeaderCommond(Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE);
            header.SetConnentStatus(status);
            Send(header.SetHeader());
        }

        /// <summary>
        /// Sends text from Data.hostUser to Data.user; its sequence is then Body.sequence. Without a
        /// connection it is refused at once (SENDMSGFAILED), as the server refuses one.
        /// </summary>
        public static void ToConverse(string text)
        {
            lock (Receives.sync)
            {
                CMsgPBContent content = CMsgPBContent.CreateBuilder().SetFromUid(Data.hostUser.id).SetToUid(Data.user.id)
                    .SetMsgid(Body.sequence + 1).SetMsgData(text).SetMsgType((uint)Consts.E_MESSAGE_TYPE.MSG_TYPE_NORMAL).Build();
                Converse(Body.Request(Consts.BUSINESS_CMD.MSG, Consts.BUSINESS_SUBCMD.MSG_SEND, content));
                if (Sockets.SocketClient == null) Receives.Raise(Consts.E_CALLBACK_TYPE.SENDMSGFAILED, Body.sequence);
            }
        }

        /// <summary>
        /// Sends body, a CPBPack. Without one (null, after SOCKET_RECEIVE_BIG_MESSAGE) it reads on
        /// for the rest of the packet.
        /// </summary>
        public static void Converse(object body)
        {
            lock (Receives.sync)
            {
                if (body is CPBPack)
                {
                    Send(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, (CPBPack)body);
                }
                else if (Sockets.SocketClient != null)
                {
                    Sockets.SocketClient.Receive();
                }
            }
        }

        internal static void Login()
        {
            CUserLoginReq login = CUserLoginReq.CreateBuilder().SetName(Data.hostUser.name).SetPassword(Data.hostUser.password).Build();
            Send(Consts.E_HEADER_CMD.HEADER_CMD_LOGIN, Body.Request(Consts.BUSINESS_CMD.USER, Consts.BUSINESS_SUBCMD.USER_LOGIN, login));
        }

        internal static void KeepAlive()
        {
            Header header = new Header();
            header.SetHeaderCommond(Consts.E_HEADER_CMD.HEADER_CMD_KEEPALIVE);
            Send(header.SetHeader(0));
        }

        private static void Send(Consts.E_HEADER_CMD cmd, CPBPack pack)
        {
            byte[] body = pack.ToByteArray();
            Header header = new Header();
            header.SetHeaderCommond(cmd);
            byte[] head = header.SetHeader(body.Length);
            byte[] frame = new byte[head.Length + body.Length];
            Buffer.BlockCopy(head, 0, frame, 0, head.Length);
            Buffer.BlockCopy(body, 0, frame, head.Length, body.Length);
            Send(frame);
        }

        /// <summary>
        /// Each send arms a read (Sockets.Send) when none is pending.
        /// </summary>
        private static void Send(byte[] frame)
        {
            lock (Receives.sync)
            {
                if (Sockets.SocketClient == null) return;
                lastSend = Environment.TickCount;
                Sockets.SocketClient.Send(frame);
            }
        }
    }
}
