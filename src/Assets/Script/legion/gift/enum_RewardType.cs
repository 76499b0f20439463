/// <summary>
/// 奖励类型，与配置中奖励"type,id,num"的type一致
/// </summary>
public enum enum_RewardType
{
    DIAMOND = 1,//钻石
    GLOD = 2,//金币
    ITEM = 3,//物品
    NPC = 4,//英雄
    PLAYEREXPERIENCE = 5,//玩家经验
}
