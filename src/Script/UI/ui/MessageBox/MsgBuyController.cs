/*
 * Singleton controller for a purchase popup. SetContent records an id, a type, and the OK and
 * close callbacks. InitUI then builds the view and gives it the two callbacks. The id and type
 * stay here for GetId and GetType, and DestroyUI drops the callbacks but keeps them.
 */
using UnityEngine;

public class MsgBuyController : IController
{
    private UIBuyBox mUIBuyBox;
    private int mId;
    private int mType;
    private VoidDelegate mCloseCallBack;
    private IntIntDelegate mOkCallBack;

    private MsgBuyController() { }
    private static MsgBuyController _self = null;
    public static MsgBuyController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgBuyController();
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
        mUIBuyBox = new UIBuyBox();
        base.InitUI(mUIBuyBox);
        // The view receives the callbacks when it is built, so SetContent must run before InitUI.
        // A later SetContent does not reach a view that is already open.
        mUIBuyBox.SetContent(mOkCallBack, mCloseCallBack);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Both callbacks are cleared, so every reopening needs a fresh SetContent.
        mOkCallBack = null;
        mCloseCallBack = null;
    }

    public void SetContent(int id,int type, IntIntDelegate okCallBack, VoidDelegate closeCallBack)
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
    public int GetType()
    {
        return mType;
    }
}
