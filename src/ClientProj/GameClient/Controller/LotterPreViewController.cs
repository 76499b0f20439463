/*
 * Opens the lottery cards preview popup. getInstance keeps one shared controller, and InitUI
 * builds a new UILotterPreView only when no window is open, passing it to the base with this
 * class's layout values.
 */
using UnityEngine;

public class LotterPreViewController : IController
{
    /// <summary>
    /// Public, so separate instances can be made besides the shared one.
    /// </summary>
    public LotterPreViewController()
        : base()
    {

    }

    private static LotterPreViewController _self = null;
    public static LotterPreViewController getInstance()
    {
        if (_self == null)
        {
            _self = new LotterPreViewController();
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
    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override int GetPopEffect()
    {
        return 1;
    }

    public override string GetUIPath()
    {
        return "force/ui/lotteryui/lotterycardsui";
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        UILotterPreView _UI = new UILotterPreView();
        base.InitUI(_UI);
    }
}
