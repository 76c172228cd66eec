/// <summary>
/// Response status codes in three families: 200000 for success, 500000 for server error, and 400000
/// to 400006 for client errors.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
public enum EConstPBRespCodes {
    PB_RESP_SUCCESS = 200000,
    PB_RESP_SERVER_ERROR = 500000,
    PB_RESP_CLIENT_ERROR = 400000,
    PB_RESP_CLIENT_OP_NOT_PERMIT = 400001,
    PB_RESP_CLIENT_LACK_PARAM = 400002,
    PB_RESP_CLIENT_NEED_VCODE = 400003,
    PB_RESP_CLIENT_VCODE_WRONG = 400004,
    PB_RESP_CLIENT_REQ_FORBID = 400005,
    PB_RESP_CLIENT_BLOCKED = 400006,
}
