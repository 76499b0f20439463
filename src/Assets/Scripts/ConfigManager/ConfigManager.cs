/*
 * Holds the game's parsed-configuration objects behind a lazily created singleton and drives their
 * loading. Init queues the XMLConfig resource and waits for Event_ConfigLoadComplete. The handler
 * reads the root/property list from that manifest and gathers the text of each listed asset into a
 * dictionary keyed by id. It passes the dictionary to InitConfigClass, then unsubscribes and loads
 * the Login level. InitConfigClass keeps the dictionary for GetData, starts the name and text
 * managers, and creates each config VO with the text stored under its XmlName; it does not call
 * the VOs' Config.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ConfigManager
{
    /// <summary>
    /// Config text keyed by property id. It is null until OnAssetsLoadComplete runs, so GetData
    /// called earlier throws NullReferenceException.
    /// </summary>
    private Dictionary<string, string> mDataDic;
    #region
    private static ConfigManager _self;
    /// <summary>
    /// Created on first access and reused by every later access.
    /// </summary>
    public static ConfigManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new ConfigManager();
            }
            return _self;
        }

    }
    #endregion

    /// <summary>
    /// Each of these fields is assigned in InitConfigClass and is null before configuration loading
    /// completes.
    /// </summary>
    public OccConfigVO OccConfigClass;

    public HeroConfigVO HeroConfigClass;

    public NpcConfigVO NpcConfigClass;

    public MissionConfigVO MissionConfigClass;

    public SMissionConfigVO SMissionConfigClass;

    public SkillConfigVO SkillConfigClass;

    public SignConfigVO SignConfigClass;

    public ItemsConfigVO ItemsConfigClass;

    public LotteryConfigVO LotteryConfigClass;

    public ComposeConfigVO ComposeConfigClass;

    public ShopConfigVO ShopConfigClass;

    public AIConfigVO AIConfigClass;

    public TaskConfigVO TaskConfigClass;

    public MoneyConfigVO MoneyConfigClass;

    public GameConfigVO GameConfigClass;

    public StoryConfigVO StoryConfigClass;

    public BabyShopConfigVO BabyShopConfigClass;

    public RecipeidConfigVO RecipeidConfigClass;

    public VipConfigVO VipConfigClass;

    public ChargeConfigVO ChargeConfigClass;

    public UserGuideVO UserGuideClasee;

    public FirstFightConfigVO FirstFightConfigClass;

    public MissionLabelConfigVO MissionLabelConfigClass;

    public ChargeShopConfigVO ChargeShopConfigClass;

    public IntegralShopConfigVO IntegralShopClass;

    public RankConfigVO RankConfigClass;

    public CostConfigVO CostConfigClass;

    public ActionDetailConfigVO ActionDetailConfigClass;

    public TeamGiftConfigVO TeamGiftConfigClass;

    public EnemyInfoConfigVO EnemyInfoConfigClass;

    public BabyCatchConfigVO BabyCatchConfigClass;

    public BabyHangUpConfigVO BabyHangupConfigClass;

    public DrakefightAwardConfigVO DrakefightAwardConfigClass;

    public DrakePoolConfigVO DrakePoolConfigConfigClass;

    /// <summary>
    /// Starts loading. The listener is added before the task is queued, so the handler is already
    /// registered whenever the completion event is dispatched.
    /// </summary>
    public void Init()
    {
        // Logged through LogError with realtimeSinceStartup, like the two stamps around
        // InitConfigClass, letting the log show how long each loading stage took.
        Debug.LogError("ConfigManager->Init:" + Time.realtimeSinceStartup);
        List<string> resList = new List<string>();
        resList.Add(XmlConfig);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_ConfigLoadComplete",OnAssetsLoadComplete);
        
        // The second argument is the same event name the listener above waits for, which routes
        // completion to OnAssetsLoadComplete.
        IResManager.Instance.AddResTask(resList, "Event_ConfigLoadComplete");
    }

    /// <summary>
    /// Path of the manifest resource; Init queues it, and every config text is fetched from it with
    /// GetRes.
    /// </summary>
    private string XmlConfig = "force/config/XMLConfig";

    /// <summary>
    /// Runs once the resource task finishes. If the manifest is missing, the dictionary stays empty
    /// and every VO is still created, receiving null text.
    /// </summary>
    private void OnAssetsLoadComplete(object cea)
    {
        TextAsset ta = IResManager.Instance.GetRes(XmlConfig, "XMLConfig") as TextAsset;
        Dictionary<string, string> mDic = new Dictionary<string, string>();
        if (ta != null)
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(ta.text);

            // Each root/property node names one config asset by id; that id becomes the dictionary
            // key that VOs match against their XmlName.
            XmlNodeList nodeList = xdoc.SelectNodes("root/property");
            foreach (XmlNode node in nodeList)
            {
                string sid = node.Attributes.GetNamedItem("id").Value;
                // Each listed asset is requested by its id alongside the XmlConfig path. A missing
                // one is logged and skipped, leaving its VO without text.
                TextAsset mta = IResManager.Instance.GetRes(XmlConfig, sid) as TextAsset;
                if (mta != null)
                {
                    // Add throws on a repeated id, which aborts the handler before InitConfigClass
                    // runs.
                    mDic.Add(sid, mta.text);
                }
                else
                    Debug.LogError(sid + " xml is null");
            }

        }

        Debug.LogError("ConfigManager->OnAssetsLoadComplete1:" + Time.realtimeSinceStartup);
        InitConfigClass(mDic);
        Debug.LogError("ConfigManager->OnAssetsLoadComplete2:" + Time.realtimeSinceStartup);
        // Unsubscribing stops a later dispatch of the same event from rebuilding every config and
        // reloading Login.
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ConfigLoadComplete", OnAssetsLoadComplete);
        // Login loads only after every config field has been assigned, so code in that scene can
        // reach them through Instance.
        SwitchLevel.LoadLevel("Login");
    }


    /// <summary>
    /// Raw text for a property id; the indexer throws KeyNotFoundException for an absent id.
    /// </summary>
    public string GetData(string key)
    {
        return mDataDic[key];
    }

    /// <summary>
    /// Apart from whatever the two managers' Init does, nothing is parsed here; each VO only stores
    /// its text.
    /// </summary>
    private void InitConfigClass(Dictionary<string, string> data)
    {
        mDataDic = data;

        //初始化翻译文件
        if (mDataDic.ContainsKey("name_conf"))
        {
            // name_conf and TextConfig are handed to their managers only when present, and they
            // get no VO of their own.
            string sData = mDataDic["name_conf"];
            RandomNameManager.getInstance().Init(sData);
        }

        if (mDataDic.ContainsKey("TextConfig"))
        {
            string sData = mDataDic["TextConfig"];
            TextItemManager.getInstance().Init(sData);
        }



        // Each block follows one pattern: construct the VO so its XmlName is readable, then pass
        // the matching text or null. With ResDebug on, the Data setter ignores the passed value
        // and loads from the VO's own debug path.
        HeroConfigClass = new HeroConfigVO();
        if (mDataDic.ContainsKey(HeroConfigClass.XmlName))
        {
            HeroConfigClass.Data = mDataDic[HeroConfigClass.XmlName];
        }
        else
            HeroConfigClass.Data = null;

        OccConfigClass = new OccConfigVO();
        if (mDataDic.ContainsKey(OccConfigClass.XmlName))
        {
            OccConfigClass.Data = mDataDic[OccConfigClass.XmlName];
        }
        else
            OccConfigClass.Data = null;

        NpcConfigClass = new NpcConfigVO();
        if (mDataDic.ContainsKey(NpcConfigClass.XmlName))
        {
            NpcConfigClass.Data = mDataDic[NpcConfigClass.XmlName];
        }
        else
            NpcConfigClass.Data = null;

        MissionConfigClass = new MissionConfigVO();
        if (mDataDic.ContainsKey(MissionConfigClass.XmlName))
        {
            MissionConfigClass.Data = mDataDic[MissionConfigClass.XmlName];
        }
        else
            MissionConfigClass.Data = null;

        SMissionConfigClass = new SMissionConfigVO();
        if (mDataDic.ContainsKey(SMissionConfigClass.XmlName))
        {
            SMissionConfigClass.Data = mDataDic[SMissionConfigClass.XmlName];
        }
        else
            SMissionConfigClass.Data = null;
        SkillConfigClass = new SkillConfigVO();
        if (mDataDic.ContainsKey(SkillConfigClass.XmlName))
        {
            SkillConfigClass.Data = mDataDic[SkillConfigClass.XmlName];
        }
        else
            SkillConfigClass.Data = null;

        SignConfigClass = new SignConfigVO();
        if (mDataDic.ContainsKey(SignConfigClass.XmlName))
        {
            SignConfigClass.Data = mDataDic[SignConfigClass.XmlName];
        }

        else
            SignConfigClass.Data = null;

        ItemsConfigClass = new ItemsConfigVO();
        if (mDataDic.ContainsKey(ItemsConfigClass.XmlName))
        {
            ItemsConfigClass.Data = mDataDic[ItemsConfigClass.XmlName];
        }
        else
            ItemsConfigClass.Data = null;

        LotteryConfigClass = new LotteryConfigVO();
        if (mDataDic.ContainsKey(LotteryConfigClass.XmlName))
        {
            LotteryConfigClass.Data = mDataDic[LotteryConfigClass.XmlName];
        }
        else
            LotteryConfigClass.Data = null;

        // ComposeConfigVO's XmlName is compose_conf, so this passes the text stored under that id.
        ComposeConfigClass = new ComposeConfigVO();
        if (mDataDic.ContainsKey(ComposeConfigClass.XmlName))
        {
            ComposeConfigClass.Data = mDataDic[ComposeConfigClass.XmlName];
        }
        else
            ComposeConfigClass.Data = null;

        ShopConfigClass = new ShopConfigVO();
        if (mDataDic.ContainsKey(ShopConfigClass.XmlName))
        {
            ShopConfigClass.Data = mDataDic[ShopConfigClass.XmlName];
        }
        else
            ShopConfigClass.Data = null;
        AIConfigClass = new AIConfigVO();
        if (mDataDic.ContainsKey(AIConfigClass.XmlName))
        {
            AIConfigClass.Data = mDataDic[AIConfigClass.XmlName];
        }
        else
            AIConfigClass.Data = null;

        TaskConfigClass = new TaskConfigVO();
        if (mDataDic.ContainsKey(TaskConfigClass.XmlName))
        {
            TaskConfigClass.Data = mDataDic[TaskConfigClass.XmlName];
        }
        else
            TaskConfigClass.Data = null;

        MoneyConfigClass = new MoneyConfigVO();
        if (mDataDic.ContainsKey(MoneyConfigClass.XmlName))
        {
            MoneyConfigClass.Data = mDataDic[MoneyConfigClass.XmlName];
        }
        else
            MoneyConfigClass.Data = null;

        GameConfigClass = new GameConfigVO();
        if (mDataDic.ContainsKey(GameConfigClass.XmlName))
        {
            GameConfigClass.Data = mDataDic[GameConfigClass.XmlName];
        }
        else
            GameConfigClass.Data = null;

        StoryConfigClass = new StoryConfigVO();
        if (mDataDic.ContainsKey(StoryConfigClass.XmlName))
        {
            StoryConfigClass.Data = mDataDic[StoryConfigClass.XmlName];
        }
        else
            StoryConfigClass.Data = null;

        BabyShopConfigClass = new BabyShopConfigVO();
        if (mDataDic.ContainsKey(BabyShopConfigClass.XmlName))
        {
            BabyShopConfigClass.Data = mDataDic[BabyShopConfigClass.XmlName];
        }
        else
            BabyShopConfigClass.Data = null;

        RecipeidConfigClass = new RecipeidConfigVO();
        if (mDataDic.ContainsKey(RecipeidConfigClass.XmlName))
        {
            RecipeidConfigClass.Data = mDataDic[RecipeidConfigClass.XmlName];
        }
        else
            RecipeidConfigClass.Data = null;

        VipConfigClass = new VipConfigVO();
        if (mDataDic.ContainsKey(VipConfigClass.XmlName))
        {
            VipConfigClass.Data = mDataDic[VipConfigClass.XmlName];
        }
        else
            VipConfigClass.Data = null;


        ChargeConfigClass = new ChargeConfigVO();
        if (mDataDic.ContainsKey(ChargeConfigClass.XmlName))
        {
            ChargeConfigClass.Data = mDataDic[ChargeConfigClass.XmlName];
        }
        else
            ChargeConfigClass.Data = null;

        UserGuideClasee = new UserGuideVO();
        if (mDataDic.ContainsKey(UserGuideClasee.XmlName))
        {
            UserGuideClasee.Data = mDataDic[UserGuideClasee.XmlName];
        }
        else
            UserGuideClasee.Data = null;

        FirstFightConfigClass = new FirstFightConfigVO();
        if (mDataDic.ContainsKey(FirstFightConfigClass.XmlName))
        {
            FirstFightConfigClass.Data = mDataDic[FirstFightConfigClass.XmlName];
        }
        else
            FirstFightConfigClass.Data = null;

        ChargeShopConfigClass = new ChargeShopConfigVO();
        if (mDataDic.ContainsKey(ChargeShopConfigClass.XmlName))
        {
            ChargeShopConfigClass.Data = mDataDic[ChargeShopConfigClass.XmlName];
        }
        else
            ChargeShopConfigClass.Data = null;

        IntegralShopClass=new IntegralShopConfigVO();
        if (mDataDic.ContainsKey(IntegralShopClass.XmlName))
        {
            IntegralShopClass.Data = mDataDic[IntegralShopClass.XmlName];
        }
        else
            IntegralShopClass.Data = null;

        RankConfigClass=new RankConfigVO();
        if (mDataDic.ContainsKey(RankConfigClass.XmlName))
        {
            RankConfigClass.Data = mDataDic[RankConfigClass.XmlName];
        }
        else
            RankConfigClass.Data = null;

        MissionLabelConfigClass = new MissionLabelConfigVO();
        if (mDataDic.ContainsKey(MissionLabelConfigClass.XmlName))
        {
            MissionLabelConfigClass.Data = mDataDic[MissionLabelConfigClass.XmlName];
        }
        else
            MissionLabelConfigClass.Data = null;

        // Text stored under cost_conf; CostConfigVO turns it into GiftCostData when first queried.
        CostConfigClass = new CostConfigVO();
        if (mDataDic.ContainsKey(CostConfigClass.XmlName))
        {
            CostConfigClass.Data = mDataDic[CostConfigClass.XmlName];
        }
        else
            CostConfigClass.Data = null;


        ActionDetailConfigClass = new ActionDetailConfigVO();
        if (mDataDic.ContainsKey(ActionDetailConfigClass.XmlName))
        {
            ActionDetailConfigClass.Data = mDataDic[ActionDetailConfigClass.XmlName];
        }
        else
            ActionDetailConfigClass.Data = null;

        TeamGiftConfigClass = new TeamGiftConfigVO();
        if (mDataDic.ContainsKey(TeamGiftConfigClass.XmlName))
        {
            TeamGiftConfigClass.Data = mDataDic[TeamGiftConfigClass.XmlName];
        }
        else
            TeamGiftConfigClass.Data = null;


        // The key for this VO is enemymodedetail_conf, which does not follow the class name.
        EnemyInfoConfigClass = new EnemyInfoConfigVO();
        if (mDataDic.ContainsKey(EnemyInfoConfigClass.XmlName))
        {
            EnemyInfoConfigClass.Data = mDataDic[EnemyInfoConfigClass.XmlName];
        }
        else
            EnemyInfoConfigClass.Data = null;

        BabyCatchConfigClass = new BabyCatchConfigVO();
        if (mDataDic.ContainsKey(BabyCatchConfigClass.XmlName))
        {
            BabyCatchConfigClass.Data = mDataDic[BabyCatchConfigClass.XmlName];
        }
        else
            BabyCatchConfigClass.Data = null;

        BabyHangupConfigClass = new BabyHangUpConfigVO();
        if (mDataDic.ContainsKey(BabyHangupConfigClass.XmlName))
        {
            BabyHangupConfigClass.Data = mDataDic[BabyHangupConfigClass.XmlName];
        }
        else
            BabyHangupConfigClass.Data = null;

        DrakefightAwardConfigClass = new DrakefightAwardConfigVO();
        if (mDataDic.ContainsKey(DrakefightAwardConfigClass.XmlName))
        {
            DrakefightAwardConfigClass.Data = mDataDic[DrakefightAwardConfigClass.XmlName];
        }
        else
            DrakefightAwardConfigClass = null;

        DrakePoolConfigConfigClass=new DrakePoolConfigVO();
        if (mDataDic.ContainsKey(DrakePoolConfigConfigClass.XmlName))
        {
            DrakePoolConfigConfigClass.Data = mDataDic[DrakePoolConfigConfigClass.XmlName];
        }
        else
            DrakePoolConfigConfigClass = null;
    }

}
