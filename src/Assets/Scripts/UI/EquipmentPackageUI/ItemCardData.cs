/*
 * Drives one equipment card. CreatItemCard builds the card and calls Init, which draws the
 * picture, name, stars, quality background and socketed gems from the item's equipment config and
 * subscribes to level-up and payment events. There are three upgrade paths: LevelUpEvent pays the
 * cost and raises the level directly; one-click max opens a dialog whose confirmation starts the
 * "Equip_Max" payment; star-up opens a dialog whose callback sets isStarUp. PayCallBack applies
 * purchased results, and delayed finish callbacks run after fixed waits. OnDestroy must run to
 * remove the listeners.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 装备成长界面左侧的装备卡：显示装备，处理升级、一键满级和升星
/// </summary>
public class ItemCardData : ICard
{
    public const string Event_EquipLevelUp = "Event_EquipLevelUp";

    /// <summary>
    /// These are the seconds to wait after a level-up or a star-up before the matching finish
    /// callback runs.
    /// </summary>
    private const float Level_Up_Front_Time = 0.9f;
    private const float Star_Up_Front_Time = 1.1f;

    protected ItemObject mData;

    //星级升级状态
    private bool isStarUp = false;

    public ItemCardData(Transform mTran, ItemObject data) : base(mTran)
    {
        mData = data;
    }

    /// <summary>
    /// Use this instead of the constructor, which only stores the item; Init is what builds the UI
    /// and registers the event listeners.
    /// </summary>
    public static ItemCardData CreatItemCard(Transform mTran, ItemObject data)
    {
        ItemCardData cell = new ItemCardData(mTran, data);
        cell.Init();

        return cell;
    }

    protected override void Init()
    {
        base.Init();

        // The card treats addlevel + 1 as the current level, here and in every level check below.
        preLevel = mData.addlevel + 1;
        SetItemCardUI();
        RisEventListener();
    }

    private void SetItemCardUI()
    {
        SetItemCardPic();
        SetItemCardBgQuilty();
        SetItemCardName();
        SetItemCardStars();
        SetItemCardGem();
    }

    /// <summary>
    /// Gems are not redrawn here; only Init and SetNewCardData call SetItemCardGem.
    /// </summary>
    public override void FrushCardData()
    {
        SetItemCardPic();
        SetItemCardName();
        SetItemCardStars();
        SetItemCardBgQuilty();
    }

    /// <summary>
    /// Reuses the card for another item without registering the listeners again. Callbacks read
    /// mData, so they compare against the new item's id.
    /// </summary>
    public override void SetNewCardData(object data)
    {
        mData = (ItemObject)data;
        preLevel = mData.addlevel + 1;
        SetItemCardUI();
    }

    public override void OnDestroy()
    {
        // The listeners point at this card's methods, so they are removed before mData is cleared;
        // otherwise a later event would read a null item.
        RemoveListener();
        mData = null;
        base.OnDestroy();
    }

    //注册事件
    private void RisEventListener()
    {
        IClientEventManager.ClientDispatcher.AddEventListener(Event_EquipLevelUp, LevelUpCallBack);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", PayCallBack);
    }

    //解除事件
    private void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener(Event_EquipLevelUp, LevelUpCallBack);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", PayCallBack);
    }

    private EquitmentData GetEquitmentData()
    {
        return ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(mData.itemid);
    }

    private void SetItemCardPic()
    {
        Transform pic = mRoot.FindChild("pic");
        if (pic == null)
        {
            return;
        }
        AsynTexture sp = pic.GetComponent<AsynTexture>();
        if (sp == null)
        {
            return;
        }
        sp.ClearData();
        sp.SetData(GetEquitmentData().cardmode, Vector3.one);
    }

    private void SetItemCardName()
    {
        Transform name = mRoot.FindChild("name");
        if (name == null)
        {
            return;
        }
        name.GetComponent<UILabel>().text = GetEquitmentData().name;
    }

    private void SetItemCardStars()
    {
        Transform stars = mRoot.FindChild("stars");
        if (stars == null)
        {
            return;
        }

        int num = GetEquitmentData().quality;
        // Child objects are named 1 to childCount, and star i shows when quality is at least i.
        // For example, quality 3 with 5 children shows stars 1 to 3 and hides 4 and 5.
        for (int i = 1; i <= stars.childCount; i++)
        {
            stars.FindChild(i.ToString()).gameObject.SetActive(num >= i);
        }
    }

    private void SetItemCardBgQuilty()
    {
        Transform centre = mRoot.FindChild("bg/centre");
        if (centre == null)
        {
            return;
        }
        centre.GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(GetEquitmentData().quality);
    }

    //镶嵌的宝石
    private void SetItemCardGem()
    {
        Transform gems = mRoot.FindChild("demo");
        if (gems == null)
        {
            return;
        }

        List<ItemObject> itemObjs = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(mData.id);
        // There are three slots, named 0 to 2 under "demo". Slot i shows the i-th gem socketed in
        // this equipment and is hidden when fewer gems are socketed; with two gems, slot 2 is
        // hidden. Gems beyond the third are not shown.
        for (int i = 0; i < 3; i++)
        {
            Transform gem = gems.FindChild(i + "/pic");
            if (gem == null)
            {
                continue;
            }
            if (i < itemObjs.Count)
            {
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemObjs[i].itemid);
                gem.gameObject.SetActive(true);
                gem.GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(itemData.subtype);
            }
            else
            {
                gem.gameObject.SetActive(false);
            }
        }
    }

    //升级回调
    private void LevelUpCallBack(object obj)
    {
        // The event carries an equipment instance id, and every registered card receives it; only
        // the card whose mData.id matches reacts.
        int itemId = (int)obj;
        if (itemId == mData.id)
        {
            CheckLevelGift(UpGradType.Type_Equip, mData.addlevel + 1);
            CSharpEnumerator.Instance.YieldReturn(Level_Up_Front_Time, LevelUpOverCallBack);
        }
    }

    //支付结果回调
    private void PayCallBack(object obj)
    {
        string pid = (string)obj;
        // A max-level purchase applies the full level-up locally, then follows the same delayed
        // finish as a normal level-up.
        if (IAPPropID.IDContrains("Equip_Max", pid))
        {
            ServiceManager.ServiceScene.GetMainRole().SetSuperEquipLevelUp(mData);
            CheckLevelGift(UpGradType.Type_Equip, mData.addlevel + 1);
            CSharpEnumerator.Instance.YieldReturn(Level_Up_Front_Time, LevelUpOverCallBack);
        }

        // Either star-up purchase raises the star locally, rechecks equipment-quality tasks and
        // schedules StarUpOverCallBack, which clears isStarUp.
        if (IAPPropID.IDContrains("Equip_Evo4", pid) || IAPPropID.IDContrains("Equip_Evo5", pid))
        {
            ServiceManager.ServiceScene.GetMainRole().SetEquipStarUp(mData);
            ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
            CSharpEnumerator.Instance.YieldReturn(Star_Up_Front_Time, StarUpOverCallBack);
        }
    }

    //升级：扣除消耗后装备升一级
    public bool LevelUpEvent()
    {
        // A pending star-up blocks levelling.
        if (isStarUp)
        {
            return false;
        }

        EquitmentData info = GetEquitmentData();
        // With levelmax 10, addlevel 9 gives level 10, so the method returns false and nothing is
        // paid.
        if (mData.addlevel + 1 >= info.levelmax)
        {
            return false;
        }

        // Returns true only when the cost was paid and the level raised, so a refused upgrade can
        // be told apart from a done one.
        if (PayUpgradeCost(UpGradType.Type_Equip, mData.addlevel + 1))
        {
            ServiceManager.ServiceScene.GetMainRole().SetEquipLevelUp(mData);
            return true;
        }

        return false;
    }

    //一键满级：先弹出一键满级界面
    public void SuperLevelUpEventStepOne()
    {
        if (isStarUp)
        {
            return;
        }

        // The dialog receives SuperLevelUpEventStepTwo as its confirm callback; the purchase
        // result then arrives through PayCallBack.
        MaxUpgradeController.getInstance().SetItemdata(UpGradType.Type_Equip, mData, SuperLevelUpEventStepTwo);
        MaxUpgradeController.getInstance().InitUI();
    }

    private void SuperLevelUpEventStepTwo()
    {
        DXIGame.Pay("Equip_Max");
    }

    //升星：弹出升星界面，确认后等待支付结果
    public void StarUpEventOne()
    {
        // Does nothing once the item's stars are at their maximum.
        if (mData.isStarMax())
        {
            return;
        }

        UpStarController.getInstance().SetItemdata(UpGradType.Type_Equip, mData, StarUpEventTwo);
        UpStarController.getInstance().InitUI();
    }

    private void StarUpEventTwo()
    {
        // LevelUpEvent and SuperLevelUpEventStepOne refuse to run from here until
        // StarUpOverCallBack clears the flag.
        isStarUp = true;
    }

    protected override void StarUpOverCallBack()
    {
        base.StarUpOverCallBack();
        // The card is redrawn for the new star level before the upgrade paths are unlocked again.
        FrushCardData();
        isStarUp = false;
    }
}
