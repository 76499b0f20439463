/*
 * Opens the integral buy box and gives it the confirm and close callbacks. SetContent stores the
 * id, type and callbacks, and InitUI then opens the window and passes the callbacks to it, so
 * SetContent must come first. DestroyUI drops the callbacks after the base teardown.
 */
using UnityEngine;

public class IntegralMsgBuyController : IController
{
    private UIIntegralBuyBox mUIBuyBox;

    private int mId;
    private int mType;
    VoidDelegate mCloseCallBack;
    IntIntDelegate mOkCallBack;

    IntegralMsgBuyController()
        : base()
    {

    }

    static IntegralMsgBuyController _self = null;
    public static IntegralMsgBuyController getInstance()
    {
        if (_self == null)
        {
            _self = new IntegralMsgBuyController();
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
        return "force/ui/msgboxui/buyui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        mUIBuyBox = new UIIntegralBuyBox();
        base.InitUI(mUIBuyBox);
        // Runs once the base has opened the window; callbacks set by SetContent while the window
        // stays open are not passed on.
        mUIBuyBox.SetContent(this.mOkCallBack, this.mCloseCallBack);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        mOkCallBack = null;
        mCloseCallBack = null;
    }

    public void SetContent(int id, int type,IntIntDelegate okCallBack, VoidDelegate closeCallBack)
    {
        mId = id;
        mType = type;
        mCloseCallBack = closeCallBack;
        mOkCallBack = okCallBack;
    }

    public int GetId()
    {
        return mId;
    }

    /// <summary>
    /// Code that holds this class's type gets this int instead of the System.Type from
    /// object.GetType.
    /// </summary>
    public int GetType()
    {
        return mType;
    }
}
