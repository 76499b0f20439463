/*
 * Prepares fight loading through one instance created on first request. PreLoadRes subscribes to
 * Event_FightPreLoadComplete and resets the fight-over and pause flags. It then gathers the main
 * role's occupation skill id and fills mPreLoadList with sound, effect and UI resource paths, and
 * caches the main role's formation NPCs. When the completion event fires, the handler unsubscribes
 * itself and sets mResLoaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class LabelFightManger  {

    private List<string> mPreLoadList = new List<string>();
    bool mResLoaded = false;

    public LabelFightManger() {}
    private static LabelFightManger _self = null;
    public static LabelFightManger GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new LabelFightManger();
        return _self;
    }

    public void PreLoadRes()
    {
        // The handler removes itself on the first event, so each PreLoadRes call pairs with one
        // completion.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_FightPreLoadComplete", OnFightPreLoadComplete);
        Debug.LogError("load res start:");

        
        IHelp.SetFightOver(false);
        IHelp.SetGamePause(false);
        List<int> list = new List<int>();
        //技能
        int occ = ServiceManager.ServiceScene.GetMainRole().GetOcc();
        OccData occData = ConfigManager.Instance.OccConfigClass.GetOccData(occ);
        int skillId = occData.skillId;
        // A skill id of 0 is skipped. The list is freshly created here, so the Contains check
        // can't find a match yet.
        if (skillId != 0 && !list.Contains(skillId))
        {
            list.Add(skillId);
        }
        list.Add(4003);
        //声音
        mPreLoadList.Add("force/sound/walk");
        mPreLoadList.Add("force/sound/win");
        mPreLoadList.Add("force/sound/lose");
        mPreLoadList.Add("force/sound/boom");
        mPreLoadList.Add("force/effect/beattack");
        mPreLoadList.Add("force/sound/fightbg");
        mPreLoadList.Add("force/sound/fightbgboss");
        mPreLoadList.Add("force/sound/bossdie");
        mPreLoadList.Add("force/sound/jiasu");
        //特效
        mPreLoadList.Add("force/effect/qiehuan");
        mPreLoadList.Add("force/effect/fuhuo");
        mPreLoadList.Add("force/effect/chusheng");
        mPreLoadList.Add("force/effect/yan");
        mPreLoadList.Add("force/effect/blue");
        mPreLoadList.Add("force/effect/red");
        mPreLoadList.Add("force/effect/rolearrow");
        mPreLoadList.Add("force/effect/baozha");
        mPreLoadList.Add("force/effect/baozhaboss");
        mPreLoadList.Add("force/effect/jiasu");
        //UI
        mPreLoadList.Add("force/ui/fightherosui/fightui");
        // Cached from the main role at preload time, not read again later in this class.
        mFightMainNpcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();

    }

    void OnFightPreLoadComplete(object cea)
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_FightPreLoadComplete", OnFightPreLoadComplete);
        // Set once the completion event arrives.
        mResLoaded = true;
    }

    public void FightLose()
    {

    }

    public void FightWin()
    {

    }

    public void UnLoad()
    {

    }


    /// <summary>
    /// 复活回调
    /// </summary>
    public void Relive()
    {
      
    }

    private List<NpcObject> mFightMainNpcs;
    private NpcObject mFightBabyNpc;
}
