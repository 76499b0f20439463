/*
 * Revive offer shown during a fight. On init it reads charge entry 1013 for the price and a reward
 * string, fills the price, coin and item labels, and subscribes to "Event_PayCallBack". The revive
 * button starts the "Relive_Charge" payment. A callback whose id matches that payment restores
 * time, unpauses, revives the fight, grants the coins and closes the dialog. A "-1" callback acts
 * like the close button, which closes the dialog and reports the fight as lost.
 */
using UnityEngine;

public class UIRelive : UIBase {

    #region Gameobjects
    private GameObject mClose;
    private GameObject mRelive;
    private string mItems;
    private float mSale;

    private UILabel mLabelMoney;
    private UILabel mLabelItem;
    private UILabel mLabelCoin;
    #endregion

    #region Init
    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    private void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mRelive = transform.FindChild("content/CC/btnok").gameObject;
        mLabelMoney = transform.FindChild("content/CC/LabelMoney").GetComponent<UILabel>();
        mLabelCoin = transform.FindChild("content/CC/Label 1").GetComponent<UILabel>();
        mLabelItem = transform.FindChild("content/CC/Label").GetComponent<UILabel>();

        RigEventListener();

        ChargeData chargedata = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1013);
        mItems = chargedata.items;
        mSale = chargedata.sale;
        string moneystr = TextItemManager.getInstance().GetText("relive_charge");
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mRelive.transform.FindChild("close/close 1").GetComponent<UISprite>());
        // The price is placed into the localized "relive_charge" format text.
        mLabelMoney.text = string.Format(moneystr,mSale.ToString());

        // The reward string holds groups split by ';' with fields split by ','. The first group
        // feeds the coin label and the second the item label, each showing its third field. For
        // example, "a,b,30;c,d,2" shows "30" and "2". Fewer than two groups, or fewer than three
        // fields in a group, makes the indexing throw.
        string[] allitems = mItems.Split(';');
        string[] coinitems = allitems[0].Split(',');
        string[] itemitems = allitems[1].Split(',');
        mLabelCoin.text = coinitems[2];
        mLabelItem.text = itemitems[2];

       
    }
    #endregion

    #region EventListener
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mRelive).onClick = OnClickRelive;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mRelive).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    #endregion

    private void OnPayCallBack(object obj)
    {
        // The callback payload is cast straight to string, so a payload of another type throws
        // here.
        string strid = (string)obj;
        //  取消显示 时的支付回调 - "-1"
        if (IAPPropID.IDContrains("Relive_Charge", strid))
        {
            Time.timeScale = 1f;
            IHelp.SetGamePause(false);
            FightManager.GetInstance().Relive();
            string[] allitems = mItems.Split(';');
            string[] coinitems = allitems[0].Split(',');
            string[] itemitems = allitems[1].Split(',');
            mLabelCoin.text = coinitems[2];
            mLabelItem.text = itemitems[2];

            // The coin amount is parsed from the third field of the first group and added to the
            // main role. int.Parse throws if that field is not a whole number.
            ServiceManager.ServiceScene.GetMainRole().AddCoin(int.Parse(coinitems[2]));
            UIManager.CloseUI("force/ui/fightherosui/reliveui");
        }
        else if (strid == "-1")
        {
            OnClickClose(null);
        }
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/fightherosui/reliveui");
        FightManager.GetInstance().FightLose();
    }

    private void OnClickRelive(GameObject go)
    {
        DXIGame.Pay("Relive_Charge");
    }
    public override void Destroy()
    {
        base.Destroy();
        // The pay listener is removed here, so later payment callbacks no longer reach this closed
        // dialog.
        RemoveEventListener();
        mClose = null;
        mRelive = null;
    }
}
