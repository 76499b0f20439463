/// <summary>
/// 礼包商店的一个礼包（chargeshop_conf）
/// </summary>
public class ChargeShopData
{
	public string name;         //页签名
	public int Ipurchnum;       //限购次数
	public string payid;        //计费点
}
