/*
 * A help panel. On init it finds a close button and five labels under content/CC. It fills the
 * labels with the texts looked up under keys help1 to help5 in TextItemManager, and it closes
 * itself through UIManager when the close button is clicked. OnInit has to run before the button
 * is wired, and Destroy unhooks it again.
 */
using UnityEngine;

public class UIDrakeHelp:UIBase
{
    private GameObject mClose;
    private UILabel mText1;
    private UILabel mText2;
    private UILabel mText3;
    private UILabel mText4;
    private UILabel mText5;

    public UIDrakeHelp()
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
        mText1 = transform.FindChild("content/CC/txt1").GetComponent<UILabel>();
        mText2 = transform.FindChild("content/CC/txt2").GetComponent<UILabel>();
        mText3 = transform.FindChild("content/CC/txt3").GetComponent<UILabel>();
        mText4 = transform.FindChild("content/CC/txt4").GetComponent<UILabel>();
        mText5 = transform.FindChild("content/CC/txt5").GetComponent<UILabel>();
        // Wiring needs only mClose, so it can happen before the label texts are filled in.
        RigEventListener();

        string text1 = TextItemManager.getInstance().GetText("help1");
        string text2 = TextItemManager.getInstance().GetText("help2");
        string text3 = TextItemManager.getInstance().GetText("help3");
        string text4 = TextItemManager.getInstance().GetText("help4");
        string text5 = TextItemManager.getInstance().GetText("help5");
        
        mText1.text = text1;
        mText2.text = text2;
        mText3.text = text3;
        mText4.text = text4;
        mText5.text = text5;
    }

    private void RigEventListener()
    {
        // Assigning onClick replaces any handler already on the close button instead of adding
        // another one.
        UIEventListener.Get(mClose).onClick = new UIEventListener.VoidDelegate(OnClickClose);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
    }

    private void OnClickClose(GameObject go)
    {
        // Closes the panel by its resource path string.
        UIManager.CloseUI("force/ui/msgboxui/drakeHelpui");
    }

    public override void Destroy()
    {
        base.Destroy();
        // Clearing onClick stops the button's listener from calling back into this object after
        // teardown.
        RemoveEventListener();
        mClose = null;
        mText1 = null;
    }
}
