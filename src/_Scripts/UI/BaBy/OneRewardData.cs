/// <summary>
/// 一项奖励：类型 1钻石 2金币 3道具 4英雄
/// </summary>
public class OneRewardData
{
    public int type;
    public int id;
    public int num;

    public OneRewardData(int _type, int _id, int _num)
    {
        type = _type;
        id = _id;
        num = _num;
    }
}
