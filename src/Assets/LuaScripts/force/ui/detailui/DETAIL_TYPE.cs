/// <summary>
/// 装备、英雄详细界面的打开方式（EquitmentDetailController/HeroDetailController.SetType）
/// </summary>
public class DETAIL_TYPE
{
	public const int BAG = 1;//已穿戴：可更换、卸下、升级、镶嵌
	public const int FORMATION = 2;//未穿戴：可升级、镶嵌
	public const int DECOMPOSE = 3;//只能查看
	public const int MALL = 4;//只能查看，数据为物品id
}
