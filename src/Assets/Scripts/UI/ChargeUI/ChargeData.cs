/// <summary>
/// 充值礼包（charge_conf）
/// </summary>
public class ChargeData
{
    public int id;
    public string name;
    public float sale;          //价格（元）
    public string items;        //内容，;分隔，每项 类型,id,数量；类型 1钻石 2金币 3道具 4英雄
    public string giftpic;      //礼包图
}
