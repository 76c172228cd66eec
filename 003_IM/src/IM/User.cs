using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace IM {
  /// <summary>
  /// Descriptor holder of CUserQueryReq, in the form of Msg. The descriptor only names the message
  /// type; nothing reads fields through it.
  /// </summary>
  public static partial class User {
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_CUserQueryReq__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::IM.CUserQueryReq, global::IM.CUserQueryReq.Builder> internal__static_CUserQueryReq__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;

    static User() {
      descriptor = new pbd::FileDescriptor("User.proto", "CUserQueryReq");
      internal__static_CUserQueryReq__Descriptor = Descriptor.MessageTypes[0];
      internal__static_CUserQueryReq__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::IM.CUserQueryReq, global::IM.CUserQueryReq.Builder>(internal__static_CUserQueryReq__Descriptor,
              new string[] { "QueryUids", "QueryFields", "QueryType", "QueryUidsStr", "QueryUidTimestamp", });
    }
    #endregion
  }
}
