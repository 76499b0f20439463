/*
 * Builds one partner card in the partner shop and handles buying that partner. CreatePartnerItem
 * stores the id in data first, because Init uses data to look up both the shop entry and the
 * partner (occ) entry under that same id. Init binds the child widgets and fills in the icon,
 * name, stars, hot tag and price. It then swaps to the disabled button if the role already owns
 * the partner, and hooks the listeners. Changecolor reruns the affordability check on each main
 * property event, ShopBtn turns a click into a confirm, top-up or hint dialog, and OnDestroy
 * unhooks everything for spawned items.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPartner : UIDragItem
{
    private AsynTexture mIcon;
    private UILabel mName;
    private List<GameObject> mStars;
    private UISprite mSalepic;
    private UILabel mSalenum;
    private GameObject mShopBtn;
    private GameObject mShopBtnOff;
    private GameObject mHot;
    /// <summary>
    /// Id shared by the shop config and the occ config; set by CreatePartnerItem before the item is
    /// built.
    /// </summary>
    private int data;

    /// <summary>
    /// Used instead of a constructor: data is assigned before CreatDragItem so it is already set if
    /// that call leads into Init, which reads it.
    /// </summary>
    public static ShopPartner CreatePartnerItem(int _data, DragItemData _parameter)
    {
        ShopPartner newItem = new ShopPartner();
        newItem.data = _data;
        newItem.CreatDragItem(_parameter);
        return newItem;   
    }

    public override void Init()
    {
        base.Init();
        mIcon = ef.FindChild("content/head/icon").GetComponent<AsynTexture>();
        mName = ef.FindChild("content/kuangbg/bg1/name").GetComponent<UILabel>();
        mSalepic = ef.FindChild("content/btn/bg2").GetComponent<UISprite>();
        mSalenum = ef.FindChild("content/btn/goldnum").GetComponent<UILabel>();       
        mShopBtn = ef.FindChild("content/btn").gameObject;
        mShopBtnOff = ef.FindChild("content/btnoff").gameObject;
        mHot = ef.FindChild("content/hot").gameObject;
        mStars = new List<GameObject>();
        // Six star objects in display order; ShowStar turns on the first N, so the list order must
        // stay star1 to star6.
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        // Start in the buyable state; IsHave below switches to the off button if the partner is
        // already owned.
        mShopBtn.SetActive(true);
        mShopBtnOff.SetActive(false);
       
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(data);
        mIcon.SetData(occdata.modelicon, Vector3.one);       
        mName.text = occdata.name;
        
        if (shopdata.hot == 1)
        {
            mHot.SetActive(true);
        }
         // A coin price of 0 means the partner is priced in gold and shown with the diamond
         // sprite; otherwise the coin price is shown. Only the unaffordable case is styled here
         // (red label, black button tint); Changecolor later sets both the affordable and
         // unaffordable colours.
         if (shopdata.coin + "" == "0")
        {
            int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
            if (gold < shopdata.gold)
            {
                mSalenum.color = Color.red;
                mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            }
            mSalepic.spriteName = "diamond";
            mSalenum.text = shopdata.gold + "";
        }
        else
        {
            int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
            if (coin < shopdata.coin)
            {
                mSalenum.color = Color.red;
                mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            }
            mSalepic.spriteName = "gold";
            mSalenum.text = shopdata.coin + "";
        }

        int occquality = occdata.quality;
        ShowStar(occquality);
        IsHave();
        RisEventListener();
        }

    /// <summary>
    /// Activates stars 0 to starnum - 1 and switches none off. Example: quality 4 lights star1 to
    /// star4.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Listener for Event_MainPropertyChange: rereads gold and coin so the price turns red with a
    /// black button when the role can no longer pay, or yellow with the button tint restored when
    /// it can. Uses the same coin == 0 rule as Init to pick which currency to test.
    /// </summary>
    private void Changecolor(object obj)
    {
        int origingold = ServiceManager.ServiceScene.GetMainRole().GetGold();
        int origincoin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        if (shopdata.coin == 0)
        {
            if (origingold < shopdata.gold)
            {
                mSalenum.color = Color.red;
                mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            }
            else
            {
                mSalenum.color = Color.yellow;
                mShopBtn.GetComponent<UISprite>().color = new Color(255.0f, 255.0f, 255.0f);
            }
        }
        else
        {
            if (origincoin < shopdata.coin)
            {
                mSalenum.color = Color.red;
                mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
            }
            else
            {
                mSalenum.color = Color.yellow;
                mShopBtn.GetComponent<UISprite>().color = new Color(255.0f, 255.0f, 255.0f);
            }
        }   
    }

    /// <summary>
    /// Scans the owned occ ids; any match hides the buy button and shows the off one, so the card
    /// no longer accepts purchase clicks.
    /// </summary>
    private void IsHave()
    {
        List<int> occs = ServiceManager.ServiceScene.GetMainRole().GetOccs();
        for (int i = 0; i < occs.Count; i++)
        {
            if (occs[i] == data)
            {
                mShopBtn.SetActive(false);
                mShopBtnOff.SetActive(true);
            }
        } 
    }

	private void RisEventListener()
    {
        // Hooked after the widgets are bound, since the callbacks read them; RemoveListener undoes
        // all three.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", Changecolor);
        UIEventListener.Get(mShopBtn).onClick = ShopBtn;
        UIEventListener.Get(mIcon.gameObject).onClick = OpenInfo;

    }


    private void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", Changecolor);
        UIEventListener.Get(mShopBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    /// <summary>
    /// Checks run in a fixed order: ownership, then both prices together, then coin before gold.
    /// Example: with 50 coin owned and a coin price of 80, the notenoughgold text opens with
    /// coinshop as the confirm action; if both currencies are short, the coin message wins because
    /// it is tested first.
    /// </summary>
    void ShopBtn(GameObject go)
    {
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        int origincoin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int origingold = ServiceManager.ServiceScene.GetMainRole().GetGold();
        if (ServiceManager.ServiceScene.GetMainRole().HasOcc(data))
		{
			MsgHintController.getInstance().Hint("已经拥有该伙伴了");
			return;
		}
        if (shopdata.coin <= origincoin && shopdata.gold <= origingold)
        {
			string str = TextItemManager.getInstance().GetText("confirmshop");
            MsgBoxController.getInstance().SetContent(str,confirm,cancel);
            MsgBoxController.getInstance().InitUI();
        }
        else if (shopdata.coin > origincoin)
        {
			string str1 = TextItemManager.getInstance().GetText("notenoughgold");
            MsgBoxController.getInstance().SetContent(str1,coinshop,cancel);
            MsgBoxController.getInstance().InitUI();
        }
        else if (shopdata.gold > origingold)
        {
			 string str2 = TextItemManager.getInstance().GetText("notenoughdiamond");
            MsgBoxController.getInstance().SetContent(str2,goldshop,cancel);
            MsgBoxController.getInstance().InitUI();
        }
    }

    /// <summary>
    /// Reached only from the confirm dialog that ShopBtn opens after its funds check. Deducts both
    /// prices by passing their negatives to AddCoin and AddGold, registers the partner through
    /// ServiceManager.AddOcc, and swaps to the off button so this card cannot start a second
    /// purchase.
    /// </summary>
    private void confirm()
    {
        string tianjianghuode = TextItemManager.getInstance().GetText("Shoppingwin");
        MsgHintController.getInstance().ShopHint(tianjianghuode);
        mShopBtn.SetActive(false);
        mShopBtnOff.SetActive(true);
        ShopsData shopdata = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
        ServiceManager.ServiceScene.GetMainRole().AddCoin(-shopdata.coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(-shopdata.gold);
        ServiceManager.AddOcc(data);
        ShopController.getInstance().PlayBuySuccessedSound();
    
    }

    /// <summary>
    /// Opens the coin top-up path chosen by GameConfig: type 1 opens NotDiamondshopController with
    /// type 2, type 2 opens GoldShopController, and any other value does nothing.
    /// </summary>
    private void coinshop()
    {
        if (GameConfig.GetChargeCoinType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(2);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeCoinType() == 2)
        {
            GoldShopController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Opens the diamond top-up path: type 1 opens NotDiamondshopController with type 1, type 2
    /// opens DiamondShopController, and any other value does nothing.
    /// </summary>
    private void goldshop()
    {
        if (GameConfig.GetChargeDiamondType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(1);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeDiamondType() == 2)
        {
            DiamondShopController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Cancel callback for every dialog on this card; closing needs no extra work here.
    /// </summary>
    private void cancel()
    {
     
    }

    private void OpenInfo(GameObject go)
    {
        PartnerDetailController.getInstance().SetData(data);
        PartnerDetailController.getInstance().InitUi();
    }
    /// <summary>
    /// Cleanup runs only when isSpawn is set. The Changecolor listener must be removed, because a
    /// later Event_MainPropertyChange would otherwise call into a card whose widget fields have
    /// just been set to null.
    /// </summary>
    public override void OnDestroy()
    {
        if (isSpawn)
        {
            RemoveListener();
            mIcon = null;
            mName = null;
            mSalepic = null;
            mSalenum = null;
            mStars.Clear();
            mStars = null;
            mShopBtn = null;
        }
        base.OnDestroy();
    }
}
