/// <summary>
/// Result values handed to the settlement screen. isWin is an int, not a bool.
/// </summary>
public class SettleFightData {

    public int isWin;
    public int Star;
    public int Gold;
    public int VipGold;
    public int UserTime;
    public SettleFightData()
    {

    }
}
