/*
 * Opens the gift shop popup and keeps the tab it should switch to; SetGiftShopTab and
 * GetGiftShopTab wrap the public GiftShopTab field.
 */
using UnityEngine;


public class GiftShoppingController : IController
{
    public const string GiftShopChangeTab = "GiftShopChangeTab";  //跳转到另一个页面
    /// <summary>
    /// Keeps its last value across openings, because DestroyUI does not reset it; it is 0 before
    /// any set.
    /// </summary>
    public int GiftShopTab;//要跳转的其他页面
    GiftShoppingController() : base() { }

    static GiftShoppingController _self = null;
    public static GiftShoppingController getInstance()
    {
        if (_self == null)
        {
            _self = new GiftShoppingController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }
    public override bool GetPop()
    {
        return true;
    }

    public override int GetPopEffect()
    {
        return 1;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/giftshopping/giftshopping";
    }

    public void InitUI()
    {
        // An open window is reused, and this method does not push the tab to it.
        if (GetUIInited)
        {
            return;
        }

        UIGiftShopping ui = new UIGiftShopping();
        base.InitUI(ui);
    }

    public void SetGiftShopTab(int tab)
    {
        GiftShopTab = tab;
    }

    public int GetGiftShopTab()
    {
        return GiftShopTab;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
