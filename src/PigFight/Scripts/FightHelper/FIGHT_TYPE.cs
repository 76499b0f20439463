/// <summary>
/// 战斗类型, 与 FightManager.GetFightType() 一致: 1 关卡(有BOSS), 2 标签战斗
/// </summary>
public enum FIGHT_TYPE
{
	BOSS = 1,
	GermFight = 2,
}
