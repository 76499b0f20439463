/// <summary>
/// 宝宝位的购买方式，与hero_conf中babypos的cost第一段一致
/// </summary>
public class EconomyTypeEnum
{
    public const int Type_Diamond = 2;//钻石购买
    public const int Type_Money = 3;//游戏币购买
}
