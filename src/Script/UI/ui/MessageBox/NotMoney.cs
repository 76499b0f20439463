/// <summary>
/// Named integer constants NotDiamond (1) and NotGold (2).
/// </summary>
public class NotMoney
{
    public const int NotDiamond = 1;
    public const int NotGold = 2;


}
