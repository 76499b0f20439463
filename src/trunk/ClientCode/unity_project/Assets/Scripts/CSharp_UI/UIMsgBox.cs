/*
 * A message box that shows text fetched from MsgBoxController when it initializes and offers close
 * and continue buttons. Each button first asks UIManager to close the panel, then reports the
 * choice to the controller through ClickClose or ClickOK. The controller therefore supplies the
 * content and receives the result, while this class only displays and forwards.
 */
using UnityEngine;

public class UIMsgBox:UIBase
{
    private GameObject mClose;
    private GameObject mContinue;
    private UILabel mText;

    public UIMsgBox()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = transform.FindChild("content/CC/btncontinue").gameObject;
        mText = transform.FindChild("content/CC/txt").GetComponent<UILabel>();
        RigEventListener();

        // The content is read once, at init, and written straight into the label.
        string content = MsgBoxController.getInstance().GetContent();
        mText.text = content;
    }

    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(mContinue).onClick = new UIEventListener.VoidDelegate(OnClickContinue);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/msgboxui/msgboxui");
        // The close request is issued before the controller is told which button was pressed;
        // OnClickContinue keeps the same order.
        MsgBoxController.getInstance().ClickClose();
    }

    private void OnClickContinue(GameObject go)
    {
        UIManager.CloseUI("force/ui/msgboxui/msgboxui");
        MsgBoxController.getInstance().ClickOK();
    }

    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
        mText = null;
    }
}
