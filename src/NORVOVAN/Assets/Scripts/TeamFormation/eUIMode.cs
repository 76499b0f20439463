/// <summary>
/// Event_UIReFresh的刷新类型
/// </summary>
public enum eUIMode
{
    Event_Formation_Refresh = 13,//上阵英雄变化，刷新英雄列表
}
