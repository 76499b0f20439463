using System.Collections.Generic;

/// <summary>
/// 一个角色的动作配置（actiondetail_conf）
/// </summary>
public class ActionDetailData
{
    public float runspeed;                          //跑动速度
    public List<AttackDetailData> attackdatas;      //各段攻击，下标0为第1段
}
