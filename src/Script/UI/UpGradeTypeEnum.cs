/// <summary>
/// 升级消耗表的类型（GameConfigVO.GetUpdateCost的第一个参数，同UpGradType）
/// </summary>
public enum UpGradeTypeEnum
{
	T_VIP = 1,//英雄升级表
}
