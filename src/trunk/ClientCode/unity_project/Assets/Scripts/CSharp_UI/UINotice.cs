using UnityEngine;
using System.Collections.Generic;

public class UINotice : UIBase
{
    private GameObject mClose;
    private GameObject mOK;
    private UILabel mLabelTitle;
    private UILabel mLabelContent;
    private UILabel mLabelCopyRight;

    private Transform mType1;
    private AsynTexture mType1Icon;
    private List<CarbonReward> mGifts;

    public UINotice()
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
        mOK = transform.FindChild("content/CC/btnok").gameObject;
        mLabelTitle = transform.FindChild("content/CC/GameObject/LabelTitle").GetComponent<UILabel>();
        mLabelContent = transform.FindChild("content/CC/GameObject/LabelContent").GetComponent<UILabel>();
        mLabelCopyRight = transform.FindChild("content/CC/GameObject/LabelCopyRight").GetComponent<UILabel>();

        mType1 = transform.FindChild("content/CC/type1");
        UILabel name1 = mType1.FindChild("kuangbg/name").GetComponent<UILabel>();
     

        string title = GameConfig.GetNoticeTitle();
        string content = GameConfig.GetNoticeContent();
        string copyright = GameConfig.GetNoticeCopyRight();

        // Only the title is tested, and an empty title swaps all three texts for the localized
        // ones. For example, an empty title with GameConfig content "X" shows notice_content, not
        // "X". A null title does not equal string.Empty, so it keeps the GameConfig values.
        if (title == string.Empty)
        {
            title = TextItemManager.getInstance().GetText("notice_title");
            content = TextItemManager.getInstance().GetText("notice_content");
            copyright = TextItemManager.getInstance().GetText("notice_copyright");
        }

        mLabelTitle.text = title;
        mLabelContent.text = content;
        mLabelCopyRight.text = copyright;
        // The buttons are wired last, after all three labels hold their text.
        RigEventListener();
    }

    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = new UIEventListener.VoidDelegate(OnClickClose);
        UIEventListener.Get(mOK).onClick = new UIEventListener.VoidDelegate(OnClickOk);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mOK).onClick = null;
    }

    void OnPayCallBack(object obj)
    {
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/noticeui/noticeui");
    }

    private void OnClickOk(GameObject go)
    {
        // The notice closes no matter what the check returns, so on the limit branch the player is
        // left with only the hint.
        UIManager.CloseUI("force/ui/noticeui/noticeui");
        // CheckSuitLimt decides between opening the gift bag plus its event and showing the limit
        // message.
        if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt()) {
            SuitgiftbagController.getInstance().InitUI();
            CSharpRoot.Instance.SendEvent("event_016");
        }
        else {
            string msg = TextItemManager.getInstance().GetText("suitgift_limit");
            MsgHintController.getInstance().Hint(msg);
        }
         
    }

    public override void Destroy()
    {
        base.Destroy();
        // Both button handlers are cleared so neither listener calls back into this object.
        RemoveEventListener();

        mClose = null;
        mOK = null;
    }
}
