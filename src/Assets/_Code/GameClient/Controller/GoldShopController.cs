/*
 * Opens the gold shop popup and forwards purchase sound requests to it. InitUi builds a new
 * UIGoldshop only when none is open, and DestroyUI drops it.
 */
using UnityEngine;


public class GoldShopController : IController
{
    private UIGoldshop mUI;

    GoldShopController() : base() { }

    static GoldShopController _self = null;
    public static GoldShopController getInstance()
    {
        if (_self == null)
        {
            _self = new GoldShopController();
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
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/goldshopui/goldshopui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }

        mUI = new UIGoldshop();
        base.InitUI(mUI);
    }

    public void PlayBuySuccessedSound()
    {
        // Does nothing before the shop opens or after DestroyUI has cleared mUI.
        if (mUI != null)
        {
            mUI.PlayBuySuccessedSound();
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Cleared after the base teardown, so later sound requests are ignored.
        this.mUI = null;
    }
}
