/// <summary>
/// Values are sent on the wire, so renumbering breaks agreement with the server.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
public enum EConstPackTypes {
    /// <summary>
    /// 由Client发往Server
    /// </summary>
    PACK_TYPE_REQ = 1,
    /// <summary>
    /// 由Server发往Client
    /// </summary>
    PACK_TYPE_RESP = 2,
    /// <summary>
    /// 由Server主动发往Client
    /// </summary>
    PACK_TYPE_NOTIFY = 3,
}
