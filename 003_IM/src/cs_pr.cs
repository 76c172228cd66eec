/*
 * Two protocol buffer message types for friend operations, each paired with a nested Builder that
 * owns one mutable instance. A Builder starts by sharing a read-only instance (the static default
 * or a prototype) and copies it into a fresh instance on the first write, so a message is not
 * changed after it leaves its builder. Parsing goes through ParseFrom, which creates a builder,
 * feeds the input to MergeFrom(ICodedInputStream) and builds the message. Writing goes through
 * WriteTo, which emits only fields whose has-flag is set and then any preserved unknown fields.
 * Both types read their descriptor and field accessor table from Friend's static state.
 */
using Google.ProtocolBuffers;
using Google.ProtocolBuffers.Descriptors;
using Google.ProtocolBuffers.FieldAccess;

/// <summary>
/// Message carrying from_uid (field 1, uint64), ack_val (field 2, uint32) and reject_reason (field
/// 4, string); each field has a has-flag, so an explicit zero or empty value can be told apart from
/// an absent one.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CFriendAddAckNotifyReq : GeneratedMessage<CFriendAddAckNotifyReq, CFriendAddAckNotifyReq.Builder>
{
/// <summary>
/// Private, so instances come only from the static default and from Builder, which writes the
/// private fields directly.
/// </summary>
private CFriendAddAckNotifyReq() {}

/// <summary>
/// Shared empty instance; builders start from it, and MergeFrom treats it as a source with nothing
/// to merge.
/// </summary>
private static readonly CFriendAddAckNotifyReq defaultInstance = new CFriendAddAckNotifyReq().MakeReadOnly();
/// <summary>
/// Names are kept in ordinal order because MergeFrom binary-searches them; the tag array at the
/// same index gives the matching wire tag, so "from_uid" at index 1 maps to tag 8.
/// </summary>
private static readonly string[] _cFriendAddAckNotifyReqFieldNames = new string[] { "ack_val", "from_uid", "reject_reason" };
/// <summary>
/// Each tag is the field number shifted left three bits plus the wire type: 1&lt;&lt;3|0 = 8 and
/// 2&lt;&lt;3|0 = 16 for varints, and 4&lt;&lt;3|2 = 34 for the length-delimited string.
/// </summary>
private static readonly uint[] _cFriendAddAckNotifyReqFieldTags = new uint[] { 16, 8, 34 };

public static CFriendAddAckNotifyReq DefaultInstance
{
  get { return defaultInstance; }
}

public override CFriendAddAckNotifyReq DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CFriendAddAckNotifyReq ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Friend.internal__static_CFriendAddAckNotifyReq__Descriptor; }
}

protected override FieldAccessorTable<CFriendAddAckNotifyReq, CFriendAddAckNotifyReq.Builder> InternalFieldAccessors
{
  get { return Friend.internal__static_CFriendAddAckNotifyReq__FieldAccessorTable; }
}

public const int FromUidFieldNumber = 1;
private bool hasFromUid;
private ulong fromUid_;
public bool HasFromUid
{
  get { return hasFromUid; }
}
[global::System.CLSCompliant(false)]
public ulong FromUid
{
  get { return fromUid_; }
}

public const int AckValFieldNumber = 2;
private bool hasAckVal;
private uint ackVal_;
public bool HasAckVal
{
  get { return hasAckVal; }
}
[global::System.CLSCompliant(false)]
public uint AckVal
{
  get { return ackVal_; }
}

public const int RejectReasonFieldNumber = 4;
private bool hasRejectReason;
/// <summary>
/// Starts as the empty string, and the builder's setter rejects null, so RejectReason never returns
/// null even when it is unset.
/// </summary>
private string rejectReason_ = "";
public bool HasRejectReason
{
  get { return hasRejectReason; }
}
public string RejectReason
{
  get { return rejectReason_; }
}

/// <summary>
/// No field is required, so every instance counts as initialized whatever is set.
/// </summary>
public override bool IsInitialized
{
  get { return true; }
}

/// <summary>
/// Fields go out in field-number order 1, 2, 4 and only when their has-flag is set, so an AckVal
/// explicitly set to 0 is still written. Names come from the sorted array, hence index 1 for
/// from_uid and index 0 for ack_val.
/// </summary>
public override void WriteTo(ICodedOutputStream output)
{
  int size = SerializedSize;
  string[] fieldNames = _cFriendAddAckNotifyReqFieldNames;
  if (hasFromUid)
  {
    output.WriteUInt64(1, fieldNames[1], FromUid);
  }
  if (hasAckVal)
  {
    output.WriteUInt32(2, fieldNames[0], AckVal);
  }
  if (hasRejectReason)
  {
    output.WriteString(4, fieldNames[2], RejectReason);
  }
  // Unknown fields kept from parsing are written last, so they survive a parse-and-write round
  // trip.
  UnknownFields.WriteTo(output);
}

/// <summary>
/// -1 means the size has not been computed yet; the cache stays valid because an instance is not
/// modified once it has left its builder.
/// </summary>
private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    // Example: FromUid = 300 costs one tag byte plus a two-byte varint, 3 bytes; RejectReason "ab"
    // costs a tag byte, a length byte and two data bytes, 4 bytes; together 7 bytes plus any
    // unknown fields.
    if (hasFromUid)
    {
      size += CodedOutputStream.ComputeUInt64Size(1, FromUid);
    }
    if (hasAckVal)
    {
      size += CodedOutputStream.ComputeUInt32Size(2, AckVal);
    }
    if (hasRejectReason)
    {
      size += CodedOutputStream.ComputeStringSize(4, RejectReason);
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

/// <summary>
/// Each ParseFrom overload creates a fresh builder, merges the whole input into it and builds; the
/// overloads that take an extension registry pass it through to unknown-field parsing.
/// </summary>
public static CFriendAddAckNotifyReq ParseFrom(ByteString data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(ByteString data, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(byte[] data, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(global::System.IO.Stream input)
{
  return CreateBuilder().MergeFrom(input).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(global::System.IO.Stream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
}
/// <summary>
/// The delimited variants first read a varint length prefix and then parse exactly that many bytes,
/// so several messages can be read from one stream in sequence.
/// </summary>
public static CFriendAddAckNotifyReq ParseDelimitedFrom(global::System.IO.Stream input)
{
  return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseDelimitedFrom(global::System.IO.Stream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(ICodedInputStream input)
{
  return CreateBuilder().MergeFrom(input).BuildParsed();
}
public static CFriendAddAckNotifyReq ParseFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
}

/// <summary>
/// Returns the instance unchanged, since there is nothing to freeze; immutability comes from the
/// builder setting its read-only flag and copying before any later write.
/// </summary>
private CFriendAddAckNotifyReq MakeReadOnly()
{
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CFriendAddAckNotifyReq prototype)
{
  return new Builder(prototype);
}

/// <summary>
/// Touching Friend.Descriptor runs Friend's static initialization before this type's descriptor or
/// accessor table is read; the result of the comparison is discarded.
/// </summary>
static CFriendAddAckNotifyReq()
{
  object.ReferenceEquals(Friend.Descriptor, null);
}

/// <summary>
/// Holds one result instance; when resultIsReadOnly is true, that instance is shared and must be
/// copied before any change.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class Builder : GeneratedBuilder<CFriendAddAckNotifyReq, Builder>
{
  protected override Builder ThisBuilder
  {
    get { return this; }
  }

  /// <summary>
  /// Starts out sharing the default instance; nothing is allocated until the first write.
  /// </summary>
  public Builder()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
  }
  /// <summary>
  /// Shares the prototype, so ToBuilder allocates nothing until a field is changed.
  /// </summary>
  internal Builder(CFriendAddAckNotifyReq cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CFriendAddAckNotifyReq result;

  /// <summary>
  /// Copy-on-write step called by every mutator. The flag is cleared before MergeFrom(original), so
  /// the PrepareBuilder call nested inside MergeFrom returns at once instead of recursing; if
  /// original is the default instance, that merge returns immediately and leaves a blank instance.
  /// </summary>
  private CFriendAddAckNotifyReq PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CFriendAddAckNotifyReq original = result;
      result = new CFriendAddAckNotifyReq();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CFriendAddAckNotifyReq MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  /// <summary>
  /// Resets to the shared default without allocating; the next write allocates again.
  /// </summary>
  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  /// <summary>
  /// A read-only result can be shared by both builders, because each copies it before writing; a
  /// mutable result is copied by merging it into a new builder, so the two builders never work on
  /// the same instance.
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
    get { return CFriendAddAckNotifyReq.Descriptor; }
  }

  public override CFriendAddAckNotifyReq DefaultInstanceForType
  {
    get { return CFriendAddAckNotifyReq.DefaultInstance; }
  }

  /// <summary>
  /// Marks the result as shared, so later setter calls copy it first and the returned message keeps
  /// its values. Calling this twice with no writes in between returns the same instance.
  /// </summary>
  public override CFriendAddAckNotifyReq BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  /// <summary>
  /// Messages of any other type are handled by the base class merge.
  /// </summary>
  public override Builder MergeFrom(IMessage other)
  {
    if (other is CFriendAddAckNotifyReq)
    {
      return MergeFrom((CFriendAddAckNotifyReq) other);
    }
    else
    {
      base.MergeFrom(other);
      return this;
    }
  }

  /// <summary>
  /// Only fields whose has-flag is set on other overwrite this builder; fields unset on other keep
  /// their current values. Example: the builder holds FromUid 5 and AckVal 1, other has only AckVal
  /// 2, and the result is FromUid 5, AckVal 2. Unknown fields from both are combined.
  /// </summary>
  public override Builder MergeFrom(CFriendAddAckNotifyReq other)
  {
    if (other == CFriendAddAckNotifyReq.DefaultInstance) return this;
    PrepareBuilder();
    if (other.HasFromUid)
    {
      FromUid = other.FromUid;
    }
    if (other.HasAckVal)
    {
      AckVal = other.AckVal;
    }
    if (other.HasRejectReason)
    {
      RejectReason = other.RejectReason;
    }
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  /// <summary>
  /// Reads tags until ReadTag returns false at the end of input. If a field appears more than once
  /// in the input, each read overwrites the previous one, so the last occurrence wins.
  /// </summary>
  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      // A tag of 0 with a name comes from inputs that identify fields by name; the name is mapped
      // to its binary tag through the sorted arrays, and names that are not found are kept as
      // unknown fields.
      if (tag == 0 && fieldName != null)
      {
        int fieldOrdinal = global::System.Array.BinarySearch(_cFriendAddAckNotifyReqFieldNames, fieldName, global::System.StringComparer.Ordinal);
        if (fieldOrdinal >= 0)
        {
          tag = _cFriendAddAckNotifyReqFieldTags[fieldOrdinal];
        }
        else
        {
          // The unknown-field builder is created only when first needed and is seeded with the
          // fields already held, so existing unknown fields are kept alongside new ones.
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          continue;
        }
      }
      switch (tag)
      {
        // A tag of 0 without a name is never a valid field, so parsing stops with an exception.
        case 0:
        {
          throw InvalidProtocolBufferException.InvalidTag();
        }
        default:
        {
          // An end-group tag ends this message when it is nested as a group, so the method returns
          // before the loop reads past it.
          if (WireFormat.IsEndGroupTag(tag))
          {
            if (unknownItems != null)
            {
              this.UnknownFields = unknownItems.Build();
            }
            return this;
          }
          // Unrecognised tags, including a known field number with a different wire type, are
          // stored rather than dropped, so WriteTo writes them back out.
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          break;
        }
        case 8:
        {
          // The read method fills the field by reference, and its return value becomes the
          // has-flag.
          result.hasFromUid = input.ReadUInt64(ref result.fromUid_);
          break;
        }
        case 16:
        {
          result.hasAckVal = input.ReadUInt32(ref result.ackVal_);
          break;
        }
        case 34:
        {
          result.hasRejectReason = input.ReadString(ref result.rejectReason_);
          break;
        }
      }
    }

    // Unknown fields collected during the read are stored on the builder only once, at the end of
    // input.
    if (unknownItems != null)
    {
      this.UnknownFields = unknownItems.Build();
    }
    return this;
  }

  /// <summary>
  /// The builder's getters read the current result without copying it.
  /// </summary>
  public bool HasFromUid
  {
    get { return result.hasFromUid; }
  }
  [global::System.CLSCompliant(false)]
  public ulong FromUid
  {
    get { return result.FromUid; }
    set { SetFromUid(value); }
  }
  [global::System.CLSCompliant(false)]
  public Builder SetFromUid(ulong value)
  {
    // PrepareBuilder must run first; otherwise the write would land on the shared default or on a
    // message already returned by BuildPartial.
    PrepareBuilder();
    result.hasFromUid = true;
    result.fromUid_ = value;
    return this;
  }
  /// <summary>
  /// Resets both the flag and the value, so a later WriteTo omits the field and the getter returns
  /// 0.
  /// </summary>
  public Builder ClearFromUid()
  {
    PrepareBuilder();
    result.hasFromUid = false;
    result.fromUid_ = 0UL;
    return this;
  }

  public bool HasAckVal
  {
    get { return result.hasAckVal; }
  }
  [global::System.CLSCompliant(false)]
  public uint AckVal
  {
    get { return result.AckVal; }
    set { SetAckVal(value); }
  }
  [global::System.CLSCompliant(false)]
  public Builder SetAckVal(uint value)
  {
    PrepareBuilder();
    result.hasAckVal = true;
    result.ackVal_ = value;
    return this;
  }
  public Builder ClearAckVal()
  {
    PrepareBuilder();
    result.hasAckVal = false;
    result.ackVal_ = 0;
    return this;
  }

  public bool HasRejectReason
  {
    get { return result.hasRejectReason; }
  }
  public string RejectReason
  {
    get { return result.RejectReason; }
    set { SetRejectReason(value); }
  }
  public Builder SetRejectReason(string value)
  {
    // Null is rejected before anything is copied, so a failed call leaves the builder unchanged
    // and the field never holds null.
    ThrowHelper.ThrowIfNull(value, "value");
    PrepareBuilder();
    result.hasRejectReason = true;
    result.rejectReason_ = value;
    return this;
  }
  /// <summary>
  /// Resets to the empty string rather than null, which keeps RejectReason non-null.
  /// </summary>
  public Builder ClearRejectReason()
  {
    PrepareBuilder();
    result.hasRejectReason = false;
    result.rejectReason_ = "";
    return this;
  }
}
}

/// <summary>
/// Message with a single del_uid field (number 1, uint64, tag 8), built like the type above: a
/// has-flag, a copy-on-write builder and a memoized size.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCode]
public sealed class CFriendAddDeleteReq : GeneratedMessage<CFriendAddDeleteReq, CFriendAddDeleteReq.Builder>
{
private CFriendAddDeleteReq() {}

private static readonly CFriendAddDeleteReq defaultInstance = new CFriendAddDeleteReq().MakeReadOnly();
/// <summary>
/// One-entry name and tag arrays; the binary search in MergeFrom needs the names kept in sorted
/// order if entries are added.
/// </summary>
private static readonly string[] _cFriendAddDeleteReqFieldNames = new string[] { "del_uid" };
private static readonly uint[] _cFriendAddDeleteReqFieldTags = new uint[] { 8 };

public static CFriendAddDeleteReq DefaultInstance
{
  get { return defaultInstance; }
}

public override CFriendAddDeleteReq DefaultInstanceForType
{
  get { return DefaultInstance; }
}

protected override CFriendAddDeleteReq ThisMessage
{
  get { return this; }
}

public static MessageDescriptor Descriptor
{
  get { return Friend.internal__static_CFriendAddDeleteReq__Descriptor; }
}

protected override FieldAccessorTable<CFriendAddDeleteReq, CFriendAddDeleteReq.Builder> InternalFieldAccessors
{
  get { return Friend.internal__static_CFriendAddDeleteReq__FieldAccessorTable; }
}

public const int DelUidFieldNumber = 1;
private bool hasDelUid;
private ulong delUid_;
public bool HasDelUid
{
  get { return hasDelUid; }
}
[global::System.CLSCompliant(false)]
public ulong DelUid
{
  get { return delUid_; }
}

public override bool IsInitialized
{
  get { return true; }
}

/// <summary>
/// DelUid is written only when its has-flag is set, so an explicit 0 is still sent; unknown fields
/// follow it.
/// </summary>
public override void WriteTo(ICodedOutputStream output)
{
  int size = SerializedSize;
  string[] fieldNames = _cFriendAddDeleteReqFieldNames;
  if (hasDelUid)
  {
    output.WriteUInt64(1, fieldNames[0], DelUid);
  }
  UnknownFields.WriteTo(output);
}

/// <summary>
/// Cached size, -1 until first computed; for example, DelUid = 1 gives one tag byte plus one varint
/// byte, 2 bytes in all.
/// </summary>
private int memoizedSerializedSize = -1;
public override int SerializedSize
{
  get
  {
    int size = memoizedSerializedSize;
    if (size != -1) return size;

    size = 0;
    if (hasDelUid)
    {
      size += CodedOutputStream.ComputeUInt64Size(1, DelUid);
    }
    size += UnknownFields.SerializedSize;
    memoizedSerializedSize = size;
    return size;
  }
}

/// <summary>
/// Each parse overload goes through a fresh builder and MergeFrom, as for the first message type.
/// </summary>
public static CFriendAddDeleteReq ParseFrom(ByteString data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(ByteString data, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(byte[] data)
{
  return CreateBuilder().MergeFrom(data).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(byte[] data, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(data, extensionRegistry).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(global::System.IO.Stream input)
{
  return CreateBuilder().MergeFrom(input).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(global::System.IO.Stream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
}
public static CFriendAddDeleteReq ParseDelimitedFrom(global::System.IO.Stream input)
{
  return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
}
public static CFriendAddDeleteReq ParseDelimitedFrom(global::System.IO.Stream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(ICodedInputStream input)
{
  return CreateBuilder().MergeFrom(input).BuildParsed();
}
public static CFriendAddDeleteReq ParseFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
{
  return CreateBuilder().MergeFrom(input, extensionRegistry).BuildParsed();
}

/// <summary>
/// Nothing to freeze; the builder's read-only flag keeps the instance from being changed later.
/// </summary>
private CFriendAddDeleteReq MakeReadOnly()
{
  return this;
}

public static Builder CreateBuilder() { return new Builder(); }
public override Builder ToBuilder() { return CreateBuilder(this); }
public override Builder CreateBuilderForType() { return new Builder(); }
public static Builder CreateBuilder(CFriendAddDeleteReq prototype)
{
  return new Builder(prototype);
}

/// <summary>
/// Runs Friend's static initialization before this type's descriptor fields are read.
/// </summary>
static CFriendAddDeleteReq()
{
  object.ReferenceEquals(Friend.Descriptor, null);
}

[global::System.Diagnostics.DebuggerNonUserCode]
[global::System.CodeDom.Compiler.GeneratedCode("ProtoGen", "2.4.1.473")]
public sealed class Builder : GeneratedBuilder<CFriendAddDeleteReq, Builder>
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
  internal Builder(CFriendAddDeleteReq cloneFrom)
  {
    result = cloneFrom;
    resultIsReadOnly = true;
  }

  private bool resultIsReadOnly;
  private CFriendAddDeleteReq result;

  /// <summary>
  /// Copies a shared result on the first write; the flag is cleared before the merge, so the
  /// merge's own PrepareBuilder call does not recurse.
  /// </summary>
  private CFriendAddDeleteReq PrepareBuilder()
  {
    if (resultIsReadOnly)
    {
      CFriendAddDeleteReq original = result;
      result = new CFriendAddDeleteReq();
      resultIsReadOnly = false;
      MergeFrom(original);
    }
    return result;
  }

  public override bool IsInitialized
  {
    get { return result.IsInitialized; }
  }

  protected override CFriendAddDeleteReq MessageBeingBuilt
  {
    get { return PrepareBuilder(); }
  }

  public override Builder Clear()
  {
    result = DefaultInstance;
    resultIsReadOnly = true;
    return this;
  }

  /// <summary>
  /// A read-only result is shared, and a mutable one is copied, so the two builders stay
  /// independent.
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
    get { return CFriendAddDeleteReq.Descriptor; }
  }

  public override CFriendAddDeleteReq DefaultInstanceForType
  {
    get { return CFriendAddDeleteReq.DefaultInstance; }
  }

  /// <summary>
  /// Marks the result as shared, so later setters copy it first and the returned message keeps its
  /// values.
  /// </summary>
  public override CFriendAddDeleteReq BuildPartial()
  {
    if (resultIsReadOnly)
    {
      return result;
    }
    resultIsReadOnly = true;
    return result.MakeReadOnly();
  }

  public override Builder MergeFrom(IMessage other)
  {
    if (other is CFriendAddDeleteReq)
    {
      return MergeFrom((CFriendAddDeleteReq) other);
    }
    else
    {
      base.MergeFrom(other);
      return this;
    }
  }

  /// <summary>
  /// DelUid is taken from other only when other has it set; merging the default instance changes
  /// nothing.
  /// </summary>
  public override Builder MergeFrom(CFriendAddDeleteReq other)
  {
    if (other == CFriendAddDeleteReq.DefaultInstance) return this;
    PrepareBuilder();
    if (other.HasDelUid)
    {
      DelUid = other.DelUid;
    }
    this.MergeUnknownFields(other.UnknownFields);
    return this;
  }

  public override Builder MergeFrom(ICodedInputStream input)
  {
    return MergeFrom(input, ExtensionRegistry.Empty);
  }

  /// <summary>
  /// Same loop as the first type: name-only tags are mapped through the arrays, a tag of 0 throws,
  /// an end-group tag returns, unknown tags are kept, and a repeated del_uid keeps the last value.
  /// </summary>
  public override Builder MergeFrom(ICodedInputStream input, ExtensionRegistry extensionRegistry)
  {
    PrepareBuilder();
    UnknownFieldSet.Builder unknownItems = null;
    uint tag;
    string fieldName;
    while (input.ReadTag(out tag, out fieldName))
    {
      if (tag == 0 && fieldName != null)
      {
        int fieldOrdinal = global::System.Array.BinarySearch(_cFriendAddDeleteReqFieldNames, fieldName, global::System.StringComparer.Ordinal);
        if (fieldOrdinal >= 0)
        {
          tag = _cFriendAddDeleteReqFieldTags[fieldOrdinal];
        }
        else
        {
          if (unknownItems == null)
          {
            unknownItems = UnknownFieldSet.CreateBuilder(this.UnknownFields);
          }
          ParseUnknownField(input, unknownItems, extensionRegistry, tag, fieldName);
          continue;
        }
      }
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
        case 8:
        {
          // The read's return value sets the has-flag.
          result.hasDelUid = input.ReadUInt64(ref result.delUid_);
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

  public bool HasDelUid
  {
    get { return result.hasDelUid; }
  }
  [global::System.CLSCompliant(false)]
  public ulong DelUid
  {
    get { return result.DelUid; }
    set { SetDelUid(value); }
  }
  [global::System.CLSCompliant(false)]
  public Builder SetDelUid(ulong value)
  {
    // Copies before writing, so neither the shared default nor a built message is modified.
    PrepareBuilder();
    result.hasDelUid = true;
    result.delUid_ = value;
    return this;
  }
  /// <summary>
  /// Clears the flag and zeroes the value, so WriteTo then omits del_uid.
  /// </summary>
  public Builder ClearDelUid()
  {
    PrepareBuilder();
    result.hasDelUid = false;
    result.delUid_ = 0UL;
    return this;
  }
}
}
