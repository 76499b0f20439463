/*
 * Shows the player's formation heroes in the main city scene. The constructor reads three slot
 * transforms from the scene, ShowModel preloads any hero assets not yet loaded, and
 * OnModelPreLoadComplete places one model per slot under the scene center and gives them to the
 * UI. Loading runs through IResManager, which raises Event_MainCityLoadComplete; the handler
 * removes itself, so it runs once per load. mShowModels is keyed by slot 0 to 2, and
 * HeroLevelChange finds models by object name to refresh weapon effects. UnLoad destroys the
 * models and releases the loaded paths.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainCityController : IController
{
    public const string EventClickHeroLeft = "EventClickHeroLeft";
    public const string EventClickHeroRight = "EventClickHeroRight";


    private UIMainCity mUI;
    private int mRoleIndex;
    /// <summary>
    /// Maps slot index to MainPosition; filled once in the constructor.
    /// </summary>
    private Dictionary<int, MainPosition> mModelState; // first index second pos,def angle
    private Transform mPartner;
    public static bool isfirstToMain = false;
    private Transform mPartnerCamera;

    /// <summary>
    /// Maps slot index 0 to 2 to the model shown there; UnLoad clears it.
    /// </summary>
    private Dictionary<int, GameObject> mShowModels;
    /// <summary>
    /// Paths queued by the latest LoadRes, so UnLoad can release exactly these; null when the last
    /// ShowModel needed no loading.
    /// </summary>
    private List<string> mModelPaths;

    public MainCityController() : base() 
    {
       
        mModelState = new Dictionary<int, MainPosition>();
        mShowModels = new Dictionary<int, GameObject>();

        // Runs on the first getInstance call, so the center object and its children point0 to
        // point2 must exist in the scene by then.
        GameObject center = GameObjectTool.Find("Scene/center/center");
        for (int i = 0; i < 3; i++)
        {
            Vector3 pos = center.transform.FindChild("point" + i).localPosition;
            Vector3 rotation = center.transform.FindChild("point" + i).rotation.eulerAngles;
            int tag = i;
            MainPosition data = new MainPosition(tag, pos, rotation);
            mModelState.Add(i, data);
        }


    }

    static MainCityController _self = null;
    public static MainCityController getInstance()
    {
        if (_self == null)
        {
            _self = new MainCityController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }
    public override bool GetPop()
    {
        return false;
    }
    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/maincity/uimaincity";
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        this.mUI = null;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        // Order matters: mUI and mPartner must be set before ShowModel, because placing and
        // showing the models reads both.
        mUI = new UIMainCity();
        base.InitUI(mUI);
        InitCamera();
        ShowModel();
		// Registered after ShowModel, whose UnLoad removes this listener; calling ShowModel again
		// later also removes it.
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PowerChange", HeroLevelChange);
    }

    private void InitCamera()
    {
        mPartner = GameObjectTool.Find("Scene/center/center").transform;
        mPartnerCamera = IHelp.GetMainCamera().transform;
    }

    public void ShowModel()
    {
        List<string> file = new List<string>();
        List<NpcObject> npclist = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        // Slot i holds the first hero whose isFormation equals i + 1; the break below skips later
        // matches.
        for (int i = 0; i < 3; i++)
        {
            for (int m = 0; m < npclist.Count; m++)
            {
                if (npclist[m].isFormation == i + 1)
                {
                    //得到该NPC实例信息
                    HeroData npcdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(npclist[m].npcId);
                    //获取技能表
                    int skillid = npcdata.skillId;
                    //获取技能数据
                    SkillData skilldata = ConfigManager.Instance.SkillConfigClass.GetSkillData(skillid);
                    //获取该技能的特效
                    string effectPath = skilldata.effect;
                    string skillSound = skilldata.sound;
                    string roledressSound = skilldata.skillsound;

                    // Only assets not yet loaded are queued, and empty sound names are skipped.
                    if (!IResManager.Instance.HasRes(npcdata.model))
                    {
                        file.Add(npcdata.model);
                    }

                    if (!IResManager.Instance.HasRes(effectPath))
                    {
                        file.Add(effectPath);
                    }

                    if (skillSound != string.Empty && !IResManager.Instance.HasRes(skillSound))
                    {
                        file.Add(skillSound);
                    }

                    if (roledressSound != string.Empty && !IResManager.Instance.HasRes(roledressSound))
                    {
                        file.Add(roledressSound);
                    }

                    break;
                }
            }
        }
        // Clears the old models before new ones are added, because adding an existing slot key to
        // mShowModels would throw.
        UnLoad();
        if (file.Count > 0)
        {
            this.LoadRes(file);
        }
        else
        {
            // With nothing to load, the models are built at once and no event is needed.
            this.OnModelPreLoadComplete(null);
        }
    }

	private void OnModelPreLoadComplete(object cea)
    {
        // Removed first, so a later completion event does not build the models twice.
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainCityLoadComplete", OnModelPreLoadComplete);
        List<NpcObject> npclist = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        List<Transform> models = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            GameObject go = null;
            foreach (NpcObject npc in npclist)
            {
                // isFormation counts from 1 and slot i counts from 0.
                if (i == npc.isFormation - 1)
                {
                    //得到该NPC实例信息
                    HeroData npcdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId);
                    //获取技能表
                    SkillData skilldata = ConfigManager.Instance.SkillConfigClass.GetSkillData(npcdata.skillId);

                    string fullpath = npcdata.model;
                    string asset = fullpath;
                    Object model = IResManager.Instance.GetRes(fullpath, asset);
                    go = GameObjectTool.Instantiate(model);
                    go.GetComponent<NavMeshAgent>().enabled = false;
                    // Named by hero id so HeroLevelChange can find this model again.
                    go.name = npc.id.ToString();
                    //主武将是否穿武器
                    bool isExistWeapon = ServiceManager.ServiceScene.GetMainRole().HasQuality5Weapon(npc.id);
                    //主武将穿5星装备播放武器特效
                    if (isExistWeapon)
                    {
                        go.GetComponent<RoleController>().ShowWuqiEffect(true);
                    }
                    else
                    {
                        go.GetComponent<RoleController>().ShowWuqiEffect(false);
                    }

                    TeamRolePose pose = go.AddComponent<TeamRolePose>();
                    pose.Init(skilldata.effect, skilldata.sound, skilldata.skillsound, skilldata.frame[0]);
                }
            }
            // An empty slot gets a placeholder card model; its name never matches a hero id, so
            // weapon updates skip it.
            if (go == null)
            {
                string fullpath = "force/model/card/4000001";
                string asset = ComTool.GetABNameByPath(fullpath);
                Object model = IResManager.Instance.GetRes(fullpath, asset);
                go = GameObjectTool.Instantiate(model);
                go.name = "left_" + i.ToString();

            }
            go.transform.parent = mPartner;
            // Position and rotation come from the matching point read in the constructor.
            go.transform.localRotation = Quaternion.Euler(mModelState[i].rotation);
            go.transform.localPosition = mModelState[i].position;
            mShowModels.Add(i, go);
            models.Add(go.transform);
        }

        mUI.ShowLevel(models);
        // Raised after the UI has the models, so listeners find them in place.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_MainCityRoleLoadOver", null);
    }

    private void LoadRes(List<string> paths)
    {
        UnLoad();
        // Added before the task is queued, so the handler is ready even if the task completes at
        // once.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_MainCityLoadComplete", OnModelPreLoadComplete);
        mModelPaths = paths;
        IResManager.Instance.AddResTask(mModelPaths, "Event_MainCityLoadComplete");
    }

    private void HeroLevelChange(object obj)
    {
        if (mShowModels == null)
        {
            return;
        }
        List<NpcObject> npclist = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        foreach (NpcObject npc in npclist)
            for (int n = 0; n < mShowModels.Count; n++)
            {
                // Indexing by n works because the keys are exactly 0 to Count - 1, added in slot
                // order.
                if (npc.id.ToString() == mShowModels[n].name)
                {
                    //主武将是否穿武器
                    bool isExistWeapon = ServiceManager.ServiceScene.GetMainRole().HasQuality5Weapon(npc.id);
                    //主武将穿5星装备播放武器特效
                    if (isExistWeapon)
                    {
                        mShowModels[n].GetComponent<RoleController>().ShowWuqiEffect(true);
                    }
                    else
                    {
                        mShowModels[n].GetComponent<RoleController>().ShowWuqiEffect(false);
                    }
                }
            }

    }

    public void UnLoad()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainCityLoadComplete", OnModelPreLoadComplete);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PowerChange", HeroLevelChange);
        if (mShowModels != null)
        {
            foreach (GameObject go in mShowModels.Values)
            {
                GameObjectTool.Destroy(go);
            }
            mShowModels.Clear();
        }


        if (mModelPaths != null)
        {
            // Releases only the paths this controller queued; assets that were loaded before
            // ShowModel ran are left in place.
            IResManager.Instance.UnLoadRes(mModelPaths);
            mModelPaths.Clear();
            mModelPaths = null;
        }

    }

    public void SetIndex(int index)
    {
        mRoleIndex = index;
    }

    public int GetIndex()
    {
        return mRoleIndex;
    }

    /// <summary>
    /// Returns the live dictionary, so callers see it emptied by UnLoad.
    /// </summary>
    public Dictionary<int, GameObject> GetHeros()
    {
        return mShowModels;
    }
}
