/// <summary>
/// 一段攻击的配置（actiondetail_conf的attack节点）
/// </summary>
public class AttackDetailData
{
    public string attackanim_name;      //动画名
    public int attack_mode;             //攻击方式 AttackDamgeData.AttackMode_Melee / AttackMode_Remote

    public float attackanim_front;      //起手到伤害帧的播放时长（秒）
    public float attackanim_behind;     //伤害帧到站立帧的播放时长（秒），0为按原速
    public float attackanim_long;       //站立帧到结束帧的播放时长（秒）
    public int attackframe_damge;       //伤害帧
    public int attackframe_stand;       //站立帧
    public int attackframe_complete;    //结束帧

    public string attackshake_anim;     //震屏动画，idle为不震
    public float attackshake_size;      //震屏幅度
    public float attackshake_time;      //震屏时长（秒）

    public int hitfly_anim;             //受击表现 0普通受击 1击退 2击飞(AttackFlyData.FlyMode_HitFly)
    public int hitfly_type;             //受击位移的缓动类型（ActionHelp.GetCommonTween）
    public float hitfly_time;           //受击位移时长（秒）
    public float hitfly_distance;       //受击位移距离

    public float attackmove_distance;   //出招前冲距离
    public int attackmove_type;         //前冲的缓动类型（ActionHelp.GetCommonTween）
    public float attackmove_time;       //前冲时长（秒）

    public float attackrange_distance;  //伤害距离
    public float attackrange_anger;     //伤害扇形角度
}
