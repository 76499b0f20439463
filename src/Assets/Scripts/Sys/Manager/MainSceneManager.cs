/*
 * Loads and shows the main city after login. PreLoadRes registers for a completion event and
 * queues fixed UI, sound, model and chapter paths, plus the models and skill assets of the main
 * role's formation. The event handler sets the flag that ResLoaded reports and builds the hint box
 * if needed. Init shows the city, plays background sound and runs either the guide or the daily
 * sign check, and UnLoad frees the queued paths and resets the flag.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 处理登陆之后
/// </summary>
public class MainSceneManager
{
    /// <summary>
    /// 资源加载是否完成
    /// </summary>
    private bool mResLoaded = false;
    private List<string> mPreLoadList;
    private bool isFirst = true;

    private static MainSceneManager _self = null;
    public static MainSceneManager GetInstance()
    {
        if (_self != null)
        {
            return _self;
        }
        _self = new MainSceneManager();

        return _self;
    }
    public bool ResLoaded()
    {
        return mResLoaded;
    }
    /// <summary>
    /// PreLoadRes queues the hint UI only while the hint controller is uninitialised, and the same
    /// check here decides whether to fetch that UI and initialise the controller.
    /// </summary>
    private void OnMainPreLoadComplete(object cea)
    {
        mResLoaded = true;
        //注销预加载完成事件
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainSceneLoadComplete", OnMainPreLoadComplete);

        //初始化当前的消息框控制器
        if (!MsgHintController.getInstance().Inited)
        {
            UnityEngine.Object msgUi = IResManager.Instance.GetRes("force/ui/msgboxui/hintui", "hintui");
            MsgHintController.getInstance().Init(msgUi);
        }
    }
    /// <summary>
    /// 开始预加载资源
    /// </summary>
    public void PreLoadRes()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainSceneLoadComplete", OnMainPreLoadComplete);

        // The fixed entries are the city UI, an optional hint UI, the sound, the card model and 7
        // + 7 chapter paths, so 17 or 18 paths come before any hero assets.
        mPreLoadList = new List<string>();
        mPreLoadList.Add("force/ui/maincity/uimaincity");
        if (!MsgHintController.getInstance().Inited)
        {
            mPreLoadList.Add("force/ui/msgboxui/hintui");
        }
        mPreLoadList.Add("force/sound/mainbg");
        mPreLoadList.Add("force/model/card/4000001");
        for (int i = 0; i < 7; i++) {
            mPreLoadList.Add("force/ui/gamelevelui/chapter/chapter" + (i + 1));  
        }
        for (int i = 0; i < 7; i++) {
            mPreLoadList.Add("force/ui/gamelevelui/schapter/chapter" + (i + 1));
        }

        List<int> skillList = new List<int>();
        List<NpcObject> cardLlist = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        for (int i = 0; i < cardLlist.Count; i++)
        {
            NpcObject npcObject = cardLlist[i];
            HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcObject.npcId);
            // A formation NPC without hero config is logged and skipped, so it adds no model or
            // skill.
            if (heroData == null)
            {
                Debug.Log("lack npcid :" + npcObject.npcId);
                continue;
            }
            // Contains keeps each path once when several heroes share a model, and skillList
            // likewise holds only distinct non-zero skill IDs.
            if (!mPreLoadList.Contains(heroData.model))
            {
                mPreLoadList.Add(heroData.model);
            }
            int skillID = heroData.skillId;
            if (skillID != 0 && !skillList.Contains(skillID))
            {
                skillList.Add(skillID);
            }
        }
        // Each skill adds its effect path, and adds its two sound paths only when they are
        // non-empty; a path already in the list is not added again.
        for (int j = 0; j < skillList.Count; j++)
        {
            SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData(skillList[j]);
            string effect = skill.effect;
            string charActorSound = skill.sound;
            string skillSound = skill.skillsound;
            if (!mPreLoadList.Contains(effect)) mPreLoadList.Add(effect);
            if (charActorSound != String.Empty && !mPreLoadList.Contains(charActorSound)) mPreLoadList.Add(charActorSound);
            if (skillSound != String.Empty && !mPreLoadList.Contains(skillSound)) mPreLoadList.Add(skillSound);
        }

        IResManager.Instance.AddResTask(mPreLoadList, "Event_MainSceneLoadComplete");
    }
    /// <summary>
    /// 展示出界面
    /// </summary>
    public void Init()
    {
        IHelp.SetSettings();
        //设置背景声音
        SceneBGSoundManager.Instance.SetVolume(0.4f);
        MainCityController.getInstance().InitUI();
        //添加背景声音
        UnityEngine.Object mainsound = IResManager.Instance.GetRes("force/sound/mainbg", "mainbg");
        SceneBGSoundManager.Instance.Play(mainsound);

        
        DateTime now = DateTime.Now;
        if (UserGuideController.getInstance().GetStep() >= 8)
        {
            // Because && stops early, CheckTodayShowed, which writes PlayerPrefs, runs only when
            // the last sign differs from today's weekday name.
            if (ServiceManager.ServiceScene.GetMainRole().GetLastSign() != now.DayOfWeek.ToString() && CheckTodayShowed())
            {
                    
            }
        }
        else
        {
            // 第一次登陆
            if (ServiceManager.ServiceScene.GetMainRole().GetName() == string.Empty) {
                RandomNameController.getInstance().InitUI();
                UserGuideController.getInstance().SetFirst();
            }
            UserGuideController.getInstance().StartCheck();
        }
    }
    /// <summary>
    /// 一天有没有显示过了
    /// </summary>
    /// <returns></returns>
    private bool CheckTodayShowed()
    {
        // Returns true once per change of the stored weekday name: with Monday stored, a Tuesday
        // call stores Tuesday and returns true, and a second Tuesday call returns false.
        string data = PlayerPrefs.GetString("signdata", string.Empty);
        Debug.Log("olddata  " + data);
        if (data != DateTime.Now.DayOfWeek.ToString()){
            string predata = DateTime.Now.DayOfWeek.ToString();
            PlayerPrefs.SetString("signdata", predata);
            Debug.Log("predata  " + predata);
            return true;
        }
        return false;
    }
    public void UnLoad()
    {
        MainCityController.getInstance().UnLoad();
        // The list must exist, so UnLoad needs a prior PreLoadRes; the list is handed to UnLoadRes
        // before it is cleared and dropped.
        IResManager.Instance.UnLoadRes(mPreLoadList);
        mPreLoadList.Clear();
        mPreLoadList = null;

        FightSoundManager.Instance.Destroy();
        
        mResLoaded = false; 
    }
}
