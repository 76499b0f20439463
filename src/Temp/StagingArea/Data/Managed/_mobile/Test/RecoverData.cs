/// <summary>
/// Plain data record holding a hero id with addSp and addHp amounts.
/// </summary>
public class RecoverData
{
    public int heroId;
    public int addSp;
    public int addHp;
}
