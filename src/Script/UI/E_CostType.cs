/// <summary>
/// 宝宝抓捕消耗类型（babycatch配置cost的第一段）
/// </summary>
public enum E_CostType
{
	T_CASH = 0,//金币
	T_GOLD = 1,//钻石
	T_RMB = 2,//人民币
}
