/// <summary>
/// 属性类型
/// </summary>
public static class PropyType
{
    /// <summary>
    /// Numbering starts at 1, so an unset int of zero matches none of these types.
    /// </summary>
    public const int Type_1 = 1; // 装备
    public const int Type_2 = 2; // 材料
    public const int Type_3 = 3; // 宝石
    public const int Type_4 = 4; // 蓝色药水
    public const int Type_5 = 5; // 红色药水
}
