/*
 * Holds a protocol buffer request message with four repeated lists (two of unsigned numbers, one
 * of 64-bit numbers, one of strings) and one optional number, and converts it to and from the wire
 * format. A built message does not change: the nested Builder works on its own copy, makes that
 * copy on its first write, and freezes the lists when BuildPartial hands the message out. WriteTo
 * and SerializedSize go through the fields in field-number order with one-byte tags.
 * Builder.MergeFrom reads them back, accepting packed or unpacked numeric lists and keeping fields
 * it does not recognize. Every static ParseFrom helper goes through a fresh Builder, and
 * descriptor data comes from IM.User, whose static setup the static constructor triggers.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace IM {
  #region Messages
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
  public sealed partial class CUserQueryReq : pb::GeneratedMessage<CUserQueryReq, CUserQueryReq.Builder> {
    /// <summary>
    /// Empty message, frozen when the type loads. It is the starting state of every new Builder,
    /// and MergeFrom compares against it by reference to skip merges that would add nothing.
    /// </summary>
    private static readonly CUserQueryReq defaultInstance = new CUserQueryReq().MakeReadOnly();
    /// <summary>
    /// Names must stay in ordinal sort order because MergeFrom looks them up with
    /// Array.BinarySearch; for example "query_uid_timestamp" sorts before "query_uids" because '_'
    /// is below 's'.
    /// </summary>
    private static readonly string[] _cUserQueryReqFieldNames = new string[] { "query_fields", "query_type", "query_uid_timestamp", "query_uids", "query_uids_str" };
    /// <summary>
    /// Parallel to the names array: each entry is the wire tag (field number times eight plus wire
    /// type) for the name at the same index, such as 40 for field 5 as a varint.
    /// </summary>
    private static readonly uint[] _cUserQueryReqFieldTags = new uint[] { 16, 24, 40, 8, 34 };
    
    /// <summary>
    /// Private, so instances come only from the default instance or from a Builder.
    /// </summary>
    private CUserQueryReq() { }
    
    public static CUserQueryReq DefaultInstance {
      get { return defaultInstance; }
    }
    
    public override CUserQueryReq DefaultInstanceForType {
      get { return DefaultInstance; }
    }
    
    protected override CUserQueryReq ThisMessage {
      get { return this; }
    }
    
    public static pbd::MessageDescriptor Descriptor {
      get { return global::IM.User.internal__static_CUserQueryReq__Descriptor; }
    }
    
    protected override pb::FieldAccess.FieldAccessorTable<CUserQueryReq, CUserQueryReq.Builder> InternalFieldAccessors {
      get { return global::IM.User.internal__static_CUserQueryReq__FieldAccessorTable; }
    }
    
    public const int QueryUidsFieldNumber = 1;
    /// <summary>
    /// PopsicleList stays editable until MakeReadOnly freezes it; the public getter below only
    /// hands out a read-only view.
    /// </summary>
    private pbc::PopsicleList<ulong> queryUids_ = new pbc::PopsicleList<ulong>();
    [global::System.CLSCompliant(false)]
    public scg::IList<ulong> QueryUidsList {
      get { return pbc::Lists.AsReadOnly(queryUids_); }
    }
    public int QueryUidsCount {
      get { return queryUids_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public ulong GetQueryUids(int index) {
      return queryUids_[index];
    }
    
    public const int QueryFieldsFieldNumber = 2;
    private pbc::PopsicleList<uint> queryFields_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> QueryFieldsList {
      get { return pbc::Lists.AsReadOnly(queryFields_); }
    }
    public int QueryFieldsCount {
      get { return queryFields_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetQueryFields(int index) {
      return queryFields_[index];
    }
    
    public const int QueryTypeFieldNumber = 3;
    /// <summary>
    /// Tracks presence separately from the value, so an explicit 0 is still written while an unset
    /// field is not.
    /// </summary>
    private bool hasQueryType;
    private uint queryType_ = 0;
    public bool HasQueryType {
      get { return hasQueryType; }
    }
    [global::System.CLSCompliant(false)]
    public uint QueryType {
      get { return queryType_; }
    }
    
    public const int QueryUidsStrFieldNumber = 4;
    private pbc::PopsicleList<string> queryUidsStr_ = new pbc::PopsicleList<string>();
    public scg::IList<string> QueryUidsStrList {
      get { return pbc::Lists.AsReadOnly(queryUidsStr_); }
    }
    public int QueryUidsStrCount {
      get { return queryUidsStr_.Count; }
    }
    public string GetQueryUidsStr(int index) {
      return queryUidsStr_[index];
    }
    
    public const int QueryUidTimestampFieldNumber = 5;
    private pbc::PopsicleList<uint> queryUidTimestamp_ = new pbc::PopsicleList<uint>();
    [global::System.CLSCompliant(false)]
    public scg::IList<uint> QueryUidTimestampList {
      get { return pbc::Lists.AsReadOnly(queryUidTimestamp_); }
    }
    public int QueryUidTimestampCount {
      get { return queryUidTimestamp_.Count; }
    }
    [global::System.CLSCompliant(false)]
    public uint GetQueryUidTimestamp(int index) {
      return queryUidTimestamp_[index];
    }
    
    /// <summary>
    /// No field is checked, so every instance counts as complete and BuildParsed never rejects
    /// input on that ground.
    /// </summary>
    public override bool IsInitialized {
      get {
        return true;
      }
    }
    
    /// <summary>
    /// Fields are written in field-number order. A list is written only when it is non-empty, and
    /// each element gets its own tag with no packing. The name argument indexes the sorted array,
    /// so field 1 uses index 3, "query_uids".
    /// </summary>
    public override void WriteTo(pb::ICodedOutputStream output) {
      int size = SerializedSize;
      string[] field_names = _cUserQueryReqFieldNames;
      if (queryUids_.Count > 0) {
        output.WriteUInt64Array(1, field_names[3], queryUids_);
      }
      if (queryFields_.Count > 0) {
        output.WriteUInt32Array(2, field_names[0], queryFields_);
      }
      // Uses the presence flag, not the value: SetQueryType(0) still emits tag 24 plus a zero
      // byte.
      if (hasQueryType) {
        output.WriteUInt32(3, field_names[1], QueryType);
      }
      if (queryUidsStr_.Count > 0) {
        output.WriteStringArray(4, field_names[4], queryUidsStr_);
      }
      if (queryUidTimestamp_.Count > 0) {
        output.WriteUInt32Array(5, field_names[2], queryUidTimestamp_);
      }
      // Unknown fields kept from parsing are written back after the known ones, so they survive a
      // round trip.
      UnknownFields.WriteTo(output);
    }
    
    /// <summary>
    /// -1 means not yet computed; the cached value stays correct only because a built message no
    /// longer changes.
    /// </summary>
    private int memoizedSerializedSize = -1;
    public override int SerializedSize {
      get {
        int size = memoizedSerializedSize;
        if (size != -1) return size;
        
        size = 0;
        {
          int dataSize = 0;
          foreach (ulong element in QueryUidsList) {
            dataSize += pb::CodedOutputStream.ComputeUInt64SizeNoTag(element);
          }
          size += dataSize;
          // Each list costs its element bytes plus one tag byte per element, since tags for fields
          // 1 to 5 fit in one varint byte; for example uids {1, 300} give 1 + 2 data bytes plus 2
          // tag bytes, 5 in all.
          size += 1 * queryUids_.Count;
        }
        {
          int dataSize = 0;
          foreach (uint element in QueryFieldsList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * queryFields_.Count;
        }
        if (hasQueryType) {
          // Unlike the list sizes, this call counts the tag byte itself, so a value of 5 adds 2.
          size += pb::CodedOutputStream.ComputeUInt32Size(3, QueryType);
        }
        {
          int dataSize = 0;
          foreach (string element in QueryUidsStrList) {
            // The string size already includes its length prefix, so "abc" costs 1 + 3 here, plus
            // the 1 tag byte added below.
            dataSize += pb::CodedOutputStream.ComputeStringSizeNoTag(element);
          }
          size += dataSize;
          size += 1 * queryUidsStr_.Count;
        }
        {
          int dataSize = 0;
          foreach (uint element in QueryUidTimestampList) {
            dataSize += pb::CodedOutputStream.ComputeUInt32SizeNoTag(element);
          }
          size += dataSize;
          size += 1 * queryUidTimestamp_.Count;
        }
        size += UnknownFields.SerializedSize;
        memoizedSerializedSize = size;
        return size;
      }
    }
    
    /// <summary>
    /// Every ParseFrom overload creates a Builder, merges the input into it and seals it with
    /// BuildParsed, so parsing and merging share one code path.
    /// </summary>
    public static CUserQueryReq ParseFrom(pb::ByteString data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(byte[] data) {
      return ((Builder) CreateBuilder()).MergeFrom(data).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(data, extensionRegistry).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Reads a varint length prefix first and then only that many bytes, so several messages can
    /// follow each other in one stream.
    /// </summary>
    public static CUserQueryReq ParseDelimitedFrom(global::System.IO.Stream input) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input).BuildParsed();
    }
    public static CUserQueryReq ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(pb::ICodedInputStream input) {
      return ((Builder) CreateBuilder()).MergeFrom(input).BuildParsed();
    }
    public static CUserQueryReq ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
      return ((Builder) CreateBuilder()).MergeFrom(input, extensionRegistry).BuildParsed();
    }
    /// <summary>
    /// Freezes all four lists in place and returns the same instance; the scalar field has no
    /// setter on the message itself.
    /// </summary>
    private CUserQueryReq MakeReadOnly() {
      queryUids_.MakeReadOnly();
      queryFields_.MakeReadOnly();
      queryUidsStr_.MakeReadOnly();
      queryUidTimestamp_.MakeReadOnly();
      return this;
    }
    
    public static Builder CreateBuilder() { return new Builder(); }
    /// <summary>
    /// The new builder shares this instance until its first change, so ToBuilder copies nothing up
    /// front.
    /// </summary>
    public override Builder ToBuilder() { return CreateBuilder(this); }
    public override Builder CreateBuilderForType() { return new Builder(); }
    public static Builder CreateBuilder(CUserQueryReq prototype) {
      return new Builder(prototype);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
    public sealed partial class Builder : pb::GeneratedBuilder<CUserQueryReq, Builder> {
      /// <summary>
      /// True while result may be shared (the default instance, a prototype or a built message);
      /// every mutator must call PrepareBuilder before writing.
      /// </summary>
      private bool resultIsReadOnly;
      private CUserQueryReq result;
      
      protected override Builder ThisBuilder {
        get { return this; }
      }
      public Builder() {
        result = DefaultInstance;
        resultIsReadOnly = true;
      }
      internal Builder(CUserQueryReq cloneFrom) {
        result = cloneFrom;
        resultIsReadOnly = true;
      }
      
      /// <summary>
      /// Copy-on-write: the first write after construction, Clear or BuildPartial swaps in a fresh
      /// message and merges the shared one into it, so a message already handed out is never
      /// altered.
      /// </summary>
      private CUserQueryReq PrepareBuilder() {
        if (resultIsReadOnly) {
          CUserQueryReq original = result;
          result = new CUserQueryReq();
          resultIsReadOnly = false;
          MergeFrom(original);
        }
        return result;
      }
      
      public override bool IsInitialized {
        get { return result.IsInitialized; }
      }
      
      protected override CUserQueryReq MessageBeingBuilt {
        get { return PrepareBuilder(); }
      }
      
      /// <summary>
      /// Points back at the shared default instead of clearing the lists, so messages built earlier
      /// keep their contents.
      /// </summary>
      public override Builder Clear() {
        result = DefaultInstance;
        resultIsReadOnly = true;
        return this;
      }
      
      /// <summary>
      /// A shared result can simply be shared again. A private one must be copied through
      /// MergeFrom, or both builders would edit the same lists.
      /// </summary>
      public override Builder Clone() {
        if (resultIsReadOnly) {
          return new Builder(result);
        } else {
          return new Builder().MergeFrom(result);
        }
      }
      
      public override pbd::MessageDescriptor DescriptorForType {
        get { return global::IM.CUserQueryReq.Descriptor; }
      }
      
      public override CUserQueryReq DefaultInstanceForType {
        get { return global::IM.CUserQueryReq.DefaultInstance; }
      }
      
      /// <summary>
      /// Hands out the working message frozen and marks the builder as shared, so its next change
      /// copies instead of altering the returned message; two calls in a row return the same
      /// instance.
      /// </summary>
      public override CUserQueryReq BuildPartial() {
        if (resultIsReadOnly) {
          return result;
        }
        resultIsReadOnly = true;
        return result.MakeReadOnly();
      }
      
      /// <summary>
      /// Messages of other types fall back to the base class's generic merge.
      /// </summary>
      public override Builder MergeFrom(pb::IMessage other) {
        if (other is CUserQueryReq) {
          return MergeFrom((CUserQueryReq) other);
        } else {
          base.MergeFrom(other);
          return this;
        }
      }
      
      /// <summary>
      /// Lists are appended, not replaced: uids {1, 2} merged with {3} give {1, 2, 3}. QueryType is
      /// overwritten only when the other message has it set.
      /// </summary>
      public override Builder MergeFrom(CUserQueryReq other) {
        // Reference check only; an empty message that is not the default instance takes the full
        // path, which adds nothing.
        if (other == global::IM.CUserQueryReq.DefaultInstance) return this;
        PrepareBuilder();
        if (other.queryUids_.Count != 0) {
          result.queryUids_.Add(other.queryUids_);
        }
        if (other.queryFields_.Count != 0) {
          result.queryFields_.Add(other.queryFields_);
        }
        if (other.HasQueryType) {
          QueryType = other.QueryType;
        }
        if (other.queryUidsStr_.Count != 0) {
          result.queryUidsStr_.Add(other.queryUidsStr_);
        }
        if (other.queryUidTimestamp_.Count != 0) {
          result.queryUidTimestamp_.Add(other.queryUidTimestamp_);
        }
        this.MergeUnknownFields(other.UnknownFields);
        return this;
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input) {
        return MergeFrom(input, pb::ExtensionRegistry.Empty);
      }
      
      public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
        PrepareBuilder();
        // Created only when needed and seeded from the existing unknown fields, so earlier ones
        // are kept and no set is built when the input has none.
        pb::UnknownFieldSet.Builder unknownFields = null;
        uint tag;
        string field_name;
        while (input.ReadTag(out tag, out field_name)) {
          // A zero tag with a name comes from streams that identify fields by name. The name is
          // mapped to its tag through the sorted arrays, and an unmatched name is kept as unknown.
          if(tag == 0 && field_name != null) {
            int field_ordinal = global::System.Array.BinarySearch(_cUserQueryReqFieldNames, field_name, global::System.StringComparer.Ordinal);
            if(field_ordinal >= 0)
              tag = _cUserQueryReqFieldTags[field_ordinal];
            else {
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              continue;
            }
          }
          switch (tag) {
            case 0: {
              // Tag 0 without a name is not a legal field.
              throw pb::InvalidProtocolBufferException.InvalidTag();
            }
            default: {
              // An end-group tag means this message was nested in a group, so reading stops here
              // and the rest of the stream is left to the caller; pending unknown fields are saved
              // first.
              if (pb::WireFormat.IsEndGroupTag(tag)) {
                if (unknownFields != null) {
                  this.UnknownFields = unknownFields.Build();
                }
                return this;
              }
              if (unknownFields == null) {
                unknownFields = pb::UnknownFieldSet.CreateBuilder(this.UnknownFields);
              }
              ParseUnknownField(input, unknownFields, extensionRegistry, tag, field_name);
              break;
            }
            // Both wire types are accepted for the numeric lists: 8 for single varints and 10 for
            // a packed, length-prefixed run. 16/18 and 40/42 work the same way for fields 2 and 5.
            case 8:
            case 10: {
              input.ReadUInt64Array(tag, field_name, result.queryUids_);
              break;
            }
            case 16:
            case 18: {
              input.ReadUInt32Array(tag, field_name, result.queryFields_);
              break;
            }
            // Field 3 is accepted only in varint form; a later occurrence overwrites an earlier
            // one.
            case 24: {
              result.hasQueryType = input.ReadUInt32(ref result.queryType_);
              break;
            }
            // Strings are always length-delimited, so 34 is the only tag for field 4.
            case 34: {
              input.ReadStringArray(tag, field_name, result.queryUidsStr_);
              break;
            }
            case 40:
            case 42: {
              input.ReadUInt32Array(tag, field_name, result.queryUidTimestamp_);
              break;
            }
          }
        }
        
        if (unknownFields != null) {
          this.UnknownFields = unknownFields.Build();
        }
        return this;
      }
      
      
      /// <summary>
      /// Returns the live list of the working copy after PrepareBuilder, so edits through it land
      /// in the builder. A reference kept past BuildPartial refers to the list frozen inside the
      /// built message.
      /// </summary>
      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<ulong> QueryUidsList {
        get { return PrepareBuilder().queryUids_; }
      }
      /// <summary>
      /// Reads go to result without PrepareBuilder, so looking at values never triggers a copy.
      /// </summary>
      public int QueryUidsCount {
        get { return result.QueryUidsCount; }
      }
      [global::System.CLSCompliant(false)]
      public ulong GetQueryUids(int index) {
        return result.GetQueryUids(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetQueryUids(int index, ulong value) {
        PrepareBuilder();
        result.queryUids_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddQueryUids(ulong value) {
        PrepareBuilder();
        result.queryUids_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeQueryUids(scg::IEnumerable<ulong> values) {
        PrepareBuilder();
        result.queryUids_.Add(values);
        return this;
      }
      public Builder ClearQueryUids() {
        PrepareBuilder();
        result.queryUids_.Clear();
        return this;
      }
      
      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> QueryFieldsList {
        get { return PrepareBuilder().queryFields_; }
      }
      public int QueryFieldsCount {
        get { return result.QueryFieldsCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetQueryFields(int index) {
        return result.GetQueryFields(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetQueryFields(int index, uint value) {
        PrepareBuilder();
        result.queryFields_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddQueryFields(uint value) {
        PrepareBuilder();
        result.queryFields_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeQueryFields(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.queryFields_.Add(values);
        return this;
      }
      public Builder ClearQueryFields() {
        PrepareBuilder();
        result.queryFields_.Clear();
        return this;
      }
      
      public bool HasQueryType {
        get { return result.hasQueryType; }
      }
      [global::System.CLSCompliant(false)]
      public uint QueryType {
        get { return result.QueryType; }
        set { SetQueryType(value); }
      }
      [global::System.CLSCompliant(false)]
      public Builder SetQueryType(uint value) {
        PrepareBuilder();
        result.hasQueryType = true;
        result.queryType_ = value;
        return this;
      }
      /// <summary>
      /// Resets the flag as well as the value, so the field is left out of output and of later
      /// merges.
      /// </summary>
      public Builder ClearQueryType() {
        PrepareBuilder();
        result.hasQueryType = false;
        result.queryType_ = 0;
        return this;
      }
      
      public pbc::IPopsicleList<string> QueryUidsStrList {
        get { return PrepareBuilder().queryUidsStr_; }
      }
      public int QueryUidsStrCount {
        get { return result.QueryUidsStrCount; }
      }
      public string GetQueryUidsStr(int index) {
        return result.GetQueryUidsStr(index);
      }
      public Builder SetQueryUidsStr(int index, string value) {
        // Null is rejected before PrepareBuilder, so a failed call leaves a shared builder
        // untouched.
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.queryUidsStr_[index] = value;
        return this;
      }
      public Builder AddQueryUidsStr(string value) {
        pb::ThrowHelper.ThrowIfNull(value, "value");
        PrepareBuilder();
        result.queryUidsStr_.Add(value);
        return this;
      }
      public Builder AddRangeQueryUidsStr(scg::IEnumerable<string> values) {
        PrepareBuilder();
        result.queryUidsStr_.Add(values);
        return this;
      }
      public Builder ClearQueryUidsStr() {
        PrepareBuilder();
        result.queryUidsStr_.Clear();
        return this;
      }
      
      [global::System.CLSCompliant(false)]
      public pbc::IPopsicleList<uint> QueryUidTimestampList {
        get { return PrepareBuilder().queryUidTimestamp_; }
      }
      public int QueryUidTimestampCount {
        get { return result.QueryUidTimestampCount; }
      }
      [global::System.CLSCompliant(false)]
      public uint GetQueryUidTimestamp(int index) {
        return result.GetQueryUidTimestamp(index);
      }
      [global::System.CLSCompliant(false)]
      public Builder SetQueryUidTimestamp(int index, uint value) {
        PrepareBuilder();
        result.queryUidTimestamp_[index] = value;
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddQueryUidTimestamp(uint value) {
        PrepareBuilder();
        result.queryUidTimestamp_.Add(value);
        return this;
      }
      [global::System.CLSCompliant(false)]
      public Builder AddRangeQueryUidTimestamp(scg::IEnumerable<uint> values) {
        PrepareBuilder();
        result.queryUidTimestamp_.Add(values);
        return this;
      }
      public Builder ClearQueryUidTimestamp() {
        PrepareBuilder();
        result.queryUidTimestamp_.Clear();
        return this;
      }
    }
    /// <summary>
    /// Reading IM.User.Descriptor forces that class's static setup, which the Descriptor and
    /// InternalFieldAccessors getters depend on; the comparison result itself is discarded.
    /// </summary>
    static CUserQueryReq() {
      object.ReferenceEquals(global::IM.User.Descriptor, null);
    }
  }
  #endregion
  
}
