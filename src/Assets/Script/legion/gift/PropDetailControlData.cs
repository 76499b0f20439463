/// <summary>
/// 详细信息界面的打开方式
/// </summary>
public class PropDetailControlData
{
    public enum EDETAILTYPE
    {
        ITEM = 1,//道具，数据为物品id
        COIN = 2,//金币，数据为数量
        GOLD = 3,//钻石，数据为数量
        LOOK = 4,//装备查看，数据为物品id
    }
}
