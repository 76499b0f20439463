/// <summary>
/// 当前一段攻击的动画数据，攻击动画分3段播放
/// </summary>
public class AttackAnimData
{
    public const int AnimMode_Front = 1;      //起手到伤害帧
    public const int AnimMode_Behind = 2;     //伤害帧到站立帧
    public const int AnimMode_Complete = 3;   //站立帧到结束帧

    /// <summary>
    /// The three durations match modes 1 to 3 in order, and frame_damge, frame_stand and
    /// frame_complete mark where each segment ends.
    /// </summary>
    public float anim_front;
    public float anim_behind;
    public float anim_long;
    public int frame_damge;
    public int frame_stand;
    public int frame_complete;
}
