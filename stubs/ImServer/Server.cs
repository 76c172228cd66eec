// Stand-in for the IM server that the 003_IM engine (IM.Sockets.Talk and Receives) connects to: a
// small working replacement over TCP on 127.0.0.1, written from the client's code. It speaks
// 003_IM's own header (IM.Sockets.Header: the 56-byte handshake, steps 1 to 4, and the 48-byte common
// header) and message classes (the CPBPack envelope, CUserLoginReq/Resp, CMsgPBContent,
// CFriendGetListResp). Accounts live in memory: the first login of a name sets its password and gives
// it a uid (a user of the listing API's data set, stubs/ApiServer/Data.cs, gets the id the API gives
// it, other names ids past those), a wrong password is refused. msg/send is answered with its result
// and delivered to the peer as msg/notify, kept until the peer acks it (ack_notify) and sent again on
// get_offline_msg of a later connection.
// friend/get_list lists the users one has exchanged messages with; its timestamp (in the login
// response) counts the changes. Keep-alives are answered. A second login of an account kicks out the
// older connection (a KICKOUT header, then the server ends it).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Google.ProtocolBuffers;
using IM;
using IM.Service;
using IM.Sockets;

namespace ImServer;

public sealed class Server : IDisposable
{
    private sealed class Account
    {
        public string Name, Password;
        public ulong Uid;
        public uint FriendTimestamp;
        public readonly List<Account> Contacts = new();
        public readonly List<(uint Id, CMsgPBContent Msg)> Kept = new();
        public Session Session;
    }

    private sealed class Session(TcpClient client)
    {
        public readonly TcpClient Client = client;
        public Account Account;
        /// <summary>Ids of kept messages already notified on this connection: get_offline_msg skips them.</summary>
        public readonly HashSet<uint> Notified = new();

        public void Write(byte[] data)
        {
            lock (this)
            {
                try { Client.GetStream().Write(data); }
                catch (Exception e) when (e is IOException or ObjectDisposedException or InvalidOperationException) { }
            }
        }

        /// <summary>Ends the connection after what was written; the client closes its side.</summary>
        public void End()
        {
            try { Client.Client.Shutdown(SocketShutdown.Send); }
            catch (Exception e) when (e is SocketException or ObjectDisposedException or InvalidOperationException) { }
        }
    }

    private readonly TcpListener listener;
    private readonly List<TcpClient> clients = new();
    private readonly Dictionary<string, Account> accounts = new();
    private readonly object sync = new();
    private ulong lastUid = ApiServer.Data.Users.Max(u => ulong.Parse(u[2]));
    private uint lastMsg;

    public int Port { get; }

    private Server(TcpListener listener)
    {
        this.listener = listener;
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
    }

    /// <summary>Listens on 127.0.0.1 at port (0: a free one); Dispose stops it.</summary>
    public static Server Start(int port = 0)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Server server = new Server(listener);
        new Thread(server.Accept) { IsBackground = true }.Start();
        return server;
    }

    public bool IsOnline(string name)
    {
        lock (sync) return accounts.TryGetValue(name, out Account account) && account.Session != null;
    }

    public void Dispose()
    {
        listener.Stop();
        lock (sync) foreach (TcpClient client in clients) client.Close();
    }

    private void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                lock (sync) clients.Add(client);
                new Thread(() => Serve(new Session(client))) { IsBackground = true }.Start();
            }
        }
        catch (Exception e) when (e is SocketException or ObjectDisposedException or InvalidOperationException) { }
    }

    private void Serve(Session session)
    {
        try
        {
            Wire.Frame frame;
            while ((frame = Wire.Read(session.Client.GetStream())) != null)
            {
                Handle(session, frame);
            }
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException or InvalidOperationException) { }
        lock (sync)
        {
            if (session.Account != null && session.Account.Session == session) session.Account.Session = null;
            clients.Remove(session.Client);
        }
        session.Client.Close();
    }

    private void Handle(Session session, Wire.Frame frame)
    {
        if (frame.Cmd == Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE)
        {
            session.Write(Wire.Handshake(frame.Status + 1));
            return;
        }
        if (frame.Cmd == Consts.E_HEADER_CMD.HEADER_CMD_KEEPALIVE)
        {
            session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_KEEPALIVE, null));
            return;
        }
        CPBPack pack = frame.Pack;
        if (pack == null) return;
        if (pack.Cmd == Consts.BUSINESS_CMD.USER && pack.SubCmd == Consts.BUSINESS_SUBCMD.USER_LOGIN) Login(session, pack);
        else if (session.Account == null) return;
        else if (pack.Cmd == Consts.BUSINESS_CMD.MSG && pack.SubCmd == Consts.BUSINESS_SUBCMD.MSG_SEND) Send(session, pack);
        else if (pack.Cmd == Consts.BUSINESS_CMD.MSG && pack.SubCmd == Consts.BUSINESS_SUBCMD.MSG_GET_OFFLINE) Offline(session, pack);
        else if (pack.Cmd == Consts.BUSINESS_CMD.MSG && pack.SubCmd == Consts.BUSINESS_SUBCMD.MSG_ACK_NOTIFY)
        {
            lock (sync) session.Account.Kept.RemoveAll(k => k.Id == pack.Seq);
        }
        else if (pack.Cmd == Consts.BUSINESS_CMD.FRIEND && pack.SubCmd == Consts.BUSINESS_SUBCMD.FRIEND_GET_LIST) Friends(session, pack);
    }

    private void Login(Session session, CPBPack pack)
    {
        CUserLoginReq login = CUserLoginReq.ParseFrom(pack.Body.ToByteArray());
        Account account;
        Session older;
        lock (sync)
        {
            if (!accounts.TryGetValue(login.Name, out account))
            {
                string[] listed = ApiServer.Data.Users.FirstOrDefault(u => u[0] == login.Name);
                accounts[login.Name] = account = new Account { Name = login.Name, Password = login.Password,
                    Uid = listed != null ? ulong.Parse(listed[2]) : ++lastUid };
            }
            else if (account.Password != login.Password)
            {
                session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_LOGIN,
                    Wire.Pack(pack, EConstPackTypes.PACK_TYPE_RESP, null, EConstPBRespCodes.PB_RESP_CLIENT_OP_NOT_PERMIT)));
                session.End();
                return;
            }
            older = account.Session;
            account.Session = session;
            session.Account = account;
        }
        if (older != null && older != session)
        {
            older.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_KICKOUT, null));
            older.End();
        }
        CUserLoginResp resp = CUserLoginResp.CreateBuilder().SetUid(account.Uid).SetFriendTimestamp(account.FriendTimestamp).Build();
        session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_LOGIN, Wire.Pack(pack, EConstPackTypes.PACK_TYPE_RESP, resp)));
    }

    private void Send(Session session, CPBPack pack)
    {
        CMsgPBContent content = CMsgPBContent.ParseFrom(pack.Body.ToByteArray());
        Account from = session.Account;
        (uint Id, CMsgPBContent Msg) kept = default;
        Session peer = null;
        lock (sync)
        {
            Account to = accounts.Values.FirstOrDefault(a => a.Uid == content.ToUid);
            if (to != null)
            {
                Contact(from, to);
                Contact(to, from);
                kept.Id = ++lastMsg;
                kept.Msg = content.ToBuilder().SetFromUid(from.Uid).SetMsgid(kept.Id)
                    .SetTime((ulong)DateTimeOffset.UtcNow.ToUnixTimeSeconds()).Build();
                to.Kept.Add(kept);
                peer = to.Session;
                peer?.Notified.Add(kept.Id);
            }
        }
        session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, Wire.Pack(pack, EConstPackTypes.PACK_TYPE_RESP, null,
            kept.Msg != null ? EConstPBRespCodes.PB_RESP_SUCCESS : EConstPBRespCodes.PB_RESP_CLIENT_OP_NOT_PERMIT)));
        if (peer != null) peer.Write(Notify(kept));
    }

    private static void Contact(Account account, Account other)
    {
        if (account.Contacts.Contains(other)) return;
        account.Contacts.Add(other);
        account.FriendTimestamp++;
    }

    private static byte[] Notify((uint Id, CMsgPBContent Msg) kept)
    {
        CPBPack notify = CPBPack.CreateBuilder().SetCmd(Consts.BUSINESS_CMD.MSG).SetSubCmd(Consts.BUSINESS_SUBCMD.MSG_NOTIFY)
            .SetSeq(kept.Id).SetType((uint)EConstPackTypes.PACK_TYPE_NOTIFY).SetBody(ByteString.CopyFrom(kept.Msg.ToByteArray())).Build();
        return Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, notify);
    }

    private void Offline(Session session, CPBPack pack)
    {
        List<(uint, CMsgPBContent)> kept;
        lock (sync) kept = session.Account.Kept.Where(k => session.Notified.Add(k.Id)).ToList();
        foreach ((uint, CMsgPBContent) message in kept) session.Write(Notify(message));
        session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, Wire.Pack(pack, EConstPackTypes.PACK_TYPE_RESP, null)));
    }

    private void Friends(Session session, CPBPack pack)
    {
        CFriendGetListResp.Builder list = CFriendGetListResp.CreateBuilder();
        lock (sync)
        {
            foreach (Account contact in session.Account.Contacts) list.AddUids(contact.Uid).AddNames(contact.Name);
        }
        session.Write(Wire.Common(Consts.E_HEADER_CMD.HEADER_CMD_COMMON, Wire.Pack(pack, EConstPackTypes.PACK_TYPE_RESP, list.Build())));
    }
}

/// <summary>The frames of 003_IM's protocol, read and built with its Header and CPBPack.</summary>
public static class Wire
{
    /// <summary>A handshake header (Status) or a common header with its body (Pack, null if empty).</summary>
    public sealed record Frame(Consts.E_HEADER_CMD Cmd, int Status, CPBPack Pack);

    /// <summary>The next frame, or null when the stream has ended.</summary>
    public static Frame Read(Stream stream)
    {
        byte[] head = new byte[(int)Consts.E_HEADER_LENGTH.HANDSHAKE_HEADER_LENGTH];
        if (stream.ReadAtLeast(head.AsSpan(0, 12), 12, throwOnEndOfStream: false) < 12) return null;
        Consts.E_HEADER_CMD cmd = (Consts.E_HEADER_CMD)Int(head, 8);
        if (cmd == Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE)
        {
            stream.ReadExactly(head, 12, head.Length - 12);
            return new Frame(cmd, head[Consts.CONNECT_STATUS_ORDER_INDEX], null);
        }
        stream.ReadExactly(head, 12, (int)Consts.E_HEADER_LENGTH.COMMON_HEADER_LENGTH - 12);
        byte[] body = new byte[Int(head, 20)];
        stream.ReadExactly(body);
        return new Frame(cmd, head[Consts.CONNECT_STATUS_ORDER_INDEX], body.Length > 0 ? CPBPack.ParseFrom(body) : null);
    }

    private static int Int(byte[] data, int index) => IPAddress.NetworkToHostOrder(BitConverter.ToInt32(data, index));

    public static byte[] Handshake(int status)
    {
        Header header = new Header();
        header.SetHeaderCommond(Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE);
        header.SetConnentStatus((Consts.E_CONNECT_STATUS)status);
        return header.SetHeader();
    }

    public static byte[] Common(Consts.E_HEADER_CMD cmd, CPBPack pack)
    {
        byte[] body = pack == null ? Array.Empty<byte>() : pack.ToByteArray();
        Header header = new Header();
        header.SetHeaderCommond(cmd);
        return header.SetHeader(body.Length).Concat(body).ToArray();
    }

    /// <summary>A pack of the given type answering (or sent like) request: same command and sequence.</summary>
    public static CPBPack Pack(CPBPack request, EConstPackTypes type, IMessage payload,
        EConstPBRespCodes code = EConstPBRespCodes.PB_RESP_SUCCESS)
    {
        CPBPack.Builder pack = CPBPack.CreateBuilder().SetCmd(request.Cmd).SetSubCmd(request.SubCmd).SetSeq(request.Seq)
            .SetType((uint)type).SetCode((uint)code);
        if (payload != null) pack.SetBody(ByteString.CopyFrom(payload.ToByteArray()));
        return pack.Build();
    }
}
