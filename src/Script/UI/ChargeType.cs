/// <summary>
/// 充值按钮所在的界面（GameConfig.GetChargeBtn的第一个参数）
/// </summary>
public enum ChargeType
{
	CHARGE_TYPE_GIFT = 1,//礼包（队伍编成、结算界面的礼包按钮）
}
