using UnityEngine;

/// <summary>
/// Values are also used as reward box states in RewardBox and UIRewardBox.
/// </summary>
public class SectionState
{
	public const int Passed = 1;    //已通过
	public const int Locked = 3;     //未解锁
	public const int Current = 2;    //当前天数
	public const int Boss = 4;       //BOSS关卡
}
