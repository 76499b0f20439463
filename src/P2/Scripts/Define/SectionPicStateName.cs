/// <summary>
/// The texts don't follow declaration order: Locked is chapter01 and Passed is chapter02, so
/// swapping literals swaps those states.
/// </summary>
public static class SectionPicStateName
{
    /// <summary>
    /// 已通关
    /// </summary>
    public const string Passed = "chapter02";

    /// <summary>
    /// 未解锁
    /// </summary>
    public const string Locked = "chapter01";

    /// <summary>
    /// 当前未通过章节
    /// </summary>
    public const string Current = "chapter03";

    /// <summary>
    /// 当前boss
    /// </summary>
    public const string Boss = "chapter04";
}
