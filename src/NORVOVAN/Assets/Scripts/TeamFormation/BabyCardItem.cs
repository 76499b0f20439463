/*
 * Fills one baby card in the team-formation list from a BabyShopData entry and lets the player
 * place that baby into the currently selected formation slot. CreatItem stores the shop data and
 * passes the layout parameter to the drag-item base. Init then fetches the baby's NpcObject from
 * the main role and its HeroData from config. From these it draws the lock state, quality
 * background, power digits, name, stars and portrait. A click opens the hero detail view, opens
 * the VIP screen when the card is locked, or moves the baby into the slot returned by
 * TeamFormationController.GetPreItem.
 */
using UnityEngine;
using System.Collections;

public class BabyCardItem : UIDragItem
{
    public BabyShopData data;
    GameObject mFormationBtn;
    GameObject mFormationBtn2;
    Transform mStarTrans;
    UILabel mName;
    UILabel mPower;
    /// <summary>
    /// The main role's NpcObject for this baby. It is fetched in Init and used by both the detail
    /// view and formation placement.
    /// </summary>
    NpcObject babydata;

    /// <summary>
    /// data is set before CreatDragItem because Init reads data.heroid and data.viplevel.
    /// </summary>
    public static BabyCardItem CreatItem(BabyShopData _data, DragItemData _parameter)
    {
        BabyCardItem _item = new BabyCardItem();
        _item.data = _data;
        _item.CreatDragItem(_parameter);
        return _item;
    }

    public override void Init()
    {
        base.Init();
        mFormationBtn = ef.FindChild("btn").gameObject;
        mFormationBtn2 = ef.FindChild("btn2").gameObject;
        mStarTrans = ef.FindChild("stars");
        mName = ef.FindChild("name").GetComponent<UILabel>();
        babydata = ServiceManager.ServiceScene.GetMainRole().GetBabyNpc(data.heroid);
        int level = ServiceManager.ServiceScene.GetMainRole().GetVip();
        // The card is locked while the main role's VIP level is below the entry's viplevel. The
        // formation button is then hidden, and the second button shows a sprite chosen for
        // required levels 1 to 4.
        if (level < data.viplevel)
        {
            mFormationBtn.SetActive(false);
            mFormationBtn2.SetActive(true);
            string sprite = string.Empty;
            if (data.viplevel == 1)
            {
                sprite = "qingtongdoushi";
            }
            else if (data.viplevel == 2)
            {
                sprite = "baiyindoushi";
            }
            else if (data.viplevel == 3)
            {
                sprite = "huangjindoushi";
            }
            else if (data.viplevel == 4)
            {
                sprite = "zuanshidoushi";
            }
            mFormationBtn2.transform.FindChild("num").GetComponent<UISprite>().spriteName = sprite;
            mFormationBtn2.transform.FindChild("num").GetComponent<UISprite>().MakePixelPerfect();
        }
        else
        {
            mFormationBtn.SetActive(true);
            mFormationBtn2.SetActive(false);
        }
        HeroData d = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.heroid);
        Transform bg = ef.FindChild("bg");
        UISprite centre = bg.FindChild("centre").GetComponent<UISprite>();
        centre.spriteName = LHelp.GetQualityCentreSpriteName(d.quality);

        int att = d.attack;
        int hp = d.hp;
        // Power comes from the config's base attack and hp, not from the main role's copy of the
        // hero.
        int power = LHelp.GetHeroPower(att, hp);
        Transform powerTrans = ef.FindChild("power/num");
        // The array holds the digit children in reverse name order: slot 0 is child "4" and slot 4
        // is child "0".
        UISprite[] power_num = new UISprite[5];
        power_num[0] = powerTrans.FindChild("4").GetComponent<UISprite>();
        power_num[1] = powerTrans.FindChild("3").GetComponent<UISprite>();
        power_num[2] = powerTrans.FindChild("2").GetComponent<UISprite>();
        power_num[3] = powerTrans.FindChild("1").GetComponent<UISprite>();
        power_num[4] = powerTrans.FindChild("0").GetComponent<UISprite>();

        // The number group moves 17 units left for each unused digit slot. Power 1234 has 4
        // digits, so index is 1 and x is -17. A power above 99999 gives a negative index and moves
        // the group right.
        int index = 5 - power.ToString().Length;
        Vector3 v = powerTrans.localPosition;
        v.x = 0;
        v.x = v.x - index * 17;
        powerTrans.localPosition = v;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(power), power_num);
        mName.text = d.name;
        int q = d.quality;
        // Stars 1 to 6 are shown up to the quality value. Quality 3 shows stars 1 to 3 and hides 4
        // to 6, and quality 0 hides them all.
        for (int i = 1; i <= 6; i++)
        {
            if (q >= i)
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                mStarTrans.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        ef.FindChild("pic").GetComponent<AsynTexture>().SetData(d.modelicon, Vector3.one);
        RisEventListener();
    }

    /// <summary>
    /// Wires the formation button, the locked button and the whole card. RemoveListener clears the
    /// same three.
    /// </summary>
    void RisEventListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = FormationEvent;
        UIEventListener.Get(mFormationBtn2).onClick = ShowGetVipEvent;
        UIEventListener.Get(root).onClick = ShowFormationInfo;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = null;
        UIEventListener.Get(mFormationBtn2).onClick = null;
        UIEventListener.Get(root).onClick = null;
    }

    void ShowFormationInfo(GameObject go)
    {
        HeroDetailController.getInstance().SetType(3);
        HeroDetailController.getInstance().SetData(babydata);
        HeroDetailController.getInstance().InitUi();
    }

    void ShowGetVipEvent(GameObject go)
    {
        // The VIP screen position is one below the required level, so viplevel 2 opens position 1.
        VipController.getInstance().SetVipPos(data.viplevel - 1);
        VipController.getInstance().InitUI();
    }

    void GoVipShop()
    {
        VipController.getInstance().SetVipPos(data.viplevel - 1);
        VipController.getInstance().InitUI();
    }

    void Cancel()
    {

    }

    void FormationEvent(GameObject go)
    {
        // The target is whichever slot the controller reports as selected, and its Position
        // becomes the formation index.
        FormationItem item = TeamFormationController.getInstance().GetPreItem();
        int index = item.Position;
        if (item.data != null)
        {
            // An occupied slot is first taken off the formation before the baby is placed at the
            // same index. The explicit cast throws if the slot holds something other than an
            // NpcObject.
            NpcObject old = (NpcObject)item.data;
            if (old != null)
            {
                ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(old);
            }
        }
        ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOn(babydata, index);
        // The payload carries the index at element 0 and the baby's NpcObject at element 1, the
        // same layout HeroCardItem sends.
        ArrayList msg = new ArrayList();
        msg.Add(index);
        msg.Add(babydata);
        Debug.LogError(babydata.npcId);
        TeamFormationController.getInstance().DispatchEvent("SetHeroPosition", msg);
    }

    public override void OnDestroy()
    {
        // Listeners are removed only for spawned items. This must happen before the button
        // references are nulled, because RemoveListener dereferences them.
        if (isSpawn == true)
        {
            RemoveListener();
            mFormationBtn = null;
            mStarTrans = null;
            mPower = null;
            mName = null;
        }
        base.OnDestroy();
    }
}
