/*
 * Singleton controller for the baby gift popup. It sets the popup's layout values (anchor 4, shown
 * as a popup with pop effect 1, no offset) and its prefab path. InitUI creates a UIBabyGift view
 * only when no UI is already initialised.
 */
using UnityEngine;

public class BabyGiftController : IController
{
    public BabyGiftController() { }

    private static BabyGiftController _self = null;
    public static BabyGiftController getInstance()
    {
        if (_self == null)
        {
            _self = new BabyGiftController();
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
        return "force/ui/babygiftui/babygiftui";
    }

    public void InitUI()
    {
        if (GetUIInited)
            return;

        UIBabyGift ui = new UIBabyGift();
        InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
