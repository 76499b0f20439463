using UnityEngine;

/// <summary>
/// Refresh type codes. Type_All (100) is kept apart from the category codes 1–5 and the silent
/// refresh codes 10–14, so new codes must not reuse these values.
/// </summary>
public class BackUIFrushType
{
    public const int Type_All = 100;
    public const int Type_Hero = 1;
    public const int Type_Equip = 2;
    public const int Type_Gem = 3;
    public const int Type_Porp = 4;
    public const int Type_Piece = 5;

    /// <summary>
    /// 金币的偷偷刷新
    /// </summary>
    public const int Type_GetCoin = 10;
    /// <summary>
    /// 钻石偷偷刷新
    /// </summary>
    public const int Type_GetGold = 11;
    /// <summary>
    /// vip偷偷刷新
    /// </summary>
    public const int Type_GetVip = 12;
    /// <summary>
    /// 获得英雄
    /// </summary>
    public const int Type_GetHero = 13;

    /// <summary>
    /// 获得装备
    /// </summary>
    public const int Type_GetEquip = 14;
}
