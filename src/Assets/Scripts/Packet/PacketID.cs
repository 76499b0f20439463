/// <summary>
/// 服务器发来的消息号（与客户端发出的消息号一一对应：登录1，进入游戏2，创建角色3）
/// </summary>
public static class PacketID
{
    /// <summary>
    /// Each value must equal the number the server sends. The codes run without gaps from 1 to 11,
    /// so the next free number is 12.
    /// </summary>
    public const short MSG_LOGIN = 1;
    public const short MSG_LOGINGAME = 2;
    public const short MSG_NEEDCREATEROLE = 3;
    public const short REQUEST_MSG_BASE = 4;
    public const short MSG_CUSTOMMSG = 5;
    public const short SMsg_PropertyTable = 6;
    public const short SMsg_SceneProperty = 7;
    public const short SMsg_AddObj = 8;
    public const short SMsg_RemoveObj = 9;
    public const short SMsg_ChangeProperty = 10;
    public const short SMsg_RecordTable = 11;
}
