/*
 * Drives the equipment detail window, which has an upgrade tab and a gem inlay tab. Init reads the
 * selected equipment from EquipmentInfoController, builds an ItemCardData for it, fills both tabs
 * and hooks the buttons. Level-up, super breakthrough and star-up clicks go to that card. The card
 * calls LevelUpFresh back so the level-up effect can be hidden later. Gem slots are redrawn from
 * the main role's gems for this equipment, both after a gem is removed here and when
 * Event_ChooseGem arrives. UIFresh with flag 2 redraws the upgrade tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipmentinfo : UITop
{
    private Transform mLkuang;
    private Transform mRupgrade;
    private GameObject mUpgradeBtn;
    private GameObject mSuperUpgradeBtn;//超级突破按钮
    private GameObject mStarUpBtn;//升星按钮
    private GameObject mHintLevel;

    private UILabel mInfoText;//英雄信息
    private GameObject mLevelUpEffect;//升级特效

    private UILabel mLvLabel;
    private UILabel mRLv;
    private UISprite mLevelBar;
    private Transform mAttack;
    private Transform mHp;
    private UILabel mGlod;//升级金币消耗
    private UILabel mDiamond;


    private Transform mRInlay;
    private Transform mGemPanel;//宝石
    /// <summary>
    /// One-based page flag 1 is upgrade and 2 is inlay; see ChangePanel.
    /// </summary>
    private int mPos;
    private Transform mChooseBtn1;
    private Transform mChooseBtn2;
    private Transform mChooseBtn3;
    private Transform mIconTrans;

    private Transform mBtnTrans;

    private GameObject mInlaybtn1;
    private GameObject mInlaybtn2;
    private GameObject mInlaybtn3;

    ///左上标签
    private GameObject mUpgradeOn;
    private GameObject mUpgradeOff;
    private GameObject mInlayOn;
    private GameObject mInlayOff;

    /// <summary>
    /// Snapshot taken from EquipmentInfoController during Init; every later redraw reads
    /// data.itemdata, not the itemdata field.
    /// </summary>
    private EquipmentbackData data;

    private ItemObject itemdata;

    private int mLevelMax;

    private ItemCardData mItemCardUI;
    /// <summary>
    /// Gems currently set into this equipment, refreshed by SetInlayInfo; RemoveBtn indexes it by
    /// the clicked slot's name.
    /// </summary>
    private List<ItemObject> mEquipDiamonds; 

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    /// <summary>
    /// Order matters: data must be fetched before ChangePanel, ShowCard and the two Set methods,
    /// since all of them read it, and listeners are added last once every button reference is
    /// resolved.
    /// </summary>
    private void Init()
    {
        mLkuang = transform.FindChild("content/CC/content/equipment");
        mRupgrade = transform.FindChild("content/CC/content/upgrade");
        mLevelUpEffect = mRupgrade.FindChild("levelup").gameObject;
        mUpgradeBtn = mRupgrade.FindChild("btn").gameObject;
        mSuperUpgradeBtn = mRupgrade.FindChild("btn2").gameObject;
        mStarUpBtn = mRupgrade.FindChild("btn3").gameObject;
        mHintLevel = mRupgrade.FindChild("hint").gameObject;
        mInfoText = mRupgrade.FindChild("info").GetComponent<UILabel>();
        mLevelBar = mRupgrade.FindChild("level/power/bar").GetComponent<UISprite>();
        mRLv = mRupgrade.FindChild("level/num").GetComponent<UILabel>();
        mAttack = mRupgrade.FindChild("attack");
        mHp = mRupgrade.FindChild("hp");
        mGlod = mRupgrade.FindChild("cost/coin/num").GetComponent<UILabel>();
        mDiamond = mRupgrade.FindChild("cost/demo/num").GetComponent<UILabel>();
        mRInlay = transform.FindChild("content/CC/content/inlay");
        mGemPanel = mRInlay.FindChild("gems");
        mChooseBtn1 = mRInlay.FindChild("icon/0/btn");
        mChooseBtn2 = mRInlay.FindChild("icon/1/btn");
        mChooseBtn3 = mRInlay.FindChild("icon/2/btn");
        mIconTrans = mRInlay.FindChild("icon");

        mInlaybtn1 = mGemPanel.FindChild("0/0").gameObject;
        mInlaybtn2 = mGemPanel.FindChild("1/1").gameObject;
        mInlaybtn3 = mGemPanel.FindChild("2/2").gameObject;
        mUpgradeOn = transform.FindChild("content/LB/content/tab/1/on").gameObject;
        mUpgradeOff = transform.FindChild("content/LB/content/tab/1/off").gameObject;
        mInlayOn = transform.FindChild("content/LB/content/tab/2/on").gameObject;
        mInlayOff = transform.FindChild("content/LB/content/tab/2/off").gameObject;

        // Default state is the upgrade tab; ChangePanel(data.tab) then switches to the requested
        // tab.
        mRupgrade.gameObject.SetActive(true);
        mRInlay.gameObject.SetActive(false);
        mUpgradeOn.SetActive(true);
        mUpgradeOff.SetActive(false);
        mInlayOn.SetActive(false);
        mInlayOff.SetActive(true);
        data = EquipmentInfoController.getInstance().getEquipmentdata();
        itemdata = data.itemdata;
        ChangePanel(data.tab);
        ShowCard();
        SetUpgradeInfo();
        SetInlayInfo();
        RisEventListener();
    }

    public override void UIFresh(object args)
    {
        // args must be a boxed int; any other type or null throws here. Only flag 2 triggers a
        // redraw of the upgrade tab.
        int flag = (int)args;
        if(flag == 2)
        {
            SetUpgradeInfo();
        }
    }

    private void ShowCard()
    {
        // The card is created under the left frame, and its level-up callback lets the card tell
        // this window when to hide the level-up effect.
        mItemCardUI = ItemCardData.CreatItemCard(mLkuang, data.itemdata);
        mItemCardUI.SetLevelUpCallBack(LevelUpFresh);
    }

    private void SetUpgradeInfo()//升级相关面板
    {
        // Guards against redraws (from UIFresh or the card) arriving after the window's root has
        // gone.
        if(this.UIRoot == null)
        {
            return;
        }

        EquitmentData EquipmentData = (EquitmentData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemdata.itemid);

        int quality = EquipmentData.quality;
        int level = data.itemdata.addlevel + 1;
        mLevelMax = EquipmentData.levelmax;
        string r = TextItemManager.getInstance().GetText("levelformal2");

        mRLv.text = string.Format(r, level, mLevelMax);
        mInfoText.text = EquipmentData.desc;

        // Bar width is the level fraction of a fixed 282 width; level 5 of levelmax 20 gives 0.25
        // * 282 = 70.
        float curve = (float)level / (float)EquipmentData.levelmax;
        mLevelBar.width = (int)(curve * 282);

        int attack = data.itemdata.GetEquitAttack();
        int hp = data.itemdata.GetEquitHp();
        // With both stats present they are stacked at y 75.5 and 33.2; with only one, that row is
        // centred at y 50. If both are 0, neither branch runs and the rows keep whatever
        // visibility they had.
        if (attack != 0 && hp != 0)
        {
            mAttack.gameObject.SetActive(true);
            mHp.gameObject.SetActive(true);
            mAttack.localPosition = new Vector3(-614.6f, 75.5f, 0);
            mHp.localPosition = new Vector3(-614.6f, 33.2f, 0);
        }
        else if (attack != 0)
        {
            mAttack.gameObject.SetActive(true);
            mHp.gameObject.SetActive(false);
            mAttack.localPosition = new Vector3(-614.6f, 50, 0);
        }
        else if (hp != 0)
        {
            mAttack.gameObject.SetActive(false);
            mHp.gameObject.SetActive(true);
            mHp.localPosition = new Vector3(-614.6f, 50, 0);
        }
        mAttack.FindChild("num").GetComponent<UILabel>().text = string.Empty + attack;
        mHp.transform.FindChild("num").GetComponent<UILabel>().text = string.Empty + hp;
        // Below the cap, the next-level values, arrows and the coin and gem cost for this level
        // are shown. GetUpdateCost is queried with 2 and the current one-based level.
        if (level < mLevelMax)
        {
            mAttack.FindChild("num2").gameObject.SetActive(true);
            mAttack.FindChild("num2").GetComponent<UILabel>().text = string.Empty + data.itemdata.GetNextAttack();
            mAttack.FindChild("arrow").gameObject.SetActive(true);
            mHp.FindChild("arrow").gameObject.SetActive(true);
            mHp.FindChild("num2").gameObject.SetActive(true);
            mHp.FindChild("num2").GetComponent<UILabel>().text = string.Empty + data.itemdata.GetNextHp();

            UpGradeData upcost = ConfigManager.Instance.GameConfigClass.GetUpdateCost(2, level);

            mGlod.text = string.Empty + upcost.coin;
            mDiamond.text = string.Empty + upcost.gold;
            mUpgradeBtn.SetActive(true);
            mHintLevel.SetActive(false);
            mRupgrade.FindChild("cost").gameObject.SetActive(true);
        }
        else
        {
            mAttack.FindChild("num2").gameObject.SetActive(false);
            mAttack.FindChild("arrow").gameObject.SetActive(false);
            mHp.FindChild("num2").gameObject.SetActive(false);
            mHp.FindChild("arrow").gameObject.SetActive(false);
            mRupgrade.FindChild("cost").gameObject.SetActive(false);
            mUpgradeBtn.SetActive(false);
            mSuperUpgradeBtn.SetActive(false);
            mRLv.gameObject.SetActive(false);
            mHintLevel.SetActive(true);
        }

        // Only hides the star-up button; nothing in this method shows it again.
        if(data.itemdata.isStarMax())
        {
            mStarUpBtn.SetActive(false);
        }

    }

    private void ChangePanel(int flag)
    {
        // Flag 1 shows the upgrade tab and flag 2 the inlay tab, and each swaps the on and off tab
        // sprites. Any other value leaves the panels as they are.
        switch (flag)
        {
            case 1://升级
                mRupgrade.gameObject.SetActive(true);
                mRInlay.gameObject.SetActive(false);
                mUpgradeOn.SetActive(true);
                mUpgradeOff.SetActive(false);
                mInlayOn.SetActive(false);
                mInlayOff.SetActive(true);
                break;
            case 2://镶嵌
                mRupgrade.gameObject.SetActive(false);
                mRInlay.gameObject.SetActive(true);
                mUpgradeOn.SetActive(false);
                mUpgradeOff.SetActive(true);
                mInlayOn.SetActive(true);
                mInlayOff.SetActive(false);
                break;
        }
    }

    private void RisEventListener()
    {
        // Only the "off" sprite of each tab is clickable, so clicking the tab that is already open
        // does nothing.
        UIEventListener.Get(mUpgradeOff).onClick = OpenUpgrade;
        UIEventListener.Get(mInlayOff).onClick = OpenInlay;

        // Event_ChooseGem redraws the gem slots after a gem has been picked elsewhere;
        // RemoveListener must remove it, since the dispatcher holds this delegate.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_ChooseGem",SelectGemEvent);

        UIEventListener.Get(mChooseBtn1.gameObject).onClick = Choosebtn;
        UIEventListener.Get(mChooseBtn2.gameObject).onClick = Choosebtn;
        UIEventListener.Get(mChooseBtn3.gameObject).onClick = Choosebtn;

        UIEventListener.Get(mUpgradeBtn).onClick = LevelUpBtn;
        UIEventListener.Get(mSuperUpgradeBtn).onClick = SuperLevelBtn;
        UIEventListener.Get(mStarUpBtn).onClick = StarUpEvent;
    }

    /// <summary>
    /// Clears every click handler and the dispatcher subscription; must run before Destroy nulls
    /// the references it reads.
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mUpgradeOff).onClick = null;
        UIEventListener.Get(mInlayOff).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ChooseGem", SelectGemEvent);

        UIEventListener.Get(mChooseBtn1.gameObject).onClick = null;
        UIEventListener.Get(mChooseBtn2.gameObject).onClick = null;
        UIEventListener.Get(mChooseBtn3.gameObject).onClick = null;

        UIEventListener.Get(mInlaybtn1).onClick = null;
        UIEventListener.Get(mInlaybtn2).onClick = null;
        UIEventListener.Get(mInlaybtn3).onClick = null;

        UIEventListener.Get(mUpgradeBtn).onClick = null;
        UIEventListener.Get(mSuperUpgradeBtn).onClick = null;
        UIEventListener.Get(mStarUpBtn).onClick = null;
    }

    private void LevelUpBtn(GameObject go)//升级
    {
        // The effect is shown only when the card reports a successful level-up; LevelUpFresh later
        // hides it.
        if (mItemCardUI.LevelUpEvent())
        {
            mLevelUpEffect.gameObject.SetActive(true);
        }
    }

    private void SuperLevelBtn(GameObject go)//超级突破
    {
        mItemCardUI.SuperLevelUpEventStepOne();
    }

    private void StarUpEvent(GameObject go)//装备升星
    {
        mItemCardUI.StarUpEventOne();
    }

    private void HideLevelEffect()
    {
        if (mLevelUpEffect != null)
        {
            mLevelUpEffect.gameObject.SetActive(false);
        }
    }

    private void LevelUpFresh()
    {
        if (this.UIRoot != null)
        {
            // Delays hiding the level-up effect by passing 0.95 and HideLevelEffect to
            // CSharpEnumerator. The UIRoot check skips scheduling once the window is gone, and
            // HideLevelEffect itself null-checks the effect.
            CSharpEnumerator.Instance.YieldReturn(0.95f, HideLevelEffect);
        }
    }

    private void GoShop()
    {
        // Unlock gate on the main role's mission progress for index 0: element 0 is compared as
        // the chapter and element 1 as the section. [3, x] and [2, 3] open the integral shop,
        // while [2, 2] or [1, 5] show the unlock hint.
        List<int> cc = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        if (cc[0] > 2 || (cc[0] == 2 && cc[1] >= 3))
        {
            IntegralShopController.getInstance().InitUI();
        }
        else
        {
            string lab1 = TextItemManager.getInstance().GetText("guidelab_unlocksetin");
            MsgHintController.getInstance().Hint(lab1);
        }
    }

    private void Cancel()
    {
    }

    private void OpenUpgrade(GameObject go)
    {
        ChangePanel(1);
    }

    private void OpenInlay(GameObject go)
    {
        ChangePanel(2);
    }

    //打开镶嵌宝石面板
    private void Choosebtn(GameObject go)
    {
        // Counts the gems (item type 5) whose equipitemid is 0. With none, the player is routed to
        // a shop: the gift shop on tab 1010 if CheckDiamon is true, otherwise GoShop. With at
        // least one, the gem chooser opens for this equipment.
        int num = 0;
        List<ItemObject> gemlist = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(5);
        for (int i = 0; i < gemlist.Count; i++)
        {
            if (gemlist[i].equipitemid == 0)
            {
                num++;
            }
        }

        if (num == 0)
        {
            if (ServiceManager.ServiceScene.GetMainRole().CheckDiamon())
            {
                GiftShoppingController.getInstance().SetGiftShopTab(1010);
                GiftShoppingController.getInstance().InitUI();
            }
            else
            {
                GoShop();
            }

        }
        else
        {
            ChooseGemController.getInstance().SetData(data.itemdata);
            ChooseGemController.getInstance().Init();
        }

    }

    //移除已经镶嵌的宝石
    private void RemoveBtn(GameObject go)
    {
        // The slot button objects are named "0" to "2" (SetInlayInfo binds child i of slot i), so
        // the name parses straight to an index into mEquipDiamonds.
        int pos = int.Parse(go.name);
        ServiceManager.ServiceScene.GetMainRole().UnLoadGem(mEquipDiamonds[pos]);
        SetInlayInfo();
    }

    /// <summary>
    /// 设置镶嵌孔
    /// </summary>
    private void SetInlayInfo()
    {
        // Dispatches Event_UIReFresh with 2, the same flag value that UIFresh treats as a request
        // to redraw the upgrade tab.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 2);
        mEquipDiamonds = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(data.itemdata.id);
        // Always three slots. Slot i is filled from the i-th gem of this equipment and gets a
        // remove handler; slots beyond the gem count are hidden and their handler is cleared. Two
        // gems fill slots 0 and 1 and hide slot 2.
        for (int i = 0; i < 3; i++)
        {
            Transform gemTrans = mGemPanel.FindChild(i.ToString());
            Transform iconTrans = mIconTrans.FindChild(i.ToString());
            if (i < mEquipDiamonds.Count)
            {
                ItemObject item = mEquipDiamonds[i];
                PropData itemdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(item.itemid);
                gemTrans.gameObject.SetActive(true);
                iconTrans.FindChild("pic").gameObject.SetActive(true);
                iconTrans.FindChild("pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(itemdata.subtype);
                // Gem subtypes 1-3 fill the hp row; every other subtype fills the attack row, each
                // showing the gem's value.
                if (itemdata.subtype == 1 || itemdata.subtype == 2 || itemdata.subtype == 3)
                {
                    gemTrans.FindChild("prop/hp").gameObject.SetActive(true);
                    gemTrans.FindChild("prop/attack").gameObject.SetActive(false);
                    gemTrans.FindChild("prop/hp/num").GetComponent<UILabel>().text = itemdata.value + string.Empty;
                }
                else
                {
                    gemTrans.FindChild("prop/hp").gameObject.SetActive(false);
                    gemTrans.FindChild("prop/attack").gameObject.SetActive(true);
                    gemTrans.FindChild("prop/attack/num").GetComponent<UILabel>().text = itemdata.value + string.Empty;
                }
                UIEventListener.Get(gemTrans.FindChild(i.ToString()).gameObject).onClick = RemoveBtn;
            }
            else
            {
                UIEventListener.Get(gemTrans.FindChild(i.ToString()).gameObject).onClick = null;
                gemTrans.gameObject.SetActive(false);
                iconTrans.FindChild("pic").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Handler for Event_ChooseGem; the payload is ignored and the slots are rebuilt from the main
    /// role's current data.
    /// </summary>
    private void SelectGemEvent(object args)
    {
        SetInlayInfo();
    }

    //打开强化面板
    private void OpenCream(GameObject go)
    {
        // ChangePanel has no case for 3, so this call leaves both tabs unchanged.
        ChangePanel(3);
    }

    protected override void OnClickClose(GameObject go)
    {
        base.OnClickClose(go);
		// Dispatched after the base close so that Event_TeamFormationUpdateEquipIcon listeners can
		// pick up equipment changes made here.
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationUpdateEquipIcon", null);
    }

    public override void Destroy()
    {
        // RemoveListener runs first because it reads the button references nulled below; the item
        // card is destroyed before base.Destroy.
        RemoveListener();
        mRupgrade = null;
        mUpgradeBtn = null;
        mSuperUpgradeBtn = null;
        mStarUpBtn = null;
        mHintLevel = null;
        mInfoText = null;
        mLevelUpEffect = null;
        mLvLabel = null;
        mRLv = null;
        mLevelBar = null;
        mAttack = null;
        mHp = null;
        mGlod = null;
        mDiamond = null;
        mRInlay = null;
        mGemPanel = null;
        mChooseBtn1 = null;
        mChooseBtn2 = null;
        mChooseBtn3 = null;
        mIconTrans = null;
        mBtnTrans = null;
        mInlaybtn1 = null;
        mInlaybtn2 = null;
        mInlaybtn3 = null;
        mUpgradeOn = null;
        mUpgradeOff = null;
        mInlayOn = null;
        mInlayOff = null;
        mItemCardUI.OnDestroy();
        mItemCardUI = null;
        base.Destroy();
    }

}
