/*
 * Shows the reward popup for the upgrade event that UpGradeRewardController supplies, in one of
 * two layouts chosen by the event's gift type. In type 1, content1 has a confirm button that
 * grants the gifts at once. In type 2, content2 shows a price and a shop button that starts a
 * payment, and the gifts are granted only when the pay callback reports the "Update_Charge"
 * product. Both layouts and GetGift parse the same ChargeData.items string into CarbonReward
 * entries, and mGifts always holds the latest parse, which icon clicks index into. Listeners are
 * attached at the end of Init and removed in Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUpGradeReward : UIBase {

    UILabel mLabel;

    /// <summary>
    /// Sale price of the charge entry; it is formatted into the "packagecharge" text shown only in
    /// the shop layout.
    /// </summary>
    float mFCharge;

    UILabel mLNum;
    UILabel mRNum;

    GameObject mCloseBtn;
    GameObject mShopBtn;
    GameObject mConfirm;

    UIPanel mUIPanel;

    UpGradeEventData mEventMode;
    UpGradeData costdata;

    ChargeData mChanrgeData;

    GameObject mContent1;
    GameObject mContent2;

    /// <summary>
    /// Parsed rewards in config order; entry i belongs to the icon child named i, and ClickIconEvnt
    /// relies on that match.
    /// </summary>
    List<CarbonReward> mGifts;

    public UIUpGradeReward()
    {
        
    }

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    void Init()
    {
        // FindChild("content").parent is this transform when content is a direct child; its panel
        // gets a fixed sorting order of 1000 rather than a raised one.
        mUIPanel = transform.FindChild("content").parent.GetComponent<UIPanel>();
        mUIPanel.sortingOrder = 1000;
        mContent1 = transform.FindChild("content/CC/content1").gameObject;
        mContent2 = transform.FindChild("content/CC/content2").gameObject;

        mLabel = transform.FindChild("content/CC/bbg/Label").GetComponent<UILabel>();

        mLNum = mContent1.transform.FindChild("L/num").GetComponent<UILabel>();
        mRNum = mContent1.transform.FindChild("R/num").GetComponent<UILabel>();

        mCloseBtn = transform.FindChild("content/CC/closebtn").gameObject;

        mShopBtn = mContent2.transform.FindChild("btn2").gameObject;
        mConfirm = mContent1.transform.FindChild("btn").gameObject;

        mEventMode = UpGradeRewardController.getInstance().GetUpGradeEvent();

        // Picks the layout; a gift type other than 1 or 2 fills neither content root and leaves
        // both as the prefab set them.
        ChangeType(mEventMode.GetGiftType);

        // Passes the shop button's sprite to LHelp.SetWhiteBlackBtn together with the value of
        // GameConfig.GetWhite().
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mShopBtn.transform.FindChild("Sprite").GetComponent<UISprite>());

        RisEventListener();
    }

    void ChangeType(int flag)
    {
        switch (flag)
        {
            case 1:
                SetConfirm();
                break;
            case 2:
                SetShopInfo();
                break;
        }
    }

    void SetShopInfo()
    {
        mContent1.SetActive(false);
        mContent2.SetActive(true);

        // The charge entry is looked up by the event's gift id, and its items string drives the
        // icons.
        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(mEventMode.GetGiftId);

        string desc = TextItemManager.getInstance().GetText("packagecharge");

        mFCharge = mChanrgeData.sale;

        mLabel.text = string.Format(desc, mFCharge.ToString());

        mGifts = new List<CarbonReward>();

        string gift = mChanrgeData.items;

        // items holds "type,id,num" entries separated by ';'. For example, "2,0,500;3,1001,2"
        // gives a type 2 reward with num 500 and two of item 1001. Every entry needs three integer
        // fields, so an empty entry, such as one left by a trailing ';', makes int.Parse throw.
        string[] str = gift.Split(';');

        foreach (string s in str)
        {
            CarbonReward reward = new CarbonReward();
            string[] giftstr = s.Split(',');
            reward.type = int.Parse(giftstr[0]);
            reward.id = int.Parse(giftstr[1]);
            reward.num = int.Parse(giftstr[2]);
            mGifts.Add(reward);
        }

        int count = mGifts.Count;

        // There are only three slots, children "0" to "2". Rewards past the third are not shown,
        // and slots without a reward are hidden.
        for (int i = 0; i < 3; i++)
        {
            Transform icon = mContent2.transform.FindChild(i.ToString());

            if (i<mGifts.Count)
            {
                AsynTexture texture = icon.transform.FindChild("icon").GetComponent<AsynTexture>();
                UISprite kuang = icon.transform.FindChild("kuang").GetComponent<UISprite>();
                UISprite kuangbg = icon.transform.FindChild("kuangbg").GetComponent<UISprite>();
                Transform star = icon.transform.FindChild("star");
                GameObject effect = icon.transform.FindChild("effect").gameObject;

                UILabel name = icon.transform.FindChild("num").GetComponent<UILabel>();

                CarbonReward reward = mGifts[i];

                Vector3 vec = icon.transform.localPosition;
                // Moves each shown slot by (count-3)*80 on x. With 2 rewards both slots move 80 to
                // the right, with 1 the slot moves 160, and with 3 nothing moves.
                vec.x -= (count-3) * 80;
                icon.transform.localPosition = vec;

                // Type 2 uses the coin icon, a fixed quality-3 frame and hides the effect object.
                // Type 1 uses a fixed quality-6 frame and leaves the effect as the prefab set it.
                if (reward.type == 2)
                {
                    texture.SetData("force/icons/item/coin", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                    star.gameObject.SetActive(false);
                    name.color = LHelp.GetNameColorByQuality(3);
                    name.text = TextItemManager.getInstance().GetText("gold") + reward.num;
                    effect.SetActive(false);
                }
                else if (reward.type == 1)
                {
                    texture.SetData("force/icons/item/gold", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                    star.gameObject.SetActive(false);
                    name.color = LHelp.GetNameColorByQuality(6);
                    name.text = TextItemManager.getInstance().GetText("diamond")+ reward.num;
                }
                else if (reward.type == 3)
                {
                    ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);

                    texture.SetData(data.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                    name.color = LHelp.GetNameColorByQuality(data.quality);
                    name.text = data.name;

                    // Among items, only equipment shows stars, and the star count equals the item
                    // quality.
                    if (data.type == (int)ItemType_Client.Equitment)
                    {
                        int starnum = data.quality;
                        // Activates star children 0 to quality-1; the loop never deactivates any,
                        // so the other stars keep their prefab state.
                        for (int j = 0; j < 5; j++)
                        {
                            if (starnum > j)
                            {
                                star.FindChild(j.ToString()).gameObject.SetActive(true);
                            }
                        }
                        Vector3 pos = star.localPosition;

                        // Moves the star row 10 left for each star missing out of 5; for example,
                        // quality 3 moves it 20 left.
                        pos.x -= (5 - starnum) * 10;

                        star.localPosition = pos;
                        star.gameObject.SetActive(true);
                    }
                    else
                    {
                        star.gameObject.SetActive(false);
                    }

                }
                else if (reward.type == 4)
                {
                    // Heroes always show stars, using the same quality-based count and offset as
                    // equipment.
                    HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);

                    texture.SetData(data.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                    name.color = LHelp.GetNameColorByQuality(data.quality);
                    name.text = data.name;

                    int starnum = data.quality;
                    for (int j = 0; j < 5; j++)
                    {
                        if (starnum > j)
                        {
                            star.FindChild(j.ToString()).gameObject.SetActive(true);
                        }
                    }
                    Vector3 pos = star.localPosition;

                    pos.x -= (5 - starnum) * 10;

                    star.localPosition = pos;
                    star.gameObject.SetActive(true);

                }
                // Every filled slot opens a detail view on click.
                UIEventListener.Get(icon.gameObject).onClick = ClickIconEvnt;
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }
        // The price label belongs to the shop layout only; SetConfirm hides it.
        mLabel.gameObject.SetActive(true);
    }
    void ClickIconEvnt(GameObject go)
    {
        // The clicked slot's name is its number, so it indexes mGifts directly; a GameObject with
        // a non-numeric name would make int.Parse throw.
        int index = int.Parse(go.name);
        CarbonReward reward = mGifts[index];

        // Types 2 and 1 open PropDetail with types 2 and 3 and pass the amount. Items pass their
        // id, going to EquitmentDetail type 4 for equipment and PropDetail type 1 otherwise.
        // Heroes pass their id to HeroDetail type 4.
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
            ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
            if (data.type == (int)ItemType_Client.Equitment)
            {
                EquitmentDetailController.getInstance().SetType(4);
                EquitmentDetailController.getInstance().SetData(data.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType(1);
                PropDetailController.getInstance().SetData(data.id);
                PropDetailController.getInstance().InitUi();
            }
        }
        else if (reward.type == 4)
        {
            HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(data.id);
            HeroDetailController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Free layout. It parses and fills slots exactly as SetShopInfo does, but on content1 and with
    /// the price label hidden.
    /// </summary>
    void SetConfirm()
    {
        mContent1.SetActive(true);
        mContent2.SetActive(false);

        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(mEventMode.GetGiftId);

        mGifts = new List<CarbonReward>();

        string gift = mChanrgeData.items;

        string[] str = gift.Split(';');

        foreach(string s in str)
        {
            CarbonReward reward = new CarbonReward();
            string[] giftstr = s.Split(',');
            reward.type = int.Parse(giftstr[0]);
            reward.id = int.Parse(giftstr[1]);
            reward.num = int.Parse(giftstr[2]);
            mGifts.Add(reward);
        }

        int count = mGifts.Count;

        for (int i = 0; i < 3; i++)
        {
            Transform icon = mContent1.transform.FindChild(i.ToString());

            if (i<mGifts.Count)
            {
                AsynTexture texture = icon.transform.FindChild("icon").GetComponent<AsynTexture>();
                UISprite kuang = icon.transform.FindChild("kuang").GetComponent<UISprite>();
                UISprite kuangbg = icon.transform.FindChild("kuangbg").GetComponent<UISprite>();
                Transform star = icon.transform.FindChild("star");
                GameObject effect = icon.transform.FindChild("effect").gameObject;

                UILabel name = icon.transform.FindChild("num").GetComponent<UILabel>();

                CarbonReward reward = mGifts[i];

                Vector3 vec = icon.transform.localPosition;
                // Same centering shift as in the shop layout: (count-3)*80 on x.
                vec.x -= (count - 3) * 80;
                icon.transform.localPosition = vec;

                if (reward.type == 2)
                {
                    texture.SetData("force/icons/item/coin", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                    star.gameObject.SetActive(false);
                    name.color = LHelp.GetNameColorByQuality(3);
                    name.text = TextItemManager.getInstance().GetText("gold") + reward.num;
                    effect.SetActive(false);
                }
                else if (reward.type == 1)
                {
                    texture.SetData("force/icons/item/gold", Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                    star.gameObject.SetActive(false);
                    name.color = LHelp.GetNameColorByQuality(6);
                    name.text = TextItemManager.getInstance().GetText("diamond") + reward.num;
                }
                else if (reward.type == 3)
                {
                    ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);

                    texture.SetData(data.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                    name.color = LHelp.GetNameColorByQuality(data.quality);
                    name.text = data.name;

                    if (data.type == (int)ItemType_Client.Equitment)
                    {
                        int starnum = data.quality;
                        for (int j = 0; j < 5; j++)
                        {
                            if (starnum > j)
                            {
                                star.FindChild(j.ToString()).gameObject.SetActive(true);
                            }
                        }
                        Vector3 pos = star.localPosition;

                        pos.x -= (5 - starnum) * 10;

                        star.localPosition = pos;
                        star.gameObject.SetActive(true);
                    }
                    else
                    {
                        star.gameObject.SetActive(false);
                    }
                   
                }
                else if (reward.type == 4)
                {
                    HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);

                    texture.SetData(data.icon, Vector3.one);
                    kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                    kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                    name.color = LHelp.GetNameColorByQuality(data.quality);
                    name.text = data.name;

                    int starnum = data.quality;
                    for (int j = 0; j < 5; j++)
                    {
                        if (starnum>j)
                        {
                            star.FindChild(j.ToString()).gameObject.SetActive(true);
                        }
                    }
                    Vector3 pos = star.localPosition;
                    pos.x -= (5 - starnum) * 10;
                    star.localPosition = pos;
                    star.gameObject.SetActive(true);
                    
                }
                UIEventListener.Get(icon.gameObject).onClick = ClickIconEvnt;
            }
            else
            {
                icon.gameObject.SetActive(false);
            }
        }

        // Hidden here because nothing is paid in this layout.
        mLabel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Besides the buttons, registers a global pay callback. The dispatcher keeps that registration
    /// until RemoveListener runs in Destroy.
    /// </summary>
    void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
        UIEventListener.Get(mShopBtn.gameObject).onClick = ShopBtn;
        UIEventListener.Get(mConfirm.gameObject).onClick = ConfirmBtn;

        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
        UIEventListener.Get(mShopBtn.gameObject).onClick = null;
        UIEventListener.Get(mConfirm.gameObject).onClick = null;

        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// Only starts the "Update_Charge" payment. Nothing is granted here; the gifts are granted in
    /// OnPayCallBack once a matching id arrives.
    /// </summary>
    void ShopBtn(GameObject go)
    {
        mConfirm.transform.FindChild("Sprite").GetComponent<UIPlaySound>().enabled = true;
        DXIGame.Pay("Update_Charge");
    }

    void OnPayCallBack(object obj)
    {
        // The event payload is cast to string, so a payload of any other type throws
        // InvalidCastException.
        string id = (string)obj;
        // Callbacks for other product ids are ignored, so payments started elsewhere do not grant
        // these gifts.
        if (IAPPropID.IDContrains("Update_Charge", id))
        {
            GetGift();
            UpGradeRewardController.getInstance().CloseRewardUI();
        }

    }

    /// <summary>
    /// Free path: asks the controller to close the popup and grants the gifts.
    /// </summary>
    void ConfirmBtn(GameObject go)
    {
        mConfirm.transform.FindChild("Sprite").GetComponent<UIPlaySound>().enabled = true;
        UpGradeRewardController.getInstance().CloseRewardUI();
        GetGift();
    }

    /// <summary>
    /// Re-parses the charge entry before granting, so the result does not depend on which layout
    /// filled mGifts earlier.
    /// </summary>
    void GetGift()
    {
        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(mEventMode.GetGiftId);

        mGifts = new List<CarbonReward>();

        string gift = mChanrgeData.items;

        string[] str = gift.Split(';');

        foreach (string s in str)
        {
            CarbonReward reward = new CarbonReward();
            string[] giftstr = s.Split(',');
            reward.type = int.Parse(giftstr[0]);
            reward.id = int.Parse(giftstr[1]);
            reward.num = int.Parse(giftstr[2]);
            mGifts.Add(reward);
        }

        int count = mGifts.Count;

        // Unlike the slot loops, which stop at three, this loop grants every parsed reward.
        for(int i = 0;i<count;i++)
        {
            CarbonReward data = mGifts[i];
            string name = string.Empty;
            // Type 2 goes to AddCoin and BonusCoin, and type 1 to AddGold and BonusDiamond. Type 3
            // adds num copies of item id. Type 4 adds hero id once and ignores num. Type 5 grants
            // nothing, and its hint gets an empty name.
            if (data.type == 2)
            {
                ServiceManager.AddCoin(data.num);

                CSharpRoot.Instance.BonusCoin(data.num);
                name = string.Format(TextItemManager.getInstance().GetText("coin_formation"), data.num);
            }
            else if (data.type == 1)
            {
                ServiceManager.AddGold(data.num);
                CSharpRoot.Instance.BonusDiamond(data.num);
                name = string.Format(TextItemManager.getInstance().GetText("gold_formation"), data.num);
            }
            else if (data.type == 3)
            {
                ServiceManager.AddItem(data.id, data.num);
                ItemsData data1 = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.id);
                name = data1.name;
            }
            else if (data.type == 4)
            {
                ServiceManager.AddNPC(data.id);
                HeroData data1 = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.id);
                name = data1.name;
            }
            else if (data.type == 5)
            {

            }
            string name1 = TextItemManager.getInstance().GetText("lottery_hint_get_hint");

            name1 = string.Format(name1, name);

            // Spaces the hints 0.4 apart per reward, so the first gets delay 0 and the third gets
            // 0.8.
            MsgHintController.getInstance().DelayHint(name1,0.4f*i);
        }
            
    }

    /// <summary>
    /// Closing the free layout still grants the gifts through ConfirmBtn; closing the shop layout
    /// only closes, without paying.
    /// </summary>
    void CloseBtn(GameObject go)
    {
        if (mEventMode.GetGiftType == 1)
        {
            ConfirmBtn(null);
        }
        else if(mEventMode.GetGiftType == 2)
        {
            UpGradeRewardController.getInstance().CloseRewardUI();
        }
    }

    /// <summary>
    /// Removes the listeners, including the global pay callback, before the base teardown.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        base.Destroy();
    }

}
