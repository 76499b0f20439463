/// <summary>
/// VIP界面打开时显示的页（VipController.SetVipPos）
/// </summary>
public enum MCE_MENUTYPE
{
	ME_VIP = 0,//VIP1页
}
