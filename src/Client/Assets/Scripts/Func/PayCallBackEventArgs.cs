/// <summary>
/// Both fields are plain strings that stay null until set.
/// </summary>
public class PayCallBackEventArgs
{
    /// <summary>
    /// 购买的 ID
    /// </summary>
    public string id;
    /// <summary>
    /// 购买的界面
    /// </summary>
    public string uipath;
}
