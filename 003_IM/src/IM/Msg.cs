/*
 * Builds, once per process, the descriptor for CMsgPBContent and the table that links its fields
 * to the Builder's properties. The static constructor decodes an embedded serialized file
 * descriptor, which the library builds, and stores the results in internal fields that
 * CMsgPBContent reads. RegisterAllExtensions adds nothing.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace IM {
  public static partial class Msg {
    #region Extension registration
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    internal static pbd::MessageDescriptor internal__static_CMsgPBContent__Descriptor;
    internal static pb::FieldAccess.FieldAccessorTable<global::IM.CMsgPBContent, global::IM.CMsgPBContent.Builder> internal__static_CMsgPBContent__FieldAccessorTable;
    #endregion
    #region Descriptor
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;

    static Msg() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CglNc2cucHJvdG8iggEKDUNNc2dQQkNvbnRlbnQSEAoIZnJvbV91aWQYASAC",
            "KAQSDgoGdG9fdWlkGAIgAigEEgwKBHRpbWUYAyABKAQSDQoFbXNnaWQYBCAC",
            "KAQSEAoIbXNnX2RhdGEYBSACKAkSEAoIbXNnX3R5cGUYBiACKA0SDgoGdGlt",
            "ZTMyGAcgASgNQgJIAQ=="));
      // Called by InternalBuildGeneratedFileFrom with the built descriptor. The message descriptor
      // is the file's first message type, and the property names are listed in field-number order,
      // 1 to 7, so that they line up with its fields. Returns null, since no extensions are
      // registered.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
        descriptor = root;
        internal__static_CMsgPBContent__Descriptor = Descriptor.MessageTypes[0];
        internal__static_CMsgPBContent__FieldAccessorTable = 
            new pb::FieldAccess.FieldAccessorTable<global::IM.CMsgPBContent, global::IM.CMsgPBContent.Builder>(internal__static_CMsgPBContent__Descriptor,
                new string[] { "FromUid", "ToUid", "Time", "Msgid", "MsgData", "MsgType", "Time32", });
        return null;
      };
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
  }
}
#endregion Designer generated code
