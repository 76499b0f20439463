/*
 * Singleton controller for a message-box popup. Callers store the text and two callbacks with
 * SetContent, then open the popup with InitUI. The popup reaches back through GetContent, ClickOK
 * and ClickClose. The overrides return fixed layout values and a fixed prefab path.
 */
using UnityEngine;

public class MsgBoxController : IController 
{
    private UIMsgBox mUIMsgBox;
    private string mText;
    private VoidDelegate mCloseCallBack;
    private VoidDelegate mOkCallBack;

    private MsgBoxController() { }
    private static MsgBoxController _self = null;
    public static MsgBoxController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgBoxController();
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
	
        return "force/ui/msgboxui/msgboxui";
    }

    public void InitUI()
    {
        // Creates a view only while GetUIInited is false. Nothing is handed to the view here,
        // because text and callbacks stay on this controller.
        if (GetUIInited)
        {
            return;
        }
        mUIMsgBox = new UIMsgBox();
        base.InitUI(mUIMsgBox);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Only the text is cleared on close. The OK and close callbacks stay stored until the next
        // SetContent replaces them.
        mText = string.Empty;
    }

    public void ClickOK() {
        // Each click handler does nothing when its callback is null.
        if (mOkCallBack != null) {
            mOkCallBack();
        }
    }

    public void ClickClose() {
        if (mCloseCallBack != null)
        {
            mCloseCallBack();
        }
    }

    public void SetContent(string txt, VoidDelegate okCallBack, VoidDelegate closeCallBack) {
        mText = txt;
        mOkCallBack = okCallBack;
        mCloseCallBack = closeCallBack;
    }

    public string GetContent() {
        return mText;
    }
}
