/// <summary>
/// 物品类型，与item_conf中type的值一致
/// </summary>
public enum ItemType_Client
{
    Equitment = 2,//装备
}
