/// <summary>
/// 角色动作状态, 与 RoleController 的状态值一致
/// </summary>
public enum ACTION_STATE
{
	Stop = 102,
	Skill = 400,
	Die = 500,
}
