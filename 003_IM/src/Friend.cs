/*
 * Builds the protocol buffer file descriptor for three friend request messages from an embedded
 * Base64-encoded descriptor. It then publishes each message's descriptor and reflection accessor
 * table in static fields. The static constructor decodes the bytes and passes them to
 * InternalBuildGeneratedFileFrom with no dependencies. The library calls the assigner back, which
 * stores the root descriptor and indexes its MessageTypes. The message classes read these fields,
 * so this class's static constructor must run before any of them is used.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;

/// <summary>
/// Descriptor holder of the friend messages (cs_pr.cs, CFriendModifyTeamReq.cs), in the form of
/// IM.Msg: Friend.proto, no package, every field optional.
/// </summary>
public static partial class Friend {
  #region Static variables
  /// <summary>
  /// Like the fields below, this stays null until the assigner runs inside the static constructor.
  /// </summary>
  internal static pbd::MessageDescriptor internal__static_CFriendAddAckNotifyReq__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CFriendAddAckNotifyReq, global::CFriendAddAckNotifyReq.Builder> internal__static_CFriendAddAckNotifyReq__FieldAccessorTable;
  internal static pbd::MessageDescriptor internal__static_CFriendAddDeleteReq__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CFriendAddDeleteReq, global::CFriendAddDeleteReq.Builder> internal__static_CFriendAddDeleteReq__FieldAccessorTable;
  internal static pbd::MessageDescriptor internal__static_CFriendModifyTeamReq__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CFriendModifyTeamReq, global::CFriendModifyTeamReq.Builder> internal__static_CFriendModifyTeamReq__FieldAccessorTable;
  #endregion
  #region Descriptor
  public static pbd::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  /// <summary>
  /// Written only by the assigner, so Descriptor returns it once the static constructor has
  /// finished.
  /// </summary>
  private static pbd::FileDescriptor descriptor;

  static Friend() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CgxGcmllbmQucHJvdG8iUgoWQ0ZyaWVuZEFkZEFja05vdGlmeVJlcRIQCghm",
          "cm9tX3VpZBgBIAEoBBIPCgdhY2tfdmFsGAIgASgNEhUKDXJlamVjdF9yZWFz",
          "b24YBCABKAkiJgoTQ0ZyaWVuZEFkZERlbGV0ZVJlcRIPCgdkZWxfdWlkGAEg",
          "ASgEIloKFENGcmllbmRNb2RpZnlUZWFtUmVxEgsKA3RpZBgBIAEoDRIRCgl0",
          "ZWFtX25hbWUYAiABKAkSEAoIYWRkX3VpZHMYAyADKAQSEAoIZGVsX3VpZHMY",
          "BCADKARCAkgB"));
    // Indices 0, 1 and 2 follow the order of message types in the encoded descriptor. Each
    // property-name array is paired with that message's fields by position, so its order must
    // match the descriptor's field order.
    pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
      descriptor = root;
      internal__static_CFriendAddAckNotifyReq__Descriptor = Descriptor.MessageTypes[0];
      internal__static_CFriendAddAckNotifyReq__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CFriendAddAckNotifyReq, global::CFriendAddAckNotifyReq.Builder>(internal__static_CFriendAddAckNotifyReq__Descriptor,
              new string[] { "FromUid", "AckVal", "RejectReason", });
      internal__static_CFriendAddDeleteReq__Descriptor = Descriptor.MessageTypes[1];
      internal__static_CFriendAddDeleteReq__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CFriendAddDeleteReq, global::CFriendAddDeleteReq.Builder>(internal__static_CFriendAddDeleteReq__Descriptor,
              new string[] { "DelUid", });
      internal__static_CFriendModifyTeamReq__Descriptor = Descriptor.MessageTypes[2];
      internal__static_CFriendModifyTeamReq__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CFriendModifyTeamReq, global::CFriendModifyTeamReq.Builder>(internal__static_CFriendModifyTeamReq__Descriptor,
              new string[] { "Tid", "TeamName", "AddUids", "DelUids", });
      // Returning null tells the descriptor builder there is no extension registry to apply.
      return null;
    };
    // The empty array means this descriptor depends on no other descriptor files.
    pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
        new pbd::FileDescriptor[] {
        }, assigner);
  }
  #endregion
}
