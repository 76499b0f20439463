/*
 * Static switches read by the UI: every method returns a constant, so nothing changes at runtime
 * and parameters such as GetChargeBtn's type and index are ignored. The only computed value is the
 * save database path under Application.persistentDataPath.
 */
using UnityEngine;

/// <summary>
/// 游戏开关：计费点、广告、公告等（本地版全部打开）
/// </summary>
public static class GameConfig
{
    /// <summary>
    /// 本地存档数据库路径
    /// </summary>
    public static string DBUserInfoLocalPath
    {
        // persistentDataPath differs per platform, and the string is rebuilt on each read.
        get { return Application.persistentDataPath + "/userinfo.db"; }
    }

    /// <summary>
    /// 是否已从网上取得计费开关
    /// </summary>
    public static bool GetWebGet()
    {
        // Always false, so callers never see web-fetched switches.
        return false;
    }

    /// <summary>
    /// 按钮文字：0领取 1购买
    /// </summary>
    public static int GetWhite()
    {
        return 1;
    }

    /// <summary>
    /// 钻石不足时：1弹出钻石礼包 2提示去商城
    /// </summary>
    public static int GetChargeDiamondType()
    {
        // ICard.PayUpgradeCost treats 1 as opening NotDiamondshopController with type 1; 2 would
        // open DiamondShopController instead.
        return 1;
    }

    /// <summary>
    /// 金币不足时：1弹出金币礼包 2提示去商城
    /// </summary>
    public static int GetChargeCoinType()
    {
        // With 1, PayUpgradeCost opens NotDiamondshopController with type 2 rather than
        // GoldShopController.
        return 1;
    }

    /// <summary>
    /// 某界面(type)的第index个计费按钮是否显示
    /// </summary>
    public static bool GetChargeBtn(int type, int index)
    {
        // True for every type and index.
        return true;
    }

    /// <summary>
    /// This and the other int switches down to GetUserCenter all return 1.
    /// </summary>
    public static int GetChargeCoinOnline()
    {
        return 1;
    }

    public static int GetChargeLucky()
    {
        return 1;
    }

    public static int GetChargeMaxHero()
    {
        return 1;
    }

    public static int GetChargeNewUser()
    {
        return 1;
    }

    public static int GetChargeRelive()
    {
        return 1;
    }

    public static int GetChargeSuit()
    {
        return 1;
    }

    public static int GetChargeSuper()
    {
        return 1;
    }

    public static int GetChargeSuperSkill()
    {
        return 1;
    }

    public static int GetChargeUpdateEquip()
    {
        return 1;
    }

    public static int GetChargeUpdateHero()
    {
        return 1;
    }

    public static int GetChargeUpdateSettle()
    {
        return 1;
    }

    public static int GetChargeWin()
    {
        return 1;
    }

    public static int GetShowAds()
    {
        return 1;
    }

    public static int GetCommunity()
    {
        return 1;
    }

    public static int GetUserCenter()
    {
        return 1;
    }

    public static int GetFullScreen()
    {
        // The only int switch that returns 0.
        return 0;
    }

    /// <summary>
    /// 公告
    /// </summary>
    public static int GetNoticeOn()
    {
        return 1;
    }

    public static string GetNoticeTitle()
    {
        return "Notice";
    }

    public static string GetNoticeContent()
    {
        return "Welcome, commander! Sign in every day for rewards, and clear the chapters to unlock new heroes.";
    }

    public static string GetNoticeCopyRight()
    {
        return "All rights reserved.";
    }
}
