/*
 * One recommended entry in the points shop. CreateRecommend builds it from a config id and
 * drag-item layout data, and Init fills the cloned view. The view shows icon, name, quality
 * background, up to six stars, price, count and a hot mark, using hero data when the shop type is
 * 4 and item data otherwise. Pressing buy checks lab points, then opens a confirm box for heroes
 * or a quantity box for items. The confirm callbacks check and deduct points again, grant the hero
 * or items, run task checks and dispatch Event_ChangeIntegral. Clicking the icon opens a hero,
 * equipment or prop detail view.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 积分商店推荐页的一个商品（integral_conf）：用试炼积分购买英雄或物品
/// </summary>
public class IntegralShopRecommend : UIDragItem
{
    /// <summary>
    /// One id serves as the shop config key and also as the hero or item id.
    /// </summary>
    private int data;

    private IntegralShopsData shopsdata;

    private AsynTexture mIcon;

    private UILabel mName;

    private UISprite mCenterbg;

    private UILabel mNum;

    private UILabel mIntegral;

    private GameObject mHot;

    private List<GameObject> mStars;

    private GameObject mShopBtn;

    private GameObject mShopBtnOff;

    public static IntegralShopRecommend CreateRecommend(int _data, DragItemData _Parameter)
    {
        IntegralShopRecommend recommend = new IntegralShopRecommend();
        // data is assigned before CreatDragItem, so it is already set if that call leads to Init.
        recommend.data = _data;
        recommend.CreatDragItem(_Parameter);
        return recommend;
    }

    public override void Init()
    {
        base.Init();
        this.mIcon = this.ef.FindChild("content/head/icon").GetComponent<AsynTexture>();
        this.mName = this.ef.FindChild("content/kuangbg/name").GetComponent<UILabel>();
        this.mCenterbg = this.ef.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
        this.mNum = this.ef.FindChild("content/num").GetComponent<UILabel>();
        this.mIntegral = this.ef.FindChild("content/btn/integralnum").GetComponent<UILabel>();
        this.mHot = this.ef.FindChild("content/hot").gameObject;
        this.mShopBtn = this.ef.FindChild("content/btn").gameObject;
        this.mShopBtnOff = this.ef.FindChild("content/btnoff").gameObject;
        this.mStars = new List<GameObject>();
        // The prefab must contain star1 through star6 under content/stars.
        for (int i = 1; i <= 6; i++)
        {
            this.mStars.Add(this.ef.FindChild("content/stars/star" + i).gameObject);
        }

        this.shopsdata = ConfigManager.Instance.IntegralShopClass.getShopsData(this.data);
        // The buy button starts visible; for heroes, IsHaveHero may switch to the disabled
        // variant.
        this.mShopBtn.SetActive(true);
        this.mShopBtnOff.SetActive(false);
        this.mHot.SetActive(this.shopsdata.hot == 1);
        this.mIntegral.text = this.shopsdata.integral + string.Empty;
        this.mNum.text = "x" + this.shopsdata.num;

        // The value is replaced in both branches and sets both the background sprite and the star
        // count.
        int quality = 1;
        this.mIcon.ClearData();
        if (this.shopsdata.type == 4)
        {
            HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(this.data);
            this.mIcon.SetData(heroData.icon, Vector3.one);
            this.mName.text = heroData.name;
            quality = heroData.quality;
            this.IsHaveHero();
        }
        else
        {
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(this.data);
            this.mIcon.SetData(itemData.icon, Vector3.one);
            this.mName.text = itemData.name;
            quality = itemData.quality;
        }
        this.mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
        this.ShowStar(quality);
        this.RisEventListener();
    }

    private void ShowStar(int starnum)
    {
        for (int i = 0; i < this.mStars.Count; i++)
        {
            // For example, quality 3 shows star1 to star3. Quality 6 or higher shows all six, and
            // 0 or lower shows none.
            this.mStars[i].SetActive(i < starnum);
        }
    }

    //英雄只能拥有一个
    private void IsHaveHero()
    {
        List<NpcObject> npcs = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        for (int i = 0; i < npcs.Count; i++)
        {
            // Any owned NPC with this id switches the button to its disabled variant.
            if (npcs[i].npcId == this.data)
            {
                this.mShopBtn.SetActive(false);
                this.mShopBtnOff.SetActive(true);
            }
        }
    }

    private void RisEventListener()
    {
        UIEventListener.Get(this.mShopBtn).onClick = new UIEventListener.VoidDelegate(this.ShopBtn);
        UIEventListener.Get(this.mIcon.gameObject).onClick = new UIEventListener.VoidDelegate(this.OpenInfo);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(this.mShopBtn).onClick = null;
        UIEventListener.Get(this.mIcon.gameObject).onClick = null;
    }

    private void ShopBtn(GameObject go)
    {
        int point = ServiceManager.ServiceScene.GetMainRole().GetLabPoint();
        // This early check only avoids opening a dialog that cannot succeed; CostIntegral checks
        // again at confirm time.
        if (this.shopsdata.integral > point)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("integral_notenough"));
            return;
        }

        if (this.shopsdata.type == 4)
        {
            string name = ConfigManager.Instance.HeroConfigClass.GetHeroData(this.data).name;
            string text = TextItemManager.getInstance().GetText("integral_confirmshop");
            // The text gets the price as {0} and the hero name as {1}; confirming calls
            // heroconfirm, and cancel does nothing.
            MsgBoxController.getInstance().SetContent(string.Format(text, this.shopsdata.integral, name), new VoidDelegate(this.heroconfirm), new VoidDelegate(this.cancel));
            MsgBoxController.getInstance().InitUI();
        }
        else
        {
            // itemconfirm receives the chosen quantity as its second argument.
            IntegralMsgBuyController.getInstance().SetContent(this.data, 0, new IntIntDelegate(this.itemconfirm), new VoidDelegate(this.cancel));
            IntegralMsgBuyController.getInstance().InitUI();
        }
    }

    //购买英雄
    private void heroconfirm()
    {
        // Points are deducted before AddNPC, so a failed check grants nothing and shows the
        // not-enough hint.
        if (!this.CostIntegral(this.shopsdata.integral))
        {
            return;
        }
        ServiceManager.AddNPC(this.data);
        ServiceManager.CheckUserTask(ETaskType.HERO_QUILITY);
        // OnDestroy nulls mShopBtn, so this skips the button update if the view is gone by the
        // time the box is confirmed.
        if (this.mShopBtn != null)
        {
            this.mShopBtn.SetActive(false);
            this.mShopBtnOff.SetActive(true);
        }
        this.BuySuccess();
    }

    //购买物品，num为购买份数
    private void itemconfirm(int id, int num)
    {
        // For example, a price of 50 with num 3 costs 150 points and grants shopsdata.num × 3
        // items.
        if (!this.CostIntegral(this.shopsdata.integral * num))
        {
            return;
        }
        ServiceManager.AddItem(this.data, this.shopsdata.num * num);
        // Tabs 2 and 4 trigger different task checks; other tabs trigger none.
        if (this.shopsdata.tab == 2)
        {
            ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
        }
        else if (this.shopsdata.tab == 4)
        {
            ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
        }
        this.BuySuccess();
    }

    private bool CostIntegral(int cost)
    {
        int point = ServiceManager.ServiceScene.GetMainRole().GetLabPoint();
        if (cost > point)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("integral_notenough"));
            return false;
        }
        // Deducts by adding the negative cost.
        ServiceManager.ServiceScene.GetMainRole().AddLabPoint(-cost);
        return true;
    }

    private void BuySuccess()
    {
        MsgHintController.getInstance().ShopHint(TextItemManager.getInstance().GetText("Shoppingwin"));
        IntegralShopController.getInstance().PlayBuySuccessedSound();
        // The event name is a literal here and not one of the IClientEventID constants.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChangeIntegral", null);
    }

    private void cancel()
    {
    }

    private void OpenInfo(GameObject go)
    {
        // Shop type 4 opens hero detail in mode 4. Otherwise, item type 2 opens equipment detail
        // in mode 4, and any other item opens prop detail in mode 1.
        if (this.shopsdata.type == 4)
        {
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(this.data);
            HeroDetailController.getInstance().InitUi();
            return;
        }

        ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(this.data);
        if (itemData.type == 2)
        {
            EquitmentDetailController.getInstance().SetType(4);
            EquitmentDetailController.getInstance().SetData(this.data);
            EquitmentDetailController.getInstance().InitUi();
        }
        else
        {
            PropDetailController.getInstance().SetType(1);
            PropDetailController.getInstance().SetData(this.data);
            PropDetailController.getInstance().InitUi();
        }
    }

    public override void OnDestroy()
    {
        // The cleared fields are set only in Init, so they are released only when the view was
        // spawned.
        if (this.isSpawn)
        {
            this.RemoveListener();
            this.mIcon = null;
            this.mName = null;
            this.mNum = null;
            this.mIntegral = null;
            this.mStars.Clear();
            this.mStars = null;
            this.mShopBtn = null;
            this.mShopBtnOff = null;
        }
        base.OnDestroy();
    }
}
