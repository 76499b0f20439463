/*
 * Top bar of a UI screen that shows the main role's coin and gold amounts, with add buttons that
 * open the two shop UIs and a return button that closes the screen. OnInit finds the child nodes,
 * wires the clicks and subscribes to Event_MainPropertyChange, so the amounts are read again on
 * each change; Destroy undoes both. Subclasses can hide or show the bar's parts and override the
 * close behaviour.
 */
using UnityEngine;

public class UITop : UIBase
{
    protected GameObject el;

    private UILabel mLabelGold;
    private GameObject mBtnAddGold;

    private UILabel mLabelDiamond;
    private GameObject mBtnAddDiamond;

    private GameObject mBtnSetting;

    protected UISprite mTitleLabel;

    private GameObject mGoldTrans;
    private GameObject mDiamondTrans;
    private GameObject mTitleTrans;

    /// <summary>
    /// When false, the return button leaves the UI open; it defaults to true.
    /// </summary>
    private bool mTopClose = true;
    
    public void SetTopClose(bool close)
    {
        mTopClose = close;
    }

    public override void OnInit()
    {
        base.OnInit();
        el = transform.FindChild("content/LT/topcommes/close/returnbtn").gameObject;
        // mLabelGold shows the coin amount from the coin node, and mLabelDiamond shows the gold
        // amount from the gold node, as InitInfo fills them.
        mLabelGold = transform.FindChild("content/RT/coin/Label").GetComponent<UILabel>();
        mLabelDiamond = transform.FindChild("content/RT/gold/Label").GetComponent<UILabel>();
        mBtnAddDiamond = transform.FindChild("content/RT/gold/add").gameObject;
        mBtnAddGold = transform.FindChild("content/RT/coin/add").gameObject;
        mGoldTrans = transform.FindChild("content/RT/coin").gameObject;
        mDiamondTrans = transform.FindChild("content/RT/gold").gameObject;
        mTitleTrans = transform.FindChild("content/LT/topcommes").gameObject;

        Transform titleTrans = transform.FindChild("content/LT/topcommes/title");

        // The title node is optional; without it mTitleLabel stays null.
        if (titleTrans != null)
        {
            mTitleLabel = transform.FindChild("content/LT/topcommes/title").GetComponent<UISprite>();
        }

        UIEventListener.Get(el).onClick = OnClickClose;
        UIEventListener.Get(mBtnAddGold).onClick = OnClickAddCoin;
        UIEventListener.Get(mBtnAddDiamond).onClick = OnClickAddGold;
        // Removed again in Destroy with the same handler.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", GetCoin);
        
        InitInfo();
    }

    private void InitInfo()
    {
        int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();

        mLabelGold.text = IHelp.GetNumFormat(coin);
        mLabelDiamond.text = IHelp.GetNumFormat(gold);
    }


    protected void HideContent()
    {
        mGoldTrans.SetActive(false);
        mDiamondTrans.SetActive(false);
        mTitleTrans.SetActive(false);
    }

    protected void ShowContent()
    {
        mGoldTrans.SetActive(true);
        mDiamondTrans.SetActive(true);
        mTitleTrans.SetActive(true);
    }

    void OnClickAddCoin(GameObject go)
    {
        GoldShopController.getInstance().InitUi();
    }

    void OnClickAddGold(GameObject go)
    {
        DiamondShopController.getInstance().InitUi();
    }

    void GetCoin(object arg)
    {
        InitInfo();
    }

    /// <summary>
    /// Subclasses may override this; the base version closes this UI by its UIPath only while
    /// mTopClose is true.
    /// </summary>
    protected virtual void OnClickClose(GameObject go)
    {
        if (mTopClose)
        {
            UIManager.CloseUI(UIPath);
        }
    }

    /// <summary>
    /// Clears the click handlers and the event subscription before dropping references and calling
    /// the base Destroy.
    /// </summary>
    public override void Destroy()
    {
        UIEventListener.Get(el).onClick = null;
        UIEventListener.Get(mBtnAddGold).onClick = null;
        UIEventListener.Get(mBtnAddDiamond).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", GetCoin);

        el = null;
        mLabelGold = null;
        mBtnAddGold = null;
        mLabelDiamond = null;
        mBtnAddDiamond = null;
        mBtnSetting = null;

        base.Destroy();
    }
}
