using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using System.Threading;
using IM.Service;
using IM.Service.Database;

namespace IM.Sockets
{
    /// <summary>
    /// Reads what the server sends on the current socket: whole frames, a 56-byte handshake header or
    /// a 48-byte common header with the body of the length it gives (offset 20). It runs the
    /// handshake and the login, dispatches each body, and tells the app through iCallBack, on the
    /// socket's thread.
    /// </summary>
    public class Receives
    {
        public delegate void ICallback(Consts.E_CALLBACK_TYPE type, object param);

        public static ICallback iCallBack;

        /// <summary>
        /// The size of the next read: HEADER_RECIEVE_BUFFER_SIZE until the login, then
        /// MAX_RECIEVE_BUFFER_SIZE.
        /// </summary>
        public static int recvBufferSize = Consts.HEADER_RECIEVE_BUFFER_SIZE;

        /// <summary>
        /// 1 while a read armed on the current socket has not completed (Sockets.Receive arms one only
        /// then).
        /// </summary>
        internal static int reading;
        internal static AutoResetEvent received = new AutoResetEvent(false);
        internal static readonly object sync = new object();

        private static List<byte> frames = new List<byte>();
        private static bool dispatching;
        private static bool ended;
        private static bool firstLogin;
        private static uint friendTimestamp;

        /// <summary>
        /// A new connection starts its handshake.
        /// </summary>
        internal static void Begin()
        {
            lock (sync)
            {
                reading = 0;
                frames.Clear();
                ended = false;
                Sockets.roundStarted = false;
                Data.runningOldStatus = Consts.E_RUNNING_STATUS.HANDSHAKE_FIRST;
            }
        }

        public static void Receive(object sender, SocketAsyncEventArgs e)
        {
            lock (sync)
            {
                if (sender != Sockets.mySocket || Sockets.SocketClient == null) return;
                reading = 0;
                if (e.SocketError != SocketError.Success || e.BytesTransferred == 0)
                {
                    ended = true;
                }
                for (int i = 0; i < e.BytesTransferred; i++)
                {
                    frames.Add(e.Buffer[e.Offset + i]);
                }
                // A read that completed at once inside a send of the frame being dispatched leaves
                // its bytes, or the end of the connection, to the loop below, which takes them after
                // that frame.
                if (dispatching) return;
                dispatching = true;
                try
                {
                    while (frames.Count >= 12)
                    {
                        int cmd = ReadInt(8);
                        int length = cmd == (int)Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE
                            ? (int)Consts.E_HEADER_LENGTH.HANDSHAKE_HEADER_LENGTH : (int)Consts.E_HEADER_LENGTH.COMMON_HEADER_LENGTH;
                        if (frames.Count < length) break;
                        if (cmd != (int)Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE) length += ReadInt(20);
                        if (frames.Count < length) break;
                        byte[] frame = frames.GetRange(0, length).ToArray();
                        frames.RemoveRange(0, length);
                        Dispatch((Consts.E_HEADER_CMD)cmd, frame);
                        if (Sockets.SocketClient == null) return;
                    }
                }
                finally
                {
                    dispatching = false;
                }
                if (ended)
                {
                    ImExit();
                    return;
                }
                if (frames.Count > 0)
                {
                    recvBufferSize = Consts.MAX_RECIEVE_BUFFER_SIZE;
                    Raise(Consts.E_CALLBACK_TYPE.SOCKET_RECEIVE_BIG_MESSAGE, null);
                }
            }
            received.Set();
        }

        private static int ReadInt(int index)
        {
            return (frames[index] << 24) | (frames[index + 1] << 16) | (frames[index + 2] << 8) | frames[index + 3];
        }

        private static void Dispatch(Consts.E_HEADER_CMD cmd, byte[] frame)
        {
            switch (cmd)
            {
                case Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE:
                    // Step 2 is answered with step 3; after step 4 every packet carries 5 (SHAKE_HAND_OK).
                    if (frame[Consts.CONNECT_STATUS_ORDER_INDEX] == (byte)Consts.E_CONNECT_STATUS.SHAKE_HAND_SECOND)
                    {
                        Data.runningOldStatus = Consts.E_RUNNING_STATUS.HANDSHAKE_THIRD;
                        Talk.HandShake(Consts.E_CONNECT_STATUS.SHAKE_HAND_THIRD);
                    }
                    else if (frame[Consts.CONNECT_STATUS_ORDER_INDEX] == (byte)Consts.E_CONNECT_STATUS.SHAKE_HAND_FORTH)
                    {
                        Talk.Login();
                    }
                    break;
                case Consts.E_HEADER_CMD.HEADER_CMD_KEEPALIVE:
                    break;
                case Consts.E_HEADER_CMD.HEADER_CMD_KICKOUT:
                    Raise(Consts.E_CALLBACK_TYPE.KICKOUT, null);
                    break;
                default:
                    byte[] body = new byte[frame.Length - (int)Consts.E_HEADER_LENGTH.COMMON_HEADER_LENGTH];
                    Buffer.BlockCopy(frame, (int)Consts.E_HEADER_LENGTH.COMMON_HEADER_LENGTH, body, 0, body.Length);
                    Dispatch(CPBPack.ParseFrom(body));
                    break;
            }
        }

        private static void Dispatch(CPBPack pack)
        {
            bool success = pack.Code == (uint)EConstPBRespCodes.PB_RESP_SUCCESS;
            if (pack.Cmd == Consts.BUSINESS_CMD.USER && pack.SubCmd == Consts.BUSINESS_SUBCMD.USER_LOGIN)
            {
                if (success) LoginSucceeded(CUserLoginResp.ParseFrom(pack.Body.ToByteArray()));
                else
                {
                    ImExit();
                    ResetLoginStatus();
                    Raise(Consts.E_CALLBACK_TYPE.RE_LOGIN, pack.Code);
                }
            }
            else if (pack.Cmd == Consts.BUSINESS_CMD.FRIEND && pack.SubCmd == Consts.BUSINESS_SUBCMD.FRIEND_GET_LIST)
            {
                FriendsReceived(CFriendGetListResp.ParseFrom(pack.Body.ToByteArray()));
            }
            else if (pack.Cmd == Consts.BUSINESS_CMD.MSG && pack.SubCmd == Consts.BUSINESS_SUBCMD.MSG_NOTIFY)
            {
                Talk.Converse(Body.Pack(Consts.BUSINESS_CMD.MSG, Consts.BUSINESS_SUBCMD.MSG_ACK_NOTIFY, pack.Seq, null));
                MessageReceived(CMsgPBContent.ParseFrom(pack.Body.ToByteArray()));
            }
            else if (pack.Cmd == Consts.BUSINESS_CMD.MSG && pack.SubCmd == Consts.BUSINESS_SUBCMD.MSG_SEND && !success)
            {
                Raise(Consts.E_CALLBACK_TYPE.SENDMSGFAILED, pack.Seq);
            }
        }

        /// <summary>
        /// Rows are stored for the uid the server gives. The messages kept while offline are asked
        /// for, and the friend list when its timestamp changed; the login counts as done once the
        /// friends are stored: LOGIN_SUCCESS for a name signed in on the Login page (uid 0 so far),
        /// BACKLOGIN_SUCCESS for a stored account or a reconnect.
        /// </summary>
        private static void LoginSucceeded(CUserLoginResp login)
        {
            firstLogin = Data.hostUser.id == 0;
            Data.hostUser.SetID(login.Uid);
            SettleIMData.ImSettle.SetHostAcount(login.Uid);
            SettleIMData.ImSettle.timeStampIm.LoadTimeStamp();
            Data.runningOldStatus = Consts.E_RUNNING_STATUS.LOGIN;
            recvBufferSize = Consts.MAX_RECIEVE_BUFFER_SIZE;
            Talk.Converse(Body.Request(Consts.BUSINESS_CMD.MSG, Consts.BUSINESS_SUBCMD.MSG_GET_OFFLINE, null));
            if (login.FriendTimestamp != SettleIMData.ImSettle.timeStampIm.GetTimeStamp(EConstTimeStampType.FRIEND_TIMESTAMP))
            {
                friendTimestamp = login.FriendTimestamp;
                Talk.Converse(Body.Request(Consts.BUSINESS_CMD.FRIEND, Consts.BUSINESS_SUBCMD.FRIEND_GET_LIST, null));
            }
            else
            {
                Raise(firstLogin ? Consts.E_CALLBACK_TYPE.LOGIN_SUCCESS : Consts.E_CALLBACK_TYPE.BACKLOGIN_SUCCESS, true);
            }
        }

        private static void FriendsReceived(CFriendGetListResp list)
        {
            ObservableCollection<FriendsSet> friends = new ObservableCollection<FriendsSet>();
            for (int i = 0; i < list.UidsList.Count; i++)
            {
                FriendsSet friend = new FriendsSet();
                friend.Id = list.UidsList[i];
                friend.Name = list.NamesList[i];
                friend.IsFriend = true;
                friends.Add(friend);
            }
            SettleIMData.ImSettle.friendIm.SaveFriends(friends);
            SettleIMData.ImSettle.timeStampIm.SetTimeStamp(EConstTimeStampType.FRIEND_TIMESTAMP, friendTimestamp);
            Raise(Consts.E_CALLBACK_TYPE.FRIEND_LIST, friends);
            Raise(firstLogin ? Consts.E_CALLBACK_TYPE.LOGIN_SUCCESS : Consts.E_CALLBACK_TYPE.BACKLOGIN_SUCCESS, true);
        }

        /// <summary>
        /// Goes to the open chat page (Data.imStatusPage CHAT) as Data.userInformation, else to the
        /// conversations as an unread row. The sender's name is the stored friend's, else the uid.
        /// </summary>
        private static void MessageReceived(CMsgPBContent msg)
        {
            string name = msg.FromUid.ToString();
            foreach (FriendsSet friend in Sets.ImSet.Friendtl)
            {
                if (friend.ImHostAccountId == SettleIMData.ImSettle.hostAccountUid && friend.Id == msg.FromUid) name = friend.Name;
            }
            Data.UserInfo info = new Data.UserInfo();
            info.uid = msg.FromUid;
            info.name = name;
            info.content = msg.MsgData;
            info.time = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(msg.Time).ToLocalTime().ToString(Consts.strDataTimeFormat);
            Data.userInformation = info;
            if (Data.imStatusPage == Consts.E_CALLBACK_TYPE.CHAT)
            {
                Raise(Consts.E_CALLBACK_TYPE.CHAT, info);
                return;
            }
            LastTalkSet talk = new LastTalkSet();
            talk.imUid = info.uid;
            talk.imName = info.name;
            talk.imDataTime = info.time;
            talk.imRecord = info.content;
            talk.ImChatSource = false;
            ObservableCollection<LastTalkSet> talks = new ObservableCollection<LastTalkSet>();
            talks.Add(talk);
            UpdateUnreadCount(true, talks);
        }

        internal static void Raise(Consts.E_CALLBACK_TYPE type, object param)
        {
            if (iCallBack != null) iCallBack(type, param);
        }

        /// <summary>
        /// Asks the app (UPDATE_UNREAD) to store lastTalks, when given, and to show the unread count
        /// again; isNew marks the rows unread.
        /// </summary>
        public static void UpdateUnreadCount(bool isNew, ObservableCollection<LastTalkSet> lastTalks)
        {
            if (lastTalks != null)
            {
                foreach (LastTalkSet talk in lastTalks)
                {
                    talk.imUnread = isNew;
                }
            }
            Raise(Consts.E_CALLBACK_TYPE.UPDATE_UNREAD, lastTalks);
        }

        /// <summary>
        /// Closes the connection; Sockets.SocketClient is null afterwards.
        /// </summary>
        public static void ImExit()
        {
            lock (sync)
            {
                Data.runningOldStatus = Consts.E_RUNNING_STATUS.LOGOUT;
                frames.Clear();
                if (Sockets.SocketClient != null)
                {
                    Sockets.SocketClient.Close();
                    Sockets.SocketClient = null;
                }
                // A read of the closed socket that completes later is then no longer taken for one
                // of the next connection's.
                Sockets.mySocket = null;
            }
            received.Set();
        }

        public static void ResetLoginStatus()
        {
            Data.imStatusLogin = Consts.E_LOGIN_STATUS.E_LOGOUT;
        }

        /// <summary>
        /// Connects and logs in again as Data.hostUser, as after a kick-out.
        /// </summary>
        public static void Reconnect()
        {
            ImExit();
            Sockets.SocketClient = new Sockets();
            Sockets.SocketClient.Connect();
        }
    }
}
