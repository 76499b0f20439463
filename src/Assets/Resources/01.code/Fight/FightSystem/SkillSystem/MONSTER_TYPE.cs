/// <summary>
/// 战斗模型的类型 (IFightModel.type)
/// </summary>
public class MONSTER_TYPE
{
	public const int HERO = 0;
	public const int BABY = 3;
}
