/*
 * Builds and runs one gift-pack panel. CreateItem binds a pack id to a prefab root. Init looks up
 * the root's named child widgets and the pack's charge and shop config, fills them in, hides the
 * root and subscribes to the buy button and the global pay callback. A purchase goes through
 * BuyBtn, DXIGame.Pay, Event_PayCallBack and then Confirm. Confirm grants each reward, records one
 * purchase under the pack id and refreshes the label that shows how many purchases remain. Destroy
 * must be called to drop the pay listener, because each instance registers its own.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特价礼包界面右侧一个礼包的信息：礼包内容、价格、限购次数和购买
/// </summary>
public class GiftInfoItem
{
    public GameObject root;

    private int mData;                   // 礼包id（charge_conf和chargeshop_conf共用）
    private ChargeData mChargeData;      // 礼包内容和价格
    private ChargeShopData mShopData;    // 礼包名、限购次数、计费点
    /// <summary>
    /// Rewards parsed from the charge config's items string, in order; the child of the items node
    /// named i shows element i.
    /// </summary>
    private List<CarbonReward> mGifts;

    private UILabel mName;
    private AsynTexture mPic;
    private Transform mItems;
    private UILabel mPrice;
    private UILabel mLimit;
    private GameObject mBuyBtn;

    public GiftInfoItem()
    {

    }

    /// <summary>
    /// This is the only place where mData and root are set before Init, which needs both.
    /// </summary>
    public static GiftInfoItem CreateItem(int _data, GameObject _root)
    {
        GiftInfoItem item = new GiftInfoItem();
        item.mData = _data;
        item.root = _root;
        item.Init();
        return item;
    }

    private void Init()
    {
        mName = root.transform.FindChild("name").GetComponent<UILabel>();
        mPic = root.transform.FindChild("pic").GetComponent<AsynTexture>();
        mItems = root.transform.FindChild("items");
        mPrice = root.transform.FindChild("price").GetComponent<UILabel>();
        mLimit = root.transform.FindChild("limit").GetComponent<UILabel>();
        mBuyBtn = root.transform.FindChild("btn").gameObject;

        // Both lookups use the same id; if either returns null, SetData throws when it reads it.
        mChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(mData);
        mShopData = ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(mData);
        mGifts = new List<CarbonReward>();

        SetData();
        // 默认隐藏，选中标签时显示
        root.SetActive(false);
        RisEventListener();
    }

    private void SetData()
    {
        mName.text = mShopData.name;
        mPic.SetData(mChargeData.giftpic, Vector3.one);
        mPrice.text = string.Format(TextItemManager.getInstance().GetText("packagecharge"), mChargeData.sale);

        // items is parsed as "type,id,num" entries separated by ';'. For example,
        // "2,0,500;3,1001,2" yields 500 coins and two of item 1001. A malformed entry throws.
        string[] arrs = mChargeData.items.Split(';');
        for (int i = 0; i < arrs.Length; i++)
        {
            string[] strs = arrs[i].Split(',');
            CarbonReward reward = new CarbonReward();
            reward.type = int.Parse(strs[0]);
            reward.id = int.Parse(strs[1]);
            reward.num = int.Parse(strs[2]);
            mGifts.Add(reward);
        }

        // Slots are found by the child names "0", "1" and so on, so a child with any other name is
        // skipped. Slots beyond the reward count are hidden, and rewards beyond the slot count are
        // not shown.
        for (int i = 0; i < mItems.childCount; i++)
        {
            Transform item = mItems.FindChild(i.ToString());
            if (item == null)
            {
                continue;
            }
            if (i >= mGifts.Count)
            {
                item.gameObject.SetActive(false);
                continue;
            }
            item.gameObject.SetActive(true);
            SetRewardItem(item, mGifts[i]);
            // The slot's name is also the index that ClickIconEvent uses to find its reward.
            UIEventListener.Get(item.gameObject).onClick = ClickIconEvent;
        }
        FreshLimit();
    }

    // 礼包内的一个物品
    private void SetRewardItem(Transform item, CarbonReward reward)
    {
        AsynTexture icon = item.FindChild("icon").GetComponent<AsynTexture>();
        UISprite frame = item.FindChild("frame").GetComponent<UISprite>();
        UILabel num = item.FindChild("num").GetComponent<UILabel>();
        num.text = reward.num + string.Empty;
        // The icon is cleared first, so an unknown reward type shows no picture; in that case the
        // frame keeps its previous sprite.
        icon.ClearData();
        if (reward.type == 2)//金币
        {
            icon.SetData("force/icons/item/coin", Vector3.one);
            frame.spriteName = LHelp.GetFrameSpriteNameByQuality(2);
        }
        else if (reward.type == 1)//钻石
        {
            icon.SetData("force/icons/item/gold", Vector3.one);
            frame.spriteName = LHelp.GetFrameSpriteNameByQuality(5);
        }
        else if (reward.type == 3)//道具
        {
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
            icon.SetData(itemData.icon, Vector3.one);
            frame.spriteName = LHelp.GetFrameSpriteNameByQuality(itemData.quality);
        }
        else if (reward.type == 4)//英雄
        {
            HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);
            icon.SetData(heroData.icon, Vector3.one);
            frame.spriteName = LHelp.GetFrameSpriteNameByQuality(heroData.quality);
        }
    }

    // 剩余的限购次数
    private void FreshLimit()
    {
        // Counts how many times this pack id appears in the role's purchase list; Confirm adds one
        // entry for each purchase.
        int bought = 0;
        List<string> shops = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
        if (shops != null)
        {
            for (int i = 0; i < shops.Count; i++)
            {
                if (shops[i] == mData.ToString())
                {
                    bought++;
                }
            }
        }
        // Clamped at zero; for example, a limit of 3 with 5 recorded purchases shows 0.
        int left = Mathf.Max(mShopData.Ipurchnum - bought, 0);
        mLimit.text = string.Format(TextItemManager.getInstance().GetText("giftshop_limit"), left);
    }

    #region 事件相关
    private void RisEventListener()
    {
        UIEventListener.Get(mBuyBtn).onClick = BuyBtn;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mBuyBtn).onClick = null;
        for (int i = 0; i < mItems.childCount; i++)
        {
            UIEventListener.Get(mItems.GetChild(i).gameObject).onClick = null;
        }
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void BuyBtn(GameObject go)
    {
        // If the role's check returns false, the over-limit hint is shown with the limit and no
        // payment starts.
        if (!ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount(mData.ToString(), mShopData.Ipurchnum))
        {
            string text = TextItemManager.getInstance().GetText("giftshop_overcount");
            MsgHintController.getInstance().Hint(string.Format(text, mShopData.Ipurchnum));
            return;
        }
        DXIGame.Pay(mShopData.payid);
    }

    /// <summary>
    /// Each panel receives every pay callback and confirms only when IAPPropID.IDContrains accepts
    /// its own payid against the returned id.
    /// </summary>
    private void OnPayCallBack(object obj)
    {
        string id = (string)obj;
        if (IAPPropID.IDContrains(mShopData.payid, id))
        {
            Confirm();
        }
    }

    // 支付成功：发放礼包内的物品并记录限购
    private void Confirm()
    {
        for (int i = 0; i < mGifts.Count; i++)
        {
            CarbonReward reward = mGifts[i];
            ServiceManager.ServiceScene.GetMainRole().GetGift(reward);
            string info = string.Empty;
            if (reward.type == 2)
            {
                info = string.Format(TextItemManager.getInstance().GetText("coin_formation"), reward.num);
            }
            else if (reward.type == 1)
            {
                info = string.Format(TextItemManager.getInstance().GetText("gold_formation"), reward.num);
            }
            else if (reward.type == 3)
            {
                info = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id).name;
            }
            else if (reward.type == 4)
            {
                info = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id).name;
            }
            string hint = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            // Hints are staggered 0.4 seconds apart, so three rewards appear at 0, 0.4 and 0.8
            // seconds.
            MsgHintController.getInstance().DelayHint(string.Format(hint, info), 0.4f * i);
        }
        // The purchase is recorded after the grants and before FreshLimit, so the refreshed label
        // already counts it.
        ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(mData.ToString());
        FreshLimit();
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UserUserBuyGift", null);
    }

    // 查看礼包内物品的详细信息
    private void ClickIconEvent(GameObject go)
    {
        // The handler is only attached to slots named by an index below mGifts.Count, which keeps
        // this lookup in range.
        CarbonReward reward = mGifts[int.Parse(go.name)];
        if (reward.type == 2)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(reward.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (reward.type == 1)
        {
            PropDetailController.getInstance().SetType(3);
            PropDetailController.getInstance().SetData(reward.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (reward.type == 3)
        {
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
            // Items of type 2 (equipment in item_conf) open the equipment detail; all other items
            // open the prop detail.
            if (itemData.type == 2)
            {
                EquitmentDetailController.getInstance().SetType(4);
                EquitmentDetailController.getInstance().SetData(itemData.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType(1);
                PropDetailController.getInstance().SetData(itemData.id);
                PropDetailController.getInstance().InitUi();
            }
        }
        else if (reward.type == 4)
        {
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(reward.id);
            HeroDetailController.getInstance().InitUi();
        }
    }
    #endregion

    public void Activetrue()
    {
        root.SetActive(true);
    }

    public void Activefalse()
    {
        root.SetActive(false);
    }

    public void Destroy()
    {
        // Listeners are removed first, while mBuyBtn and mItems are still set, because
        // RemoveListener uses both.
        RemoveListener();
        GameObjectTool.Destroy(root);
        root = null;
        mChargeData = null;
        mShopData = null;
        mGifts.Clear();
        mGifts = null;
        mName = null;
        mPic = null;
        mItems = null;
        mPrice = null;
        mLimit = null;
        mBuyBtn = null;
    }
}
