/*
 * Entry panel for the lab mode. On init it fills the intro and rule text from the text table,
 * shows how many runs are left (in red when none remain) and the current lab points, and wires the
 * start, rank and shop buttons. The start button checks the remaining runs again before asking
 * CarbonLabelController to start a fight. The rank button passes the main role's pass count and
 * time to IntegralRankController. A global "Event_GetLabPoint" event refreshes the points, and
 * Destroy removes that subscription together with the click handlers.
 */
using UnityEngine;

public class UICarbonLabel : UITop
{
    private GameObject mBtn;
    private Transform mCountPanel;//num
    private UILabel mInfo;
    private UILabel mRuleInfo;
    private GameObject mRankBtn;
    private GameObject mShopBtn;
    private UILabel mPointCount;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    private void InitUI()
    {
        mBtn = transform.FindChild("content/RB/btn").gameObject;
        mCountPanel = transform.FindChild("content/RB/count");
        mInfo = transform.FindChild("content/CC/content/panel/info").GetComponent<UILabel>();
        mRuleInfo = transform.FindChild("content/CC/content/panel/rule").GetComponent<UILabel>();

        string info = TextItemManager.getInstance().GetText("guidelab_infolabel");
        string rule = TextItemManager.getInstance().GetText("guidelab_rulelabel");
        // The text table holds line breaks as the two characters backslash and n, and they are
        // turned into real newlines here.
        info = info.Replace("\\n", "\n");
        rule = rule.Replace("\\n", "\n");

        mRankBtn = transform.FindChild("content/RC/rank").gameObject;
        mShopBtn = transform.FindChild("content/RC/shop").gameObject;

        mInfo.text = info;
        mRuleInfo.text = rule;
        int count = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
        string contentText = TextItemManager.getInstance().GetText("guidelab_countnum");
        // The remaining-run count fills the {0} slot of the text entry.
        contentText = string.Format(contentText, count);
        UILabel countLabel = mCountPanel.FindChild("num").GetComponent<UILabel>();
        // Zero or a negative count turns the label red as a warning that no runs remain.
        if (count > 0)
            countLabel.color = Color.white;
        else
            countLabel.color = Color.red;
        countLabel.text = contentText;

        mPointCount = transform.FindChild("content/RC/point/num").GetComponent<UILabel>();
        mPointCount.text = "" + ServiceManager.ServiceScene.GetMainRole().GetLabPoint();

        RigEventListener();
    }

    /// <summary>
    /// Called by the global event; the argument is ignored and the point total is read again from
    /// the main role.
    /// </summary>
    void GetPoint(object arg)
    {
        mPointCount = transform.FindChild("content/RC/point/num").GetComponent<UILabel>();
        mPointCount.text = "" + ServiceManager.ServiceScene.GetMainRole().GetLabPoint();
    }

    private void ClickRankBtn(GameObject go)
    {
        int full = ServiceManager.ServiceScene.GetMainRole().GetPassNum();
        int time = ServiceManager.ServiceScene.GetMainRole().GetPassTime();
        IntegralRankController.getInstance().SetRank(full, time);
        IntegralRankController.getInstance().InitUI();
    }
    private void ClickShopBtn(GameObject go)
    {
        IntegralShopController.getInstance().InitUI();
    }
    private void RigEventListener()
    {
        UIEventListener.Get(mBtn).onClick = ClickStartBtn;
        UIEventListener.Get(mRankBtn).onClick = ClickRankBtn;
        UIEventListener.Get(mShopBtn).onClick = ClickShopBtn;
        // This is a subscription on a shared dispatcher, not on a widget, so it stays registered
        // until RemoveEventListener runs from Destroy.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_GetLabPoint", GetPoint);
    }
    private void RemoveEventListener()
    {
        UIEventListener.Get(mBtn).onClick = null;
        UIEventListener.Get(mRankBtn).onClick = null;
        UIEventListener.Get(mShopBtn).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_GetLabPoint", GetPoint);
    }
    private void ClickStartBtn(GameObject go)
    {
        // The count is read again at click time rather than reusing the value shown at init, so a
        // count that changed since then is still honored.
        int count = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
        if (count <= 0)
        {
            string mes = TextItemManager.getInstance().GetText("guidelab_counthavenone");
            MsgHintController.getInstance().ShopHint(mes);
        }
        else
            CarbonLabelController.getInstance().GetFightStart();
    }

    public override void Destroy()
    {
        // Listeners are removed before base.Destroy so the global points event no longer reaches
        // this panel.
        RemoveEventListener();
        base.Destroy();
    }
}
