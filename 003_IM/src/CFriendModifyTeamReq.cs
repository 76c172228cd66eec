/*
 * Defines a protocol buffer message that carries a team id, an optional team name and two repeated
 * lists of 64-bit uids, one to add and one to delete, as an immutable message with a mutable
 * nested Builder. The Builder starts out pointing at a read-only message, either the default
 * instance or a prototype, and copies it into a fresh instance on the first mutation through
 * PrepareBuilder. BuildPartial freezes the lists and hands back that same instance. Parsing runs
 * through Builder.MergeFrom over a coded stream, which maps numeric tags or field names to fields.
 * Serialization computes the size once, caches it, and then WriteTo emits the set fields followed
 * by any unknown fields.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;

#region CFriendModifyTeamReq

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class CFriendModifyTeamReq : pb::GeneratedMessage<CFriendModifyTeamReq, CFriendModifyTeamReq.Builder> {

	/// <summary>
	/// Field numbers shift left by three and combine with the wire type to form the tags read and
	/// written below: tid is 1&lt;&lt;3|0 = 8, team_name is 2&lt;&lt;3|2 = 18, add_uids is
	/// 3&lt;&lt;3|0 = 24 and del_uids is 4&lt;&lt;3|0 = 32.
	/// </summary>
	public const int TidFieldNumber = 1;
	public const int TeamNameFieldNumber = 2;
	public const int AddUidsFieldNumber = 3;
	public const int DelUidsFieldNumber = 4;

	/// <summary>
	/// The shared empty message is frozen during type initialization, so builders can point at it
	/// without copying until they mutate.
	/// </summary>
	private static readonly CFriendModifyTeamReq defaultInstance = new CFriendModifyTeamReq().MakeReadOnly();
	/// <summary>
	/// Names are kept in ordinal sorted order so the BinarySearch in MergeFrom works, and each
	/// index pairs with the tag at the same index in the next array, for example "tid" at index 3
	/// with 8.
	/// </summary>
	private static readonly string[] _cFriendModifyTeamReqFieldNames = new string[] {"add_uids", "del_uids", "team_name", "tid"};
	private static readonly uint[] _cFriendModifyTeamReqFieldTags = new uint[] {24, 32, 18, 8};

	/// <summary>
	/// The has flags separate an explicitly set value from the default, so a Tid set to 0 is still
	/// written while an unset one is skipped.
	/// </summary>
	private bool hasTid;
	private uint tid_;

	private bool hasTeamName;
	private string teamName_ = "";

	/// <summary>
	/// The lists are frozen by MakeReadOnly once the message is built, and from then on they refuse
	/// changes.
	/// </summary>
	private pbc::PopsicleList<ulong> addUids_ = new pbc::PopsicleList<ulong>();

	private pbc::PopsicleList<ulong> delUids_ = new pbc::PopsicleList<ulong>();
	/// <summary>
	/// The value -1 marks the size as not yet computed; any other value is returned unchanged by
	/// SerializedSize.
	/// </summary>
	private int memoizedSerializedSize = -1;

	private CFriendModifyTeamReq() { }

	public static CFriendModifyTeamReq DefaultInstance {
		get { return defaultInstance; }
	}

	public override CFriendModifyTeamReq DefaultInstanceForType {
		get { return DefaultInstance; }
	}

	protected override CFriendModifyTeamReq ThisMessage {
		get { return this; }
	}

	public static pbd::MessageDescriptor Descriptor {
		get { return global::Friend.internal__static_CFriendModifyTeamReq__Descriptor; }
	}

	protected override pb::FieldAccess.FieldAccessorTable<CFriendModifyTeamReq, CFriendModifyTeamReq.Builder> InternalFieldAccessors {
		get { return global::Friend.internal__static_CFriendModifyTeamReq__FieldAccessorTable; }
	}

	public bool HasTid {
		get { return hasTid; }
	}
	[global::System.CLSCompliantAttribute(false)]
	public uint Tid {
		get { return tid_; }
	}

	public bool HasTeamName {
		get { return hasTeamName; }
	}
	public string TeamName {
		get { return teamName_; }
	}

	[global::System.CLSCompliantAttribute(false)]
	public scg::IList<ulong> AddUidsList {
		get { return pbc::Lists.AsReadOnly(addUids_); }
	}
	public int AddUidsCount {
		get { return addUids_.Count; }
	}
	[global::System.CLSCompliantAttribute(false)]
	public ulong GetAddUids(int index) {
		return addUids_[index];
	}

	[global::System.CLSCompliantAttribute(false)]
	public scg::IList<ulong> DelUidsList {
		get { return pbc::Lists.AsReadOnly(delUids_); }
	}
	public int DelUidsCount {
		get { return delUids_.Count; }
	}
	[global::System.CLSCompliantAttribute(false)]
	public ulong GetDelUids(int index) {
		return delUids_[index];
	}

	public override bool IsInitialized {
		get {
			return true;
		}
	}

	public override void WriteTo(pb::ICodedOutputStream output) {
		int size = SerializedSize;
		string[] field_names = _cFriendModifyTeamReqFieldNames;
		// Fields go out in ascending field number; field_names follows the sorted order, which is
		// why tid is at index 3 and team_name at index 2.
		if (hasTid) {
			output.WriteUInt32(1, field_names[3], Tid);
		}
		if (hasTeamName) {
			output.WriteString(2, field_names[2], TeamName);
		}
		// Empty lists write nothing; non-empty ones are written unpacked, one tag per element,
		// which matches the one-byte-per-element tag cost counted in SerializedSize.
		if (addUids_.Count > 0) {
			output.WriteUInt64Array(3, field_names[0], addUids_);
		}
		if (delUids_.Count > 0) {
			output.WriteUInt64Array(4, field_names[1], delUids_);
		}
		UnknownFields.WriteTo(output);
	}

	public override int SerializedSize {
		get {
			int size = memoizedSerializedSize;
			if (size != -1) return size;

			size = 0;
			if (hasTid) {
				size += pb::CodedOutputStream.ComputeUInt32Size(1, Tid);
			}
			if (hasTeamName) {
				size += pb::CodedOutputStream.ComputeStringSize(2, TeamName);
			}
			{
				// Example: addUids {1, 300} gives varint sizes 1 + 2 = 3 data bytes, and the line
				// below adds 2 tag bytes, for 5 bytes in total.
				int dataSize = 0;
				foreach (ulong element in AddUidsList) {
					dataSize += pb::CodedOutputStream.ComputeUInt64SizeNoTag(element);
				}
				size += dataSize;
				// Each element costs one tag byte because tags 24 and 32 fit in a single-byte
				// varint.
				size += 1 * addUids_.Count;
			}
			{
				int dataSize = 0;
				foreach (ulong element in DelUidsList) {
					dataSize += pb::CodedOutputStream.ComputeUInt64SizeNoTag(element);
				}
				size += dataSize;
				size += 1 * delUids_.Count;
			}
			// Unknown fields kept from parsing are counted here so they round-trip through
			// WriteTo.
			size += UnknownFields.SerializedSize;
			memoizedSerializedSize = size;
			return size;
		}
	}
	public static CFriendModifyTeamReq ParseFrom(pb::ByteString data) {
		// Each ParseFrom overload merges the input into a fresh builder and freezes the result
		// with BuildParsed.
		return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(pb::ByteString data, pb::ExtensionRegistry extensionRegistry) {
		return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(byte[] data) {
		return ((Builder) CreateBuilder().MergeFrom(data)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(byte[] data, pb::ExtensionRegistry extensionRegistry) {
		return ((Builder) CreateBuilder().MergeFrom(data, extensionRegistry)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(global::System.IO.Stream input) {
		return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
		return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseDelimitedFrom(global::System.IO.Stream input) {
		// The delimited forms first read a varint length prefix and then parse exactly that many
		// bytes.
		return CreateBuilder().MergeDelimitedFrom(input).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseDelimitedFrom(global::System.IO.Stream input, pb::ExtensionRegistry extensionRegistry) {
		return CreateBuilder().MergeDelimitedFrom(input, extensionRegistry).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(pb::ICodedInputStream input) {
		return ((Builder) CreateBuilder().MergeFrom(input)).BuildParsed();
	}
	public static CFriendModifyTeamReq ParseFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
		return ((Builder) CreateBuilder().MergeFrom(input, extensionRegistry)).BuildParsed();
	}
	/// <summary>
	/// Freezes both lists and returns the same instance, so it can be used inline in the static
	/// field initializer and in BuildPartial.
	/// </summary>
	private CFriendModifyTeamReq MakeReadOnly() {
		addUids_.MakeReadOnly();
		delUids_.MakeReadOnly();
		return this;
	}

	public static Builder CreateBuilder() { return new Builder(); }
	public override Builder ToBuilder() { return CreateBuilder(this); }
	public override Builder CreateBuilderForType() { return new Builder(); }
	public static Builder CreateBuilder(CFriendModifyTeamReq prototype) {
		return new Builder(prototype);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
	public sealed partial class Builder : pb::GeneratedBuilder<CFriendModifyTeamReq, Builder> {
		/// <summary>
		/// When true, result may be shared by other code (the default instance, a prototype or an
		/// already built message) and has to be copied before any change.
		/// </summary>
		private bool resultIsReadOnly;
		private CFriendModifyTeamReq result;

		protected override Builder ThisBuilder {
			get { return this; }
		}
		public Builder() {
			result = CFriendModifyTeamReq.DefaultInstance;
			resultIsReadOnly = true;
		}
		internal Builder(CFriendModifyTeamReq cloneFrom) {
			result = cloneFrom;
			resultIsReadOnly = true;
		}

		/// <summary>
		/// This is the copy-on-write step. The flag is cleared before MergeFrom(original) because
		/// MergeFrom calls PrepareBuilder itself; left set, it would recurse without end. Merging
		/// appends into the new message's own lists, so the copy shares no list with the original.
		/// </summary>
		private CFriendModifyTeamReq PrepareBuilder() {
			if (resultIsReadOnly) {
				CFriendModifyTeamReq original = result;
				result = new CFriendModifyTeamReq();
				resultIsReadOnly = false;
				MergeFrom(original);
			}
			return result;
		}

		public override bool IsInitialized {
			get { return result.IsInitialized; }
		}

		protected override CFriendModifyTeamReq MessageBeingBuilt {
			get { return PrepareBuilder(); }
		}

		public override Builder Clear() {
			result = CFriendModifyTeamReq.DefaultInstance;
			resultIsReadOnly = true;
			return this;
		}
		/// <summary>
		/// A read-only result can be shared by both builders. A mutable one is copied through a
		/// merge so the two builders do not share lists.
		/// </summary>
		public override Builder Clone() {
			if (resultIsReadOnly) {
				return new Builder(result);
			} else {
				return new Builder().MergeFrom(result);
			}
		}

		public override pbd::MessageDescriptor DescriptorForType {
			get { return global::CFriendModifyTeamReq.Descriptor; }
		}

		public override CFriendModifyTeamReq DefaultInstanceForType {
			get { return global::CFriendModifyTeamReq.DefaultInstance; }
		}

		/// <summary>
		/// Setting the flag again makes any later edit on this builder copy first, leaving the
		/// returned message unchanged.
		/// </summary>
		public override CFriendModifyTeamReq BuildPartial() {
			if (resultIsReadOnly) {
				return result;
			}
			resultIsReadOnly = true;
			return result.MakeReadOnly();
		}

		/// <summary>
		/// Other message types fall back to the base merge.
		/// </summary>
		public override Builder MergeFrom(pb::IMessage other) {
			if (other is CFriendModifyTeamReq) {
				return MergeFrom((CFriendModifyTeamReq) other);
			} else {
				base.MergeFrom(other);
				return this;
			}
		}

		public override Builder MergeFrom(CFriendModifyTeamReq other) {
			// Merging the default instance is a no-op, detected by reference.
			if (other == global::CFriendModifyTeamReq.DefaultInstance) return this;
			PrepareBuilder();
			// Scalars are overwritten only when set in other. Lists are appended, so this [1]
			// merged with other [2, 1] gives [1, 2, 1], keeping duplicates.
			if (other.HasTid) {
				Tid = other.Tid;
			}
			if (other.HasTeamName) {
				TeamName = other.TeamName;
			}
			if (other.addUids_.Count != 0) {
				result.addUids_.Add(other.addUids_);
			}
			if (other.delUids_.Count != 0) {
				result.delUids_.Add(other.delUids_);
			}
			this.MergeUnknownFields(other.UnknownFields);
			return this;
		}

		public override Builder MergeFrom(pb::ICodedInputStream input) {
			return MergeFrom(input, pb::ExtensionRegistry.Empty);
		}

		public override Builder MergeFrom(pb::ICodedInputStream input, pb::ExtensionRegistry extensionRegistry) {
			PrepareBuilder();
			// The unknown-field builder is created only when the first unrecognized field appears.
			pb::UnknownFieldSet.Builder unknownFields = null;
			uint tag;
			string field_name;
			while (input.ReadTag(out tag, out field_name)) {
				// A zero tag with a name comes from name-keyed input. The name is mapped to its
				// numeric tag, and an unrecognized name is stored as an unknown field.
				if(tag == 0 && field_name != null) {
					int field_ordinal = global::System.Array.BinarySearch(_cFriendModifyTeamReqFieldNames, field_name, global::System.StringComparer.Ordinal);
					if(field_ordinal >= 0)
						tag = _cFriendModifyTeamReqFieldTags[field_ordinal];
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
						throw pb::InvalidProtocolBufferException.InvalidTag();
					}
					default: {
						// An end-group tag ends this message early, for a message nested inside a
						// group.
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
					case 8: {
						// The read returns whether a value was read, which becomes the has flag.
						result.hasTid = input.ReadUInt32(ref result.tid_);
						break;
					}
					case 18: {
						result.hasTeamName = input.ReadString(ref result.teamName_);
						break;
					}
					// Both the length-delimited tag 26 (3<<3|2) and the varint tag 24 are
					// accepted, so packed and unpacked input both parse, appending to any existing
					// elements.
					case 26:
					case 24: {
						input.ReadUInt64Array(tag, field_name, result.addUids_);
						break;
					}
					case 34:
					case 32: {
						input.ReadUInt64Array(tag, field_name, result.delUids_);
						break;
					}
				}
			}

			if (unknownFields != null) {
				this.UnknownFields = unknownFields.Build();
			}
			return this;
		}


		public bool HasTid {
			get { return result.hasTid; }
		}
		[global::System.CLSCompliantAttribute(false)]
		public uint Tid {
			get { return result.Tid; }
			set { SetTid(value); }
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder SetTid(uint value) {
			// PrepareBuilder runs before every write so that a shared message is copied rather
			// than changed.
			PrepareBuilder();
			result.hasTid = true;
			result.tid_ = value;
			return this;
		}
		public Builder ClearTid() {
			PrepareBuilder();
			result.hasTid = false;
			// Resetting the flag as well as the value means a cleared Tid is no longer serialized.
			result.tid_ = 0;
			return this;
		}

		public bool HasTeamName {
			get { return result.hasTeamName; }
		}
		public string TeamName {
			get { return result.TeamName; }
			set { SetTeamName(value); }
		}
		public Builder SetTeamName(string value) {
			// A null name is rejected before any copy is made.
			pb::ThrowHelper.ThrowIfNull(value, "value");
			PrepareBuilder();
			result.hasTeamName = true;
			result.teamName_ = value;
			return this;
		}
		public Builder ClearTeamName() {
			PrepareBuilder();
			result.hasTeamName = false;
			result.teamName_ = "";
			return this;
		}

		[global::System.CLSCompliantAttribute(false)]
		public pbc::IPopsicleList<ulong> AddUidsList {
			// This returns the builder's own mutable list after copying, so edits through it land
			// in the message being built until the next build freezes it.
			get { return PrepareBuilder().addUids_; }
		}
		public int AddUidsCount {
			// Reads skip PrepareBuilder and may look at the shared read-only message without
			// copying it.
			get { return result.AddUidsCount; }
		}
		[global::System.CLSCompliantAttribute(false)]
		public ulong GetAddUids(int index) {
			return result.GetAddUids(index);
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder SetAddUids(int index, ulong value) {
			PrepareBuilder();
			// An index outside the list throws from the list itself.
			result.addUids_[index] = value;
			return this;
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder AddAddUids(ulong value) {
			PrepareBuilder();
			result.addUids_.Add(value);
			return this;
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder AddRangeAddUids(scg::IEnumerable<ulong> values) {
			PrepareBuilder();
			result.addUids_.Add(values);
			return this;
		}
		public Builder ClearAddUids() {
			PrepareBuilder();
			result.addUids_.Clear();
			return this;
		}

		[global::System.CLSCompliantAttribute(false)]
		public pbc::IPopsicleList<ulong> DelUidsList {
			get { return PrepareBuilder().delUids_; }
		}
		public int DelUidsCount {
			get { return result.DelUidsCount; }
		}
		[global::System.CLSCompliantAttribute(false)]
		public ulong GetDelUids(int index) {
			return result.GetDelUids(index);
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder SetDelUids(int index, ulong value) {
			PrepareBuilder();
			result.delUids_[index] = value;
			return this;
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder AddDelUids(ulong value) {
			PrepareBuilder();
			result.delUids_.Add(value);
			return this;
		}
		[global::System.CLSCompliantAttribute(false)]
		public Builder AddRangeDelUids(scg::IEnumerable<ulong> values) {
			PrepareBuilder();
			result.delUids_.Add(values);
			return this;
		}
		public Builder ClearDelUids() {
			PrepareBuilder();
			result.delUids_.Clear();
			return this;
		}
	}
	/// <summary>
	/// Touching Friend.Descriptor runs Friend's type initializer, which supplies the descriptor and
	/// accessor table this class returns.
	/// </summary>
	static CFriendModifyTeamReq() {
		object.ReferenceEquals(global::Friend.Descriptor, null);
	}
}
#endregion
