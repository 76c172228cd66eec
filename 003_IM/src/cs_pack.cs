/*
 * Defines four immutable protocol buffer messages: the CPBPack envelope, the login request and
 * response, and the friend-list response. Each has a nested Builder that collects field values and
 * then hands out the finished message. Every singular field has a has-flag, so WriteTo and
 * SerializedSize emit only fields that were set, and unrecognised wire fields are kept in
 * UnknownFields so they survive a round trip. All builders share one copy-on-write scheme: they
 * start on a read-only instance, PrepareBuilder copies it into a fresh mutable one on the first
 * write, and BuildPartial marks it read-only again. Descriptors and accessor tables come from the
 * static Pack class.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Collections;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;

/// <summary>
/// The envelope of every business packet: command and sub-command (Consts.BUSINESS_CMD and
/// BUSINESS_SUBCMD), sequence, pack type (EConstPackTypes), result code of a response
/// (EConstPBRespCodes) and the payload message as bytes.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CPBPack : GeneratedMessage<CPBPack, CPBPack.Builder>
{
/// <summary>
/// The constructor is private, so instances come only from DefaultInstance or a Builder.
/// </summary>
private CPBPack() {}

/// <summary>
/// A shared empty message. Builders start from it, and MergeFrom(other) skips it by reference
/// comparison.
/// </summary>
private static readonly CPBPack defaultInstance = new CPBPack().MakeReadOnly();
/// <summary>
/// The wire names are sorted alphabetically, so WriteTo picks each name by its sorted position
/// rather than its field number. For example, cmd is at index 1 and sub_cmd at index 4.
/// </summary>
private static readonly string[] _cPBPackFieldNames = new string[] { "body", "cmd", "code", "seq", "sub_cmd", "type" };

public static CPBPack DefaultInstance
{
  get { return defaultInstance; }
}

public override CPBPack DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CPBPack ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Pack.internal__static_CPBPack__Descriptor; }
}

protected override FieldAccessorTable<CPBPack, CPBPack.Builder> InternalFieldAccessors
{
  get { return Pack.internal__static_CPBPack__FieldAccessorTable; }
}

public const int CmdFieldNumber = 1;
private bool hasCmd;
/// <summary>
/// Cmd defaults to the empty string when unset, so only HasCmd tells an unset value from an
/// explicit "".
/// </summary>
private string cmd_ = "";
public bool HasCmd
{
  get { return hasCmd; }
}
public string Cmd
{
  get { return cmd_; }
}

public const int SubCmdFieldNumber = 2;
private bool hasSubCmd;
private string subCmd_ = "";
public bool HasSubCmd
{
  get { return hasSubCmd; }
}
public string SubCmd
{
  get { return subCmd_; }
}

public const int SeqFieldNumber = 3;
private bool hasSeq;
private uint seq_;
public bool HasSeq
{
  get { return hasSeq; }
}
[global::System.CLSCompliant(false)]
public uint Seq
{
  get { return seq_; }
}

public const int TypeFieldNumber = 4;
private bool hasType;
private uint type_;
public bool HasType
{
  get { return hasType; }
}
[global::System.CLSCompliant(false)]
public uint Type
{
  get { return type_; }
}

public const int CodeFieldNumber = 5;
private bool hasCode;
private uint code_;
public bool HasCode
{
  get { return hasCode; }
}
[global::System.CLSCompliant(false)]
public uint Code
{
  get { return code_; }
}

public const int BodyFieldNumber = 6;
private bool hasBody;
/// <summary>
/// Stays null unless SetBody or parsing assigns it, so check HasBody before using Body.
/// </summary>
private ByteString body_;
public bool HasBody
{
  get { return hasBody; }
}
public ByteString Body
{
  get { return body_; }
}

/// <summary>
/// Every field is optional, so any instance counts as initialized.
/// </summary>
public override bool IsInitialized
{
  get { return true; }
}

public override void WriteTo(ICodedOutputStream output)
{
  // Reading SerializedSize here computes and caches the size in memoizedSerializedSize before any
  // bytes are written.
  int size = SerializedSize;
  string[] fieldNames = _cPBPackFieldNames;
  // Fields are written in field-number order, and each only when its has-flag is set.
  if (hasCmd)
  {
    output.WriteString(1, fieldNames[1], Cmd);
  }
  if (hasSubCmd)
  {
    output.WriteString(2, fieldNames[4], SubCmd);
  }
  if (hasSeq)
  {
    output.WriteUInt32(3, fieldNames[3], Seq);
  }
  if (hasType)
  {
    output.WriteUInt32(4, fieldNames[5], Type);
  }
  if (hasCode)
  {
    output.WriteUInt32(5, fieldNames[2], Code);
  }
  if (hasBody)
  {
    output.WriteBytes(6, fieldNames[0], Body);
  }
  // Unknown fields kept from parsing are written after all known fields.
  UnknownFields.WriteTo(output);
}

/// <summary>
/// The value -1 means the size has not been computed yet. After the first read the cached value is
/// returned unchanged.
/// </summary>
private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    if (hasCmd)
    {
      // For example, Cmd "ab" costs 1 tag byte, 1 length byte and 2 data bytes, so 4 in total.
      size += CodedOutputStream.ComputeStringSize(1, Cmd);
    }
    if (hasSubCmd)
    {
      size += CodedOutputStream.ComputeStringSize(2, SubCmd);
    }
    if (hasSeq)
    {
      // Seq is a varint. The value 5 adds 1 tag byte plus 1 byte, while 300 adds 1 plus 2.
      size += CodedOutputStream.ComputeUInt32Size(3, Seq);
    }
    if (hasType)
    {
      size += CodedOutputStream.ComputeUInt32Size(4, Type);
    }
    if (hasCode)
    {
      size += CodedOutputStream.ComputeUInt32Size(5, Code);
    }
    if (hasBody)
    {
      size += CodedOutputStream.ComputeBytesSize(6, Body);
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

/// <summary>
/// Merges the bytes into a fresh builder and builds the result. Malformed input, such as a zero
/// tag, throws InvalidProtocolBufferException.
/// </summary>
public static CPBPack ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}

/// <summary>
/// CPBPack has no repeated fields to freeze, so marking it read-only only returns this.
/// </summary>
private CPBPack MakeReadOnly()
{
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CPBPack prototype)
{
  return new Builder(prototype);
}

/// <summary>
/// Touching Pack.Descriptor forces Pack's static constructor to run, so Descriptor and
/// InternalFieldAccessors never read unset fields. The comparison result is discarded.
/// </summary>
static CPBPack()
{
  object.ReferenceEquals(Pack.Descriptor, null);
}

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
public sealed class Builder : GeneratedBuilder<CPBPack, Builder>
{
  protected override Builder ThisBuilder
  {
    get { return this; }
  }

  /// <summary>
  /// Starts on the shared default marked read-only, so the first setter copies it instead of
  /// changing DefaultInstance.
  /// </summary>
  public Builder()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
  }
  /// <summary>
  /// Shares the prototype without copying until the first write.
  /// </summary>
  internal Builder(CPBPack cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CPBPack result;

  /// <summary>
  /// Copy on write, traced for a builder on DefaultInstance: SetSeq(5) lands here, creates a new
  /// CPBPack, and copies the old values in with MergeFrom. The flag is cleared before MergeFrom
  /// because MergeFrom calls PrepareBuilder itself and would otherwise recurse.
  /// </summary>
  private CPBPack PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CPBPack original = result;
      result = new CPBPack();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CPBPack MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  /// <summary>
  /// Clear points back at the shared default rather than wiping result, because result may already
  /// have been handed out by BuildPartial.
  /// </summary>
  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  /// <summary>
  /// A read-only result can be shared by both builders. A mutable one is copied through MergeFrom
  /// so the two builders never write to the same instance.
  /// </summary>
  public override Builder Clone()
  {
    if (resultIsReadOnly)
    {
      return new Builder(result);
    }
    else
    {
      return new Builder().MergeFrom(result);
    }
  }

  public override MessageDescriptor DescriptorForType
  {
    get { return CPBPack.Descriptor; }
  }

  public override CPBPack DefaultInstanceForType
  {
    get { return CPBPack.DefaultInstance; }
  }

  /// <summary>
  /// Marking result read-only makes later setters copy first, so the returned message never changes
  /// afterwards. Calling BuildPartial again without edits returns the same instance.
  /// </summary>
  public override CPBPack BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  public override Builder MergeFrom(CPBPack other)
  {
    // Merging the default instance changes nothing, so it returns before copying.
    if (other == CPBPack.DefaultInstance) return this;
    PrepareBuilder();
    // Only fields set in other overwrite this builder's values. If the builder has Seq 3 and other
    // has only Cmd, Seq stays 3.
    if (other.HasCmd)
    {
      SetCmd(other.Cmd);
    }
    if (other.HasSubCmd)
    {
      SetSubCmd(other.SubCmd);
    }
    if (other.HasSeq)
    {
      SetSeq(other.Seq);
    }
    if (other.HasType)
    {
      SetType(other.Type);
    }
    if (other.HasCode)
    {
      SetCode(other.Code);
    }
    if (other.HasBody)
    {
      SetBody(other.Body);
    }
    // Unknown fields from other are merged in as well, so they survive the merge.
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  /// <summary>
  /// The loop reads tags until the input ends. A tag is the field number shifted left 3 bits
  /// combined with the wire type: Cmd (field 1, length-delimited type 2) gives 10, and Seq (field
  /// 3, varint type 0) gives 24.
  /// </summary>
  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      switch (tag)
      {
        // A zero tag is never valid, so parsing stops with an exception.
        case 0:
        {
          throw InvalidProtocolBufferException.InvalidTag();
        }
        default:
        {
          // An end-group tag ends this message when it is read as a nested group, after storing
          // the unknown fields collected so far.
          if (WireFormat.IsEndGroupTag(tag))
          {
            if (unknownItems != null)
            {
              this.UnknownFields = unknownItems.Build();
            }
            return this;
          }
          // The unknown-field builder is created lazily and seeded with the existing
          // UnknownFields, so earlier unknown fields are kept.
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          break;
        }
        case 10:
        {
          // ReadString fills the field through ref, and its bool result becomes the has-flag. A
          // repeated occurrence overwrites the earlier value, so the last one wins.
          result.hasCmd = input.ReadString(ref result.cmd_);
          break;
        }
        case 18:
        {
          result.hasSubCmd = input.ReadString(ref result.subCmd_);
          break;
        }
        case 24:
        {
          result.hasSeq = input.ReadUInt32(ref result.seq_);
          break;
        }
        case 32:
        {
          result.hasType = input.ReadUInt32(ref result.type_);
          break;
        }
        case 40:
        {
          result.hasCode = input.ReadUInt32(ref result.code_);
          break;
        }
        case 50:
        {
          result.hasBody = input.ReadBytes(ref result.body_);
          break;
        }
      }
    }

    // At the end of input, unknown fields gathered during the loop replace UnknownFields.
    if (unknownItems != null)
    {
      this.UnknownFields = unknownItems.Build();
    }
    return this;
  }

  public Builder SetCmd(string value)
  {
    // A null value throws before the builder is touched, so a failed call leaves the message
    // unchanged.
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasCmd = true;
    result.cmd_ = value;
    return this;
  }
  public Builder SetSubCmd(string value)
  {
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasSubCmd = true;
    result.subCmd_ = value;
    return this;
  }
  [global::System.CLSCompliant(false)]
  public Builder SetSeq(uint value)
  {
    // Value-type fields need no null check, so they go straight to PrepareBuilder.
    PrepareBuilder();
    result.hasSeq = true;
    result.seq_ = value;
    return this;
  }
  [global::System.CLSCompliant(false)]
  public Builder SetType(uint value)
  {
    PrepareBuilder();
    result.hasType = true;
    result.type_ = value;
    return this;
  }
  [global::System.CLSCompliant(false)]
  public Builder SetCode(uint value)
  {
    PrepareBuilder();
    result.hasCode = true;
    result.code_ = value;
    return this;
  }
  public Builder SetBody(ByteString value)
  {
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasBody = true;
    result.body_ = value;
    return this;
  }
}
}

/// <summary>
/// Payload of user/login sent by the client.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CUserLoginReq : GeneratedMessage<CUserLoginReq, CUserLoginReq.Builder>
{
private CUserLoginReq() {}

private static readonly CUserLoginReq defaultInstance = new CUserLoginReq().MakeReadOnly();
/// <summary>
/// Sorted order here happens to match field order: name at 0, password at 1.
/// </summary>
private static readonly string[] _cUserLoginReqFieldNames = new string[] { "name", "password" };

public static CUserLoginReq DefaultInstance
{
  get { return defaultInstance; }
}

public override CUserLoginReq DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CUserLoginReq ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Pack.internal__static_CUserLoginReq__Descriptor; }
}

protected override FieldAccessorTable<CUserLoginReq, CUserLoginReq.Builder> InternalFieldAccessors
{
  get { return Pack.internal__static_CUserLoginReq__FieldAccessorTable; }
}

public const int NameFieldNumber = 1;
private bool hasName;
private string name_ = "";
public bool HasName
{
  get { return hasName; }
}
public string Name
{
  get { return name_; }
}

public const int PasswordFieldNumber = 2;
private bool hasPassword;
private string password_ = "";
public bool HasPassword
{
  get { return hasPassword; }
}
public string Password
{
  get { return password_; }
}

public override bool IsInitialized
{
  get { return true; }
}

public override void WriteTo(ICodedOutputStream output)
{
  int size = SerializedSize;
  string[] fieldNames = _cUserLoginReqFieldNames;
  if (hasName)
  {
    output.WriteString(1, fieldNames[0], Name);
  }
  if (hasPassword)
  {
    output.WriteString(2, fieldNames[1], Password);
  }
  // Unknown fields are written after name and password.
  UnknownFields.WriteTo(output);
}

private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    if (hasName)
    {
      // Each string costs 1 tag byte, a varint length and its UTF-8 bytes. For example, "abc"
      // gives 5.
      size += CodedOutputStream.ComputeStringSize(1, Name);
    }
    if (hasPassword)
    {
      size += CodedOutputStream.ComputeStringSize(2, Password);
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

public static CUserLoginReq ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}

private CUserLoginReq MakeReadOnly()
{
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CUserLoginReq prototype)
{
  return new Builder(prototype);
}

static CUserLoginReq()
{
  // Forces Pack's static constructor so the descriptor fields this class reads are set.
  object.ReferenceEquals(Pack.Descriptor, null);
}

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
public sealed class Builder : GeneratedBuilder<CUserLoginReq, Builder>
{
  protected override Builder ThisBuilder
  {
    get { return this; }
  }

  public Builder()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
  }
  internal Builder(CUserLoginReq cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CUserLoginReq result;

  /// <summary>
  /// Same copy-on-write step as CPBPack: the flag is cleared before MergeFrom(original) so that
  /// call does not copy again.
  /// </summary>
  private CUserLoginReq PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CUserLoginReq original = result;
      result = new CUserLoginReq();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CUserLoginReq MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  public override Builder Clone()
  {
    if (resultIsReadOnly)
    {
      return new Builder(result);
    }
    else
    {
      return new Builder().MergeFrom(result);
    }
  }

  public override MessageDescriptor DescriptorForType
  {
    get { return CUserLoginReq.Descriptor; }
  }

  public override CUserLoginReq DefaultInstanceForType
  {
    get { return CUserLoginReq.DefaultInstance; }
  }

  public override CUserLoginReq BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  public override Builder MergeFrom(CUserLoginReq other)
  {
    // The reference check on the default instance skips a needless copy.
    if (other == CUserLoginReq.DefaultInstance) return this;
    PrepareBuilder();
    if (other.HasName)
    {
      SetName(other.Name);
    }
    if (other.HasPassword)
    {
      SetPassword(other.Password);
    }
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      switch (tag)
      {
        case 0:
        {
          throw InvalidProtocolBufferException.InvalidTag();
        }
        default:
        {
          if (WireFormat.IsEndGroupTag(tag))
          {
            if (unknownItems != null)
            {
              this.UnknownFields = unknownItems.Build();
            }
            return this;
          }
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          break;
        }
        // Tags 10 and 18 are fields 1 and 2 as length-delimited strings.
        case 10:
        {
          result.hasName = input.ReadString(ref result.name_);
          break;
        }
        case 18:
        {
          result.hasPassword = input.ReadString(ref result.password_);
          break;
        }
      }
    }

    if (unknownItems != null)
    {
      this.UnknownFields = unknownItems.Build();
    }
    return this;
  }

  public Builder SetName(string value)
  {
    // Null is rejected, so HasName can be true only with a non-null name.
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasName = true;
    result.name_ = value;
    return this;
  }
  public Builder SetPassword(string value)
  {
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasPassword = true;
    result.password_ = value;
    return this;
  }
}
}

/// <summary>
/// Payload of the user/login response: the account uid and the timestamp of its friend list.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CUserLoginResp : GeneratedMessage<CUserLoginResp, CUserLoginResp.Builder>
{
private CUserLoginResp() {}

private static readonly CUserLoginResp defaultInstance = new CUserLoginResp().MakeReadOnly();
/// <summary>
/// Sorting puts friend_timestamp at 0 and uid at 1, which is why WriteTo uses index 1 for Uid and 0
/// for FriendTimestamp.
/// </summary>
private static readonly string[] _cUserLoginRespFieldNames = new string[] { "friend_timestamp", "uid" };

public static CUserLoginResp DefaultInstance
{
  get { return defaultInstance; }
}

public override CUserLoginResp DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CUserLoginResp ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Pack.internal__static_CUserLoginResp__Descriptor; }
}

protected override FieldAccessorTable<CUserLoginResp, CUserLoginResp.Builder> InternalFieldAccessors
{
  get { return Pack.internal__static_CUserLoginResp__FieldAccessorTable; }
}

public const int UidFieldNumber = 1;
private bool hasUid;
/// <summary>
/// Holds 0 until set, so HasUid is the only way to tell an unset uid from a uid of 0.
/// </summary>
private ulong uid_;
public bool HasUid
{
  get { return hasUid; }
}
[global::System.CLSCompliant(false)]
public ulong Uid
{
  get { return uid_; }
}

public const int FriendTimestampFieldNumber = 2;
private bool hasFriendTimestamp;
private uint friendTimestamp_;
public bool HasFriendTimestamp
{
  get { return hasFriendTimestamp; }
}
[global::System.CLSCompliant(false)]
public uint FriendTimestamp
{
  get { return friendTimestamp_; }
}

public override bool IsInitialized
{
  get { return true; }
}

public override void WriteTo(ICodedOutputStream output)
{
  // Computing the size first fills the memo before any field is written.
  int size = SerializedSize;
  string[] fieldNames = _cUserLoginRespFieldNames;
  if (hasUid)
  {
    output.WriteUInt64(1, fieldNames[1], Uid);
  }
  if (hasFriendTimestamp)
  {
    output.WriteUInt32(2, fieldNames[0], FriendTimestamp);
  }
  UnknownFields.WriteTo(output);
}

private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    if (hasUid)
    {
      // A varint takes 7 bits per byte, so uid 1 adds 2 bytes with its tag and uid 200 adds 3.
      size += CodedOutputStream.ComputeUInt64Size(1, Uid);
    }
    if (hasFriendTimestamp)
    {
      size += CodedOutputStream.ComputeUInt32Size(2, FriendTimestamp);
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

public static CUserLoginResp ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}

private CUserLoginResp MakeReadOnly()
{
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CUserLoginResp prototype)
{
  return new Builder(prototype);
}

/// <summary>
/// As with the other messages, this ensures Pack has filled the descriptor fields before this class
/// uses them.
/// </summary>
static CUserLoginResp()
{
  object.ReferenceEquals(Pack.Descriptor, null);
}

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
public sealed class Builder : GeneratedBuilder<CUserLoginResp, Builder>
{
  protected override Builder ThisBuilder
  {
    get { return this; }
  }

  public Builder()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
  }
  internal Builder(CUserLoginResp cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CUserLoginResp result;

  /// <summary>
  /// The first setter copies the shared or built instance into a new one, so earlier messages stay
  /// unchanged.
  /// </summary>
  private CUserLoginResp PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CUserLoginResp original = result;
      result = new CUserLoginResp();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CUserLoginResp MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  public override Builder Clone()
  {
    if (resultIsReadOnly)
    {
      return new Builder(result);
    }
    else
    {
      return new Builder().MergeFrom(result);
    }
  }

  public override MessageDescriptor DescriptorForType
  {
    get { return CUserLoginResp.Descriptor; }
  }

  public override CUserLoginResp DefaultInstanceForType
  {
    get { return CUserLoginResp.DefaultInstance; }
  }

  public override CUserLoginResp BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  public override Builder MergeFrom(CUserLoginResp other)
  {
    // Merging the shared default is a no-op.
    if (other == CUserLoginResp.DefaultInstance) return this;
    PrepareBuilder();
    if (other.HasUid)
    {
      SetUid(other.Uid);
    }
    if (other.HasFriendTimestamp)
    {
      SetFriendTimestamp(other.FriendTimestamp);
    }
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      switch (tag)
      {
        case 0:
        {
          throw InvalidProtocolBufferException.InvalidTag();
        }
        default:
        {
          if (WireFormat.IsEndGroupTag(tag))
          {
            if (unknownItems != null)
            {
              this.UnknownFields = unknownItems.Build();
            }
            return this;
          }
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          break;
        }
        // Tags 8 and 16 are fields 1 and 2 with varint wire type 0.
        case 8:
        {
          result.hasUid = input.ReadUInt64(ref result.uid_);
          break;
        }
        case 16:
        {
          result.hasFriendTimestamp = input.ReadUInt32(ref result.friendTimestamp_);
          break;
        }
      }
    }

    if (unknownItems != null)
    {
      this.UnknownFields = unknownItems.Build();
    }
    return this;
  }

  /// <summary>
  /// A uid of 0 is still recorded as set, because the has-flag is raised regardless of the value.
  /// </summary>
  [global::System.CLSCompliant(false)]
  public Builder SetUid(ulong value)
  {
    PrepareBuilder();
    result.hasUid = true;
    result.uid_ = value;
    return this;
  }
  [global::System.CLSCompliant(false)]
  public Builder SetFriendTimestamp(uint value)
  {
    PrepareBuilder();
    result.hasFriendTimestamp = true;
    result.friendTimestamp_ = value;
    return this;
  }
}
}

/// <summary>
/// Payload of the friend/get_list response: the friends' uids and, at the same index, their names.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CFriendGetListResp : GeneratedMessage<CFriendGetListResp, CFriendGetListResp.Builder>
{
private CFriendGetListResp() {}

private static readonly CFriendGetListResp defaultInstance = new CFriendGetListResp().MakeReadOnly();
private static readonly string[] _cFriendGetListRespFieldNames = new string[] { "names", "uids" };

public static CFriendGetListResp DefaultInstance
{
  get { return defaultInstance; }
}

public override CFriendGetListResp DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CFriendGetListResp ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Pack.internal__static_CFriendGetListResp__Descriptor; }
}

protected override FieldAccessorTable<CFriendGetListResp, CFriendGetListResp.Builder> InternalFieldAccessors
{
  get { return Pack.internal__static_CFriendGetListResp__FieldAccessorTable; }
}

public const int UidsFieldNumber = 1;
/// <summary>
/// A list that stays writable until MakeReadOnly freezes it when the message is built.
/// </summary>
private PopsicleList<ulong> uids_ = new PopsicleList<ulong>();
[global::System.CLSCompliant(false)]
public global::System.Collections.Generic.IList<ulong> UidsList
{
  // Callers get a read-only view, so they cannot change a built message's uids.
  get { return Lists.AsReadOnly(uids_); }
}

public const int NamesFieldNumber = 2;
private PopsicleList<string> names_ = new PopsicleList<string>();
/// <summary>
/// UidsList and NamesList are filled independently by AddUids and AddNames, so their indices line
/// up only if the builder adds the entries in the same order.
/// </summary>
public global::System.Collections.Generic.IList<string> NamesList
{
  get { return Lists.AsReadOnly(names_); }
}

public override bool IsInitialized
{
  get { return true; }
}

public override void WriteTo(ICodedOutputStream output)
{
  int size = SerializedSize;
  string[] fieldNames = _cFriendGetListRespFieldNames;
  // An empty list writes nothing. Non-empty lists are written with one tag per element, matching
  // the per-element tag byte that SerializedSize counts.
  if (uids_.Count > 0)
  {
    output.WriteUInt64Array(1, fieldNames[1], uids_);
  }
  if (names_.Count > 0)
  {
    output.WriteStringArray(2, fieldNames[0], names_);
  }
  UnknownFields.WriteTo(output);
}

private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    {
      int dataSize = 0;
      foreach (ulong element in UidsList)
      {
        dataSize += CodedOutputStream.ComputeUInt64SizeNoTag(element);
      }
      size += dataSize;
      // Every element carries a one-byte tag, since both field numbers are below 16. For example,
      // uids [1, 300] give a dataSize of 1 + 2 = 3 plus 2 tag bytes, so 5.
      size += 1 * uids_.Count;
    }
    {
      int dataSize = 0;
      foreach (string element in NamesList)
      {
        // The NoTag string size still includes the length prefix, so "ab" is 3 bytes, and 4 with
        // its tag.
        dataSize += CodedOutputStream.ComputeStringSizeNoTag(element);
      }
      size += dataSize;
      size += 1 * names_.Count;
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

public static CFriendGetListResp ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}

/// <summary>
/// Freezing both lists stops a builder that still holds this instance from changing it after build.
/// </summary>
private CFriendGetListResp MakeReadOnly()
{
  uids_.MakeReadOnly();
  names_.MakeReadOnly();
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CFriendGetListResp prototype)
{
  return new Builder(prototype);
}

static CFriendGetListResp()
{
  object.ReferenceEquals(Pack.Descriptor, null);
}

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
public sealed class Builder : GeneratedBuilder<CFriendGetListResp, Builder>
{
  protected override Builder ThisBuilder
  {
    get { return this; }
  }

  public Builder()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
  }
  internal Builder(CFriendGetListResp cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CFriendGetListResp result;

  private CFriendGetListResp PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CFriendGetListResp original = result;
      // The new instance starts with empty writable lists, and MergeFrom copies elements into
      // them, so the frozen lists of the original are never written to.
      result = new CFriendGetListResp();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CFriendGetListResp MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  public override Builder Clone()
  {
    if (resultIsReadOnly)
    {
      return new Builder(result);
    }
    else
    {
      return new Builder().MergeFrom(result);
    }
  }

  public override MessageDescriptor DescriptorForType
  {
    get { return CFriendGetListResp.Descriptor; }
  }

  public override CFriendGetListResp DefaultInstanceForType
  {
    get { return CFriendGetListResp.DefaultInstance; }
  }

  public override CFriendGetListResp BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  public override Builder MergeFrom(CFriendGetListResp other)
  {
    if (other == CFriendGetListResp.DefaultInstance) return this;
    PrepareBuilder();
    // Repeated fields are appended, not replaced: merging [1, 2] into [3] gives [3, 1, 2].
    if (other.uids_.Count != 0)
    {
      result.uids_.Add(other.uids_);
    }
    if (other.names_.Count != 0)
    {
      result.names_.Add(other.names_);
    }
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      switch (tag)
      {
        case 0:
        {
          throw InvalidProtocolBufferException.InvalidTag();
        }
        default:
        {
          if (WireFormat.IsEndGroupTag(tag))
          {
            if (unknownItems != null)
            {
              this.UnknownFields = unknownItems.Build();
            }
            return this;
          }
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          break;
        }
        // Tag 8 carries one uid per varint, and tag 10 carries a packed, length-delimited run of
        // uids. ReadUInt64Array accepts both and appends to uids_.
        case 8:
        case 10:
        {
          input.ReadUInt64Array(tag, fieldName, result.uids_);
          break;
        }
        // Each string occurrence is appended, so names keep their wire order.
        case 18:
        {
          input.ReadStringArray(tag, fieldName, result.names_);
          break;
        }
      }
    }

    if (unknownItems != null)
    {
      this.UnknownFields = unknownItems.Build();
    }
    return this;
  }

  /// <summary>
  /// Appends one uid. Pair it with an AddNames call in the same order so NamesList keeps the same
  /// index.
  /// </summary>
  [global::System.CLSCompliant(false)]
  public Builder AddUids(ulong value)
  {
    PrepareBuilder();
    result.uids_.Add(value);
    return this;
  }
  /// <summary>
  /// Appends one name after copy-on-write preparation, so a built message never gains the entry.
  /// </summary>
  public Builder AddNames(string value)
  {
    PrepareBuilder();
    result.names_.Add(value);
    return this;
  }
}
}
