/// <summary>
/// 受击位移数据：被这一段攻击打中时的表现
/// </summary>
public class AttackFlyData
{
    public const int FlyMode_HitFly = 2;      //击飞（0普通受击，1击退）

    public int flymode;                       //受击表现
    public int movetype;                      //位移的缓动类型（ActionHelp.GetCommonTween）
    public float time;                        //位移时长（秒）
    public float distance;                    //位移距离
}
