/// <summary>
/// 带权重的一项随机奖励
/// </summary>
public class RandomReward
{
    public int Probability;         //权重
    public OneRewardData RewardData;
}
