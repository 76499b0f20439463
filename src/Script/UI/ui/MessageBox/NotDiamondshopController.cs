/*
 * Singleton controller for a popup loaded from a diamondshopui path. SetType stores an int that
 * GetType reads back, and SetCloseCallBack stores a one-shot callback. InitUI builds the view
 * once, and DestroyUI tears it down and then fires the callback.
 */
using UnityEngine;

public class NotDiamondshopController : IController
{
    private int type;
    private VoidDelegate mCloseCallBack;

    private NotDiamondshopController() { }
    private static NotDiamondshopController _self = null;
    public static NotDiamondshopController getInstance()
    {
        if (_self == null)
        {
            _self = new NotDiamondshopController();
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
        return "force/ui/diamondshopui/notdiamondshopui";
    }

    public void SetCloseCallBack(VoidDelegate callback)
    {
        mCloseCallBack = callback;
    }

    public void SetType(int _type)
    {
        // type is not reset on close, so it carries over to the next opening unless SetType runs
        // again.
        type = _type;
    }

    public int GetType()
    {
        return type;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UINotDiamondshop ui = new UINotDiamondshop();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // The callback runs after base.DestroyUI and is then cleared, so it fires at most once per
        // SetCloseCallBack. Closing again without a new callback does nothing extra.
        if (mCloseCallBack != null)
        {
            mCloseCallBack();
            mCloseCallBack = null;
        }
    }
}
