/// <summary>
/// 战斗属性类型
/// </summary>
public static class PropType
{
    /// <summary>
    /// Numbering starts at 1, so zero, the default of an int, matches no stat type.
    /// </summary>
    public const int Type_1 = 1; // 最大生命
    public const int Type_2 = 2; // 攻击
    public const int Type_3 = 3; // 防御
    public const int Type_4 = 4; // 速度
    public const int Type_5 = 5; // 命中
    public const int Type_6 = 6; // 闪避
    public const int Type_7 = 7; // 暴击
    public const int Type_8 = 8; // 免爆
    public const int Type_9 = 9; // 百分比加成
    public const int Type_10 = 10; // 锁定战斗属性，值为计算加成之后的数值
}
