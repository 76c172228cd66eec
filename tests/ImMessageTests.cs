/*
 * Checks the IM layer's protocol buffer message classes and its binary frame header. Most tests
 * build a message through its builder, serialize it, parse the bytes back and compare every field.
 * One test writes raw bytes with Google.Protobuf's CodedOutputStream to check that parsing accepts
 * another encoder's output, including packed and unpacked repeated fields and an unknown field.
 * The last test reads header fields at fixed offsets as big-endian integers.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using Google.Protobuf;
using IM;
using IM.Service;
using IM.Sockets;
using Xunit;

public class ImMessageTests
{
    [Fact]
    public void ChatContentRoundTrips()
    {
        // The values include a uid above 32 bits, ulong.MaxValue and a Time32 of 0. Setting 0
        // explicitly must still mark that field as present.
        byte[] data = CMsgPBContent.CreateBuilder().SetFromUid(6668059979783ul).SetToUid(300).SetTime(1)
            .SetMsgid(ulong.MaxValue).SetMsgData("你好 &lt;hi&gt;").SetMsgType(1).SetTime32(0).Build().ToByteArray();
        CMsgPBContent m = CMsgPBContent.ParseFrom(data);
        Assert.Equal((6668059979783ul, 300ul, 1ul, ulong.MaxValue), (m.FromUid, m.ToUid, m.Time, m.Msgid));
        Assert.Equal(("你好 &lt;hi&gt;", 1u, 0u), (m.MsgData, m.MsgType, m.Time32));
        Assert.True(m.HasTime32);
    }

    [Fact]
    public void FriendAddAckRoundTrips()
    {
        byte[] data = CFriendAddAckNotifyReq.CreateBuilder().SetFromUid(42).SetAckVal(2).SetRejectReason("busy").Build().ToByteArray();
        CFriendAddAckNotifyReq m = CFriendAddAckNotifyReq.ParseFrom(data);
        Assert.Equal((42ul, 2u, "busy"), (m.FromUid, m.AckVal, m.RejectReason));
    }

    [Fact]
    public void FriendDeleteRoundTrips()
    {
        CFriendAddDeleteReq m = CFriendAddDeleteReq.ParseFrom(CFriendAddDeleteReq.CreateBuilder().SetDelUid(9).Build().ToByteArray());
        // Presence of DelUid must survive the round trip, not only its value.
        Assert.True(m.HasDelUid);
        Assert.Equal(9ul, m.DelUid);
    }

    [Fact]
    public void FriendModifyTeamRoundTrips()
    {
        byte[] data = CFriendModifyTeamReq.CreateBuilder().SetTid(3).SetTeamName("同学")
            .AddRangeAddUids(new ulong[] { 1, 300 }).AddDelUids(7).Build().ToByteArray();
        CFriendModifyTeamReq m = CFriendModifyTeamReq.ParseFrom(data);
        Assert.Equal((3u, "同学"), (m.Tid, m.TeamName));
        Assert.Equal(new ulong[] { 1, 300 }, m.AddUidsList);
        Assert.Equal(new ulong[] { 7 }, m.DelUidsList);
    }

    [Fact]
    public void UserQueryRoundTrips()
    {
        byte[] data = CUserQueryReq.CreateBuilder().AddRangeQueryUids(new ulong[] { 5, 1UL << 40 }).AddQueryFields(1).AddQueryFields(2)
            .SetQueryType(0).AddQueryUidsStr("a").AddQueryUidsStr("").AddQueryUidTimestamp(99).Build().ToByteArray();
        CUserQueryReq m = CUserQueryReq.ParseFrom(data);
        Assert.Equal(new ulong[] { 5, 1UL << 40 }, m.QueryUidsList);
        Assert.Equal(new uint[] { 1, 2 }, m.QueryFieldsList);
        Assert.True(m.HasQueryType);
        Assert.Equal(new[] { "a", "" }, m.QueryUidsStrList);
        Assert.Equal(new uint[] { 99 }, m.QueryUidTimestampList);
    }

    [Fact]
    public void ReadsBytesWrittenByGoogleProtobuf()
    {
        MemoryStream chat = new MemoryStream();
        CodedOutputStream c = new CodedOutputStream(chat);
        // Fields 1, 2, 5 and 6 map to FromUid, ToUid, MsgData and MsgType, as the assertion below
        // shows. Time is never written, so HasTime is false.
        c.WriteTag(1, WireFormat.WireType.Varint); c.WriteUInt64(11);
        c.WriteTag(2, WireFormat.WireType.Varint); c.WriteUInt64(22);
        c.WriteTag(5, WireFormat.WireType.LengthDelimited); c.WriteString("hello");
        c.WriteTag(6, WireFormat.WireType.Varint); c.WriteUInt32(1);
        c.Flush();
        CMsgPBContent m = CMsgPBContent.ParseFrom(chat.ToArray());
        Assert.Equal((11ul, 22ul, "hello", 1u), (m.FromUid, m.ToUid, m.MsgData, m.MsgType));
        Assert.False(m.HasTime);

        MemoryStream query = new MemoryStream();
        CodedOutputStream q = new CodedOutputStream(query);
        q.WriteTag(1, WireFormat.WireType.LengthDelimited);
        // Field 1 is first written packed, with one length prefix covering both varints.
        // ComputeUInt64Size gives 1 byte for 3 and 6 bytes for 1 << 35 (36 bits at 7 per byte), so
        // the length is 7.
        q.WriteLength(CodedOutputStream.ComputeUInt64Size(3) + CodedOutputStream.ComputeUInt64Size(1UL << 35));
        q.WriteUInt64(3); q.WriteUInt64(1UL << 35);
        // The same field then appears unpacked. The parser must accept both forms and append,
        // giving 3, 1 << 35, 4.
        q.WriteTag(1, WireFormat.WireType.Varint); q.WriteUInt64(4);
        q.WriteTag(4, WireFormat.WireType.LengthDelimited); q.WriteString("u1");
        // Field 5 is packed with two one-byte varints, so its length is 2.
        q.WriteTag(5, WireFormat.WireType.LengthDelimited); q.WriteLength(2); q.WriteUInt32(7); q.WriteUInt32(8);
        // The tag here is the single byte 9 << 3 = 72 (field 9, varint), followed by the value 5.
        // The final check expects these as the last two serialized bytes.
        q.WriteTag(9, WireFormat.WireType.Varint); q.WriteUInt32(5);
        q.Flush();
        CUserQueryReq r = CUserQueryReq.ParseFrom(query.ToArray());
        Assert.Equal(new ulong[] { 3, 1UL << 35, 4 }, r.QueryUidsList);
        Assert.Equal(new[] { "u1" }, r.QueryUidsStrList);
        Assert.Equal(new uint[] { 7, 8 }, r.QueryUidTimestampList);
        // The unknown field 9 is kept and written back after the known ones.
        Assert.Equal(new byte[] { 9 << 3, 5 }, r.ToByteArray().Skip(r.SerializedSize - 2));
    }

    [Fact]
    public void HeadersAreBigEndianWithMagicAndCommand()
    {
        Header header = new Header();
        header.SetHeaderCommond(Consts.E_HEADER_CMD.HEADER_CMD_HANDSHAKE);
        header.SetConnentStatus(Consts.E_CONNECT_STATUS.SHAKE_HAND_FIRST);
        byte[] shake = header.SetHeader();
        Assert.Equal((int)Consts.E_HEADER_LENGTH.HANDSHAKE_HEADER_LENGTH, shake.Length);
        // Every integer field is written most significant byte first, so the value 1 at offset 0
        // reads as 0, 0, 0, 1.
        Assert.Equal(new byte[] { 0, 0, 0, 1, 0x20, 0x11, 0x07, 0x08, 0, 0, 0, 1 }, shake.Take(12));
        Assert.Equal(1, shake[Consts.CONNECT_STATUS_ORDER_INDEX]);
        Assert.Equal(8, BinaryPrimitives.ReadInt32BigEndian(shake.AsSpan(28)));

        // SetHeader(300) must put 300 into the three fields at offsets 20, 24 and 28. It must also
        // write the common command at offset 8 and the status byte 5.
        byte[] common = new Header().SetHeader(300);
        Assert.Equal((int)Consts.E_HEADER_LENGTH.COMMON_HEADER_LENGTH, common.Length);
        Assert.Equal(Consts.CS_HEADER_MAGIC, BinaryPrimitives.ReadInt32BigEndian(common.AsSpan(4)));
        Assert.Equal((int)Consts.E_HEADER_CMD.HEADER_CMD_COMMON, BinaryPrimitives.ReadInt32BigEndian(common.AsSpan(8)));
        Assert.Equal(5, common[Consts.CONNECT_STATUS_ORDER_INDEX]);
        Assert.All(new[] { 20, 24, 28 }, i => Assert.Equal(300, BinaryPrimitives.ReadInt32BigEndian(common.AsSpan(i))));
    }
}
