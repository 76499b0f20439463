/// <summary>
/// 战斗中角色的状态值 (RoleController.SetState)
/// </summary>
public class FighterStatus
{
	//跑动, 即 RoleController 的移动状态
	public const int FIGHT_RUN = 100;
}
