/// <summary>
/// 抓宝宝配置（babycatch_conf）
/// </summary>
public class BabyCatchData
{
	//抓取结果，|分隔，每项 id_类型_数量_概率起_概率止（概率0-10000）；类型 0宝宝 1金币 2道具
	public string baby;
	//花费 支付类型_每次金币_必得价格；支付类型 1钻石 2人民币
	public string cost;
	//人民币必得的计费点
	public string paycode;
}
