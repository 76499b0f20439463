/// <summary>
/// A hero slot on the team formation screen. CreatItem sets the slot position and root object and
/// loads that position's gift config row before Init wires click handlers on the icon, gift picture
/// and add picture. SetData shows the hero's quality frame and icon when the slot holds an
/// NpcObject. An empty slot shows either the add picture or the gift picture with a hint. Clicks
/// either dispatch "ShowCard" or "ChangeHeroData" with the position to TeamFormationController, or
/// open one of the shop controllers, and OnDestroy clears the handlers before base teardown.
/// </summary>
public class HeroFormationItem:FormationItem
{
    TeamGiftData gift;
    
    public HeroFormationItem()
    {
        
    }
    public static HeroFormationItem CreatItem(int _position, UnityEngine.GameObject _root)
    {
        HeroFormationItem item = new HeroFormationItem();
        item.Position = _position;
        item.root = _root;
        // The gift row is keyed by slot position and is loaded before Init, so its iconpath and
        // clicktype are ready for SetData and ShowGiftShop.
        item.gift = ConfigManager.Instance.TeamGiftConfigClass.GetData(_position);
        item.Init();
        return item;
    }
    public override void SetData(object _data)
    {
        // The branches below read the inherited data field after the base call has run.
        base.SetData(_data);
        if (data != null) {
            // An occupied slot must hold an NpcObject whose npcId keys the hero config; frame,
            // frame back and icon all follow that hero's quality.
            NpcObject obj = data as NpcObject;
            int npcId = obj.npcId;
             HeroData o = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcId);
             mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(o.quality);
             mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(o.quality);
             mIcon.ClearData();
             mIcon.SetData(o.icon, UnityEngine.Vector3.one);
             this.mIcon.gameObject.SetActive(true);
             addpic.SetActive(false);
            this.mModelPic.gameObject.SetActive(false);
            this.mHint.gameObject.SetActive(false);
        } else {
            this.mIcon.gameObject.SetActive(false);
            // Empty slot: the add picture shows when the main role has unplaced NPCs or
            // GetChargeBtn(1,3) is false. For example, with zero unplaced NPCs and the flag true,
            // the gift picture and hint show instead.
            var npconayUn = ServiceManager.ServiceScene.GetMainRole().GetUnFormationNpc();
            var useGiftShop = GameConfig.GetChargeBtn(1,3);
            if (npconayUn.Count > 0 || !useGiftShop)
            {
                addpic.SetActive(true);
                this.mModelPic.gameObject.SetActive(false);
                this.mHint.gameObject.SetActive(false);
            }else
            {
                addpic.SetActive(false);
                mModelPic.ClearData();
                mModelPic.SetData(gift.iconpath, UnityEngine.Vector3.one);
                this.mModelPic.gameObject.SetActive(true);

               this.mHint.gameObject.SetActive(true);
            }
           
        }
    }
    public override void Fresh()
    {
        base.Fresh();
        // Re-applying the current data recomputes the empty-slot choice after the role's NPC list
        // or the charge flag changes.
        SetData(this.data);
    }
    public override void Init()
    {
        base.Init();
        RisEventListener();
    }
    private void RisEventListener()
    {
        // Each picture gets its own action: the hero icon edits the slot, the gift picture opens a
        // shop and the add picture opens the card chooser.
        UIEventListener.Get(mIcon.gameObject).onClick = ShowFormationInfo;
        UIEventListener.Get(mModelPic.gameObject).onClick = ShowGiftShop;
        UIEventListener.Get(addpic.gameObject).onClick =ShowCard;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = null;
        UIEventListener.Get(mModelPic.gameObject).onClick =null;
        UIEventListener.Get(addpic.gameObject).onClick =null;
    }
    void ShowGiftShop(UnityEngine.GameObject go)
    {
        // Click type 1 opens the general shop with flag 2. Types 2 and 3 need CheckSuitLimt to be
        // true and otherwise fall back to that same shop.
        int type = gift.clicktype;
        if (type == FormationClickType.Shop)
        {
            ShopController.getInstance().Setflay(2);
            ShopController.getInstance().InitUI();
        }
        else
        {
            var c = ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt();
            if (c)
            {
                if (type == FormationClickType.GiftShop)
                {
                    var gifts = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
                    // Takes the fifth id from GetAllGiftShopId, so that list needs at least five
                    // entries.
                    GiftShoppingController.getInstance().SetGiftShopTab(gifts[4]);
                    GiftShoppingController.getInstance().InitUI();
                }else if (type == FormationClickType.SuitShop)
                {
                    SuitgiftbagController.getInstance().InitUI();
                }
            }
            else
            {
                ShopController.getInstance().Setflay(2);
                ShopController.getInstance().InitUI();
            }
        }
    }
    void ShowCard(UnityEngine.GameObject go)
    {
        // Nothing is dispatched while IsShow is set.
        if (IsShow)
            return;
        TeamFormationController.getInstance().
             DispatchEvent("ShowCard", Position);
    }
    void ShowFormationInfo(UnityEngine.GameObject go)
    {
        if (IsShow)
            return;
        TeamFormationController.getInstance().
                DispatchEvent("ChangeHeroData", Position);
    }
    void GoHero()
    {
        ShopController.getInstance().Setflay(2);
        ShopController.getInstance().InitUI();
    }
    void Cancel()
    {

    }
    public override void OnDestroy()
    {
        // Handlers are cleared before base teardown.
        RemoveListener();
        base.OnDestroy();
    }
}
