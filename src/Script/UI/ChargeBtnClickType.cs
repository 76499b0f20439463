/// <summary>
/// 充值按钮的位置（GameConfig.GetChargeBtn的第二个参数）
/// </summary>
public enum ChargeBtnClickType
{
	CHARGEBTN_TYPE_VIEW = 0,//套装礼包按钮
}
