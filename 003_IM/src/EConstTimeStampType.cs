/// <summary>
/// Values are protocol numbers, and each selects one list's sync timestamp.
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.4.1.473")]
public enum EConstTimeStampType {
    /// <summary>
    /// 好友列表
    /// </summary>
    FRIEND_TIMESTAMP = 1,
    /// <summary>
    /// 黑名单列表
    /// </summary>
    BLOCK_TIMESTAMP = 2,
    /// <summary>
    /// 团队列表
    /// </summary>
    TEAM_TIMESTAMP = 3,
}
