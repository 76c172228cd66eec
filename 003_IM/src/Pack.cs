/*
 * Builds the protocol buffer file descriptor for the envelope, login and friend-list messages from
 * an embedded Base64 descriptor. It then exposes each message's descriptor and accessor table
 * through internal static fields. The message classes in cs_pack.cs read these fields, and each of
 * their static constructors touches Pack.Descriptor to force this class's static constructor to
 * run first. Inside that constructor, InternalBuildGeneratedFileFrom decodes the bytes and calls
 * the assigner, which fills every field before the constructor returns.
 */
using pb = global::Google.ProtocolBuffers;
using pbd = global::Google.ProtocolBuffers.Descriptors;

/// <summary>
/// Descriptor holder of the envelope, login and friend-list messages (cs_pack.cs), in the form of
/// IM.Msg: Pack.proto, no package, every field optional or repeated.
/// </summary>
public static partial class Pack {
  #region Static variables
  internal static pbd::MessageDescriptor internal__static_CPBPack__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CPBPack, global::CPBPack.Builder> internal__static_CPBPack__FieldAccessorTable;
  internal static pbd::MessageDescriptor internal__static_CUserLoginReq__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CUserLoginReq, global::CUserLoginReq.Builder> internal__static_CUserLoginReq__FieldAccessorTable;
  internal static pbd::MessageDescriptor internal__static_CUserLoginResp__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CUserLoginResp, global::CUserLoginResp.Builder> internal__static_CUserLoginResp__FieldAccessorTable;
  internal static pbd::MessageDescriptor internal__static_CFriendGetListResp__Descriptor;
  internal static pb::FieldAccess.FieldAccessorTable<global::CFriendGetListResp, global::CFriendGetListResp.Builder> internal__static_CFriendGetListResp__FieldAccessorTable;
  #endregion
  #region Descriptor
  public static pbd::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbd::FileDescriptor descriptor;

  /// <summary>
  /// Runs once, on the first access to any static member of Pack.
  /// </summary>
  static Pack() {
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "CgpQYWNrLnByb3RvIl4KB0NQQlBhY2sSCwoDY21kGAEgASgJEg8KB3N1Yl9j",
          "bWQYAiABKAkSCwoDc2VxGAMgASgNEgwKBHR5cGUYBCABKA0SDAoEY29kZRgF",
          "IAEoDRIMCgRib2R5GAYgASgMIi8KDUNVc2VyTG9naW5SZXESDAoEbmFtZRgB",
          "IAEoCRIQCghwYXNzd29yZBgCIAEoCSI3Cg5DVXNlckxvZ2luUmVzcBILCgN1",
          "aWQYASABKAQSGAoQZnJpZW5kX3RpbWVzdGFtcBgCIAEoDSIxChJDRnJpZW5k",
          "R2V0TGlzdFJlc3ASDAoEdWlkcxgBIAMoBBINCgVuYW1lcxgCIAMoCUICSAE="));
    // Indices 0 to 3 must follow the order of message types in the encoded descriptor. Shifting
    // one would attach the wrong descriptor and accessors to a class.
    pbd::FileDescriptor.InternalDescriptorAssigner assigner = delegate(pbd::FileDescriptor root) {
      descriptor = root;
      internal__static_CPBPack__Descriptor = Descriptor.MessageTypes[0];
      internal__static_CPBPack__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CPBPack, global::CPBPack.Builder>(internal__static_CPBPack__Descriptor,
              new string[] { "Cmd", "SubCmd", "Seq", "Type", "Code", "Body", });
      internal__static_CUserLoginReq__Descriptor = Descriptor.MessageTypes[1];
      internal__static_CUserLoginReq__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CUserLoginReq, global::CUserLoginReq.Builder>(internal__static_CUserLoginReq__Descriptor,
              new string[] { "Name", "Password", });
      internal__static_CUserLoginResp__Descriptor = Descriptor.MessageTypes[2];
      internal__static_CUserLoginResp__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CUserLoginResp, global::CUserLoginResp.Builder>(internal__static_CUserLoginResp__Descriptor,
              new string[] { "Uid", "FriendTimestamp", });
      internal__static_CFriendGetListResp__Descriptor = Descriptor.MessageTypes[3];
      internal__static_CFriendGetListResp__FieldAccessorTable =
          new pb::FieldAccess.FieldAccessorTable<global::CFriendGetListResp, global::CFriendGetListResp.Builder>(internal__static_CFriendGetListResp__Descriptor,
              new string[] { "Uids", "Names", });
      // Null means no extension registry is registered for this file.
      return null;
    };
    // The empty dependency array means Pack's descriptor imports no other descriptor files.
    pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
        new pbd::FileDescriptor[] {
        }, assigner);
  }
  #endregion
}
