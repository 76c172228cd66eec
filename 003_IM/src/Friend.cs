using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;

/// <summary>
/// Descriptor holder of the friend messages (cs_pr.cs, CFriendModifyTeamReq.cs), in the form of
/// IM.Msg. The descriptors only name the message types; nothing reads fields through them.
/// </summary>
public static partial class Friend {
  #region Static variables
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
  private static pbd::FileDescriptor descriptor;

  static Friend() {
    descriptor = new pbd::FileDescriptor("Friend.proto", "CFriendAddAckNotifyReq", "CFriendAddDeleteReq", "CFriendModifyTeamReq");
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
  }
  #endregion
}
