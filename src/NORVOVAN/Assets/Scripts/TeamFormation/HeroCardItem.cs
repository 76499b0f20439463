/*
 * Fills one hero card in the team-formation list from the main role's NpcObject and lets the
 * player place that hero into the selected formation slot. Init takes the hero's HeroData from
 * config and its attack and hp from the main role. From these it draws the quality background,
 * power digits, level, name, stars and portrait. Clicking the card opens the hero detail view.
 * Clicking its button swaps the hero into the slot returned by TeamFormationController.GetPreItem
 * and dispatches "SetHeroPosition".
 */
using UnityEngine;
using System.Collections;

public class HeroCardItem : UIDragItem
{
    public NpcObject data;
    GameObject mFormationBtn;
    Transform mStarTrans;
    UILabel mName;
    UILabel mPower;
    UILabel mLevel;
    UISprite mPorpType;

    /// <summary>
    /// data is set before CreatDragItem because Init reads data.npcId and data.level.
    /// </summary>
    public static HeroCardItem CreatItem(NpcObject _data, DragItemData _parameter)
    {
        HeroCardItem _item = new HeroCardItem();
        _item.data = _data;
        _item.CreatDragItem(_parameter);
        return _item;
    }

    public override void Init()
    {
        base.Init();
        mFormationBtn = ef.FindChild("btn").gameObject;
        mStarTrans = ef.FindChild("stars");
        mLevel = ef.FindChild("level").GetComponent<UILabel>();
        mName = ef.FindChild("name").GetComponent<UILabel>();
        HeroData d = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);

        Transform bg = ef.FindChild("bg");
        UISprite centre = bg.FindChild("centre").GetComponent<UISprite>();
        centre.spriteName = LHelp.GetQualityCentreSpriteName(d.quality);

        // Attack and hp come from the main role's hero rather than the config's base values,
        // unlike BabyCardItem.
        int att = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        int hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        int power = LHelp.GetHeroPower(att, hp);
        Transform powerTrans = ef.FindChild("power/num");
        // Six digit slots, filled with children "5" down to "0".
        UISprite[] power_num = new UISprite[6];
        power_num[0] = powerTrans.FindChild("5").GetComponent<UISprite>();
        power_num[1] = powerTrans.FindChild("4").GetComponent<UISprite>();
        power_num[2] = powerTrans.FindChild("3").GetComponent<UISprite>();
        power_num[3] = powerTrans.FindChild("2").GetComponent<UISprite>();
        power_num[4] = powerTrans.FindChild("1").GetComponent<UISprite>();
        power_num[5] = powerTrans.FindChild("0").GetComponent<UISprite>();

        // The group moves 17 units left for each unused slot. Power 4521 has 4 digits, so index is
        // 2 and x is -34. A 7-digit power gives index -1 and x = 17.
        int index = power_num.Length - power.ToString().Length;
        Vector3 v = powerTrans.localPosition;
        v.x = 0;
        v.x = v.x - index * 17;
        powerTrans.localPosition = v;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(power), power_num);
        mLevel.text = "Lv:" + data.level;
        mName.text = d.name;
        int q = d.quality;
        // Stars up to the quality value are shown, so quality 6 or above shows all six.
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

    void RisEventListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = FormationEvent;
        UIEventListener.Get(root).onClick = ShowFormationInfo;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mFormationBtn).onClick = null;
        UIEventListener.Get(root).onClick = null;
    }

    void ShowFormationInfo(GameObject go)
    {
        HeroDetailController.getInstance().SetType(3);
        HeroDetailController.getInstance().SetData(data);
        HeroDetailController.getInstance().InitUi();
    }

    void FormationEvent(GameObject go)
    {
        // The selected slot decides the formation index.
        FormationItem item = TeamFormationController.getInstance().GetPreItem();
        int index = item.Position;
        // An empty slot casts null to null and skips the removal. A slot holding anything other
        // than an NpcObject makes the cast throw.
        NpcObject old = (NpcObject)item.data;
        if (old != null)
        {
            ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(old);
        }
        // The old hero is removed before the new one is placed at the same index.
        ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOn(data, index);
        // The payload holds the index at element 0 and the hero at element 1.
        ArrayList msg = new ArrayList();
        msg.Add(index);
        msg.Add(data);
        Debug.LogError(data.npcId);
        TeamFormationController.getInstance().DispatchEvent("SetHeroPosition", msg);
    }

    void NewFormationEvent(GameObject go)
    {
        NpcObject cur = TeamFormationControllerNew.GetInstance().GetCurrentHero();
        ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOn(data, cur.isFormation);
        ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(cur);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFroamtionChangeHero", data);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationHeroClick", data);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", eUIMode.Event_Formation_Refresh);
    }

    public override void OnDestroy()
    {
        // Only spawned items unhook their listeners, and this must happen before mFormationBtn is
        // nulled.
        if (isSpawn == true)
        {
            RemoveListener();
            mFormationBtn = null;
            mStarTrans = null;
            mLevel = null;
            mPower = null;
            mName = null;
        }
        base.OnDestroy();
    }
}
