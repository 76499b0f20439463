/// <summary>
/// 当前一段攻击的伤害数据
/// </summary>
public class AttackDamgeData
{
    public const int AttackMode_Melee = 1;    //近战：伤害帧时结算范围伤害
    public const int AttackMode_Remote = 2;   //远程：伤害帧时回调发射

    public int damgetype;                     //AttackMode_Melee / AttackMode_Remote
    public string sound = string.Empty;       //攻击音效
    public string shakeanim;                  //震屏动画，idle为不震
    public float shakesize;
    public float shaketime;
    public float shakedelay;
}
