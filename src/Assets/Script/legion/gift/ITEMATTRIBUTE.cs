/// <summary>
/// 物品类型，与item_conf中type的值一致
/// </summary>
public class ITEMATTRIBUTE
{
    public const int EQUIPMENT = 2;//装备
    public const int HEROPIECE = 3;//英雄碎片
    public const int MOUNTPIECE = 4;//装备碎片
}
