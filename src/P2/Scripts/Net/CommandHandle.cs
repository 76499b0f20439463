/// <summary>
/// Holds fixed text-length limits, integer codes for value kinds, and numbered thread identifiers.
/// </summary>
public static class stCommonDef
{
    //账号不允许超过128个字符
    public const int MSG_ACCOUNT_LENGTH = 128;
    //登录随便接个字母，通用的字符串长度
    public const int MSG_TEXT_LENGTH = 32;
}

public static class emUnitType
{
    public const int UNIT_TYPE_BYTE = 0;
    public const int UNIT_TYPE_WORD = 1;
    public const int UNIT_TYPE_DWORD = 2;
    public const int UNIT_TYPE_FLOAT = 3;
    public const int UNIT_TYPE_STRING = 4;
    public const int UNIT_TYPE_WIDESTR = 5;
    public const int UNIT_TYPE_LONG = 6;
    public const int UNIT_TYPE_DOUBLE = 7;
    public const int UNIT_TYPE_VECTOR = 8;
    public const int UNIT_TYPE_QUATERNION = 9;
    /// <summary>
    /// The max marker is 200 rather than 10, so codes 10 to 199 are left unassigned after the last
    /// listed kind.
    /// </summary>
    public const int UNIT_TYPE_MAX = 200;
}
public enum enumThreadID
{
    enumThread_Web = 0,
    enumThread_Res = 1,
    /// <summary>
    /// Receive and Send start at 10 instead of following Res at 1, so the values 2 to 9 are unused.
    /// </summary>
    enumThread_Receive = 10,
    enumThread_Send = 11
}
