/*
 * Builds the protocol buffer file descriptor for the single CUserQueryReq message from an embedded
 * Base64 descriptor when the User class is first touched. It then stores the message descriptor
 * and reflection accessor table in static fields for CUserQueryReq to read. The assigner callback
 * runs inside InternalBuildGeneratedFileFrom, so the fields are set before the static constructor
 * returns.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;
namespace IM {
  /// <summary>
  /// Descriptor holder of CUserQueryReq, in the form of Msg: User.proto, no package, every field
  /// optional or repeated.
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
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgpVc2VyLnByb3RvIoIBCg1DVXNlclF1ZXJ5UmVxEhIKCnF1ZXJ5X3VpZHMY",
            "ASADKAQSFAoMcXVlcnlfZmllbGRzGAIgAygNEhIKCnF1ZXJ5X3R5cGUYAyAB",
            "KA0SFgoOcXVlcnlfdWlkc19zdHIYBCADKAkSGwoTcXVlcnlfdWlkX3RpbWVz",
            "dGFtcBgFIAMoDUICSAE="));
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        // The file holds one message type, so index 0 is the only one.
        internal__static_CUserQueryReq__Descriptor = Descriptor.MessageTypes[0];
        internal__static_CUserQueryReq__FieldAccessorTable =
            new pb::FieldAccess.FieldAccessorTable<global::IM.CUserQueryReq, global::IM.CUserQueryReq.Builder>(internal__static_CUserQueryReq__Descriptor,
                new string[] { "QueryUids", "QueryFields", "QueryType", "QueryUidsStr", "QueryUidTimestamp", });
        return null;
      };
      // No dependency descriptors are passed, so this descriptor stands alone.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
  }
}
