/*
 * Offers a single fixed recharge pack chosen by NotDiamondshopController's type. Type 1 sets up
 * the diamond pack from charge config 1012, and any other type sets up the coin pack from config
 * 1011. The charge entry's items string supplies the amount, and its sale value supplies the price
 * text. The buy button starts payment through DXIGame.Pay. The Event_PayCallBack listener credits
 * the amount and closes the panel when either pack's pay id matches.
 */
using System;
using UnityEngine;

public class UINotDiamondshop : UIBase {
    private UILabel mNum;
    private int mINum;
    private UISprite mTitlename;
    private UISprite mIcon;
    private UISprite mPic;
    private UILabel mChargeNum;
    private float mFChargeNum;
    private GameObject mBtn;
    private GameObject mCloseBtn;
    private ChargeData mChanrgeData;
    private CarbonReward mGift;
    private UILabel mTitle;
    /// <summary>
    /// Default type; Init overwrites it from the controller before anything reads it.
    /// </summary>
    private int mType = 1;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        mTitlename = transform.FindChild("content/CC/content/tbg/biaotoufont").GetComponent<UISprite>();
        mTitle = transform.FindChild("content/CC/content/tbg/title").GetComponent<UILabel>();
        mIcon = transform.FindChild("content/CC/content/one/icon").GetComponent<UISprite>();
        mPic = transform.FindChild("content/CC/content/one/Sprite 1").GetComponent<UISprite>();
        mNum = transform.FindChild("content/CC/content/one/num").GetComponent<UILabel>();
        mChargeNum = transform.FindChild("content/CC/content/bbg/Label").GetComponent<UILabel>();
        mBtn = transform.FindChild("content/CC/content/btn").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/closebtn").gameObject;
        mChanrgeData = new ChargeData();
        mGift = new CarbonReward();
        mType = NotDiamondshopController.getInstance().GetType();
        if (mType==1)
        {
            SetDiamondData();
        }
        else
        {
            SetGoldDiamondData();
        }
        // Applies LHelp's white/black style to the buy button's Sprite child according to
        // GameConfig.GetWhite().
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mBtn.transform.FindChild("Sprite").GetComponent<UISprite>());
        RisEventListener();
    }
    private void SetDiamondData()
    {
        mTitlename.spriteName = "supplediamond";
        mIcon.spriteName = "bx01";
        mTitle.text = "300钻石";
        mPic.spriteName = "diamond";
        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1012);
        string items = mChanrgeData.items;
        // items is read as comma-separated "type,id,num". For example, "1,2,300" yields num 300,
        // which is the amount credited later. Fewer than three fields or a non-numeric field makes
        // the parse throw.
        string[] iArr = items.Split(new char[] { ',' });
        mGift.type = int.Parse(iArr[0]);
        mGift.id = int.Parse(iArr[1]);
        mGift.num = int.Parse(iArr[2]);
        mINum = mGift.num;
        mNum.text = mINum + string.Empty;

        mFChargeNum = mChanrgeData.sale;
        string ChargeNum = TextItemManager.getInstance().GetText("packagecharge");
        // The float sale value is converted with ToString before it fills the localized price
        // format.
        mChargeNum.text = string.Format(ChargeNum, mFChargeNum.ToString());

    }
    private void SetGoldDiamondData()
    {
        mTitlename.spriteName = "supplegold";
        mIcon.spriteName = "bx02";
        mTitle.text = "300000金币";
        mPic.spriteName = "gold";
        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1011);
        string items = mChanrgeData.items;
        string[] iArr = items.Split(new char[] { ',' });
        mGift.type = int.Parse(iArr[0]);
        mGift.id = int.Parse(iArr[1]);
        mGift.num = int.Parse(iArr[2]);
        mINum = mGift.num;
        mNum.text = mINum + string.Empty;
        mFChargeNum = mChanrgeData.sale;
        string ChargeNum = TextItemManager.getInstance().GetText("packagecharge");
        mChargeNum.text = string.Format(ChargeNum, mFChargeNum.ToString());
    }
    private void RisEventListener()
    {
        UIEventListener.Get(mBtn.gameObject).onClick = ShopBtn;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mBtn.gameObject).onClick = null;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    private void OnPayCallBack(object obj)
    {
        string id = (string)obj;

        // Either pay id leads to the same confirm; confirm then picks diamonds or coins from
        // mType, not from the id that matched.
        if (IAPPropID.IDContrains("Gold_300", id))
        {
            confirm();
        }
        else if (IAPPropID.IDContrains("Coin_300000", id))
        {
            confirm();
        } 
        else
        {
            Debug.Log("error:mType=" + mType);
            Debug.Log("error:id=" + id);
        }
    }
    private void ShopBtn(GameObject go)
    {
        // Only type 1 pays "Gold_300" and only type 2 pays "Coin_300000"; any other type just
        // logs.
        if (mType == 1)
        {
            DXIGame.Pay("Gold_300");
        } 
        else if (mType == 2)
        {
            DXIGame.Pay("Coin_300000");
        }
        else
        {
            Debug.Log("error");
        }
    }
    private void confirm()
    {
        // Type 1 adds the amount through AddGold with a diamond message; any other type uses
        // AddCoin with a coin message. The panel then closes.
        if (mType==1)
        {
            ServiceManager.ServiceScene.GetMainRole().AddGold(mINum);
            MsgHintController.getInstance().Hint("恭喜您！购买成功，获得" + mINum + "钻石");
        } else
        {
            ServiceManager.ServiceScene.GetMainRole().AddCoin(mINum);
            MsgHintController.getInstance().Hint("恭喜您！购买成功，获得" + mINum + "金币");
        }
        CloseBtn(null);
    }
    private void cancel()
    {

    } 
    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/diamondshopui/notdiamondshopui");
    }

    public override void Destroy()
    {
        // Listeners are removed before mBtn and mCloseBtn are nulled, because RemoveListener
        // dereferences both.
        RemoveListener();
        mGift = null;
        mNum = null;
        mChargeNum = null;
        mBtn = null;
        mCloseBtn = null;
        mChanrgeData = null;
        base.Destroy();
    }
}
