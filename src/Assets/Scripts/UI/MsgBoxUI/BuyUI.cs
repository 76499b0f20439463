/*
 * Two pop-up dialogs let the player pick how many of something to buy and then confirm. On init,
 * each dialog finds its child widgets and wires the click handlers. It then reads a target id and
 * type from a controller singleton and fills in the name, icon, unit price and owned count from
 * config tables and the main role. The ±1 and ±10 buttons change the quantity, rewrite the total
 * price label and turn it red when the role's balance is below the total. Continue passes the id
 * and quantity to the OK callback, and close runs the close callback. UIBuyBox covers types 0 to 2
 * and checks gold; UIIntegralBuyBox covers only type 0 and checks GetLabPoint.
 */
using UnityEngine;

public class UIBuyBox : UIBase
{
    GameObject mClose = null;
    GameObject mContinue = null;
    GameObject mDel10 = null;
    GameObject mDel1 = null;
    GameObject mAdd10 = null;
    GameObject mAdd1 = null;
    /// <summary>
    /// Null until SetContent or SetCallBack stores a delegate, so OnClickClose checks for null
    /// before calling it.
    /// </summary>
    VoidDelegate mCloseCallBack = null;
    /// <summary>
    /// Called with (mId, mNum), the id and the chosen count, not the total price.
    /// </summary>
    IntIntDelegate mOkCallBack = null;
    AsynTexture mIcon = null;
    UILabel mTextName = null;
    UILabel mTextHas = null;
    UILabel mTextPurch = null;
    UILabel mTextNum = null;
    UISprite mPurchPic = null;
    int mId = 0;
    int mType = 0;
    /// <summary>
    /// Unit price; every label refresh shows mPurch * mNum as the total.
    /// </summary>
    int mPurch = 0;
    /// <summary>
    /// Starts at 1 to match the "1" written into mTextNum by InitUI; only the two decrement
    /// handlers clamp it, and they clamp at 1.
    /// </summary>
    int mNum = 1;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    /// <summary>
    /// Widgets are looked up before RigEventListener and the Show methods use them, and mId and
    /// mType are read here once, so MsgBuyController must hold the target before this UI
    /// initialises.
    /// </summary>
    void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = transform.FindChild("content/CC/btncontinue").gameObject;
        mDel10 = transform.FindChild("content/CC/btndel10").gameObject;
        mDel1 = transform.FindChild("content/CC/btndel1").gameObject;
        mAdd10 = transform.FindChild("content/CC/btnadd10").gameObject;
        mAdd1 = transform.FindChild("content/CC/btnadd1").gameObject;
        mIcon = transform.FindChild("content/CC/kuangbg/Texture").GetComponent<AsynTexture>();
        mTextName = transform.FindChild("content/CC/txtname").GetComponent<UILabel>();
        mTextHas = transform.FindChild("content/CC/txthas").GetComponent<UILabel>();
        mTextPurch = transform.FindChild("content/CC/txtpurch").GetComponent<UILabel>();
        mPurchPic = transform.FindChild("content/CC/dia").GetComponent<UISprite>();
        mTextNum = transform.FindChild("content/CC/txtnum").GetComponent<UILabel>();
        RigEventListener();
        mTextNum.text = "1";
        mId = MsgBuyController.getInstance().GetId();
        mType = MsgBuyController.getInstance().GetType();
        // Type picks the data source: 0 reads shop and item tables, 1 the hero table, 2 the occ
        // table; any other value leaves the labels unset and mPurch at 0.
        if(mType == 0)
        {
            ShowItem();
        }
        else if(mType == 1)
        {
            ShowHero();
        }
        else if(mType == 2)
        {
            ShowOcc();
        }
    }
    void ShowItem()
    {
        ShopsData shopData = ConfigManager.Instance.ShopConfigClass.getShopsData(mId);
        ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mId);
        // When the coin price is zero the gold field is the price, shown with the diamond sprite;
        // otherwise the coin field is used with the gold sprite. Example: coin 0, gold 50 gives
        // the diamond sprite and a unit price of 50.
        if ((shopData.coin + "") == "0")
        {
            mPurchPic.spriteName = "diamond";
            mPurch = shopData.gold;
        }
        else
        { 
            mPurchPic.spriteName = "gold"; 
            mPurch = shopData.coin; 
        }
        mTextPurch.text = mPurch.ToString();
        mIcon.SetData(itemData.icon, Vector3.one);
        mTextName.text = itemData.name;
        // The localised text is used as a format string, and the owned count fills its {0} slot.
        string userHas = TextItemManager.getInstance().GetText("user_has");
        int hasNum = ServiceManager.ServiceScene.GetMainRole().GetItemNum(mId);
        string allHas = string.Format(userHas,hasNum.ToString());
        mTextHas.text = allHas;
        CheckColor();
    }
    void ShowHero()
    {
        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mId);
        mPurch =heroData.sale;
        mTextPurch.text = mPurch.ToString();
        mIcon.SetData(heroData.icon, Vector3.one);
        mTextName.text = heroData.name;
        string userHas = TextItemManager.getInstance().GetText("user_has");
        // Owned count for a hero is the number of the role's npcs whose npcId equals mId, so each
        // matching entry adds one.
        var npcs = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        int hasNum = 0;
        for (int i = 0; i < npcs.Count; i++)
        {
            if (npcs[i].npcId == mId)
                hasNum++;
        }
        string allHas = string.Format(userHas, hasNum.ToString());
        mTextHas.text = allHas;
        CheckColor();
    }
    void ShowOcc()
    {
        OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData(mId);
        mPurch = occData.sale;
        mTextPurch.text = mPurch.ToString();
        mIcon.SetData(occData.icon, Vector3.one);
        mTextName.text = occData.name;
        string userHas = TextItemManager.getInstance().GetText("user_has");
        // Occs is a list of ids; each entry equal to mId adds one to the owned count.
        var occs= ServiceManager.ServiceScene.GetMainRole().GetOccs();
        int hasNum = 0;
        for (int i = 0; i < occs.Count; i++)
        {
            if (occs[i] == mId)
                hasNum++;
        }
        string allHas = string.Format(userHas, hasNum.ToString());
        mTextHas.text = allHas;
        CheckColor();
    }
    /// <summary>
    /// Replaces both callbacks; it does the same as SetCallBack, so whichever is called last wins.
    /// </summary>
    public void SetContent(IntIntDelegate okCallBack,VoidDelegate closeCallBack)
    {
        mOkCallBack = okCallBack;
        mCloseCallBack = closeCallBack;
    }
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mContinue).onClick = OnClickContinue;
        UIEventListener.Get(mDel10).onClick = OnClickDel10;
        UIEventListener.Get(mDel1).onClick = OnClickDel1;
        UIEventListener.Get(mAdd10).onClick = OnClickAdd10;
        UIEventListener.Get(mAdd1).onClick = OnClickAdd1;
    }
    public void SetCallBack(IntIntDelegate okCallBack, VoidDelegate closeCallBack)
    {
        mOkCallBack = okCallBack;
        mCloseCallBack = closeCallBack;
    }
    void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
        UIEventListener.Get(mDel10).onClick = null;
        UIEventListener.Get(mDel1).onClick = null;
        UIEventListener.Get(mAdd10).onClick = null;
        UIEventListener.Get(mAdd1).onClick = null;
    }
    /// <summary>
    /// Example: mNum 7 becomes -3, is clamped to 1, and the total shows one unit price.
    /// </summary>
    void OnClickDel10(GameObject go)
    {
        mNum -= 10;
        if (mNum < 1)
            mNum = 1;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
     void OnClickDel1(GameObject go)
    {
        mNum--;
        if (mNum < 1)
            mNum = 1;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch*mNum) +"";
        CheckColor();
    }
     /// <summary>
     /// No upper clamp here. Example: price 20 and mNum 1 becomes 11, showing 220.
     /// </summary>
     void OnClickAdd10(GameObject go)
    {
        mNum+= 10;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
    void OnClickAdd1(GameObject go)
    {
       mNum++;
       mTextNum.text = mNum.ToString();
       mTextPurch.text = (mPurch * mNum) + "";
       CheckColor();
    }
    /// <summary>
    /// Affordable when gold is at least the total, with equality counting. Example: gold 100 and
    /// price 20 give white at mNum 5 (100) and red at mNum 6 (120).
    /// </summary>
    private void CheckColor()
    {
        int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if (gold >= (mPurch*mNum))
            mTextPurch.color = Color.white;
        else
            mTextPurch.color = Color.red;
    }
    /// <summary>
    /// The close callback runs before CloseUI, while this dialog is still open.
    /// </summary>
    private void OnClickClose(GameObject go)
    {
        if (mCloseCallBack != null)
            mCloseCallBack();
        UIManager.CloseUI("force/ui/msgboxui/buyui");
    }

    /// <summary>
    /// The callback gets the id and count; working out and charging the cost is left to the caller.
    /// </summary>
    private void OnClickContinue(GameObject go)
    {
        if (mOkCallBack != null)
            mOkCallBack(mId,mNum);
        UIManager.CloseUI("force/ui/msgboxui/buyui");
    }

    /// <summary>
    /// Clears each button's onClick after base.Destroy so the buttons stop calling back into this
    /// instance, then drops the widget and callback references.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
        mCloseCallBack = null;
        mOkCallBack = null;
        mIcon = null;
        mDel10 = null;
        mDel1 = null;
        mAdd10 = null;
        mAdd1 = null;
        mTextName = null;
        mTextHas = null;
        mTextPurch = null;
        mTextNum = null; 
    }
}


/// <summary>
/// Same dialog flow as UIBuyBox, but the target comes from IntegralMsgBuyController, prices come
/// from the integral shop table, and affordability is checked against GetLabPoint.
/// </summary>
public class UIIntegralBuyBox : UIBase
{
    GameObject mClose = null;
    GameObject mContinue = null;
    GameObject mDel10 = null;
    GameObject mDel1 = null;
    GameObject mAdd10 = null;
    GameObject mAdd1 = null;
    VoidDelegate mCloseCallBack = null;
    IntIntDelegate mOkCallBack = null;
    AsynTexture mIcon = null;
    UILabel mTextName = null;
    UILabel mTextHas = null;
    UILabel mTextPurch = null;
    UILabel mTextNum = null;
    UISprite mPurchPic = null;
    int mId = 0;
    int mType = 0;
    int mPurch = 0;
    int mNum = 1;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = transform.FindChild("content/CC/btncontinue").gameObject;
        mDel10 = transform.FindChild("content/CC/btndel10").gameObject;
        mDel1 = transform.FindChild("content/CC/btndel1").gameObject;
        mAdd10 = transform.FindChild("content/CC/btnadd10").gameObject;
        mAdd1 = transform.FindChild("content/CC/btnadd1").gameObject;
        mIcon = transform.FindChild("content/CC/kuangbg/Texture").GetComponent<AsynTexture>();
        mTextName = transform.FindChild("content/CC/txtname").GetComponent<UILabel>();
        mTextHas = transform.FindChild("content/CC/txthas").GetComponent<UILabel>();
        mTextPurch = transform.FindChild("content/CC/txtpurch").GetComponent<UILabel>();
        mPurchPic = transform.FindChild("content/CC/dia").GetComponent<UISprite>();
        mTextNum = transform.FindChild("content/CC/txtnum").GetComponent<UILabel>();
        RigEventListener();
        mTextNum.text = "1";
        // Read once at init, so IntegralMsgBuyController must hold the target before this UI
        // initialises.
        mId = IntegralMsgBuyController.getInstance().GetId();
        mType = IntegralMsgBuyController.getInstance().GetType();
        // Only type 0 is handled; any other type leaves the labels unset and mPurch at 0, so every
        // total shows 0.
        if (mType == 0)
        {
            ShowItem();
        }
       
    }
    void ShowItem()
    {
        // The integral shop table and the item table are both keyed by the same mId.
        IntegralShopsData shopData = ConfigManager.Instance.IntegralShopClass.getShopsData(mId);
        ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mId);

            // The currency sprite is fixed, and the unit price always comes from the integral
            // field, with no fallback to another currency.
            mPurchPic.spriteName = "xingyuan";
            mPurch = shopData.integral;   
        mTextPurch.text = mPurch.ToString();
        mIcon.SetData(itemData.icon, Vector3.one);
        mTextName.text = itemData.name;
        string userHas = TextItemManager.getInstance().GetText("user_has");
        int hasNum = ServiceManager.ServiceScene.GetMainRole().GetItemNum(mId);
        string allHas = string.Format(userHas, hasNum.ToString());
        mTextHas.text = allHas;
        CheckColor();
    }
    
    /// <summary>
    /// Replaces both callbacks, as SetCallBack does; the later call wins.
    /// </summary>
    public void SetContent(IntIntDelegate okCallBack, VoidDelegate closeCallBack)
    {
        mOkCallBack = okCallBack;
        mCloseCallBack = closeCallBack;
    }
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mContinue).onClick = OnClickContinue;
        UIEventListener.Get(mDel10).onClick = OnClickDel10;
        UIEventListener.Get(mDel1).onClick = OnClickDel1;
        UIEventListener.Get(mAdd10).onClick = OnClickAdd10;
        UIEventListener.Get(mAdd1).onClick = OnClickAdd1;
    }
    public void SetCallBack(IntIntDelegate okCallBack, VoidDelegate closeCallBack)
    {
        mOkCallBack = okCallBack;
        mCloseCallBack = closeCallBack;
    }
    void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
        UIEventListener.Get(mDel10).onClick = null;
        UIEventListener.Get(mDel1).onClick = null;
        UIEventListener.Get(mAdd10).onClick = null;
        UIEventListener.Get(mAdd1).onClick = null;
    }
    /// <summary>
    /// Same clamp as UIBuyBox: a result below 1 becomes 1.
    /// </summary>
    void OnClickDel10(GameObject go)
    {
        mNum -= 10;
        if (mNum < 1)
            mNum = 1;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
    void OnClickDel1(GameObject go)
    {
        mNum--;
        if (mNum < 1)
            mNum = 1;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
    /// <summary>
    /// Example: price 30 and mNum 2 becomes 12, showing 360.
    /// </summary>
    void OnClickAdd10(GameObject go)
    {
        mNum += 10;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
    void OnClickAdd1(GameObject go)
    {
        mNum++;
        mTextNum.text = mNum.ToString();
        mTextPurch.text = (mPurch * mNum) + "";
        CheckColor();
    }
    /// <summary>
    /// Same rule as UIBuyBox.CheckColor (equal counts as affordable), but the balance is
    /// GetLabPoint instead of gold.
    /// </summary>
    private void CheckColor()
    {
        int hNum = ServiceManager.ServiceScene.GetMainRole().GetLabPoint();
        if (hNum >= (mPurch * mNum))
            mTextPurch.color = Color.white;
        else
            mTextPurch.color = Color.red;
    }
    private void OnClickClose(GameObject go)
    {
        if (mCloseCallBack != null)
            mCloseCallBack();
        UIManager.CloseUI("force/ui/msgboxui/buyui");
    }

    /// <summary>
    /// Hands over the id and count, then closes the same UI path that UIBuyBox closes.
    /// </summary>
    private void OnClickContinue(GameObject go)
    {
        if (mOkCallBack != null)
            mOkCallBack(mId, mNum);
        UIManager.CloseUI("force/ui/msgboxui/buyui");
    }

    /// <summary>
    /// Listeners are cleared after base.Destroy, then the references are released, as in UIBuyBox.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
        mCloseCallBack = null;
        mOkCallBack = null;
        mIcon = null;
        mDel10 = null;
        mDel1 = null;
        mAdd10 = null;
        mAdd1 = null;
        mTextName = null;
        mTextHas = null;
        mTextPurch = null;
        mTextNum = null;
    }
}
