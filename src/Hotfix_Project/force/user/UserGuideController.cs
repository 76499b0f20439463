/*
 * Drives a tutorial in two parts: menu guidance keyed by a step number and an index inside that
 * step, and two scripted tutorial fights. UserGuideController is a lazily created singleton. Its
 * constructor registers a UserGuideCheckStep, whose Update calls whichever per-frame delegates are
 * installed, and reads the saved step from the main role. For menu guidance, StartUserGuide loads
 * the (mStep, mIndex) record and installs FindUIUpdate, which polls for the target object and then
 * shows the highlight; TakeNextStep grants the reward and later DelayClick advances. For the
 * fights, an integer state drives a per-frame machine, and story and prompt callbacks increment
 * state and reset the shared guards and timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserGuideController : IController
{
    /// <summary>
    /// Set true when FindUIUpdate finds the click target and cleared by CloseUI; IsGuide reports
    /// it.
    /// </summary>
    bool isGuide = false;
    /// <summary>
    /// mStep and mIndex together key the current config record; the index restarts at 1 whenever
    /// the step advances, and Clear resets them to 0 and 1.
    /// </summary>
    int mStep;
    int mIndex = 1;

    /// <summary>
    /// Total step count from config; CheckOver treats any mStep of mMaxStep or more as finished.
    /// </summary>
    int mMaxStep;

    /// <summary>
    /// Polling interval in seconds for FindUIUpdate: a lookup only happens once accumulated
    /// deltaTime exceeds 0.2.
    /// </summary>
    float mTimeRange = 0.2f;
    UserGuideStepData mData;

    /// <summary>
    /// Step-level record whose condition gates only index 1 of each step in CheckCondition.
    /// </summary>
    StepDataDic mStepData;

    UIUserGuide UserGuideUi;
    UserGuideCheckStep CheckMono;

    /// <summary>
    /// Object path of the current record. FindUIUpdate clears it to empty once the target is found,
    /// which makes later calls return early.
    /// </summary>
    string mClickPath;
    /// <summary>
    /// The found target. When it is non-null, StartUserGuide opens the UI instead of polling;
    /// TakeNextStep nulls it so the next record is searched for again.
    /// </summary>
    GameObject mClickUI;
    float mTime;
    /// <summary>
    /// Locks SetStep after the first non-negative step until Clear resets it.
    /// </summary>
    bool mInited = false;
    /// <summary>
    /// Invoked by CloseUI. The fight prompts chain their resume logic onto it.
    /// </summary>
    public VoidDelegate CloseDelegate;

    /// <summary>
    /// Private, so getInstance is the only way to create the controller. The checker is marked to
    /// survive scene loads and is registered before the saved step is read, so per-frame delegates
    /// have a host from the start.
    /// </summary>
    private UserGuideController()
    {
        CheckMono = new UserGuideCheckStep();  
        CheckMono.DontDestroyOnLoad = true;
		CheckMono.ClassName = "CheckMono";

        SceneScriptManager.Reg(CheckMono);

        // Requires the main role to exist when getInstance is first called.
        int step = ServiceManager.ServiceScene.GetMainRole().GetUserGuideStep();
        Debug.Log("this step");
        SetStep(step);
        mMaxStep = ConfigManager.Instance.UserGuideClasee.GetTotalStepCount();
    }
    
    static UserGuideController _self = null;
    /// <summary>
    /// Creates the controller on the first call and returns that same instance afterward; Clear
    /// resets progress but does not replace the instance.
    /// </summary>
    public static UserGuideController getInstance()
    {
        if (_self == null)
        {
            _self = new UserGuideController();
        }

        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/userguide/userguideui";
    }

    /// <summary>
    /// The early return keeps repeated calls from CheckStep, OpenUI and the fight starts from
    /// creating a second UIUserGuide.
    /// </summary>
    public void InitUI(){
        if (GetUIInited)
        {
            return;
        }

        UserGuideUi = new UIUserGuide();
        base.InitUI(UserGuideUi);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public bool isLevelGuide()
    {
        if (mStep == 5)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Unregisters and destroys the checker, then nulls the field, so a second call does nothing.
    /// </summary>
    public void UserGuideOver()
    {
        if (CheckMono != null)
        {
            Debug.Log("un load mono");
            SceneScriptManager.UnReg(CheckMono);
            CheckMono.OnDestroy();
            CheckMono = null;
        }
    }

    /// <summary>
    /// Writes mStep directly, so it is not subject to the mInited lock in SetStep.
    /// </summary>
    public void SetFirst()
    {
        mStep = 2;
    }

    public bool IsGuide()
    {
        return isGuide;
    }

    /// <summary>
    /// Only a non-negative step locks further calls. Example: SetStep(-1) stores -1 without
    /// locking; SetStep(3) then stores 3 and locks; a later SetStep(7) is ignored until Clear.
    /// </summary>
    public void SetStep(int step)
    {
        if (mInited)
            return;

        if(step >= 0)
        {
            mInited = true;
        }
        Debug.LogError("init userguide step:" + step);
        mStep = step;
    }

    /// <summary>
    /// A call whose step differs from the current mStep returns without changing anything. A
    /// matching call jumps to the given index and starts it at once.
    /// </summary>
    public void SetSpecialIndex(int step, int index){
        if (step != mStep)
            return;
        mIndex = index;
        StartUserGuide();
    }

    public int GetStep()
    {
        return mStep;
    }

    public int GetCurIndex()
    {
        return mIndex;
    }

    public void Clear()
    {
        mStep = 0;
        mIndex = 1;
        mData = null;

        mInited = false;
    }

    /// <summary>
    /// Tries index 1 of every configured step, but only the step equal to mStep while mIndex is 1
    /// subscribes. Example: with 10 steps, mStep 3 and mIndex 1, only CheckStep(3, 1) registers the
    /// listener.
    /// </summary>
    public void StartCheck()
    {
        int cout = ConfigManager.Instance.UserGuideClasee.GetTotalStepCount();
        for (int i = 0; i < cout; i++)
        {
            CheckStep(i + 1, 1);
        }
    }

    /// <summary>
    /// The UI is initialized before the step and index match test, so it exists even when this call
    /// does not start anything. A match waits for "Event_UserGuideOpen" before starting.
    /// </summary>
    public void CheckStep(int step, int index)
    {
        if (CheckOver())
            return;
        InitUI();

        if (step != mStep || index != mIndex)
            return;

        IClientEventManager.ClientDispatcher.AddEventListener("Event_UserGuideOpen", GetInitOver);
    }

    /// <summary>
    /// Removing the listener first means each subscription starts the guide once.
    /// </summary>
    void GetInitOver(object args)
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_UserGuideOpen", GetInitOver);

        StartUserGuide();
    }

    /// <summary>
    /// Advances to the next record after a click. Example: at step 3, index 2 with indexadd 1, if
    /// config has no (3, 3), this moves to step 4, index 1. When the finished record has findNext
    /// false, the UI is hidden; if StartCheckFirstFight then reports true, it stops here. Otherwise
    /// it drops the UI reference if the guide is over, or starts the new record.
    /// </summary>
    void DelayClick()
    {
        // mData is still the finished record at this point; StartUserGuide replaces it below.
        mIndex += mData.indexadd;

        UserGuideStepData data = ConfigManager.Instance.UserGuideClasee.GetIndexData(mStep, mIndex);
        if(data == null)
        {
            mStep += 1;
            mIndex = 1;
        }

        bool needFind = mData.findNext;
        if (!needFind)
        {
            CloseUI();
			if(StartCheckFirstFight())
				return;
        }

        Debug.LogError(mStep+"_"+mIndex);

        if(CheckOver())
        {
            DestoryUI();
        }else
        {
            StartUserGuide();
        }
    }

    /// <summary>
    /// Closing is what fires CloseDelegate, and that is how the fight prompts resume play.
    /// </summary>
    void CloseUI()
    {
        isGuide = false;
        UserGuideUi.HideUserGuide();
        
        if(CloseDelegate != null)
        {
            CloseDelegate();
        }
    }

    /// <summary>
    /// Only drops the reference; the base UI is not torn down here.
    /// </summary>
    void DestoryUI()
    {
        UserGuideUi = null;
    }

    /// <summary>
    /// Re-creates the UI if it was closed, then shows the highlight after a 0.1 second delay.
    /// </summary>
    void OpenUI()
    {
        if(!GetUIInited)
        {
            Debug.Log("re open");
            InitUI();
        }
        CSharpEnumerator.Instance.YieldReturn(0.1f, DaleyShowUserGuide);
        
    }

    void DaleyShowUserGuide()
    {
        UserGuideUi.ShowUserGuide(mClickUI);
    }

    /// <summary>
    /// Persists the current step and index on the main role.
    /// </summary>
    public void CurrentKeyOver()
    {
        ServiceManager.ServiceScene.GetMainRole().UpdateGuideStepInfo(mStep, mIndex);
    }

    /// <summary>
    /// Clearing mClickUI makes the next StartUserGuide poll for its target. CheckReward reads
    /// mData, so it relies on DelayClick not yet having replaced that record.
    /// </summary>
    public void TakeNextStep(float delay)
    {
        mClickUI = null;
        CSharpEnumerator.Instance.YieldReturn(delay,DelayClick);

        Debug.LogError("click next");

        CheckReward();
    }

    /// <summary>
    /// Reward type -1 means no reward. Type 2 adds num coins, 1 adds num gold, 4 adds the NPC with
    /// the given id, and 3 adds num of the item with the given id. Any other type does nothing.
    /// </summary>
    void CheckReward()
    {
        CarbonReward reward = mData.reward;
        if (reward.type == -1)
        {
            Debug.Log("this step : " + mStep + " index :" + mIndex + "have no reward");
            return;
        }

        if (reward.type == 2)
        {
            ServiceManager.ServiceScene.GetMainRole().AddCoin(reward.num);
        }
        else if (reward.type == 1)
        {
            ServiceManager.ServiceScene.GetMainRole().AddGold(reward.num);
        }
        else if (reward.type == 4)
        {
            ServiceManager.AddNPC(reward.id);
        }
        else if (reward.type == 3)
        {
            ServiceManager.AddItem(reward.id, reward.num);
        }
    }

    /// <summary>
    /// Loads the record and step data for the current key. Without a found target, it installs
    /// FindUIUpdate to poll. FindUIUpdate sets mClickUI and calls back here, so the second pass
    /// takes the OpenUI branch.
    /// </summary>
    public void StartUserGuide()
    {
        mData = ConfigManager.Instance.UserGuideClasee.GetIndexData(mStep, mIndex);
        mStepData = ConfigManager.Instance.UserGuideClasee.GetTargetStep(mStep);
        Debug.LogError("mStep" + mStep + " mIndex"+ mIndex);

        mClickPath = mData.clickPath;
        if (mClickUI == null)
        {
            mTime = 0;

            Debug.LogError("set delete " + "FindUIUpdate:" );
            // Replaces whatever update delegate the checker held before.
            CheckMono.SetDelegate(FindUIUpdate);
        }else
        {
            OpenUI();        
        }
    }

    /// <summary>
    /// Only stops polling that has not found its target yet; a shown highlight is left alone.
    /// </summary>
    public void StopUserGuide()
    {
        if (mClickUI == null)
        {
            CheckMono.DelDelegate(FindUIUpdate);
            mTime = 0f;
        }
    }

    /// <summary>
    /// Only index 1 of a step is gated; every later index passes. Types: 0 always passes; 1
    /// compares mission progress; 2 compares total stars; 3 checks where an item is equipped; 4
    /// checks an item count; 10 passes when an object is absent. Any other type fails.
    /// </summary>
    bool CheckCondition()
    {
        bool result = false;

        if (mIndex != 1)
            return true;

        if (mStepData.condition.type == 0)
        {
            result = true;
        }
        else if (mStepData.condition.type == 1)
        {
            string str = mStepData.condition.parme;
            // parme has the form chapter_section_subsection. The list returned for that chapter
            // holds the reached section at [0] and subsection at [1].
            string[] params_ = str.Split('_');
            int chapterId = int.Parse(params_[0]);
            int sectionId = int.Parse(params_[1]);
            int subsectionId = int.Parse(params_[2]);

            List<int> section = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(chapterId);

            // Passes if the required section is earlier than the one reached, or the same section
            // with a subsection no later. Example: "1_2_3" with progress [2, 5] passes; with [2,
            // 2] it fails.
            if (sectionId < section[0] || (sectionId == section[0] && subsectionId <= section[1]))
            {
                result = true;
            }
        }
        else if (mStepData.condition.type == 2)
        {
            // Sums the star value of every section of every mission and compares the total with
            // the required count.
            long curstar = int.Parse(mStepData.condition.parme);
            List<UserMission> missions = ServiceManager.ServiceScene.GetMainRole().GetMission();

            long star = 0;
            foreach (UserMission mission in missions)
            {
                foreach (UserMissionStar subsection in mission.sections)
                {
                    star += subsection.star;
                }
            }
            if (star >= curstar)
            {
                result = true;
            }
        }
        else if (mStepData.condition.type == 3)
        {
            string[] tmp = mStepData.condition.parme.Split('_');
            int equipId = int.Parse(tmp[0]);
            int heroId  = int.Parse(tmp[1]);

            ItemObject item = ServiceManager.ServiceScene.GetMainRole().GetItem(equipId);
            if (item != null)
            {
                // A heroId of 1 accepts the item equipped on any hero (nonzero equipheroid);
                // otherwise equipheroid must match heroId exactly.
                if (item.equipheroid != 0 && heroId == 1)
                {
                    result = true;
                }
                else if (item.equipheroid == heroId)
                {
                    result = true;
                }
            }
        }
        else if (mStepData.condition.type == 4)
        {
            string[] tmp = mStepData.condition.parme.Split('_');
            int itemId = int.Parse(tmp[0]);
            // parme is itemId_needNum; the condition passes when the held count reaches needNum. A
            // missing item fails.
            int needNum  = int.Parse(tmp[1]);

            ItemObject item = ServiceManager.ServiceScene.GetMainRole().GetItem(itemId);
            if (item != null)
            {
                if (item.itemnum >= needNum)
                {
                    result = true;
                }
            }
        }else if (mStepData.condition.type == 10)
        {
            string tmp = mStepData.condition.parme;
            GameObject temp = GameObjectTool.Find(tmp);
            // Passes only while no object exists at the configured path.
            if (temp == null)
            {
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Runs every frame while installed. While the path is empty or the condition fails, it returns
    /// without advancing the timer. Otherwise it looks the target up once mTime passes mTimeRange
    /// and restarts the timer after each lookup. A target that is found but inactive keeps polling.
    /// </summary>
    void FindUIUpdate()
    {
        if (mClickPath == string.Empty || !CheckCondition())
        {
            return;
        }

        if (mTime > mTimeRange)
        {
            GameObject temp = GameObjectTool.Find(mClickPath);
            mTime = 0f;
            if (temp != null && temp.activeSelf)
            {                
                isGuide = true;
                mClickUI = temp;

                StartUserGuide();
                // StartUserGuide reassigns mClickPath from mData, so clearing it must come after
                // that call.
                mClickPath = string.Empty;
                CheckMono.DelDelegate(FindUIUpdate);
            }
        }
        
        mTime += Time.deltaTime;
    }

    /// <summary>
    /// Example: with mMaxStep 10, steps 0 to 9 are active and step 10 is finished.
    /// </summary>
    public bool CheckOver()
    {
        if (mStep > mMaxStep-1)
        {
            return true;
        }

        return false;
    }
	
	public bool StartCheckFirstFight()
	{
		if (mStep == 0 || mStep == 1)
        {
            return true;
        }

        return false;
	}

    /// <summary>
    /// Set true by both fight data setups and cleared by KillPlotCallBack and SecondBossCallBack;
    /// FirstBoss returns it.
    /// </summary>
    bool mBossDead = false;

    /// <summary>
    /// Index into mStorys. PlotCallBack and SecondPlot2CallBack advance it, so it tracks the story
    /// scenes already shown.
    /// </summary>
    int storyIndex = 0;

    /// <summary>
    /// -1 means no fight is running; the fight starts set 1, and callbacks advance it by one.
    /// </summary>
    int state = -1;


    JoyStick mStick;

    /// <summary>
    /// These guards stop the per-frame handlers from restarting the same story or prompt every
    /// frame; the callbacks clear them.
    /// </summary>
    bool mStartPlot = false;
    bool mStartInfo = false;


    /// <summary>
    /// Seconds spent in the current state. Callbacks reset it, and the per-frame handlers add
    /// deltaTime at their end.
    /// </summary>
    float mFightTime = 0f;

    List<int> mStorys;

    bool mShowEquip = false;

    public bool FirstBoss()
    {
        return mBossDead;
    }

    /// <summary>
    /// Builds the team from fight config 1: a hero with formation 1 is marked fighting, and the
    /// others are not. A nonzero babyid adds a level 1 entry with formation 4. It then sets the
    /// fight carbon and keeps the story id list.
    /// </summary>
    public void InitFirstFightData()
    {
        FirstFightData data = ConfigManager.Instance.FirstFightConfigClass.GetData(1);
		
		List<UserGuideHero> heros = data.mHeros;
		
        for(int i =0;i < heros.Count; i++)
        {
            NpcObject npc = new NpcObject();
            npc.id = ServiceManager.ServiceScene.GetRandomNpcId();
            
            if(heros[i].formation == 1)
            {
                npc.isFight = 1;
            }else
            {
                npc.isFight = 0;
            }
			
			npc.isFormation = heros[i].formation;
            npc.npcId = heros[i].npcid;
            npc.level = heros[i].level;
            npc.isBaby = 0;

			ServiceManager.ServiceScene.GetMainRole().AddNpcs(npc);
        }

        if (data.babyid != 0)
        {
            int baby = data.babyid;

            NpcObject npc = new NpcObject();
            npc.isFormation = 4;
            npc.npcId = baby;
            npc.level = 1;
            npc.isBaby = 1;
            ServiceManager.ServiceScene.GetMainRole().AddNpcs(npc);
        }

        mBossDead = true;
        FightManager.GetInstance().SetCarbon(0, 0, data.index, "No");

        mStorys = data.storys;
    }

    /// <summary>
    /// Resets the state machine to its first state, enables the InputManager under the UI camera's
    /// parent, caches its JoyStick and installs StartCheckFight on the checker.
    /// </summary>
    public void FirstFightStart()
    {
        state = FirstFightState.State_Plot1;

        storyIndex = 0;
        mFightTime = 0f;

        Debug.LogError("start update fight 1");
        UserGuideController.getInstance().InitUI();
        
        Camera camera = IHelp.GetUICamera();
        camera.transform.parent.FindChild("InputManager").gameObject.SetActive(true);
        mStick = camera.transform.parent.FindChild("InputManager").GetComponent<JoyStick>();

        CheckMono.SetFightDelegate(StartCheckFight);
    }

    /// <summary>
    /// Shared end of a story: resumes play, moves to the next story and state, and clears the guard
    /// and timer so the next state's timing starts at zero.
    /// </summary>
    void PlotCallBack()
    {
        UserGuideUi.HideUserGuide();
        GameResume();
        storyIndex ++;
        state++;

        mStartPlot = false;
        mFightTime = 0f;
    }
    /// <summary>
    /// Returns both cameras to the hero after the boss story and opens the boss UI.
    /// </summary>
    void BossPlotCallBack()
    {
        CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainHero().GetModel().transform);
        ShadowCameraController.Instance.SetTarget(FightManager.GetInstance().GetMainHero().GetModel().transform);

        FightBossController.getInstance().InitUI();
        Debug.LogError("show boss");

        PlotCallBack();
    }
    void FirstPlotCallBack()
    {
        Debug.LogError("FirstPlotCallBack");
        EnemyWaveManager.GetInstance().NextWave();
        PlotCallBack();
    }

    void AttackPlotCallBack()
    {
        FightHeroController.getInstance().ShowFirstAttack();
        FightManager.GetInstance().SetFightStart(true);
        PlotCallBack();
    }

    void SkillPlotCallBack()
    {
        FightHeroController.getInstance().ShowFirstSkill();
        PlotCallBack();
    }

    void ChangePlotCallBack()
    {
        FightHeroController.getInstance().ShowFirstChange();
        PlotCallBack();
    }

    void KillPlotCallBack()
    {
        mBossDead = false;
        FightHeroController.getInstance().ShowFirstKill();
        PlotCallBack();
    }

    /// <summary>
    /// Ends the first fight. It removes the fight delegate, closes the guide UI and saves progress,
    /// then clears the NPCs and advances to the next step at index 1. Finally it builds the second
    /// fight's team and loads the map of sub-mission (0, 2).
    /// </summary>
    void FightWinPlotCallBack()
    {
        CheckMono.DelFightDelegate(StartCheckFight);

        UIManager.CloseUI("force/ui/userguide/userguideui");
        // Saves the step as it was before the increment below.
        CurrentKeyOver();
        IHelp.SetFightOver(true);
        FirstFightData data = ConfigManager.Instance.FirstFightConfigClass.GetData(1);

        ServiceManager.ServiceScene.GetMainRole().ClearNpc();

        mStep++;
        mIndex = 1;

        mStartPlot = false;
        mFightTime = 0f;
        UserGuideController.getInstance().InitSecondFightData();
        SubMissionData tmpData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(0, 2);
        SwitchLevel.LoadLevel(tmpData.map);
    }

    /// <summary>
    /// Freezes input, the game, the hero command and the enemies, then shows the guide for the
    /// current record. Adding InfoCallBack means that closing the prompt through CloseUI resumes
    /// everything.
    /// </summary>
    void InfoStart()
    {
        mStartInfo = true;
        mStick.SetPause();
        IHelp.SetGamePause(true);
        FightManager.GetInstance().GetMainHero().mController.SetCommandNone();

        StartUserGuide();
        RoleManager.Instance.SetEnemeyStop();

        CloseDelegate += InfoCallBack;
    }
    void HideChangeIcon()
    {
        FightHeroController.getInstance().ShowFirstChangeHide();
    }
    /// <summary>
    /// Nulling CloseDelegate drops this prompt's handlers for later closes. Delegates are
    /// immutable, though, so handlers added after this one still run in the current invocation.
    /// </summary>
    void InfoCallBack()
    {
        IHelp.SetGamePause(false);
        mStick.SetResume();
        
        CloseDelegate = null;        
        GameResume();
        state++;

        mStartInfo = false;
        mFightTime = 0f;

        RoleManager.Instance.ResumeEnemy();
    }

    /// <summary>
    /// Tops the hero up by 10000 when below 30 percent. Example: 250 of 1000 gives 0.25, so it
    /// heals; 300 of 1000 does not.
    /// </summary>
    void CheckHeroHp()
    {
        IFightModel hero = FightManager.GetInstance().GetMainHero();
        if(hero != null)
        {
            int curHp    = hero.currentHp;
            int maxHp = hero.maxHp;
            float proc = (float)curHp / (float)maxHp;

            if (proc < 0.3f)
            {
                hero.AddHp(10000, false);
            }
        }
    }

    /// <summary>
    /// First-fight machine, run every frame. While a skill is active, the whole frame is skipped,
    /// timer included. Each branch waits for its trigger, sets the guard, pauses the game and
    /// starts a story or prompt; the callback advances state.
    /// </summary>
    public void StartCheckFight()
    {        
        if(FightSkillManager.GetInstance().GetSkillState())
            return;
		
        if (state == FirstFightState.State_Plot1)
        {
            if (!mStartPlot)
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], FirstPlotCallBack);
                StoryController.getInstance().InitUI();
            }
        }
        else if (state == FirstFightState.State_Stick_Info)
        {
            if (!mStartInfo)
            {                
                InfoStart();
            }            
            CheckHeroHp();
        }else if (state == FirstFightState.State_Plot2)
        {
            // The attack story waits two seconds after the stick prompt closes.
            if (mFightTime > 2 && !mStartPlot)
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], AttackPlotCallBack);
                StoryController.getInstance().InitUI();
            }            
            CheckHeroHp();
        }
        else if (state == FirstFightState.State_Attack_Info)
        {
            if (!mStartInfo)
            {                
                InfoStart();
            }            
        }
        else if (state == FirstFightState.State_Plot3)
        {
            // Until wave 2 is current, the else branch holds the timer at zero, so the three
            // seconds count from wave 2 onward.
            if(!mStartPlot && EnemyWaveManager.GetInstance().GetCurrentWave() == 2)
            {
                if(mFightTime > 3f)
                {
                    mStartPlot = true;
                    GamePause();
                    StoryController.getInstance().SetStoryId(mStorys[storyIndex], SkillPlotCallBack);
                    StoryController.getInstance().InitUI();
                }
            }else
            {
                mFightTime = 0f;
                CheckHeroHp();
            }
        }
        else if (state == FirstFightState.State_Skill_Info)
        {
            if (!mStartInfo)
            {                
                InfoStart();
            }
        } else if (state == FirstFightState.State_Magic_Info)
        {
            // While the hero controller reports state 400, the frame is skipped without advancing
            // the timer.
            if(FightManager.GetInstance().GetMainHero().mController.GetState() == 400)
                return;
            if (!mStartInfo && mFightTime > 3.5f)
            {
                FightHeroController.getInstance().ShowFirstMagic();
                InfoStart();
            }
        }else if (state == FirstFightState.State_Plot4)
        {
            CheckHeroHp();

            // The boss story needs wave 3 and a boss present; the cameras turn to the boss, and
            // BossPlotCallBack turns them back.
            if (!mStartPlot && EnemyWaveManager.GetInstance().GetCurrentWave() == 3 && FightManager.GetInstance().GetMainBoss() != null)
            {
                mStartPlot = true;                
                GamePause();
                CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainBoss().GetModel().transform);
                ShadowCameraController.Instance.SetTarget(FightManager.GetInstance().GetMainBoss().GetModel().transform);
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], BossPlotCallBack);
                StoryController.getInstance().InitUI();
            }
        }else if (state == FirstFightState.State_Hp_Info)
        {
            if (!mStartInfo)
            {
                int curHp    = FightManager.GetInstance().GetMainHero().currentHp;
                int maxHp = FightManager.GetInstance().GetMainHero().maxHp;
                float proc = (float)curHp / (float)maxHp;
                // Example: 350 of 1000 HP gives 0.35, which is below 0.4, so the prompt appears;
                // otherwise it appears once 5 seconds pass.
                if (proc < 0.4f || mFightTime > 5f)
                {
                    FightHeroController.getInstance().ShowFirstHp();
                    InfoStart();
                }
            }else
            {
                // While the prompt is open, returning here also freezes mFightTime.
                return;
            }
        }else if (state == FirstFightState.State_Plot5)
        {
            if (!mStartPlot)
            {
                int curHp    = FightManager.GetInstance().GetMainHero().currentHp;
                int maxHp = FightManager.GetInstance().GetMainHero().maxHp;
                float proc = (float)curHp / (float)maxHp;
                if (proc < 0.3f || mFightTime > 5f)
                {
                    mStartPlot = true;
                    GamePause();
                    StoryController.getInstance().SetStoryId(mStorys[storyIndex], ChangePlotCallBack);
                    StoryController.getInstance().InitUI();
                }
            }
        }else if (state == FirstFightState.State_Change_Info)
        {
            if (!mStartInfo)
            {
                InfoStart();
                // Added after InfoCallBack, so it runs when the same close fires.
                CloseDelegate += HideChangeIcon;
            }else
            {
                return;
            }
        }else if (state == FirstFightState.State_Plot6)
        {
            if (!mStartPlot)
            {
                int curHp    = FightManager.GetInstance().GetMainBoss().currentHp;
                int maxHp = FightManager.GetInstance().GetMainBoss().maxHp;
                float proc = (float)curHp / (float)maxHp;
                // The kill story starts when boss HP falls under 10 percent, or after 15 seconds
                // in this state.
                if (proc < 0.1f || mFightTime > 15f)
                {
                    mStartPlot = true;
                    GamePause();
                    StoryController.getInstance().SetStoryId(mStorys[storyIndex], KillPlotCallBack);
                    StoryController.getInstance().InitUI();
                }
            }
        }else if (state == FirstFightState.State_Kill_Info)
        {
            if (!mStartInfo)
            {
                InfoStart();
            }
        }
        else if (state == FirstFightState.State_Plot7)
        {
            // Waits until the fight manager reports the fight no longer started;
            // AttackPlotCallBack had set it started.
            if (!mStartPlot && !FightManager.GetInstance().GetFightStart())
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], FightWinPlotCallBack);
                StoryController.getInstance().InitUI();
            }
        }
        mFightTime += Time.deltaTime;
    }

    /// <summary>
    /// GameResume undoes each of these steps except the cleared hero command.
    /// </summary>
    void GamePause()
    {
        Camera camera = IHelp.GetUICamera();
        camera.transform.parent.FindChild("InputManager").gameObject.SetActive(false);
        RoleManager.Instance.SetEnemeyStop();
        IHelp.SetGamePause(true);
        FightSkillController.getInstance().SetPause(true);
        FightManager.GetInstance().GetMainHero().mController.SetCommandNone();
    }

    void GameResume()
    {
        RoleManager.Instance.ResumeEnemy();
        IHelp.SetGamePause(false);
        Camera camera = IHelp.GetUICamera();
        FightSkillController.getInstance().SetPause(false);
        camera.transform.parent.FindChild("InputManager").gameObject.SetActive(true);
    }

    /// <summary>
    /// Same team setup as InitFirstFightData, but from fight config 2; FightWinPlotCallBack calls
    /// it before loading the next map.
    /// </summary>
    public void InitSecondFightData()
    {
        FirstFightData data = ConfigManager.Instance.FirstFightConfigClass.GetData(2);
        
        List<UserGuideHero> heros = data.mHeros;
        
        for(int i =0;i < heros.Count; i++)
        {
            NpcObject npc = new NpcObject();
            npc.id = ServiceManager.ServiceScene.GetRandomNpcId();
            
            if(heros[i].formation == 1)
            {
                npc.isFight = 1;
            }else
            {
                npc.isFight = 0;
            }
        
            npc.isFormation = heros[i].formation;
            npc.npcId = heros[i].npcid;
            npc.level = heros[i].level;
            npc.isBaby = 0;
        
            ServiceManager.ServiceScene.GetMainRole().AddNpcs(npc);
        }
        
        if (data.babyid != 0)
        {
            int baby = data.babyid;
        
            NpcObject npc = new NpcObject();
            npc.isFormation = 4;
            npc.npcId = baby;
            npc.level = 1;
            npc.isBaby = 1;
            ServiceManager.ServiceScene.GetMainRole().AddNpcs(npc);
        }
        
        mBossDead = true;
        FightManager.GetInstance().SetCarbon(0, 0, data.index, "No");
        
        mStorys = data.storys;
    }


    /// <summary>
    /// State 8 of the second fight finishes once no object exists at this path.
    /// </summary>
    string giftpath="UI Root/fightawardui(Clone)";
    /// <summary>
    /// Story callback for state 7: moves to state 8 without resuming the game or advancing
    /// storyIndex.
    /// </summary>
    void SecondShowGift()
    {
        if (GameConfig.GetChargeNewUser() == 1)
        {

        }

        state++;

        mStartPlot = false;
        mFightTime = 0f;
    }
    
    /// <summary>
    /// Ends the second fight and returns to the "Main" level. It restores the saved NPC list and
    /// adds one fixed NPC, both in memory and through InsertNpcInfo.
    /// </summary>
    void SecondWinPlotCallBack()
    {
        state = -1;
        CheckMono.DelFightDelegate(StartCheckFight);
        UIManager.CloseUI("force/ui/userguide/userguideui");
        IHelp.SetFightOver(true);
        FightManager.GetInstance().SetPve(false);
        SwitchLevel.LoadLevel("Main");
        
        ServiceManager.ServiceScene.GetMainRole().ClearNpc();
        // Progress is saved as index 3 of the current step before the step advances.
        mIndex = 3;
        CurrentKeyOver();
        mStep++;
        mIndex = 1;

        mStartPlot = false;
        mFightTime = 0f;
        
        List<NpcObject> npcs = DBUserInfoManager.GetUserNpcs();
        ServiceManager.ServiceScene.GetMainRole().SetNpcs(npcs);

        NpcObject npc = new NpcObject();
        npc.id = ServiceManager.ServiceScene.GetRandomNpcId();            
        
        npc.isFight = 1;
        
        npc.isFormation = 1;
        npc.npcId = 3000015;
        npc.level = 1;
        npc.isBaby = 0;
        
        ServiceManager.ServiceScene.GetMainRole().AddNpcs(npc);
        ServiceManager.InsertNpcInfo(npc);
    }

    /// <summary>
    /// Same setup as FirstFightStart, but it installs StartCheckFightSecond.
    /// </summary>
    public void SecondFightStart()
    {
        state = FirstFightState.State_Plot1;
        
        storyIndex = 0;
        mFightTime = 0f;
        
        Debug.LogError("start update fight 2");
        UserGuideController.getInstance().InitUI();
        
        Camera camera = IHelp.GetUICamera();
        camera.transform.parent.FindChild("InputManager").gameObject.SetActive(true);
        mStick = camera.transform.parent.FindChild("InputManager").GetComponent<JoyStick>();
        
        CheckMono.SetFightDelegate(StartCheckFightSecond);
    }
    
    /// <summary>
    /// Heals the hero and clears mBossDead, then reuses BossPlotCallBack for the camera, the boss
    /// UI and the state advance.
    /// </summary>
    void SecondBossCallBack()
    {
        mBossDead = false;
        FightManager.GetInstance().GetMainHero().AddHp(10000, false);
        UserGuideController.getInstance().BossPlotCallBack();
    }
    
    void SecondPlotCallBack()
    {
        FightManager.GetInstance().SetFightStart(true);
        UserGuideController.getInstance().FirstPlotCallBack();
    }
    
    /// <summary>
    /// Shows the equipment UI for the item id in fight config 2 and advances story and state.
    /// Unlike PlotCallBack, it does not call GameResume.
    /// </summary>
    void SecondPlot2CallBack()
    {
        FirstFightData data = ConfigManager.Instance.FirstFightConfigClass.GetData(2);
        int itemId = int.Parse(data.item);
        FightEquipController.getInstance().SetData(itemId);
        FightEquipController.getInstance().InitUI();
        storyIndex ++;
        state++;
        mStartPlot = false;
        mFightTime = 0f;
    }
    
    /// <summary>
    /// StartCheckFightSecond assigns this with = right after InfoStart, replacing InfoCallBack, so
    /// closing that prompt runs only this.
    /// </summary>
    void SecondInfo()
    {
        CloseDelegate = null;
        state++;

        mStartInfo = false;
        mFightTime = 0f;
    
        FightEquipController.getInstance().ShowNextEquipMent();
    }
    
    void SecondPlot3CallBack()
    {
        FightManager.GetInstance().GetMainHero().AddHp(10000, false);
        CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainHero().GetModel().transform);
        ShadowCameraController.Instance.SetTarget(FightManager.GetInstance().GetMainHero().GetModel().transform);

        UserGuideController.getInstance().PlotCallBack();
    }
    
    /// <summary>
    /// Adds the first base property value of the configured equipment to the hero's attack. Chained
    /// after InfoCallBack, it still runs on that close.
    /// </summary>
    void SetWeaponValue()
    {
        IFightModel model = FightManager.GetInstance().GetMainHero();
        FirstFightData data = ConfigManager.Instance.FirstFightConfigClass.GetData(2);
        if(data.item == null)
        {
            Debug.LogError("item is null!!");
            return;
        }
        int itemId = int.Parse(data.item);
        EquitmentData equipdata = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(itemId);
        model.attack += equipdata.baseprops[0].PropValue;
    }

    /// <summary>
    /// Order: 1 story, then SecondPlotCallBack; 2 waits for wave 2 and shows the equipment story; 3
    /// shows a prompt after 3 seconds and SecondInfo; 4 shows a prompt after 3.4 seconds with
    /// SetWeaponValue; 5 shows the boss story at wave 3; 6 shows the baby story after 6 seconds or
    /// below 60 percent HP; 7 shows the gift story once the fight stops; 8 finishes. The branches
    /// are separate ifs.
    /// </summary>
    public void StartCheckFightSecond()
    {
        if(FightSkillManager.GetInstance().GetSkillState())
            return;
        
        if (state == FirstFightState.State_Plot1)
        {
            if (!mStartPlot)
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], SecondPlotCallBack);
                StoryController.getInstance().InitUI();
            }
        }
        else if (state == FirstFightState.State_Stick_Info)
        {
            if(EnemyWaveManager.GetInstance().GetCurrentWave() == 2 && !mStartPlot)
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], SecondPlot2CallBack);
                StoryController.getInstance().InitUI();
            }
            CheckHeroHp();
        }
        
        if (state == FirstFightState.State_Plot2 && mFightTime > 3)
        {
            if (!mStartInfo)
            {                
                InfoStart();
                CloseDelegate = SecondInfo;
            }else
            {
                // While the prompt is open, returning here keeps mFightTime from advancing.
                return;
            } 
        }

        if (state == FirstFightState.State_Attack_Info && mFightTime > 3.4f)
        {
            if (!mStartInfo)
            {                
                InfoStart();
                CloseDelegate += SetWeaponValue;
            }else
            {
                return;
            }            
        }
        if (state == SecondFightState.State_Plot3)
        {
            CheckHeroHp();

            if (!mStartPlot && EnemyWaveManager.GetInstance().GetCurrentWave() == 3 && FightManager.GetInstance().GetMainBoss() != null)
            {
                mStartPlot = true;                
                GamePause();
                CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainBoss().GetModel().transform);
                ShadowCameraController.Instance.SetTarget(FightManager.GetInstance().GetMainBoss().GetModel().transform);
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], SecondBossCallBack);
                StoryController.getInstance().InitUI();
            }
        }

        if (state == SecondFightState.State_Plot4)
        {
            int curHp    = FightManager.GetInstance().GetMainHero().currentHp;
            int maxHp = FightManager.GetInstance().GetMainHero().maxHp;
            float proc = (float)curHp / (float)maxHp;
            if (mFightTime > 6f || proc < 0.6f)
            {
                if (!mStartPlot)
                {
                    mStartPlot = true;                    
                    GamePause();
                    FightManager.GetInstance().UserGuideShowBaby();
                    FightHeroController.getInstance().ShowFirstBaby();
                    CameraController.Instance.SetTarget(FightManager.GetInstance().GetBaby().GetModel().transform);
                    ShadowCameraController.Instance.SetTarget(FightManager.GetInstance().GetBaby().GetModel().transform);
                    FightSkillManager.GetInstance().PlayEffect(Vector3.zero, FightManager.GetInstance().GetBaby().GetModel().transform, "force/effect/fuhuo");
                    StoryController.getInstance().SetStoryId(mStorys[storyIndex], SecondPlot3CallBack);
                    StoryController.getInstance().InitUI();
                }
            }
        }

        // State 7 equals SecondFightState.State_Plot5.
        if (state == 7 && !mStartPlot)
        {
            CheckHeroHp();
            if (!FightManager.GetInstance().GetFightStart())
            {
                mStartPlot = true;
                GamePause();
                StoryController.getInstance().SetStoryId(mStorys[storyIndex], SecondShowGift);
                StoryController.getInstance().InitUI();
            }
        }

        // State 8 equals SecondFightState.State_Vip_Info; it waits one second and then until the
        // gift object is gone.
        if (state == 8 && mFightTime > 1)
        {
            GameObject delayT = GameObjectTool.Find(giftpath);
            if(delayT==null)
                SecondWinPlotCallBack();
        }
        mFightTime += Time.deltaTime;
    } 
}


/// <summary>
/// The values run 1 to 14 consecutively because the callbacks advance state by incrementing, so
/// their order is the first fight's order.
/// </summary>
public class FirstFightState
{
    public const int State_Plot1 = 1;
    public const int State_Stick_Info = 2;
    public const int State_Plot2 = 3;
    public const int State_Attack_Info = 4;
    public const int State_Plot3 = 5;
    public const int State_Skill_Info = 6;
    public const int State_Magic_Info = 7;
    public const int State_Plot4 = 8;
    public const int State_Hp_Info = 9;
    public const int State_Plot5 = 10;
    public const int State_Change_Info = 11;
    public const int State_Plot6 = 12;
    public const int State_Kill_Info = 13;
    public const int State_Plot7 = 14;
}

/// <summary>
/// The second fight uses FirstFightState values for states 1 to 4 and literals for 7 and 8.
/// State_Vip_Info is 8 even though it is listed before State_Plot5, which is 7.
/// </summary>
public class SecondFightState
{
    public const int State_Plot1 = 1;
    public const int State_Plot2 = 2;
    public const int State_Equip_Info_Step_1 = 3;
    public const int State_Equip_Info_Step_2 = 4;
    public const int State_Plot3 = 5;
    public const int State_Plot4 = 6;
    public const int State_Vip_Info = 8;
    public const int State_Plot5 = 7;
}

/// <summary>
/// Holds two delegate slots, one for UI polling and one for fight logic, and calls both every
/// Update. Setting a slot replaces it; Del methods clear the slot whatever callback is passed.
/// </summary>
public class UserGuideCheckStep : IMonoBase
{ 
    public int State;

    public VoidDelegate mUpdateDelegate;
    public VoidDelegate mFightUpdate;

    float Delay = 0.1f;

    public UserGuideCheckStep()
    { 
    }

    public override void Start()
    {
        base.Start();
    }

    public void SetDelegate(VoidDelegate callback)
    {
        mUpdateDelegate = callback;
    }

    public void DelDelegate(VoidDelegate callback)
    {
        mUpdateDelegate = null;
    }

    public void SetFightDelegate(VoidDelegate callback)
    {
        mFightUpdate = callback;
    }

    public void DelFightDelegate(VoidDelegate callback)
    {
        mFightUpdate = null;
    }

    public override void Update()
    {
        base.Update();

        if (mUpdateDelegate != null)
        {
            mUpdateDelegate();
        }

        if (mFightUpdate != null)
        {
            mFightUpdate();
        }
    }

    /// <summary>
    /// Asks for the next index of the current step, or for index 1 of the next step when config has
    /// no next index. SetSpecialIndex acts only when the step it is given matches the current one.
    /// </summary>
    public void OnContinueUserGuide()
    {
        if (UserGuideController.getInstance() != null)
        {
            int step = UserGuideController.getInstance().GetStep();
            int index = UserGuideController.getInstance().GetCurIndex();

            UserGuideStepData data = ConfigManager.Instance.UserGuideClasee.GetIndexData(step, index + 1);
            if (data == null)
            {
                UserGuideController.getInstance().SetSpecialIndex(step + 1, 1);
            }else
            {
                UserGuideController.getInstance().SetSpecialIndex(step, index + 1);
            }
        }
    }
}
