/*
 * Holds a message with seven fields (four 64-bit unsigned, two 32-bit unsigned, one string), each
 * paired with a presence flag, and a Builder that is the only way to fill one in. Parsing creates
 * a Builder, merges bytes or a stream into it, and calls BuildParsed. Serialization writes only
 * the fields whose flag is set, in field-number order, then any unknown fields kept from parsing.
 * The Builder shares its message with the default instance or a prototype until the first change,
 * then copies it, and freezes it again on build. The descriptor and field accessors come from
 * static state in Msg, and the static constructor at the end forces that state to be set up.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace IM {
  #region Messages

  /// <summary>
  /// Instances come only from the default instance or a Builder, since the constructor is private
  /// and the type exposes no setters.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
  public sealed class CMsgPBContent : pb::GeneratedMessage<CMsgPBContent, CMsgPBContent.Builder> {
    private CMsgPBContent() { }
    /// <summary>
    /// Shared empty message with every flag false, numbers zero and MsgData empty; new Builders
    /// start from it, and MergeFrom skips it by reference.
    /// </summary>
    private static readonly CMsgPBContent defaultInstance = new CMsgPBContent().MakeReadOnly();
    /// <summary>
    /// Names are sorted in ordinal order so MergeFrom can binary-search them, and
    /// _cMsgPBContentFieldTags is parallel, so reordering one array means reordering the other.
    /// Each tag is the field number shifted left three bits plus the wire type: from_uid is
    /// (1&lt;&lt;3)|0 = 8 for a varint, msg_data is (5&lt;&lt;3)|2 = 42 for length-delimited.
    /// </summary>
    private static readonly string[] _cMsgPBContentFieldNames = new string[] { "from_uid", "msg_data", "msg_type", "msgid", "time", "time32", "to_uid" };
    private static readonly uint[] _cMsgPBContentFieldTags = new uint[] { 8, 42, 48, 32, 24, 56, 16 };

    public static CMsgPBContent DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override CMsgPBContent DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override CMsgPBContent ThisMessage {
      get { return this; }
    }
    
    /// <summary>
    /// Reads a static field of Msg, which is assigned only when Msg's static constructor runs; the
    /// static constructor of this class forces that first.
    /// </summary>
    public static pbd::MessageDescriptor Descriptor {
      get { return global::IM.Msg.internal__static_CMsgPBContent__Descriptor; }
    }
    
    protected override pb::FieldAccess.FieldAccessorTable<CMsgPBContent, CMsgPBContent.Builder> InternalFieldAccessors {
      get { return global::IM.Msg.internal__static_CMsgPBContent__FieldAccessorTable; }
    }

    public const int FromUidFieldNumber = 1;
    /// <summary>
    /// The presence flag tells an explicitly set zero from an absent field; only fields with the
    /// flag set are serialized or copied by MergeFrom.
    /// </summary>
    private bool hasFromUid;
    private ulong fromUid_;
    public bool HasFromUid {
      get { return hasFromUid; }
    }
    [global::System.CLSCompliant(false)]
    public ulong FromUid {
      get { return fromUid_; }
    }

    public const int ToUidFieldNumber = 2;
    private bool hasToUid;
    private ulong toUid_;
    public bool HasToUid {
      get { return hasToUid; }
    }
    [global::System.CLSCompliant(false)]
    public ulong ToUid {
      get { return toUid_; }
    }

    public const int TimeFieldNumber = 3;
    private bool hasTime;
    private ulong time_;
    public bool HasTime {
      get { return hasTime; }
    }
    [global::System.CLSCompliant(false)]
    public ulong Time {
      get { return time_; }
    }

    public const int MsgidFieldNumber = 4;
    private bool hasMsgid;
    private ulong msgid_;
    public bool HasMsgid {
      get { return hasMsgid; }
    }
    [global::System.CLSCompliant(false)]
    public ulong Msgid {
      get { return msgid_; }
    }

    public const int MsgDataFieldNumber = 5;
    private bool hasMsgData;
    /// <summary>
    /// Starts empty so MsgData never returns null when the field is absent.
    /// </summary>
    private string msgData_ = "";
    public bool HasMsgData {
      get { return hasMsgData; }
    }
    public string MsgData {
      get { return msgData_; }
    }

    public const int MsgTypeFieldNumber = 6;
    private bool hasMsgType;
    private uint msgType_;
    public bool HasMsgType {
      get { return hasMsgType; }
    }
    [global::System.CLSCompliant(false)]
    public uint MsgType {
      get { return msgType_; }
    }

    public const int Time32FieldNumber = 7;
    private bool hasTime32;
    private uint time32_;
    public bool HasTime32 {
      get { return hasTime32; }
    }
    [global::System.CLSCompliant(false)]
    public uint Time32 {
      get { return time32_; }
    }

    /// <summary>
    /// Always true, so building never rejects a message for a missing field.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fields are emitted in field-number order, but field_names is indexed by alphabetical
    /// position, so field 2 uses index 6 ("to_uid") and field 5 uses index 1 ("msg_data").
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _cMsgPBContentFieldNames;
      if (hasFromUid) {
        output.WriteUInt64(1, field_names[0], FromUid);
      }
      if (hasToUid) {
        output.WriteUInt64(2, field_names[6], ToUid);
      }
      if (hasTime) {
        output.WriteUInt64(3, field_names[4], Time);
      }
      if (hasMsgid) {
        output.WriteUInt64(4, field_names[3], Msgid);
      }
      if (hasMsgData) {
        output.WriteString(5, field_names[1], MsgData);
      }
      if (hasMsgType) {
        output.WriteUInt32(6, field_names[2], MsgType);
      }
      if (hasTime32) {
        output.WriteUInt32(7, field_names[5], Time32);
      }
      // Unknown fields are appended after the known ones, so data from unrecognised tags survives
      // a parse-and-write round trip.
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// A value of -1 means the size has not been computed yet. The message is not changed once
    /// built, so the first computed value is cached and reused.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        if (hasFromUid) {
          // Each size counts the tag bytes plus the value bytes; for example, FromUid = 300 costs
          // 1 byte for tag 8 plus 2 varint bytes, 3 in total.
          size += pb::CodedOutputStream.ComputeUInt64Size(1, FromUid);
        }
        if (hasToUid) {
          size += pb::CodedOutputStream.ComputeUInt64Size(2, ToUid);
        }
        if (hasTime) {
          size += pb::CodedOutputStream.ComputeUInt64Size(3, Time);
        }
        if (hasMsgid) {
          size += pb::CodedOutputStream.ComputeUInt64Size(4, Msgid);
        }
        if (hasMsgData) {
          size += pb::CodedOutputStream.ComputeStringSize(5, MsgData);
        }
        if (hasMsgType) {
          size += pb::CodedOutputStream.ComputeUInt32Size(6, MsgType);
        }
        if (hasTime32) {
          size += pb::CodedOutputStream.ComputeUInt32Size(7, Time32);
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }

    /// <summary>
    /// Every ParseFrom overload creates a new Builder, merges the input and calls BuildParsed; the
    /// registry overloads pass the registry through, though RegisterAllExtensions adds nothing to
    /// it.
    /// </summary>
    public static CMsgPBContent ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Reads a length prefix before the message bytes, so several messages can be read one after
    /// another from a single stream.
    /// </summary>
    public static CMsgPBContent ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input)).BuildParsed();
    }
    public static CMsgPBContent ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeDelimitedFrom(input, extensionRegistry)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
    }
    public static CMsgPBContent ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
    }
    /// <summary>
    /// Returns the same instance: read-only status is tracked by the Builder's resultIsReadOnly
    /// flag, not by any state in the message.
    /// </summary>
    private CMsgPBContent MakeReadOnly() {
      return this;
    }
    
    public static Builder CreateBuilder() {
      return new Builder();
    }
    /// <summary>
    /// The new Builder shares this message and copies it only on its first change.
    /// </summary>
    public override Builder ToBuilder() {
      return CreateBuilder(this);
    }
    public override Builder CreateBuilderForType() {
      return new Builder();
    }
    public static Builder CreateBuilder(CMsgPBContent prototype) {
      return new Builder(prototype);
    }
    
    /// <summary>
    /// Mutable companion used to fill in and parse CMsgPBContent; being nested, it writes directly
    /// into result's private fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
    public sealed class Builder : pb::GeneratedBuilder<CMsgPBContent, Builder> {
      /// <summary>
      /// When true, result may be shared (the default instance, a prototype or an already built
      /// message) and must be copied before any write.
      /// </summary>
      private bool resultIsReadOnly;
      private CMsgPBContent result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }

      public Builder() {
        result = CMsgPBContent.DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(CMsgPBContent cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }

      /// <summary>
      /// Copy-on-write step called by every mutating method. The flag is cleared before
      /// MergeFrom(original) because MergeFrom calls PrepareBuilder itself and would otherwise copy
      /// again without end. When original is the default instance, MergeFrom returns at once and
      /// leaves the fresh empty message.
      /// </summary>
      private CMsgPBContent PrepareBuilder() {
        if (resultIsReadOnly) {
          CMsgPBContent original = result;
          result = new CMsgPBContent();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override CMsgPBContent MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instead of resetting fields, so nothing is allocated
      /// until the next change.
      /// </summary>
      public override Builder Clear() {
        result = CMsgPBContent.DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A read-only result can be shared directly. A result still being changed is copied field by
      /// field, so the two builders never alias one object.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }

      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::IM.CMsgPBContent.Descriptor; }
      }
      
      public override CMsgPBContent DefaultInstanceForType {
        get { return global::IM.CMsgPBContent.DefaultInstance; }
      }
      
      /// <summary>
      /// Freezes the current result and returns it. Any later setter on this builder copies first,
      /// so the returned message stays unchanged; calling this twice with no change in between
      /// returns the same instance.
      /// </summary>
      public override CMsgPBContent BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of other types go through the base class's generic merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is CMsgPBContent) {
          return MergeFrom((CMsgPBContent) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Only fields whose flag is set in other overwrite this builder's fields. For example,
      /// merging an other holding only Time = 5 into a builder holding FromUid = 1 gives FromUid 1
      /// and Time 5. Unknown fields are merged rather than replaced.
      /// </summary>
      public override Builder MergeFrom(CMsgPBContent other) {
        if (other == global::IM.CMsgPBContent.DefaultInstance) return this;
        PrepareBuilder();
        if (other.HasFromUid) {
          FromUid = other.FromUid;
        }
        if (other.HasToUid) {
          ToUid = other.ToUid;
        }
        if (other.HasTime) {
          Time = other.Time;
        }
        if (other.HasMsgid) {
          Msgid = other.Msgid;
        }
        if (other.HasMsgData) {
          MsgData = other.MsgData;
        }
        if (other.HasMsgType) {
          MsgType = other.MsgType;
        }
        if (other.HasTime32) {
          Time32 = other.Time32;
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      /// <summary>
      /// Reads tag/value pairs until the input ends or an end-group tag appears, writing each known
      /// value straight into result.
      /// </summary>
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from input that identifies fields by name. The name is
          // mapped to its binary tag, so "msgid" is found at index 3 and becomes tag 32; names not
          // in the list are kept as unknown fields and the loop moves on.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_cMsgPBContentFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _cMsgPBContentFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                // Created only when needed and seeded with the existing unknown fields, so those
                // from earlier merges are kept.
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // A zero tag with no name is not a valid field key, so parsing stops with an
              // exception.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag ends this message when it is nested as a group; pending unknown
              // fields are saved before returning.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              // Any other tag is kept as an unknown field rather than dropped, including a known
              // field number with another wire type, such as tag 9 (field 1, fixed64).
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            case 8: {
              // The flag takes the read's return value. If a field occurs more than once, the last
              // value wins.
              result.hasFromUid = input.ReadUInt64(ref result.fromUid_);
              break;
            }
            case 16: {
              result.hasToUid = input.ReadUInt64(ref result.toUid_);
              break;
            }
            case 24: {
              result.hasTime = input.ReadUInt64(ref result.time_);
              break;
            }
            case 32: {
              result.hasMsgid = input.ReadUInt64(ref result.msgid_);
              break;
            }
            case 42: {
              result.hasMsgData = input.ReadString(ref result.msgData_);
              break;
            }
            case 48: {
              result.hasMsgType = input.ReadUInt32(ref result.msgType_);
              break;
            }
            case 56: {
              result.hasTime32 = input.ReadUInt32(ref result.time32_);
              break;
            }
          }
        }
        
        // The unknown field set is replaced only if this parse saw any unknown fields.
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      public bool HasFromUid {
        get { return result.hasFromUid; }
      }
      [global::System.CLSCompliant(false)]
      public ulong FromUid {
        get { return result.FromUid; }
        // The property setter goes through SetFromUid, so it copies on write like every other
        // mutator.
        set { SetFromUid(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetFromUid(ulong value) {
        PrepareBuilder();
        result.hasFromUid = true;
        result.fromUid_ = value;
        return this;
      }
      /// <summary>
      /// Resets both the flag and the value, so a cleared field is neither serialized nor copied by
      /// MergeFrom.
      /// </summary>
      public Builder ClearFromUid() {
        PrepareBuilder();
        result.hasFromUid = false;
        result.fromUid_ = 0UL;
        return this;
      }
      
      public bool HasToUid {
        get { return result.hasToUid; }
      }
      [global::System.CLSCompliant(false)]
      public ulong ToUid {
        get { return result.ToUid; }
        set { SetToUid(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetToUid(ulong value) {
        PrepareBuilder();
        result.hasToUid = true;
        result.toUid_ = value;
        return this;
      }
      public Builder ClearToUid() {
        PrepareBuilder();
        result.hasToUid = false;
        result.toUid_ = 0UL;
        return this;
      }
      
      public bool HasTime {
        get { return result.hasTime; }
      }
      [global::System.CLSCompliant(false)]
      public ulong Time {
        get { return result.Time; }
        set { SetTime(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetTime(ulong value) {
        PrepareBuilder();
        result.hasTime = true;
        result.time_ = value;
        return this;
      }
      public Builder ClearTime() {
        PrepareBuilder();
        result.hasTime = false;
        result.time_ = 0UL;
        return this;
      }
      
      public bool HasMsgid {
        get { return result.hasMsgid; }
      }
      [global::System.CLSCompliant(false)]
      public ulong Msgid {
        get { return result.Msgid; }
        set { SetMsgid(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetMsgid(ulong value) {
        PrepareBuilder();
        result.hasMsgid = true;
        result.msgid_ = value;
        return this;
      }
      public Builder ClearMsgid() {
        PrepareBuilder();
        result.hasMsgid = false;
        result.msgid_ = 0UL;
        return this;
      }
      
      public bool HasMsgData {
        get { return result.hasMsgData; }
      }
      public string MsgData {
        get { return result.MsgData; }
        set { SetMsgData(value); }
      }
      public Builder SetMsgData(string value) {
        // Null is rejected before PrepareBuilder runs, so a failed call leaves the builder and any
        // shared message untouched.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.hasMsgData = true;
        result.msgData_ = value;
        return this;
      }
      public Builder ClearMsgData() {
        PrepareBuilder();
        result.hasMsgData = false;
        result.msgData_ = "";
        return this;
      }
      
      public bool HasMsgType {
        get { return result.hasMsgType; }
      }
      [global::System.CLSCompliant(false)]
      public uint MsgType {
        get { return result.MsgType; }
        set { SetMsgType(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetMsgType(uint value) {
        PrepareBuilder();
        result.hasMsgType = true;
        result.msgType_ = value;
        return this;
      }
      public Builder ClearMsgType() {
        PrepareBuilder();
        result.hasMsgType = false;
        result.msgType_ = 0;
        return this;
      }
      
      public bool HasTime32 {
        get { return result.hasTime32; }
      }
      [global::System.CLSCompliant(false)]
      public uint Time32 {
        get { return result.Time32; }
        set { SetTime32(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetTime32(uint value) {
        PrepareBuilder();
        result.hasTime32 = true;
        result.time32_ = value;
        return this;
      }
      public Builder ClearTime32() {
        PrepareBuilder();
        result.hasTime32 = false;
        result.time32_ = 0;
        return this;
      }
    }
    /// <summary>
    /// Reading Msg.Descriptor runs Msg's static constructor, which assigns the descriptor and
    /// accessor table that Descriptor and InternalFieldAccessors return; the comparison result is
    /// discarded.
    /// </summary>
    static CMsgPBContent() {
      object.ReferenceEquals(global::IM.Msg.Descriptor, null);
    }
  }
  
  #endregion
}

#endregion Designer generated code
