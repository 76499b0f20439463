/// <summary>
/// 一条怪物AI配置（ai_conf）：随机0-100落在哪个区间就出哪一招
/// </summary>
public class AIData
{
	public int[] AttackRange;   //普通攻击的区间 [起, 止)
	public int[] Attack3Range;  //第三段攻击的区间
	public int[] SkillRange;    //技能的区间
	public int SkillCD;         //技能冷却（秒）
	public int Attack3CD;       //第三段攻击冷却（秒）
}
