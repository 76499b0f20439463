/*
 * Opens the relive popup. getInstance creates one shared controller on first use, the overrides
 * give the base InitUI its layout and prefab path, and InitUI builds a new UIRelive only when no
 * window is open.
 */
using UnityEngine;


public class FightReliveController : IController
{
    private UIRelive mUIRelive;

    FightReliveController() : base() { }

    static FightReliveController _self = null;
    public static FightReliveController getInstance()
    {
        if (_self == null)
        {
            _self = new FightReliveController();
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
        return "force/ui/fightherosui/reliveui";
    }

    public void InitUI()
    {
        // The base sets this flag when it opens the window and clears it in DestroyUI, so repeated
        // calls reuse the open window.
        if (GetUIInited)
        {
            return;
        }

        mUIRelive = new UIRelive();
        base.InitUI(mUIRelive);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
