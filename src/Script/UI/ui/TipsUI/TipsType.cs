/// <summary>
/// 面板类型
/// </summary>
public class TipsType {

    /// <summary>
    /// TipsController.GetUIPath maps all five codes to one prefab path.
    /// </summary>
    public const int Type_Hero = 1;
    public const int Type_Equip = 2;
    public const int Type_Prop = 3;
    public const int Type_Gem = 4;
    public const int Type_Piece = 5;

}
