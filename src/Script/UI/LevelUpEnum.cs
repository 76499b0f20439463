/// <summary>
/// 升级礼包的触发来源（UpGradeEventData.CheckLevelGift的参数，同UpGradType）
/// </summary>
public enum LevelUpEnum
{
	E_GET_VIP = 3,//战斗结算
}
