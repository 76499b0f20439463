/*
 * Shows one equipment entry in a draggable list and lets the player equip it. CreateItem pairs an
 * ItemObject with drag parameters. Init then fills the icon, name, level, quality frames, one stat
 * row and the star row from the item's config entry. The button equips the item on the hero held
 * by EquipmentPanelController, closes the equipment panel and broadcasts Event_SetHeroEquip.
 * Weapons (subtype 1) show attack and subtype 2 shows hp. Both values are computed as base value
 * plus per-level increment times addlevel.
 */
using UnityEngine;

public class EquipmentItem : UIDragItem
{
    /// <summary>
    /// The inventory item this entry shows; Init and ChooseBtn both read it, so it must be set
    /// before either runs.
    /// </summary>
    private ItemObject data;


    private AsynTexture mIcon;
    private UILabel mName;
    private GameObject mAttack;
    private GameObject mHp;

    private UILabel mLevel;

    private UISprite mFrame;


    private UISprite  mFrameBack;

    private GameObject mChooseBtn;
    private Transform mStarTrans;

    public static EquipmentItem CreateItem(ItemObject _data, DragItemData _parameter)
    {
        EquipmentItem equipment = new EquipmentItem();
        // Assigned before CreatDragItem because Init reads data.itemid and data.addlevel.
        equipment.data = _data;
        equipment.CreatDragItem(_parameter);
        return equipment;
    }


    public override void Init()
    {
        base.Init();
        // Each child path must exist in the entry's prefab: a missing child makes FindChild return
        // null and the chained GetComponent or gameObject access throws.
        mIcon = ef.FindChild("icon/headpic").GetComponent<AsynTexture>();
        mName = ef.FindChild("info/name").GetComponent<UILabel>();
        mAttack = ef.FindChild("info/attack").gameObject;
        mHp = ef.FindChild("info/hp").gameObject;
        mLevel = ef.FindChild("icon/numkuang/num").GetComponent<UILabel>();
        mFrame = ef.FindChild("icon/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("icon/back").GetComponent<UISprite>();
        mChooseBtn = ef.FindChild("btn").gameObject;
        mStarTrans = ef.FindChild("info/stars");
        // addlevel is zero-based, so an item with addlevel 0 shows level 1.
        mLevel.text = (data.addlevel + 1) + string.Empty;
        // The cast throws InvalidCastException if the config entry for this itemid is not an
        // EquitmentData.
        EquitmentData equiptment = (EquitmentData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        mIcon.SetData(equiptment.icon, Vector3.one);
        mName.text = equiptment.name;
        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(equiptment.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(equiptment.quality);
        if (equiptment.subtype == 1)//武器
        {
			mAttack.gameObject.SetActive (true);
			mHp.gameObject.SetActive (false);
			// Example: baseprops[0] = 100, inc_props[0] = 10, addlevel = 3 gives 100 + 10 * 3 =
			// 130.
			int attack = equiptment.baseprops [0].PropValue + equiptment.inc_props [0].PropValue * data.addlevel;
			mAttack.transform.FindChild ("num").GetComponent<UILabel> ().text = attack + string.Empty;
        }
        else if (equiptment.subtype == 2) //装备
        {
			mAttack.gameObject.SetActive (false);
			mHp.gameObject.SetActive (true);
			int hp = equiptment.baseprops[0].PropValue + equiptment.inc_props[0].PropValue * data.addlevel;
			mHp.transform.FindChild("num").GetComponent<UILabel>().text = hp + string.Empty;
        }
        int maxQuality = equiptment.quality;
        // Shows one star per quality point across the six fixed star children "1" to "6"; quality
        // 4 shows stars 1-4 and hides 5-6, and any quality above 6 shows all six.
        for (int i = 1; i <= 6; i++)
        {
            if (maxQuality >= i)
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        RisEventListener();
    }


    private void RisEventListener()
    {
        UIEventListener.Get(mChooseBtn).onClick = ChooseBtn;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mChooseBtn).onClick = null;
    }

    // 装备
    private void ChooseBtn(GameObject go)
    {
        // The target hero comes from the equipment panel's current data, so that panel must have
        // been set up before this button is pressed.
        NpcObject npc = EquipmentPanelController.getInstance().GetEquipmentData().mEquipHero;

        ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);

        if (itemdata.subtype == 1)//武器
        {
            ServiceManager.ServiceScene.GetMainRole().SetHeroWeapon(npc, data);
        }
        else if (itemdata.subtype == 2)//装备
        {
            ServiceManager.ServiceScene.GetMainRole().SetHeroEquitment(npc, data);
        }

        // The panel is closed first and the event is dispatched afterwards, so listeners run after
        // the panel has been closed.
        UIManager.CloseUI("force/ui/growupui/equipmentpanel");
		IClientEventManager.ClientDispatcher.DispatchEvent("Event_SetHeroEquip", null);
    }

    public override void OnDestroy()
    {
        // Listener removal and field clearing happen only when isSpawn is set; base.OnDestroy runs
        // in every case.
        if (isSpawn)
        {
            RemoveListener();
            this.mStarTrans = null;
            this.mLevel = null;
            this.mName = null;
            this.mFrameBack = null;
            this.mFrame = null;
        }
        base.OnDestroy();
    }
}
