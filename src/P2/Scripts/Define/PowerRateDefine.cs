/// <summary>
/// Float weights for attack and Hp, with attack weighted ten times Hp.
/// </summary>
public static class PowerRateDefine
{
    public const float Attack_Rate = 10; // 攻击力加权
    public const float Hp_Rate = 1f; // Hp加权
}
