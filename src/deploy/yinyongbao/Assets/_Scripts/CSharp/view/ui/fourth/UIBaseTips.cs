/*
 * Base tips popup that closes when its mask child is clicked.
 */
using UnityEngine;

public class UIBaseTips : UIBase
{
    private GameObject mBtnClose;


    public UIBaseTips()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        mBtnClose = transform.FindChild("mask").gameObject;
        UIEventListener.Get(mBtnClose).onClick = OnClickClose;
        InitUI();
    }

    private void InitUI()
    {

    }

    /// <summary>
    /// Always closes the hero tips path, whichever subclass is open; a subclass overrides this to
    /// close a different UI.
    /// </summary>
    protected virtual void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/tipsui/herotipsui");
    }

    public override void Destroy()
    {
        // The handler is cleared before base.Destroy, so the mask no longer calls into this
        // object.
        UIEventListener.Get(mBtnClose).onClick = null;
        mBtnClose = null;
        base.Destroy();
    }
}
