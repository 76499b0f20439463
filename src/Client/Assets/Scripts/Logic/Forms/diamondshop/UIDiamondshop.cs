/*
 * Runs a diamond shop whose entries are laid out in a horizontal scroll list. UIDiamondshop builds
 * one diamondshop entry per id from MoneyConfigClass, 250 units apart, and toggles the highlight
 * effects on the first two grid children as the scroll bar moves. Each entry reads its MoneyData,
 * shows the amount, icon and price as digit sprites, and starts a payment through DXIGame.Pay on
 * click. Each entry also listens for Event_PayCallBack and credits gold when the returned id
 * matches its payid. Destroying the shop calls every entry's OnDestroy, which removes those pay
 * listeners.
 */
using System.Collections.Generic;
using UnityEngine;


public class UIDiamondshop : UIBase
{
    private UIScrollView mScrollView;
    private UIScrollBar mScrollBar;
    private GameObject mBgCloseBtn;
    private GameObject mCloseBtn;
    private GameObject mVipBtn;
    private Transform mDiamondItem;
    private GameObject mDiamondli;
    private int mCurrentVip;
    private int mCurrentVipMoney;
    private List<diamondshop> mDiamondShopList;
    /// <summary>
    /// Set after the first build; later DiamondItem calls reuse the existing entries via
    /// GetShowItem instead of creating duplicates.
    /// </summary>
    private bool mBDiamond;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    public override void UIFresh(object args)
    {
    }
    private void Init()
    {
        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        // The bar starts at 0, the range where ScrollBarValue shows both effects.
        mScrollBar.value = 0.0f;
        mBgCloseBtn = transform.FindChild("bg").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/btn/closebtn").gameObject;
        mVipBtn = transform.FindChild("content/CC/content/btn/vipbtn").gameObject;
        mDiamondItem = transform.FindChild("content/CC/content/ItemList/uiGrid");
        mDiamondli = transform.FindChild("content/CC/content/one").gameObject;
        mCurrentVip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        string labelText = TextItemManager.getInstance().GetText("diamondshoplabel4");
        // Both handlers look up grid children named "0" and "1", so those two children must exist
        // under uiGrid.
        mScrollView.onDragStarted += isDragStart;
        mScrollView.onMomentumMove += ScrollBarValue;
        mDiamondShopList = new List<diamondshop>();
        RisEventListener();
        DiamondItem();
    }
    private void isDragStart()
    {
        mScrollView.transform.FindChild("uiGrid/0/effect").gameObject.SetActive(false);
        mScrollView.transform.FindChild("uiGrid/1/effect").gameObject.SetActive(false);
    }
    private void DiamondItem()
    {
        if (mBDiamond)
        {
            for (int i = 0; i < mDiamondShopList.Count; i++)
            {
                mDiamondShopList[i].GetShowItem();
            }
            return;
        }
        mBDiamond = true;
        List<int> diamond = ConfigManager.Instance.MoneyConfigClass.GetAllDiamondShop();
        for (int i = 0; i < diamond.Count; i++)
        {
            diamondshop diashopping = null;
            DragItemData dragItemData = new DragItemData();
            // Entries are spaced along x by index: entry 3 sits at x = 750.
            Vector3 v = new Vector3(i * 250, 0, 0);
            dragItemData.position = v;
            dragItemData.parent = mDiamondItem;
            dragItemData.scale = Vector3.one;
            dragItemData.root = mDiamondli;
            dragItemData.index = i;
            diashopping = diamondshop.CreateDiamond(diamond[i], dragItemData);
            mDiamondShopList.Add(diashopping);
        }
    }
    /// <summary>
    /// Plays the AudioSource on content/CC after 0.2 seconds, only when IHelp.GetSound() returns 1.
    /// A missing AudioSource skips playback.
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        AudioSource soundSource = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (soundSource != null)
        {
            if (IHelp.GetSound() == 1)
                soundSource.PlayDelayed(0.2f);
        }
    }
    private void RisEventListener()
    {
        UIEventListener.Get(mBgCloseBtn).onClick = CloseBtn;
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
        UIEventListener.Get(mVipBtn).onClick = VipBtn;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mBgCloseBtn).onClick = null;
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(mVipBtn).onClick = null;
    }
    /// <summary>
    /// At 0.2 or below both effects are on. Above 0.2 effect 0 is off, and effect 1 stays on until
    /// the value passes 0.7. For example, 0.5 shows only effect 1.
    /// </summary>
    private void ScrollBarValue()
    {
        if (mScrollBar.value > 0.2)
        {
            mScrollView.transform.FindChild("uiGrid/0/effect").gameObject.SetActive(false);
            //0.7为右边滚动条的结束点
            if (mScrollBar.value > 0.7)
            {
                mScrollView.transform.FindChild("uiGrid/1/effect").gameObject.SetActive(false);
            }
            else
            {
                mScrollView.transform.FindChild("uiGrid/1/effect").gameObject.SetActive(true);
            }
        }
        else
        {
            mScrollView.transform.FindChild("uiGrid/0/effect").gameObject.SetActive(true);
            mScrollView.transform.FindChild("uiGrid/1/effect").gameObject.SetActive(true);
        }
    }
    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/diamondshopui/diamondshopui");
    }
    private void VipBtn(GameObject go)
    {
    }
    /// <summary>
    /// Raises the main role's VIP level by one, shows the formatted success text with the new
    /// level, and dispatches Event_UIReFresh with 12.
    /// </summary>
    private void Confirm()
    {
        ServiceManager.ServiceScene.GetMainRole().SetVip(mCurrentVip + 1);
        string Btext = TextItemManager.getInstance().GetText("buy_vip_success");
        string strText = string.Format(Btext, (mCurrentVip + 1).ToString());
        MsgHintController.getInstance().Hint(strText);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 12);
    }
    private void Cancel()
    {

    }

    /// <summary>
    /// base.Destroy runs first, then each entry's OnDestroy removes its click and pay listeners.
    /// The list slots are nulled, but the list itself is kept.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        for (int i = 0; i < mDiamondShopList.Count; i++)
        {
            mDiamondShopList[i].OnDestroy();
            mDiamondShopList[i] = null;
        }
        RemoveListener();
        mScrollView = null;
        mScrollBar = null;
        mBgCloseBtn = null;
        mVipBtn = null;
        mDiamondItem = null;
        mDiamondli = null;
    }
}
/// <summary>
/// One purchasable entry in the shop list, tied to a money config id and to that entry's pay id.
/// </summary>
public class diamondshop : UIDragItem
{
    private int data;
    private UILabel mTopNum;
    private GameObject mRecom;
    private AsynTexture mIcon;
    private GameObject mBtn;
    private Transform mFont;
    private MoneyData moneydata;
    private Transform mEffect;
    private int mPrice;
    private int mFirst;
    private int mSec;
    public static diamondshop CreateDiamond(int _data, DragItemData _Parameter)
    {
        diamondshop equipItem = new diamondshop();
        // The id is stored before CreatDragItem so it is already in place for Init's MoneyData
        // lookup.
        equipItem.data = _data;
        equipItem.CreatDragItem(_Parameter);
        return equipItem;
    }
    public override void Init()
    {
        base.Init();
        // All widgets are found under ef.
        mTopNum = ef.FindChild("num").GetComponent<UILabel>();
        mIcon = ef.FindChild("icon").GetComponent<AsynTexture>();
        mRecom = ef.FindChild("bg/bg5").gameObject;
        mBtn = ef.FindChild("on/btn").gameObject;
        mFont = ef.FindChild("on/btn/font");
        mEffect = ef.FindChild("effect");
        moneydata = ConfigManager.Instance.MoneyConfigClass.GetMoneyData(data);
        string Brmb = TextItemManager.getInstance().GetText("numdiamond");
        mTopNum.text = string.Format(Brmb, moneydata.num);
        mRecom.SetActive(false);
        mEffect.gameObject.SetActive(false);
        // Money ids 213 and 214 show the effect and the recommend badge; all other ids keep both
        // hidden.
        if (moneydata.id == 213 || moneydata.id == 214)
        { 
            mEffect.gameObject.SetActive(true);
            mRecom.SetActive(true);
        }
        mIcon.SetData(moneydata.icon, Vector3.one);
        mPrice = moneydata.rmb;
        //rmb两位或两位以上的显示效果
        if (mPrice.ToString().Length == 3)
        {
            // With a 3-digit price, only slot 0 gets a digit and slot 2 is shown; slot 1 keeps its
            // prefab sprite. For example, 128 sets slot 0 to "v01".
            mFirst = mPrice / 100;
            mFont.transform.FindChild("" + 0 + "" + string.Empty).GetComponent<UISprite>().spriteName = "v0" + mFirst;
            mFont.transform.FindChild("" + 2 + "" + string.Empty).gameObject.SetActive(true);
        }
        else if (mPrice.ToString().Length == 2)
        {
            // A 2-digit price such as 30 sets slot 0 to "v03" and slot 1 to "v00", and hides slot
            // 2.
            mFirst = mPrice / 10;
            mFont.transform.FindChild("" + 0 + "" + string.Empty).GetComponent<UISprite>().spriteName = "v0" + mFirst;
            mSec = mPrice % 10;
            mFont.transform.FindChild("" + 1 + "" + string.Empty).GetComponent<UISprite>().spriteName = "v0" + mSec;
            mFont.transform.FindChild("" + 2 + "" + string.Empty).gameObject.SetActive(false);
        }
        else
        {
            // A 1-digit price such as 6 sets slot 0 to "v06", moves it to x = 20 and hides slots 1
            // and 2.
            mFirst = mPrice;
            mFont.transform.FindChild(0 + "" + string.Empty).GetComponent<UISprite>().spriteName = "v0" + mFirst;
            mFont.transform.FindChild(0 + "" + string.Empty).transform.localPosition = new Vector3(20, 0, 0);
            mFont.transform.FindChild("" + 1 + "" + string.Empty).gameObject.SetActive(false);
            mFont.transform.FindChild("" + 2 + "" + string.Empty).gameObject.SetActive(false);
        }
        RiseventListener();
    }
    private void RiseventListener()
    {
        UIEventListener.Get(mBtn).onClick = ShopBtn;
        // Every entry registers its own pay callback, so all entries receive each callback and
        // each one filters it by its own payid.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mBtn).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    private void OnPayCallBack(object obj)
    {
        // The event payload must be a string id, otherwise the cast throws.
        string id = (string)obj;
        Debug.LogError(moneydata.payid + "   " + id);
        if (IAPPropID.IDContrains(moneydata.payid, id))
        {
            Debug.LogError("id:" + id);
            Confirm();
        }
    }
    private void ShopBtn(GameObject go)
    {
        DXIGame.Pay(moneydata.payid);
    }
    private void Confirm()
    {
        // Credits the configured diamond amount through AddGold, plays the purchase sound via
        // DiamondShopController, and shows a hint with the amount.
        ServiceManager.ServiceScene.GetMainRole().AddGold(moneydata.num);
        DiamondShopController.getInstance().PlayBuySuccessedSound();
        MsgHintController.getInstance().Hint("恭喜你成功购买了：" + moneydata.num + "钻石");
    }
    public override void OnDestroy()
    {
        RemoveListener();
        base.OnDestroy();
    }
}
