/// <summary>
/// ServiceManager.CheckUserTask要检测的任务类型（见ETaskType）
/// </summary>
public class GameTask_Id
{
    public const int LevelUp = ETaskType.HERO_LEVEL;//英雄升级
    public const int AllLevelMax = ETaskType.COMBAT_POWER;//升级后战斗力
}
