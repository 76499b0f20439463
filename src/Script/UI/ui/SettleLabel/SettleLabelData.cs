/// <summary>
/// Plain result holder for the label settlement screen. All values are ints and start at 0.
/// </summary>
public class SettleLabelData {

    public int isWin;
    public int Round;
    public int UserTime;

    public int Gold;
    public int Point;

    public int OldPoint;

    
    public SettleLabelData()
    {

    }
}
