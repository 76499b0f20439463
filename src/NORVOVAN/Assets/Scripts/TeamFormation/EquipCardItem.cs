/*
 * Fills one equipment card in the team-formation list from an ItemObject and lets the player equip
 * it on the hero in the selected formation slot. Init reads the item's config entry to draw its
 * level, name, quality stars, background and picture. SetCardGem then shows the gems the main role
 * has set into this piece of equipment. Clicking the card opens the equipment detail view unless
 * the user guide is running. Clicking its button equips the item and announces the change with the
 * item's subtype.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipCardItem : UIDragItem
{
    public ItemObject data;
    GameObject mFormationBtn;
    Transform mGemTrans;

    /// <summary>
    /// data is set before CreatDragItem because Init reads data.itemid, data.addlevel and data.id.
    /// </summary>
    public static EquipCardItem CreatItem(ItemObject _data, DragItemData _parameter)
    {
        EquipCardItem _item = new EquipCardItem();
        _item.data = _data;
        _item.CreatDragItem(_parameter);
        return _item;
    }

    public override void Init()
    {
        base.Init();
        mGemTrans = ef.FindChild("demo");
        mFormationBtn = ef.FindChild("btn").gameObject;
        ItemsData d = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        string tmp = string.Empty;
        tmp = TextItemManager.getInstance().GetText("levelformal1");
        // addlevel is zero-based on screen: addlevel 0 is shown as 1 in the "levelformal1" text
        // template.
        ef.FindChild("level").GetComponent<UILabel>().text = string.Format(tmp, data.addlevel + 1);
        ef.FindChild("name").GetComponent<UILabel>().text = d.name;
        int q = d.quality;
        Transform starTrans = ef.FindChild("stars");
        // Stars light up to the quality value, so quality 4 shows stars 1 to 4 and hides 5 and 6.
        for (int i = 1; i <= 6; i++)
        {
            if (q >= i)
            {
                starTrans.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                starTrans.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        Transform bg = ef.FindChild("bg");
        UISprite centre = bg.FindChild("centre").GetComponent<UISprite>();
        centre.spriteName = LHelp.GetQualityCentreSpriteName(d.quality);
        ef.FindChild("pic").GetComponent<AsynTexture>().SetData(d.cardmode, Vector3.one);
        SetCardGem();
        RisEventListener();
    }

    /// <summary>
    /// Fills three gem slots named "0", "1" and "2". Each slot below the gem count gets a sprite
    /// from that gem's subtype, and the rest are hidden. An empty list hides all three, and gems
    /// past the third are not drawn.
    /// </summary>
    void SetCardGem()
    {
        List<ItemObject> os = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(data.id);
        for (int i = 0; i < 3; i++)
        {
            if (i < os.Count)
            {
                ItemsData id = ConfigManager.Instance.ItemsConfigClass.GetItemData(os[i].itemid);
                mGemTrans.FindChild(i + "/pic").gameObject.SetActive(true);
                mGemTrans.FindChild(i + "/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(id.subtype);
            }
            else
            {
                mGemTrans.FindChild(i + "/pic").gameObject.SetActive(false);
            }
        }
    }

    void RisEventListener()
    {
        UIEventListener.Get(root).onClick = ShowFormationInfo;
        UIEventListener.Get(mFormationBtn).onClick = FormationEvent;
    }

    void RemoveListener()
    {
        UIEventListener.Get(root).onClick = null;
        UIEventListener.Get(mFormationBtn).onClick = null;
    }

    void ShowFormationInfo(GameObject go)
    {
        // Clicks on the card do nothing while the user guide is active.
        if (UserGuideController.getInstance().IsGuide() == true)
        {
            return;
        }
        EquitmentDetailController.getInstance().SetType(2);
        EquitmentDetailController.getInstance().SetData(data);
        EquitmentDetailController.getInstance().InitUi();
    }

    void FormationEvent(GameObject go)
    {
        FormationItem item = TeamFormationController.getInstance().GetPreItem();
        // The hero to equip is the NpcObject in the selected slot. An empty slot passes null to
        // SetHeroEquitment, and a slot holding another type makes the cast throw.
        NpcObject h = (NpcObject)item.data;
        ServiceManager.ServiceScene.GetMainRole().SetHeroEquitment(h, data);
        ItemsData id = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        // Listeners receive the item's config subtype, not the item itself.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_SetHeroEquip", id.subtype);
    }

    void NewFormationEvent(GameObject go)
    {
        NpcObject h = TeamFormationControllerNew.GetInstance().GetCurrentHero();
        ServiceManager.ServiceScene.GetMainRole().SetHeroEquitment(h, data);
        ItemsData id = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationUpdateEquipIcon", "back");
    }

    public override void OnDestroy()
    {
        if (isSpawn == true)
        {
            RemoveListener();
            mFormationBtn = null;
            mGemTrans = null;
        }
        base.OnDestroy();
    }
}
