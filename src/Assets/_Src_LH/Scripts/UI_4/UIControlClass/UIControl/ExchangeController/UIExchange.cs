/*
 * Exchange dialog: on init it finds the cancel button, the confirm button and a name label under
 * fixed child paths and hooks their clicks. Confirming sends the trimmed label text to
 * FA.Instance.Exchange, or shows a localized hint when the label is empty. Cancelling closes the
 * dialog by its resource path, and Destroy unhooks both handlers before dropping the references.
 */
using UnityEngine;
using System;

public class UIExchange : UIBase
{

    private GameObject mClose;
    private GameObject mOk;
    private UILabel mLabel;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    private void InitUI()
    {
        mClose=transform.FindChild("content/CC/content/btncancel").gameObject;
        mOk=transform.FindChild("content/CC/content/btnok").gameObject;
        mLabel=transform.FindChild("content/CC/content/Name").GetComponent<UILabel>();
        RigEventListener();

    }
    private void RigEventListener()
    {
        UIEventListener.Get(mOk).onClick=OnClickExchange;
        UIEventListener.Get(mClose).onClick=OnClickClose;
    }
    private void RemoveEventListener()
    {
        UIEventListener.Get(mOk).onClick=null;
        UIEventListener.Get(mClose).onClick = null;
    }
    private void OnClickExchange(GameObject go)
    {
        // Only an exactly empty label is rejected here; whitespace-only text passes and reaches
        // Exchange as an empty string after Trim.
        if (mLabel.text == string.Empty)
        {
            string str = TextItemManager.getInstance().GetText("exchange_null");
            MsgHintController.getInstance().Hint(str);
            return;
        }
        FA.Instance.Exchange(mLabel.text.Trim());
    }
    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/exchangeui/exchangeui");
    }
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose=null;
        mOk=null;
        mLabel=null;
    }
   
}
