/// <summary>
/// VIP宝宝配置（babyshop_conf）
/// </summary>
public class BabyShopData
{
    public int heroid;      //宝宝（hero_conf的id）
    public int viplevel;    //需要的VIP等级
}
