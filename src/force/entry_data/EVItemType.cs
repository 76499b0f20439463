/// <summary>
/// 物品类型，与item_conf中type的值一致
/// </summary>
public class EVItemType
{
    public const int PROP = 1;//道具
    public const int EQUIPMENT = 2;//装备
    public const int EMBLEM = 5;//宝石
}
