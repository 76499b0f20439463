/// <summary>
/// 游戏定义
/// </summary>
public class GameDefine
{
    /// <summary>
    /// 物品类型，与item_conf中type的值一致
    /// </summary>
    public enum ITEM
    {
        ITEM_TYPE_QUANTUM = 1,//道具
        ITEM_TYPE_EQUIP = 2,//装备
        ITEM_TYPE_PIECE = 3,//英雄碎片
        ITEM_TYPE_GEM_PIECE = 4,//装备碎片
        ITEM_TYPE_GEN = 5,//宝石
    }
}
