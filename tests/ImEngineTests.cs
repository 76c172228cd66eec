/*
 * Runs the IM engine end to end against a local server started for each test. The constructor
 * points the engine at that server's port, empties the stored last-talk, friend and timestamp
 * tables, and routes every engine callback into a lock-guarded event list. Tests log in through
 * Connect and then block in Wait until a callback of a given type appears; Wait removes that
 * event, so later waits see only newer ones. Peer acts as the other account over its own TCP
 * connection, doing its own handshake and login and speaking the server's frames directly. Dispose
 * clears the callback before exiting the engine and stopping the server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using Google.ProtocolBuffers;
using IM;
using IM.Service;
using IM.Service.Database;
using IM.Sockets;
using ImServer;
using Xunit;
using CallbackType = IM.Service.Consts.E_CALLBACK_TYPE;

/// <summary>
/// The IM engine joined as the app joins it (Sockets.Connect with Data.hostUser, Talk, Receives.iCallBack,
/// the store of SettleIMData.ImSettle) against the local IM server; the peer is a raw client speaking
/// the server's frames.
/// </summary>
public class ImEngineTests : IDisposable
{
    /// <summary>
    /// xunit creates a new instance for each test, so every test gets a fresh server and an empty
    /// event list.
    /// </summary>
    private readonly Server server = Server.Start();
    /// <summary>
    /// Callbacks arrive on engine threads, so every access goes through lock (events), and
    /// Monitor.PulseAll wakes any Wait blocked on the list.
    /// </summary>
    private readonly List<(CallbackType Type, object Param)> events = new();

    public ImEngineTests()
    {
        Consts.REMOTE_HOST = "127.0.0.1";
        Consts.ECHO_PORT = server.Port;
        // The shared store is created once and kept across tests; only its tables are emptied
        // below.
        SettleIMData.ImSettle ??= new SettleIMData();
        // These deletions are only queued; SubmitChanges applies all three together.
        Sets.ImSet.lastTalk.DeleteAllOnSubmit(Sets.ImSet.lastTalk);
        Sets.ImSet.Friendtl.DeleteAllOnSubmit(Sets.ImSet.Friendtl);
        Sets.ImSet.TimeStamptl.DeleteAllOnSubmit(Sets.ImSet.TimeStamptl);
        Sets.ImSet.SubmitChanges();
        // OTHER marks no chat page as open. LogInThenChat switches this to CHAT before it expects
        // a CHAT callback.
        Data.imStatusPage = CallbackType.OTHER;
        Receives.iCallBack = (type, param) =>
        {
            // As MainPage.OnIMCallback does.
            if (type == CallbackType.SOCKET_RECEIVE_BIG_MESSAGE) Talk.Converse(null);
            lock (events)
            {
                events.Add((type, param));
                Monitor.PulseAll(events);
            }
        };
    }

    public void Dispose()
    {
        Receives.iCallBack = null;
        Receives.ImExit();
        server.Dispose();
    }

    /// <summary>As MainPage.SocketConnect and Login.SocketConnect, for Data.hostUser.</summary>
    private static void Connect()
    {
        // ImExit leaves SocketClient null, as the log-out test asserts, so each connect builds a
        // new client.
        Sockets.SocketClient = new Sockets();
        Sockets.SocketClient.Connect();
    }

    private object Wait(CallbackType type)
    {
        // The deadline is fixed once, so the ten seconds cover the whole wait rather than each
        // wake-up.
        DateTime end = DateTime.UtcNow.AddSeconds(10);
        lock (events)
        {
            while (true)
            {
                // The first matching event is taken out and returned. Two waits for the same type
                // therefore consume two separate callbacks, and events of other types stay for
                // later waits.
                int i = events.FindIndex(e => e.Type == type);
                if (i >= 0)
                {
                    object param = events[i].Param;
                    events.RemoveAt(i);
                    return param;
                }
                TimeSpan left = end - DateTime.UtcNow;
                // Monitor.Wait releases the lock while blocked and returns false when the
                // remaining time runs out. The timeout message lists the types that did arrive, to
                // show what came instead.
                if (left <= TimeSpan.Zero || !Monitor.Wait(events, left)) throw new TimeoutException(type + " did not come; came: " + string.Join(", ", events.Select(e => e.Type)));
            }
        }
    }

    /// <summary>
    /// Sets the host user, connects and requires LOGIN_SUCCESS with parameter true. It then returns
    /// the id that the host user holds after login.
    /// </summary>
    private ulong LogIn(string name, string password = "pw")
    {
        Data.hostUser = new Data.User(name, password);
        Connect();
        Assert.Equal(true, Wait(CallbackType.LOGIN_SUCCESS));
        return Data.hostUser.id;
    }

    [Fact]
    public void LogInThenChat()
    {
        using Peer bob = new Peer(server.Port, "bob");
        ulong alice = LogIn("alice");
        Assert.NotEqual(0UL, alice);
        Assert.NotEqual(bob.Uid, alice);
        // The store's host account uid must equal the logged-in user's id; the friend rows later
        // carry this value as ImHostAccountId.
        Assert.Equal(alice, SettleIMData.ImSettle.hostAccountUid);

        // Talk.ToConverse sends to Data.user, so the recipient is chosen by setting that user's
        // id.
        Data.user = new Data.User();
        Data.user.SetID(bob.Uid);
        Talk.ToConverse("hi &amp; bye");
        CMsgPBContent sent = bob.NextMessage();
        // The text must reach bob exactly as given, entity text included, with message type 1.
        Assert.Equal((alice, bob.Uid, "hi &amp; bye", 1u), (sent.FromUid, sent.ToUid, sent.MsgData, sent.MsgType));

        Data.imStatusPage = CallbackType.CHAT;
        bob.Say(alice, "yo");
        // The parameter must be the very Data.userInformation object, not an equal copy.
        Data.UserInfo info = (Data.UserInfo)Wait(CallbackType.CHAT);
        Assert.Same(Data.userInformation, info);
        Assert.Equal((bob.Uid, "yo"), (info.uid, info.content));

        Data.user.SetID(1);
        Talk.ToConverse("to nobody");
        // A send to uid 1 must fail, and the failure callback carries Body.sequence, the sequence
        // of that send.
        Assert.Equal(Body.sequence, Wait(CallbackType.SENDMSGFAILED));

        Receives.ImExit();
        Talk.ToConverse("with no connection");
        // After ImExit a send also fails and is reported through the same callback and sequence.
        Assert.Equal(Body.sequence, Wait(CallbackType.SENDMSGFAILED));
    }

    [Fact]
    public void AfterLogOutMessagesAreKeptAndArriveAsUnreadWithTheFriendList()
    {
        ulong alice = LogIn("alice");
        Receives.ImExit();
        Assert.Null(Sockets.SocketClient);
        // The server notices the closed socket on its own time, so the test polls for up to ten
        // seconds before it requires alice to be offline.
        SpinWait.SpinUntil(() => !server.IsOnline("alice"), 10000);
        Assert.False(server.IsOnline("alice"));

        using Peer bob = new Peer(server.Port, "bob");
        bob.Say(alice, "while you were out");
        // Reconnecting with the host user left from LogIn must deliver the kept message as unread
        // talk, along with the friend list and BACKLOGIN_SUCCESS. Wait finds each event by type,
        // so their order is not checked.
        Connect();

        ObservableCollection<LastTalkSet> talks = (ObservableCollection<LastTalkSet>)Wait(CallbackType.UPDATE_UNREAD);
        ObservableCollection<FriendsSet> friends = (ObservableCollection<FriendsSet>)Wait(CallbackType.FRIEND_LIST);
        Assert.Equal(true, Wait(CallbackType.BACKLOGIN_SUCCESS));
        Assert.Equal((bob.Uid, "bob"), (friends.Single().Id, friends.Single().Name));

        LastTalkData lastTalk = SettleIMData.ImSettle.lastTalkIm;
        // As MainPage.OnIMCallback stores UPDATE_UNREAD.
        foreach (LastTalkSet talk in talks) lastTalk.SaveLastTalk(talk);
        lastTalk.LoadLastTalk();
        LastTalkLastSet conversation = lastTalk.LastSets.Single();
        // The result must be one conversation with bob, marked unread, with a count of 1 held as a
        // string.
        Assert.Equal((bob.Uid, "while you were out", true, "1"),
            (conversation.imUid, conversation.imRecord, conversation.imUnread, conversation.imUnreadCount));
        // A bound list refreshes a field only on its property's name.
        List<string> changed = new();
        conversation.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
        // Marking index 0 as read must raise change events for both unread fields in that order,
        // and must save the count as 0.
        lastTalk.SetUnreadLastTalk(0);
        Assert.Equal(new[] { "imUnread", "imUnreadCount" }, changed);
        lastTalk.LoadLastTalk();
        Assert.Equal("0", lastTalk.LastSets.Single().imUnreadCount);

        FriendsData friendIm = SettleIMData.ImSettle.friendIm;
        friendIm.LoadFriends();
        // Each friend row records the host account it belongs to.
        Assert.Equal((bob.Uid, "bob", alice), (friendIm.friendSets.Single().Id, friendIm.friendSets.Single().Name, friendIm.friendSets.Single().ImHostAccountId));
        changed.Clear();
        friendIm.friendSets.Single().PropertyChanged += (s, e) => changed.Add(e.PropertyName);
        friendIm.friendSets.Single().Name = "Bob";
        Assert.Equal(new[] { "Name" }, changed);
    }

    [Fact]
    public void BurstOfLongMessagesArrivesAndIsStoredInOrder()
    {
        using Peer bob = new Peer(server.Port, "bob");
        ulong alice = LogIn("alice");
        // Each message is longer than one read (Consts.MAX_RECIEVE_BUFFER_SIZE).
        List<string> sent = Enumerable.Range(1, 12).Select(i => i + ":" + new string('长', 3000)).ToList();
        // Each Say blocks until the server acknowledges it, so all twelve messages are sent in
        // order before any is awaited.
        foreach (string text in sent) bob.Say(alice, text);

        LastTalkData lastTalk = SettleIMData.ImSettle.lastTalkIm;
        List<string> shown = new();
        foreach (string text in sent)
        {
            // Each UPDATE_UNREAD carries exactly one talk. Because Wait takes the first match in
            // arrival order, twelve waits consume the talks oldest first.
            LastTalkSet talk = ((ObservableCollection<LastTalkSet>)Wait(CallbackType.UPDATE_UNREAD)).Single();
            shown.Add(talk.imRecord);
            // As MainPage.OnIMCallback stores UPDATE_UNREAD.
            lastTalk.SaveLastTalk(talk);
        }
        Assert.Equal(sent, shown);
        // GetLastTalkByUid gives the newest talk first, hence the Reverse before comparing with
        // the send order.
        Assert.Equal(sent, lastTalk.GetLastTalkByUid(bob.Uid).Reverse().Select(t => t.imRecord));
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        // Logs alice in once with the default password, then logs out to retry with a wrong one.
        LogIn("alice");
        Receives.ImExit();
        Data.hostUser = new Data.User("alice", "wrong");
        // The status is set to in-progress so that the test can see the refusal reset it to
        // E_LOGOUT.
        Data.imStatusLogin = Consts.E_LOGIN_STATUS.E_LOGPROCESS;
        Connect();
        // The refusal arrives as RE_LOGIN with the not-permitted code. It must leave no socket
        // client and reset the host id to 0.
        Assert.Equal((uint)EConstPBRespCodes.PB_RESP_CLIENT_OP_NOT_PERMIT, Wait(CallbackType.RE_LOGIN));
        Assert.Null(Sockets.SocketClient);
        Assert.Equal(Consts.E_LOGIN_STATUS.E_LOGOUT, Data.imStatusLogin);
        Assert.Equal(0UL, Data.hostUser.id);
    }

    [Fact]
    public void SecondLoginKicksOutTheFirst()
    {
        LogIn("alice");
        using Peer elsewhere = new Peer(server.Port, "alice");
        // A login of alice on another connection must make the engine raise KICKOUT with a null
        // parameter.
        Assert.Null(Wait(CallbackType.KICKOUT));

        // The user chose to log in again (MainPage on KICKOUT).
        Receives.Reconnect();
        Assert.Equal(true, Wait(CallbackType.BACKLOGIN_SUCCESS));
        // Logging back in kicks the other connection out in turn, so its next frame carries the
        // kick-out header command.
        Assert.Equal(Consts.E_HEADER_CMD.HEADER_CMD_KICKOUT, elsewhere.Read().Cmd);
    }

    /// <summary>A second account on its own connection, speaking the server's frames.</summary>
    private sealed class Peer : IDisposable
    {
        private readonly TcpClient client;
        private readonly Stream stream;
        public readonly ulong Uid;

        /// <summary>
        /// Handshakes in two stages, 1 and 3, reading one reply after each. It then logs in with
        /// sequence 1 and takes the uid from the login reply body. The ten-second receive timeout
        /// makes a missing reply fail the read instead of hanging.
        /// </summary>
        public Peer(int port, string name, string password = "pw")
        {
            client = new TcpClient("127.0.0.1", port) { ReceiveTimeout = 10000 };
            stream = client.GetStream();
            stream.Write(Wire.Handshake(1));
            Read();
            stream.Write(Wire.Handshake(3));
            Read();
            Write(Consts.E_HEADER_CMD.HEADER_CMD_LOGIN, Consts.BUSINESS_CMD.USER, Consts.BUSINESS_SUBCMD.USER_LOGIN, 1,
                CUserLoginReq.CreateBuilder().SetName(name).SetPassword(password).Build());
            Uid = CUserLoginResp.ParseFrom(Read().Pack.Body.ToByteArray()).Uid;
        }

        public Wire.Frame Read() => Wire.Read(stream);

        private void Write(Consts.E_HEADER_CMD header, string cmd, string subCmd, uint seq, IMessage payload) =>
            stream.Write(Wire.Common(header, Body.Pack(cmd, subCmd, seq, payload)));

        /// <summary>Sends text and waits for the server's answer.</summary>
        public void Say(ulong to, string text)
        {
            Write(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, Consts.BUSINESS_CMD.MSG, Consts.BUSINESS_SUBCMD.MSG_SEND, 7,
                CMsgPBContent.CreateBuilder().SetFromUid(Uid).SetToUid(to).SetMsgid(7).SetMsgData(text).SetMsgType(1).Build());
            Wire.Frame frame;
            // Skips frames until the reply to this send arrives, ignoring notifications and frames
            // without a pack in between.
            while ((frame = Read()).Pack?.SubCmd != Consts.BUSINESS_SUBCMD.MSG_SEND) { }
            Assert.Equal((uint)EConstPBRespCodes.PB_RESP_SUCCESS, frame.Pack.Code);
        }

        public CMsgPBContent NextMessage()
        {
            Wire.Frame frame;
            while ((frame = Read()).Pack?.SubCmd != Consts.BUSINESS_SUBCMD.MSG_NOTIFY) { }
            // Acknowledges the notification with its own sequence and no body before returning its
            // content.
            Write(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, Consts.BUSINESS_CMD.MSG, Consts.BUSINESS_SUBCMD.MSG_ACK_NOTIFY, frame.Pack.Seq, null);
            return CMsgPBContent.ParseFrom(frame.Pack.Body.ToByteArray());
        }

        public void Dispose() => client.Close();
    }
}
