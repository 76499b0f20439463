using UnityEngine;

public static class TaskTypeDefine
{
    /// <summary>
    /// Unlike the other type tables this starts at 0, so an unset int equals Type_0.
    /// </summary>
    public const int Type_0 = 0; //新手指引任务
    public const int Type_1 = 1; //在线奖励任务
    public const int Type_2 = 2; //每日任务
    public const int Type_3 = 3; //主线任务
    public const int Type_4 = 4; //支线任务
    public const int Type_5 = 5; //世界BOSS
    public const int Type_6 = 6; //玄凌章节任务
    public const int Type_7 = 7; //日常活动
}
