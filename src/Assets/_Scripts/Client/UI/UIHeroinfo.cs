/*
 * Drives a single hero's growth panel: a hero card built by HeroCardData, the weapon and equipment
 * slots with their gem sockets, and current versus next-level HP and attack with the upgrade cost.
 * Init finds every widget by child path, picks where the hero comes from through
 * HeroInfoController's in-type, and registers button and dispatcher listeners, which Destroy
 * removes again. SetInfo is the central refresh: it creates or updates the card, then runs
 * SetHeroEquip and SetHeroInfo. SetInfo is reached from the first selection, from the arrow
 * buttons and from equipment events. mHeroData always holds the hero on screen, while mHeroList,
 * index and count drive the arrows in formation mode only.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIHeroinfo : UITop
{
    #region weedegos
    UISprite mTitle;
    Transform mRupgrade;
    Transform mLupgrafe;
    Transform mCupgrafe;
    UILabel mInfoText;
    UILabel mRlv;
    UILabel mHp;
    UILabel mAttack;
    UILabel mNextHp;
    UILabel mNextAttack;
    UISprite mLevelBar;
    UILabel mGold;
    UILabel mDianond;
    GameObject mUpgradeBtn;
    GameObject mSupperUpgradeBtn;
    GameObject mStarUpBtn;
    GameObject mLevelUpEffect;
    GameObject mStarUpEffect;
    GameObject mHintLevel;
    GameObject mWeaponItem;
    GameObject mEquipmentItem;
    GameObject mAddCard;
    GameObject mAddEquipment;
    AsynTexture mWeaponPic;
    AsynTexture mEquipmentPic;
    GameObject mWeaponLevel;
    GameObject mEquipmentLevel;
    Transform mWeaponDiamond;
    Transform mEquipmentDiamond;
    //left
    GameObject mUpgradeOn;
    GameObject mUpgradeOff;
    GameObject mCreamOn;
    GameObject mCreamOff;
    GameObject mLeftArrow;
    GameObject mRightArrow;
    /// <summary>
    /// Maximum level from the hero config, written by SetHeroInfo together with mCurrentLevel.
    /// </summary>
    int mLevelMax;
    int mCurrentLevel;
    #endregion

    /// <summary>
    /// Formation heroes in slot order, built only when SelectType receives type 2, so the arrow
    /// handlers rely on it being filled.
    /// </summary>
    List<NpcObject> mHeroList = null;
    /// <summary>
    /// Position of mHeroData inside mHeroList; the arrow handlers wrap it at both ends.
    /// </summary>
    int index;
    int count;
    NpcObject mHeroData;

    bool isLevelUp;
    /// <summary>
    /// Set by SetHeroEquip; decides whether a slot click opens the item detail or the picker.
    /// </summary>
    bool hasWeapon;
    bool hasEquip;
    #region 英雄装备
    /// <summary>
    /// Item currently worn by the shown hero, or null when the slot is empty; handed to the detail
    /// view on click.
    /// </summary>
    ItemObject mPreWeapon;
    ItemObject mPreEquipment;
    #endregion

    bool mIsShow;

    /// <summary>
    /// Created lazily on the first SetInfo and reused afterwards, so its level and star callbacks
    /// are bound only once.
    /// </summary>
    private HeroCardData mHeroCardUI;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    public override void UIFresh(object args)
    {
        // args must be a boxed int, because the cast throws on any other type; 2 rebuilds
        // equipment and stats, 1 only stats, and other values just reach the base class.
        if ((int)args == 2)
        {
            SetHeroEquip(mHeroData);
            SetHeroInfo(mHeroData);
        }
        if ((int)args == 1)
        {
            SetHeroInfo(mHeroData);
        }
        base.UIFresh(args);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    void Init()
    {
        // Paths follow the prefab hierarchy; if a child is renamed, FindChild returns null and the
        // next dereference throws.
        mRupgrade = transform.FindChild("content/CC/content/cardinfo/upgrade");
        mLupgrafe = transform.FindChild("content/CC/herocard");
        mCupgrafe = transform.FindChild("content/CC/content");
        mLevelUpEffect = mRupgrade.FindChild("levelup").gameObject;
        mInfoText = mRupgrade.FindChild("info").GetComponent<UILabel>();
        mRlv = mRupgrade.FindChild("level/num").GetComponent<UILabel>();
        mHp = mRupgrade.FindChild("prop/hp/num").GetComponent<UILabel>();
        mAttack = mRupgrade.FindChild("prop/attack/num").GetComponent<UILabel>();
        mNextHp = mRupgrade.FindChild("prop/hp/num2").GetComponent<UILabel>();
        mNextAttack = mRupgrade.FindChild("prop/attack/num2").GetComponent<UILabel>();
        mUpgradeBtn = mRupgrade.FindChild("btn").gameObject;
        mSupperUpgradeBtn = mRupgrade.FindChild("btn2").gameObject;
        mStarUpBtn = mRupgrade.FindChild("btn3").gameObject;
        mHintLevel = mRupgrade.FindChild("hint").gameObject;
        mWeaponItem = mCupgrafe.FindChild("card").gameObject;
        mEquipmentItem = mCupgrafe.FindChild("equipment").gameObject;
        mWeaponLevel = mWeaponItem.transform.FindChild("level").gameObject;
        mAddCard = mWeaponItem.transform.FindChild("addpic").gameObject;
        mWeaponPic = mWeaponItem.transform.FindChild("pic").GetComponent<AsynTexture>();
        mWeaponDiamond = mWeaponItem.transform.FindChild("diamonds");
        mAddEquipment = mEquipmentItem.transform.FindChild("addpic").gameObject;
        mEquipmentPic = mEquipmentItem.transform.FindChild("pic").GetComponent<AsynTexture>();
        mEquipmentDiamond = mEquipmentItem.transform.FindChild("diamonds");
        mEquipmentLevel = mEquipmentItem.transform.FindChild("level").gameObject;
        mLevelBar = mRupgrade.FindChild("level/power/bar").GetComponent<UISprite>();
        mGold = mRupgrade.FindChild("cost/coin/num").GetComponent<UILabel>();
        mDianond = mRupgrade.FindChild("cost/demo/num").GetComponent<UILabel>();

        mUpgradeOn = transform.FindChild("content/LB/content/tab/1/on").gameObject;
        mUpgradeOff = transform.FindChild("content/LB/content/tab/1/off").gameObject;
        mCreamOn = transform.FindChild("content/LB/content/tab/2/on").gameObject;
        mCreamOff = transform.FindChild("content/LB/content/tab/2/off").gameObject;
        mLeftArrow = transform.FindChild("content/LC/arrow").gameObject;
        mRightArrow = transform.FindChild("content/RC/arrow").gameObject;
        // Starts with the first tab drawn as selected and the second as unselected.
        mUpgradeOn.SetActive(true);
        mUpgradeOff.SetActive(false);
        mCreamOn.SetActive(false);
        mCreamOff.SetActive(true);
        mRupgrade.gameObject.SetActive(true);
        mLupgrafe.gameObject.SetActive(true);
        mCupgrafe.gameObject.SetActive(true);

        // Must run after every widget lookup, because SetInfo writes straight into those widgets.
        SelectType(HeroInfoController.getInstance().GetInType());

        mIsShow = true;

        RisEventListener();
    }

    protected override void OnClickClose(GameObject go)
    {
        base.OnClickClose(go);
        // Tells Event_UIReFresh listeners to refresh with argument 1 once the panel closes.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 1);
    }

    public void PlayBuySuccessedSound()
    {
        AudioSource audio = transform.FindChild("content/CC").GetComponent<AudioSource>();
        // Plays only when content/CC carries an AudioSource and IHelp.GetSound returns 1, starting
        // 0.2 seconds late.
        if (audio != null && IHelp.GetSound() == 1)
        {
            audio.PlayDelayed(0.2f);
        }
    }

    #region 展示界面

    void SelectType(int type)
    {
        // Type 1 shows the single hero supplied by HeroInfoController and hides both arrows, since
        // there is no list to browse.
        if (type == 1)
        {
            HerobackData mDate = HeroInfoController.getInstance().getHerodata();
            mHeroData = (NpcObject)HeroInfoController.getInstance().GetData();
            SetInfo(mHeroData);
            mLeftArrow.gameObject.SetActive(false);
            mRightArrow.gameObject.SetActive(false);
        }
        else if (type == 2)//上阵界面
        {
            
            List<NpcObject> mList = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
            // With exactly one formation hero the arrows are hidden; the arrow handlers also guard
            // with count == 1.
            if(mList.Count== 1)
            {
                mLeftArrow.gameObject.SetActive(false);
                mRightArrow.gameObject.SetActive(false);
            }
            else
            {
                mLeftArrow.gameObject.SetActive(true);
                mRightArrow.gameObject.SetActive(true);
            }
            mHeroList = new List<NpcObject>();
            // Collects, for slots 1 to 3, the first hero whose isFormation equals that slot; for
            // example, heroes with isFormation 3 and 1 give the list [slot-1 hero, slot-3 hero],
            // and heroes with any other value are left out.
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < mList.Count; i++)
                {
                    if (mList[i].isFormation == j + 1)
                    {
                        mHeroList.Add(mList[i]);
                        break;
                    }
                }
            }

            count = mHeroList.Count;
            // The start index comes from MainCityController; an index past the list end falls back
            // to the first hero.
            index = MainCityController.getInstance().GetIndex();

            if (index < mHeroList.Count)
            {
                mHeroData = mHeroList[index];
            }
            else
            {
                mHeroData = mHeroList[0];
            }
            SetInfo(mHeroData);
        }
    }

    /// <summary>
    /// Level-up callback of the card: when the panel root is gone it does nothing, otherwise it
    /// hides the level-up effect 0.3 seconds later.
    /// </summary>
    void FrushPanel()
    {
        if (UIRoot == null)
            return;
        CSharpEnumerator.Instance.YieldReturn(0.3f, HideLevelEffect);
    }
    void StarOverCallBack()
    {

    }

    void SetInfo(NpcObject data)
    {
        // Stops when the panel root has already gone, so late events cannot touch released
        // widgets.
        if (UIRoot == null)
            return;

        if (mHeroCardUI == null)
        {
            // The first call builds the card under the herocard node and binds its callbacks;
            // later calls only swap the hero data.
            mHeroCardUI = HeroCardData.CreatHeroCard(mLupgrafe, data);
            mHeroCardUI.SetLevelUpCallBack(FrushPanel);
            mHeroCardUI.SetStarUpCallBack(StarOverCallBack);
        }
        else
        {
            mHeroCardUI.SetNewCardData(data);
        }
        SetHeroEquip(data);
        SetHeroInfo(data);
    }

    /// <summary>
    /// 设置装备
    /// </summary>
    /// <param name="data"></param>
    void SetHeroEquip(NpcObject data)
    {
        //武器
        mPreWeapon = ServiceManager.ServiceScene.GetMainRole().GetWeaponByEquitHeroId(data.id);
        // The weapon is found by the hero's id; when it is absent, the else branch shows the add
        // icon, hides the level and sockets, and uses the quality-1 frame.
        if (mPreWeapon != null)
        {
            mWeaponPic.gameObject.SetActive(true);
            mWeaponLevel.SetActive(true);
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreWeapon.itemid);
            mWeaponPic.ClearData();
            mWeaponPic.SetData(itemData.icon, Vector3.one);
            mAddCard.gameObject.SetActive(false);
            hasWeapon = true;
            // The shown level is addlevel plus one, so an item with addlevel 0 reads "1".
            mWeaponLevel.transform.FindChild("num").GetComponent<UILabel>().text = (mPreWeapon.addlevel + 1) + string.Empty;
            List<ItemObject> list = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(mPreWeapon.id);
            for (int i = 0; i < 3; i++)
            {
                UISprite pic = mWeaponDiamond.FindChild(i + "/pic").GetComponent<UISprite>();
                if (list.Count > i)
                {
                    ItemsData d = ConfigManager.Instance.ItemsConfigClass.GetItemData(list[i].itemid);
                    pic.spriteName = LHelp.GetGemSpriteName(d.subtype);
                }
                else {
                    pic.gameObject.SetActive(false);
                }
            }
            // Each of the three sockets shows the sprite for the gem subtype at the same position
            // and is hidden past the gem count; with two gems, sockets 0 and 1 are shown and
            // socket 2 is hidden.
            List<ItemObject> diamonds = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(mPreWeapon.id);
            for (int i = 0; i < 3; i++)
            {
                if (i < diamonds.Count)
                {
                    ItemsData d = ConfigManager.Instance.ItemsConfigClass.GetItemData(diamonds[i].itemid);
                    mWeaponDiamond.FindChild(i + "/pic").gameObject.SetActive(true);
                    mWeaponDiamond.FindChild(i + "/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(d.subtype);
                }
                else
                {
                    mWeaponDiamond.FindChild(i + "/pic").gameObject.SetActive(false);
                }
            }
            // The slot frame sprite follows the item's config quality.
            mWeaponItem.transform.FindChild("bg/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(itemData.quality);
        }
        else
        {
            hasWeapon = false;
            mWeaponLevel.SetActive(false);
            mWeaponPic.gameObject.SetActive(false);
            mAddCard.gameObject.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                mWeaponDiamond.FindChild(i + "/pic").gameObject.SetActive(false);
            }
            mWeaponItem.transform.FindChild("bg/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(1);
        }

        //除武
        mPreEquipment = ServiceManager.ServiceScene.GetMainRole().GetEquipmentByEquitHeroId(data.id);
        // Mirrors the weapon branch for the non-weapon equipment slot, using its own widgets and
        // hasEquip.
        if (mPreEquipment != null)
        {
            hasEquip = true;
            mEquipmentPic.gameObject.SetActive(true);
            mEquipmentLevel.SetActive(true);
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreEquipment.itemid);
            mEquipmentPic.ClearData();
            mEquipmentPic.SetData(itemData.icon, Vector3.one);
            mAddEquipment.gameObject.SetActive(false);
            mEquipmentLevel.transform.FindChild("num").GetComponent<UILabel>().text = (mPreEquipment.addlevel + 1) + string.Empty;
            List<ItemObject> diamonds = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(mPreEquipment.id);
            for (int i = 0; i < 3; i++)
            {
                if (i < diamonds.Count)
                {
                    ItemsData d = ConfigManager.Instance.ItemsConfigClass.GetItemData(diamonds[i].itemid);
                    mEquipmentDiamond.FindChild(i + "/pic").gameObject.SetActive(true);
                    mEquipmentDiamond.FindChild(i + "/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(d.subtype);
                }
                else
                {
                    mEquipmentDiamond.FindChild(i + "/pic").gameObject.SetActive(false);
                }
            }
            mEquipmentItem.transform.FindChild("bg/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(itemData.quality);
        }
        else
        {
            hasEquip = false;
            mEquipmentLevel.SetActive(false);
            mEquipmentPic.gameObject.SetActive(false);
            mAddEquipment.gameObject.SetActive(true);
            for (int i = 0; i < 3; i++)
            {
                mEquipmentDiamond.FindChild(i + "/pic").gameObject.SetActive(false);
            }
            mEquipmentItem.transform.FindChild("bg/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(1);
        }
    }

    /// <summary>
    /// 设置面板属性
    /// </summary>
    /// <param name="data"></param>
    void SetHeroInfo(NpcObject data)
    {
        // Base stats and per-level increments come from the hero config entry for data.npcId.
        HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);
        int mLevel = data.level;
        mCurrentLevel = data.level;
        mLevelMax = hero.levelmax;
        int mPhp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        int mPattack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        // Next-level values are the current totals plus the config increments; for example, HP 500
        // with hp_inc 40 shows 540.
        int mNeHp = mPhp + hero.hp_inc;
        int mNeAttack = mPattack + hero.attack_inc;
        float bar = ((float)mLevel / (float)mLevelMax);
        string text;
            text = TextItemManager.getInstance().GetText("levelformal1");
            text = TextItemManager.getInstance().GetText("levelformal2");
        // The format string receives the current level and the maximum as arguments 0 and 1.
        mRlv.text = string.Format(text, mLevel, mLevelMax);
        mHp.text = string.Empty + mPhp;
        mAttack.text = string.Empty + mPattack;
        mNextHp.text = string.Empty + mNeHp;
        mNextAttack.text = string.Empty + mNeAttack;
        // The bar is 243 pixels at full; level 15 of 60 gives a ratio of 0.25, so the width is 60,
        // since the cast drops the fraction of 60.75.
        mLevelBar.width = (int)(243 * bar);
        mInfoText.text = hero.desc;
        // Below the maximum, the cost row, both upgrade buttons and the next-value arrows are
        // shown; at the maximum they are hidden and the hint replaces the level label.
        if (mLevel < mLevelMax)
        {
            // The cost row is read for cost type 1 and the current level; its coin field goes to
            // mGold and its gold field to mDianond.
            UpGradeData mdata = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, mLevel);
            mGold.text = string.Empty + mdata.coin;
            mDianond.text = string.Empty + mdata.gold;
            mUpgradeBtn.SetActive(true);
            mSupperUpgradeBtn.SetActive(true);
            mRupgrade.FindChild("cost").gameObject.SetActive(true);
            mHintLevel.SetActive(false);
            mRlv.gameObject.SetActive(true);
            mNextHp.gameObject.SetActive(true);
            mNextAttack.gameObject.SetActive(true);
            mRupgrade.FindChild("prop/hp/arrow").gameObject.SetActive(true);
            mRupgrade.FindChild("prop/attack/arrow").gameObject.SetActive(true);
        }
        else
        {
            mHintLevel.SetActive(true);
            mRlv.gameObject.SetActive(false);
            mUpgradeBtn.SetActive(false);
            mSupperUpgradeBtn.SetActive(false);
            mRupgrade.FindChild("cost").gameObject.SetActive(false);
            mNextHp.gameObject.SetActive(false);
            mNextAttack.gameObject.SetActive(false);
            mRupgrade.FindChild("prop/hp/arrow").gameObject.SetActive(false);
            mRupgrade.FindChild("prop/attack/arrow").gameObject.SetActive(false);
        }

    }

    void RisEventListener()
    {
        UIEventListener.Get(mUpgradeBtn).onClick = UpgradeBtn;
        UIEventListener.Get(mSupperUpgradeBtn).onClick = HeroSuperLevelUpEvent;
        UIEventListener.Get(mStarUpBtn).onClick = HeroStarUpEvent;
        UIEventListener.Get(mLeftArrow).onClick = ClickLeftArrow;
        UIEventListener.Get(mRightArrow).onClick = ClickRightArrow;
        UIEventListener.Get(mWeaponItem).onClick = ClickWeaponItem;
        UIEventListener.Get(mEquipmentItem).onClick = ClickEquipItem;
        // The equip and unload events both bind the object overload of SetHeroEquip, which
        // rebuilds the whole panel rather than only the slots.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquip", SetHeroEquip);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipUnLoad", SetHeroEquip);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipChange", ChangeHeroEquip);
    }

    void RemoveListener()
    {
        // Unsubscribing needs the same method groups that RisEventListener passed in, or the
        // dispatcher keeps the old handlers.
        UIEventListener.Get(mUpgradeBtn).onClick = null;
        UIEventListener.Get(mSupperUpgradeBtn).onClick = null;
        UIEventListener.Get(mStarUpBtn).onClick = null;
        UIEventListener.Get(mLeftArrow).onClick = null;
        UIEventListener.Get(mRightArrow).onClick = null;
        UIEventListener.Get(mWeaponItem).onClick = null;
        UIEventListener.Get(mEquipmentItem).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquip", SetHeroEquip);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipUnLoad", SetHeroEquip);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipChange", ChangeHeroEquip);
    }

    void ClickWeaponItem(GameObject go)
    {
        // A filled slot opens the detail view for the worn weapon; otherwise the code counts free
        // weapons, where equipheroid is 0, to choose between the picker and the shop prompt.
        if (hasWeapon == true)
        {
            EquitmentDetailController.getInstance().SetType(1);
            EquitmentDetailController.getInstance().SetData(mPreWeapon);
            EquitmentDetailController.getInstance().InitUi();
            return;
        }

        List<ItemObject> mList = ServiceManager.ServiceScene.GetMainRole().GetWeapons();
        int maxWea = 0;
        for (int i = 0; i < mList.Count; ++i)
        {
            if (mList[i].equipheroid == 0)
            {
                maxWea += 1;
            }
        }
        // The picker opens in mode 1 for the current hero; when no weapon is free, a message box
        // offers GoShop.
        if (maxWea > 0)
        {
            EquipmentPanelController.getInstance().SetEquipmentData(1, mHeroData);
            EquipmentPanelController.getInstance().InitUI();
        }
        else
        {
            string text = TextItemManager.getInstance().GetText("team_hint_lack_weapon");
            MsgBoxController.getInstance().SetContent(text, GoShop, Cancel);
            MsgBoxController.getInstance().InitUI();
        }
    }

    void ClickEquipItem(GameObject go)
    {
        // Same flow as the weapon slot, but the picker opens in mode 2 and unequipped equipment is
        // counted.
        if (hasEquip == true)
        {
            EquitmentDetailController.getInstance().SetType(1);
            EquitmentDetailController.getInstance().SetData(mPreEquipment);
            EquitmentDetailController.getInstance().InitUi();
            return;
        }
        List<ItemObject> mList = ServiceManager.ServiceScene.GetMainRole().GetEquipment();
        int maxEquip = 0;

        for (int i = 0; i < mList.Count; ++i)
        {
            if (mList[i].equipheroid == 0)
            {
                maxEquip += 1;
            }
        }
        if (maxEquip > 0)
        {
            EquipmentPanelController.getInstance().SetEquipmentData(2, mHeroData);
            EquipmentPanelController.getInstance().InitUI();
        }
        else
        {
            string text = TextItemManager.getInstance().GetText("team_hint_lack_equip");
            MsgBoxController.getInstance().SetContent(text, GoShop, Cancel);
            MsgBoxController.getInstance().InitUI();
        }
    }

    void ChangeHeroEquip(object args)
    {
        // args is a boxed int used both as the equipment type to query and as the picker mode; 1
        // and 2 pick the weapon or equipment hint, and any other value leaves the message empty.
        int type = (int)args;
       
        List<ItemObject> mList = ServiceManager.ServiceScene.GetMainRole().GetEquipsByType(type);
        int maxWea = 0;
        for (int i = 0; i < mList.Count; ++i)
        {
            if (mList[i].equipheroid == 0)
            {
                maxWea += 1;
            }
        }
        if (maxWea > 0)
        {
            EquipmentPanelController.getInstance().SetEquipmentData(type, mHeroData);
            EquipmentPanelController.getInstance().InitUI();
        }
        else
        {
            string text = string.Empty;
            if (type == 1)
            {
                text = TextItemManager.getInstance().GetText("team_hint_lack_weapon");
            }
            else if (type == 2)
            {
                text = TextItemManager.getInstance().GetText("team_hint_lack_equip");
            }
            MsgBoxController.getInstance().SetContent(text, GoShop, Cancel);
            MsgBoxController.getInstance().InitUI();
        }
    }

    void GoShop()
    {

        // The shop flag is set to 3 before InitUI so that the shop opens with that setting.
        ShopController.getInstance().Setflay(3);
        ShopController.getInstance().InitUI();
    }

    void SetHeroEquip(object data)
    {
        // The event payload is ignored; the panel dispatches a general refresh and then reloads
        // mHeroData.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 1);
        SetInfo(mHeroData);
    }
    void HeroSuperLevelUpEvent(GameObject go)
    {
        mHeroCardUI.SuperHeroLevelUpEventOne();
    }
    void HeroStarUpEvent(GameObject go)
    {
        mHeroCardUI.HeroStarUpEventOne();
    }
    void Cancel()
    {

    }
    void UpgradeBtn(GameObject go)
    {
        // The level-up effect appears only when the card reports a successful level-up; the
        // FrushPanel callback hides it again later.
        if (mHeroCardUI.HeroLevelUpEvent())
        {
            mLevelUpEffect.gameObject.SetActive(true);
            SetHeroInfo(mHeroData);
        }
    }
    void HideLevelEffect()
    {
        // Guards the delayed hide, which can run after the effect object is gone.
        if (mLevelUpEffect != null)
        {
            mLevelUpEffect.SetActive(false);
        }
    }
    void ClickLeftArrow(GameObject go)
    {
        // With a single hero, a hint is shown instead of moving.
        if (count == 1)
        {
            string mtext = TextItemManager.getInstance().GetText("herogrownup_hint_hero_lack");
            MsgHintController.getInstance().Hint(mtext);
            return;
        }
        // Moves back and wraps from the first entry to the last; with count 3, index 0 becomes 2.
        if (index == 0)
        {
            index = count - 1;
        }
        else
        {
            index -= 1;
        }
        mHeroData = mHeroList[index];
        SetInfo(mHeroData);
    }
    void ClickRightArrow(GameObject go)
    {
        if (count == 1)
        {
            string mtext = TextItemManager.getInstance().GetText("herogrownup_hint_hero_lack");
            MsgHintController.getInstance().Hint(mtext);
            return;
        }
        // Moves forward and wraps from the last entry to the first; with count 3, index 2 becomes
        // 0.
        if (index == count - 1)
        {
            index = 0;
        }
        else
        {
            index += 1;
        }
        mHeroData = mHeroList[index];
        SetInfo(mHeroData);
    }

    public override void Destroy()
    {
        // Listeners are removed first, while the button references are still set, and the card is
        // torn down before the base class runs.
        RemoveListener();
        mRupgrade = null;
        mLupgrafe = null;
        mCupgrafe = null;
        mInfoText = null;
        mRlv = null;
        mHp = null;
        mAttack = null;
        mNextHp = null;
        mNextAttack = null;
        mUpgradeBtn = null;
        mAddCard = null;
        mAddEquipment = null;
        mLevelBar = null;
        mGold = null;
        mDianond = null;
        mUpgradeOn = null;
        mUpgradeOff = null;
        mCreamOn = null;
        mCreamOff = null;
        mLeftArrow = null;
        mRightArrow = null;
        mHeroCardUI.OnDestroy();
        mHeroCardUI = null;
        base.Destroy();
    }
    #endregion

}
