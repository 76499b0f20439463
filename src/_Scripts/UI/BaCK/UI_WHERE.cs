/// <summary>
/// Event_UIReFresh的刷新类型
/// </summary>
public class UI_WHERE
{
    public const int BACKPACK_UI = 5;//背包碎片页
}
