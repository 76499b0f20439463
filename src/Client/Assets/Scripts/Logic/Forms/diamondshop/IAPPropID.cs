/// <summary>
/// 计费点
/// </summary>
public static class IAPPropID
{
    private static readonly char[] mSeparators = new char[] { ',', ';', '|' };

    /// <summary>
    /// 支付回调的id中是否包含该计费点（回调可带多个计费点，以","、";"或"|"分隔）
    /// </summary>
    /// <param name="propId">计费点，如"Hero_Max"</param>
    /// <param name="payId">支付回调的id</param>
    public static bool IDContrains(string propId, string payId)
    {
        if (string.IsNullOrEmpty(propId) || string.IsNullOrEmpty(payId))
        {
            return false;
        }
        // For example, "Hero_Max; Gold_1" splits into "Hero_Max" and " Gold_1", and Trim lets both
        // match exactly. Matching is case-sensitive, and empty pieces never equal a non-empty
        // propId.
        string[] ids = payId.Split(mSeparators);
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i].Trim() == propId)
            {
                return true;
            }
        }
        return false;
    }
}
