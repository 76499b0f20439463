/// <summary>
/// 护符界面（UIDefine.UI_guardlab）：GuardLabController创建它；游戏里没有打开它的地方
/// </summary>
public class UIGuardLab : UIBase
{
}
