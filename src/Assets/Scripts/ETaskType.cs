/// <summary>
/// 任务类型，与task_conf中type的value一致
/// </summary>
public class ETaskType
{
    public const int LEVEL_NORMAL = 0;//普通关卡
    public const int LEVEL_STRENGTH = 1;//精英关卡
    public const int HERO_LEVEL = 2;//英雄等级
    public const int EQUIP_LEVEL = 3;//装备等级
    public const int COMBAT_POWER = 4;//战斗力
    public const int EQUIP_QUILITY = 5;//宝石品质
    public const int HERO_QUILITY = 6;//英雄品质
    public const int EQUIPMENT_QUILITY = 7;//装备品质
}
