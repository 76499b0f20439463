/// <summary>
/// Integer code tables for formation card kinds and for the shop a gift slot opens, plus a plain
/// record of a card's picture, stars, name, level and power.
/// </summary>
public class FormationCardType
{
    public const int MainHero=1;
    public const int Partner=2;
    public const int Baby=3;
    public const int Weapon=4;
}
public class FormationClickType {
    public const int Shop = 1;
    public const int GiftShop = 2;
    public const int SuitShop = 3;
}

public class FormationCardData {
    public string picpath;
    public int starnum;
    public string name;
    public int level;
    public int power;
}
