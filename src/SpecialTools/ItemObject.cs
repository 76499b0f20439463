/*
 * Wraps one owned item and works out its equipment stats from its config entry. GetItemData caches
 * the config lookup per itemid. The attack and HP totals add the item's own levelled value to the
 * values of items the main role has attached to this item's id. The Next variants add one more
 * level step on top. Reset drops the network property set.
 */
using UnityEngine;
using System.Collections.Generic;
public class ItemObject
{
    public int id;
    public int itemid;
    public int strengthlevel;
    public int addlevel;
    public int itemnum;
    public CProperty netProperty;
    public int equipheroid;
    public int equipitemid;
    private ItemsData itemdata;
    public ItemsData GetItemData()
    {

        // Refetches when the cache is empty or holds another itemid's entry, so a changed itemid
        // is picked up on the next call.
        if (itemdata == null || itemdata.id != itemid)
        {
            itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
        }
        return itemdata;

    }
    public int baseType = -1;
    public ItemObject()
    {

    }
    public virtual  void InitType(int type)
    {
        baseType = type;
    }
    public virtual void Reset()
    {
		if(netProperty != null)
		{
			netProperty.Clear();
			netProperty = null;
		}
    }
    public bool isStarMax()
    {
        // Casts to EquitmentData, so it expects an equipment entry; an evolutionId of either -1 or
        // 1 counts as max.
        return (GetItemData() as EquitmentData).evolutionId == -1 || (GetItemData() as EquitmentData).evolutionId == 1;
    }
    public int GetNextAttack()
    {
        int att = 0;
        att = GetEquitAttack();
        if (GetItemData().type == 2 && GetItemData().subtype == 1)
        {
            // Adds one inc_props step to the current value. For example, base 100, inc 10 and
            // addlevel 3 give 130 now and 140 next.
            att += (GetItemData() as EquitmentData).inc_props[0].PropValue;
        }
        return att;
    }
    public int GetNextHp()
    {
        int att = 0;
        att = GetEquitHp();
        if (GetItemData().type == 2 && GetItemData().subtype == 2)
        {
            att += (GetItemData() as EquitmentData).inc_props[0].PropValue;
        }
        return att;
    }

    public int GetEquitAttack()
    {
        int att = 0;
        if (GetItemData().type == 2 && GetItemData().subtype == 1)
        {
            EquitmentData equipment = GetItemData() as EquitmentData;
            // Only type 2 subtype 1 items have an attack value of their own: the first base value
            // plus addlevel times the first increment.
            att = equipment.baseprops[0].PropValue + addlevel * equipment.inc_props[0].PropValue;
        }
        List<ItemObject> diamondkind = ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(this.id);
        for (int i = 0; i < diamondkind.Count; i++)
        {
            PropData temp = ConfigManager.Instance.ItemsConfigClass.GetItemData(diamondkind[i].itemid) as PropData;
            // Attached items of subtypes 4 to 6 add attack; GetEquitHp counts subtypes 1 to 3
            // instead.
            if (temp.subtype == 6 || temp.subtype == 5 || temp.subtype == 4)
            {
                att += temp.value;
            }
        }

        return att;
    }
    public int GetEquitHp()
    {
        int att = 0;
        if (GetItemData().type == 2 && GetItemData().subtype == 2)
        {
            EquitmentData equipment = GetItemData() as EquitmentData;
            att = equipment.baseprops[0].PropValue + addlevel * equipment.inc_props[0].PropValue;
        }
        List<ItemObject> diamondkind = ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(this.id);
        for (int i = 0; i < diamondkind.Count; i++)
        {
            PropData temp = ConfigManager.Instance.ItemsConfigClass.GetItemData(diamondkind[i].itemid) as PropData;
            if (temp.subtype == 1 || temp.subtype == 2 || temp.subtype == 3)
            {
                att += temp.value;
            }
        }
        return att;
    }
}
