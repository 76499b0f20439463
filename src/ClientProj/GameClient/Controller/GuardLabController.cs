/*
 * Opens the guard lab popup. InitUI creates a new UIGuardLab and hands it to the base only when no
 * window is open, and DestroyUI only runs the base teardown.
 */
using UnityEngine;


public class GuardLabController : IController
{
    GuardLabController() : base() { }

    static GuardLabController _self = null;
    public static GuardLabController getInstance()
    {
        if (_self == null)
        {
            _self = new GuardLabController();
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
        return "force/ui/guardlabui/guardlabui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        // The window object is not stored here, so this controller cannot reach it after opening.
        UIGuardLab ui = new UIGuardLab();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
