/*
 * Shows a purchase popup for a gift pack whose price comes from charge config entry 1031. Clicking
 * buy starts the platform payment for Suit_Charge2, and the rewards are granted when a matching
 * payment callback arrives. The pay-callback listener is added in Init and removed in Destroy.
 */
using UnityEngine;


public class UIBabyGift : UIBase
{
    private GameObject mShopBtn;
    private GameObject mCloseBtn;
    private UILabel mGiftPrice;

    private ChargeData mData;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mShopBtn = transform.FindChild("content/CC/content/btn/btn").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/bg/btn/closebtn").gameObject;
        mGiftPrice = transform.FindChild("content/CC/content/case/Label").GetComponent<UILabel>();

        mData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1031);
        // The label is built from the config sale value. GetChargeData must return an entry for
        // 1031, otherwise this dereference throws.
        mGiftPrice.text = "礼包价格" + mData.sale + "元";

        // In full-screen mode, the buy button's collider is moved and enlarged to the fixed values
        // below.
        if (GameConfig.GetFullScreen()==1)
        {
            mShopBtn.GetComponent<BoxCollider>().center = new Vector3(0, 256, 0);
            mShopBtn.GetComponent<BoxCollider>().size = new Vector3(540,566,0);
        }

        UIEventListener.Get(mShopBtn).onClick = OnShopBtnClick;
        UIEventListener.Get(mCloseBtn).onClick = OnCloseBtnClick;

        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void OnShopBtnClick(GameObject go)
    {
        DXIGame.Pay("Suit_Charge2");
    }

    private void OnCloseBtnClick(GameObject go)
    {
        UIManager.CloseUI("force/ui/babygiftui/babygiftui");
    }

    private void OnPayCallBack(object ob)
    {
        // The payload is cast to string, so the dispatcher must send the purchased id as a string.
        // Only ids that match Suit_Charge2 grant rewards and close the popup; all other callbacks
        // are ignored.
        string iapId = (string)ob;
        if (IAPPropID.IDContrains("Suit_Charge2",iapId))
        {
            Confirm();
            OnCloseBtnClick(null);
        }
    }

    /// <summary>
    /// Marks the charge entry as bought on the main role, passing its id converted to text. It then
    /// adds the two babies and shows two hints half a second apart. Finally it broadcasts
    /// Event_FreshBabyHangup, which UIBabyHangup handles by rebuilding its baby list.
    /// </summary>
    private void Confirm()
    {
        ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(mData.id + string.Empty);

        ServiceManager.AddBaby(3100007);
        ServiceManager.AddBaby(3100006);

        MsgHintController.getInstance().Hint("恭喜你获得了囚牛");
        MsgHintController.getInstance().DelayHint("恭喜你获得了太阳灵兽",0.5f);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_FreshBabyHangup", null);
    }

    public override void Destroy()
    {
        base.Destroy();

        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
}
