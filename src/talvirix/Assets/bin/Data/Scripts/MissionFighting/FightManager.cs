/*
 * Runs a single fight scene as a lazily created singleton. The fight is set up either as a mission
 * level (SetCarbon, mFightType 1) or as a round-based label fight (SetLabelFightInfotmation,
 * mFightType 2). PreLoadRes collects every resource path the fight needs into mPreLoadList and
 * queues it, and a completion event sets mResLoaded. Init then locates the spawn points, registers
 * scene scripts, spawns heroes and the baby, and starts the first wave. Dead models come back
 * through RemoveFightModel, which advances waves or rounds, or ends the fight. FightWin and
 * FightLose may show try-use story or shop screens before settling rewards, and UnLoad releases
 * resources and resets the per-fight state.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightManager
{
	/// <summary>
	/// The value 1 matches the level-fight branch, which the rest of the class tests by comparing
	/// mFightType as a plain int.
	/// </summary>
	public enum FightType { PVE = 1 }
	private string mMap = string.Empty;

	private int mSceneType = 1;

	/// <summary>
	/// Resource paths queued for loading in one task. Each builder checks Contains before adding,
	/// so a path is queued once. UnLoad hands the same list back to IResManager to release.
	/// </summary>
	private List<string> mPreLoadList;

	/// <summary>
	/// Set by OnFightPreLoadComplete once the queued load task finishes, read through ResLoaded(),
	/// and cleared in UnLoad.
	/// </summary>
	private bool mResLoaded;

	private GameObject mScene;

	/// <summary>
	/// The hero currently under player control. Cameras, the command target, the baby's leader and
	/// the enemies' targets all follow this model, and ChangeMainRole swaps it.
	/// </summary>
	private IFightModel mMainFightModel;

	/// <summary>
	/// The boss model most recently spawned by CreateEnemyCallBack. FightWinLevel clears it on the
	/// first-fight guide path.
	/// </summary>
	private IFightModel mMainBossModel;

	/// <summary>
	/// Every hero model spawned for this fight, including the active one, in the order of
	/// mFightMainNpcs.
	/// </summary>
	private List<IFightModel> mMainFightModels;

	/// <summary>
	/// Hero id of a trial baby granted through OkBabyNum. While nonzero it takes priority in
	/// LoadRoleRes, and InitBabyModel resets it to 0 once the baby is spawned.
	/// </summary>
	private int mBabyId;

	private IFightModel mBabyFightModel;

	/// <summary>
	/// Living enemy models of the current wave or round. Models are removed as they die, and an
	/// empty list triggers the next wave.
	/// </summary>
	private List<IFightModel> mEnemyFightModel;

	private Transform mFightContrainer;

	/// <summary>
	/// Enemy spawn points keyed 1 to 5, matching the EnemyCreater_1 through EnemyCreater_5 objects
	/// found in InitEnvironment.
	/// </summary>
	private Dictionary<int, Transform> mEnemyCreater;

	/// <summary>
	/// Hero spawn point, chosen by mRoleCreatePos as RoleCreater_&lt;pos&gt;.
	/// </summary>
	private Transform mRoleCreater;

	private string hintpath = "force/model/hint";

	private string hintbosspath = "force/model/hintboss";

	private int mChapter = 1;

	private int mSection = 1;

	/// <summary>
	/// Selects the config table. A value of 0 reads MissionConfigClass and any other value reads
	/// SMissionConfigClass.
	/// </summary>
	private int mChapterType;

	/// <summary>
	/// Award id from the mission. FightWinLevel opens the award screen only when this is greater
	/// than 0 and the charge-win setting is 1.
	/// </summary>
	private int mShowFightAward;

	/// <summary>
	/// Story played when a boss spawns. Any nonzero value delays the boss by two seconds and pauses
	/// the fight for the story.
	/// </summary>
	private int mFightStoryId;

	/// <summary>
	/// Stories keyed by wave number. CheckStory looks up the wave after the current one.
	/// </summary>
	private Dictionary<int, MStoryData> mStorys;

	/// <summary>
	/// Enemy info popups keyed by wave number, checked the same way as mStorys.
	/// </summary>
	private Dictionary<int, MEnemyInfoData> mEnemyInfos;

	private string mChapterName = string.Empty;

	private string mSectionName = string.Empty;

	private int mRoleCreatePos = 1;

	/// <summary>
	/// Latched by the first FightWin or FightLose call so that only one result is shown per fight.
	/// UnLoad clears it.
	/// </summary>
	private bool mIsShowFightResult;

	/// <summary>
	/// Position remembered when the active hero is swapped or dies, so the next hero appears at the
	/// same spot.
	/// </summary>
	private Vector3 mLastMainRolePos = Vector3.zero;

	private ModelStateInstance mModelStateInstance;

	private EnemyHintInstance mEnemyHintInstance;

	private List<NpcObject> mFightMainNpcs;

	private NpcObject mFightBabyNpc;

	private SubMissionData mSubMissionData;

	private string labdoorpath = "force/effect/labeleffects/door";

	private string labpointpath = "force/effect/labeleffects/point";

	/// <summary>
	/// Highest combo reported during the fight, written to the main role at win or loss.
	/// </summary>
	private int mFightCombo;

	private bool mFightStart;

	private bool mPveBack;

	private bool mPvlBack;

	private bool mTryBack;

	private bool mFightOver;

	private bool mBossDie;

	/// <summary>
	/// Selects the fight flow: 1 is a mission level and 2 is a label fight. Most entry points
	/// branch on it and do nothing for other values.
	/// </summary>
	private int mFightType;

	private string babypath1 = "force/model/card/3000004";

	private string babypath2 = "force/model/card/3000005";

	private string babypath3 = "force/model/card/3000006";

	private string babypath4 = "force/model/card/3000007";

	private MagicPointInstance mMagicPointInstance;

	/// <summary>
	/// Sub-mission chosen by SetCarbon, returned by GetCurrentMission.
	/// </summary>
	private SubMissionData mCurrentMission;

	private RenderTexture mRenderTexture;

	/// <summary>
	/// Copied from the mission's try_baby, or forced to 1 in label mode. It is zeroed once a real
	/// or trial baby is chosen, so a nonzero value means no baby was available.
	/// </summary>
	private int mTryBaby;

	/// <summary>
	/// Dash-separated try-use string: index 0 is the try type (1 for hero, 0 for item), index 1 the
	/// hero or item id, and index 2 the story type used on win or loss. For example "1-2001-3001".
	/// An empty string means no try-use.
	/// </summary>
	private string mTryUseInfo = string.Empty;

	/// <summary>
	/// Hero id of a trial hero, or -1 when the player's own formation is used.
	/// </summary>
	private int mTryHeroId = -1;

	/// <summary>
	/// Set to "No" by default. Any other value replaces the mission's try_obj as the try-use string
	/// and makes a win return to the Main level without rewards.
	/// </summary>
	private string mIsProbation;

	/// <summary>
	/// Gift shop tab opened by ShowWinSuit, set just before the story that leads to it.
	/// </summary>
	private int mGiftId;

	private LabelMissionData labeldata;

	/// <summary>
	/// Label config id chosen by SetLabelFightInfotmation and read by PreLoadLabelEnemeyRes.
	/// </summary>
	private int FightLabelId = 1;

	/// <summary>
	/// One-based index into mRounds for the label round in progress. It advances in
	/// RemoveLabelMode, is read by LabGerReward, and is reset to 1 when a label fight settles.
	/// </summary>
	private int preRoundNum = 1;

	/// <summary>
	/// Label rounds keyed from 1, supplying each round's enemies, fight_time, delay_time and
	/// reward.
	/// </summary>
	private Dictionary<int, LabelRoundData> mRounds;

	private static FightManager _self;

	public FightManager ()
	{
	}

	/// <summary>
	/// Creates the instance on first call and returns the same object afterwards, so all fight
	/// state lives in one shared instance.
	/// </summary>
	public static FightManager GetInstance ()
	{
		if (_self != null) {
			return _self;
		}
		_self = new FightManager ();
		return _self;
	}

	public int GetTryBaby ()
	{
		return mTryBaby;
	}

	public void SetPve (bool pve)
	{
		mPveBack = pve;
	}

	public void SetPvL (bool pvl)
	{
		mPvlBack = pvl;
	}

	public void SetTry (bool tr)
	{
		mTryBack = tr;
	}

	public void SetBossDie (bool _bool)
	{
		mBossDie = _bool;
	}

	public int GetFightType ()
	{
		return mFightType;
	}

	public void SetFightStart (bool _bool)
	{
		mFightStart = true;
	}

	public bool GetFightStart ()
	{
		return mFightStart;
	}

	public bool GetBossDie ()
	{
		return mBossDie;
	}

	public bool GetPve ()
	{
		return mPveBack;
	}

	public bool GetTry ()
	{
		return mTryBack;
	}

	public int GetCarbonType ()
	{
		return mChapterType;
	}

	public bool GetPvl ()
	{
		return mPvlBack;
	}

	public bool ResLoaded ()
	{
		return mResLoaded;
	}

	public SubMissionData GetCurrentMission ()
	{
		return mCurrentMission;
	}

	public RenderTexture GetEnemyRender ()
	{
		return mRenderTexture;
	}

	/// <summary>
	/// Removes its own listener so repeated preloads never stack handlers, then marks resources as
	/// loaded for callers polling ResLoaded().
	/// </summary>
	private void OnFightPreLoadComplete (object cea)
	{
		IClientEventManager.ClientDispatcher.RemoveEventListener ("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		mResLoaded = true;
	}

	/// <summary>
	/// Keeps only the maximum reported combo. For example, reports of 3 and then 2 leave
	/// mFightCombo at 3.
	/// </summary>
	public void SetCombo (int _combo)
	{
		if (_combo > mFightCombo) {
			mFightCombo = _combo;
		}
	}

	/// <summary>
	/// Records which level to fight and fixes the flow to mission mode. It must be called before
	/// PreLoadRes, because the loaders read mChapter, mSection, mChapterType and mIsProbation.
	/// </summary>
	public void SetCarbon (int type, int chapter, int section, string isProbation = "No")
	{
		mChapter = chapter;
		mSection = section;
		mChapterType = type;
		mIsProbation = isProbation;
		if (mChapterType == 0) {
			mCurrentMission = ConfigManager.Instance.MissionConfigClass.GetSubMissionData (chapter, section);
		} else {
			mCurrentMission = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData (mChapter, mSection);
		}
		mFightType = 1;
	}

	public string GetChapterName ()
	{
		return mChapterName;
	}

	public string GetSectionName ()
	{
		return mSectionName;
	}

	public int GetChapter ()
	{
		return mChapter;
	}

	public int GetSection ()
	{
		return mSection;
	}

	public int mGetChapterType ()
	{
		return mChapterType;
	}

	public string GetTryUseInfo ()
	{
		return mTryUseInfo;
	}

	/// <summary>
	/// Nothing is loaded when mFightType is neither 1 nor 2.
	/// </summary>
	public void PreLoadRes ()
	{
		Debug.LogError ("load res start:");
		if (mFightType == 1) {
			PreLoadLevelRes ();
		} else if (mFightType == 2) {
			PreLoadLabelRes ();
		}
		Debug.LogError ("load res over:");
	}

	/// <summary>
	/// Resets the global fight-over, pause and boss-dead flags for a fresh fight. It then builds
	/// the preload list in order: door effect, enemy resources, role resources.
	/// </summary>
	private void PreLoadLevelRes ()
	{
		IHelp.SetFightOver (false);
		IHelp.SetGamePause (false);
		SetBossDie (false);
		// The listener is added before AddResTask queues the load, so the completion event cannot
		// fire without a handler.
		IClientEventManager.ClientDispatcher.AddEventListener ("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		mRenderTexture = Resources.Load ("force/render/EnemyRender", typeof(RenderTexture)) as RenderTexture;
		mPreLoadList = new List<string> ();
		mPreLoadList.Add (labdoorpath);
		LoadEnemysRes ();
		LoadRoleRes ();
		// The level key has the form type-chapter-section, for example "0-2-3".
		string msg = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.StartLevel (msg);
		// Queued only after every builder has filled the list, because the task receives the list
		// as it stands.
		IResManager.Instance.AddResTask (mPreLoadList, "Event_FightPreLoadComplete");
	}

	/// <summary>
	/// Reads the sub-mission for the current level into fields, settles the try-use string, and
	/// adds every enemy model, sound and skill resource of all waves to mPreLoadList.
	/// </summary>
	private void LoadEnemysRes ()
	{
		if (mChapterType == 0) {
			mSubMissionData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData (mChapter, mSection);
			mChapterName = ConfigManager.Instance.MissionConfigClass.GetMissionData (mChapter).name;
			// With the default "No" the mission's own try_obj is used. Any other probation value
			// replaces it.
			if (mIsProbation == "No") {
				mTryUseInfo = mSubMissionData.try_obj;
			} else {
				mTryUseInfo = mIsProbation;
			}
			mTryBaby = mSubMissionData.try_baby;
		} else {
			mSubMissionData = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData (mChapter, mSection);
			mChapterName = ConfigManager.Instance.SMissionConfigClass.GetMissionData (mChapter).name;
			if (mIsProbation == "No") {
				mTryUseInfo = mSubMissionData.try_obj;
			} else {
				mTryUseInfo = mIsProbation;
			}
			mTryBaby = mSubMissionData.try_baby;
		}
		if (mFightType == 2) {
			mTryBaby = 1;
		}
		// Try type 1 offers a trial hero. The offer is dropped when the player already owns that
		// npc or any hero sharing its model. Otherwise mTryHeroId is set so LoadRoleRes fields the
		// trial hero. Try type 0 offers an item and is dropped if the item is already owned.
		if (mTryUseInfo != string.Empty) {
			int tryType = int.Parse (mTryUseInfo.Split ('-') [0]);
			if (tryType == 1) {
				int npcid = int.Parse (mTryUseInfo.Split ('-') [1]);
				NpcObject npc = ServiceManager.ServiceScene.GetMainRole ().GetNpc (npcid);
				if (npc != null) {
					mTryUseInfo = string.Empty;
				} else {
					List<NpcObject> mHeros = ServiceManager.ServiceScene.GetMainRole ().GetHeros ();
					HeroData trydata = ConfigManager.Instance.HeroConfigClass.GetHeroData (int.Parse (mTryUseInfo.Split ('-') [1]));
					bool isFind = false;
					foreach (NpcObject item in mHeros) {
						// Heroes are compared by model path, so a different hero id with the same
						// model still counts as owned.
						if (trydata.model == item.GetHeroData ().model) {
							isFind = true;
							break;
						}
					}
					if (isFind) {
						mTryUseInfo = string.Empty;
					} else {
						mTryHeroId = int.Parse (mTryUseInfo.Split ('-') [1]);
					}
				}
			} else if (tryType == 0) {
				int id = int.Parse (mTryUseInfo.Split ('-') [1]);
				ItemObject item2 = ServiceManager.ServiceScene.GetMainRole ().GetItem (id);
				if (item2 != null) {
					mTryUseInfo = string.Empty;
				}
			}
		}
		// Copies per-level data into fields that InitEnvironment, CheckStory, CheckEnemyInfo and
		// FightWinLevel read later.
		mFightStoryId = mSubMissionData.storyid;
		mStorys = mSubMissionData.mStroy;
		mEnemyInfos = mSubMissionData.mEnmeyInfo;
		mMap = mSubMissionData.map;
		mSceneType = mSubMissionData.sceneType;
		mShowFightAward = mSubMissionData.show_award;
		Debug.LogError (mMap);
		mSectionName = mSubMissionData.name;
		mRoleCreatePos = mSubMissionData.rolecreate;
		// The enemy string holds entries separated by '|'. In each entry, the part after the first
		// ';' lists comma-separated waves of the form id_extra. For example
		// "a;101_1,102_2|b;101_3" yields ids [101, 102], with duplicates and empty entries
		// skipped.
		string enemyStr = mSubMissionData.enemy;
		List<int> allEnemyIdArray = new List<int> ();
		string[] enemys = enemyStr.Split ('|');
		for (int i = 0; i < enemys.Length; i++) {
			if (!(enemys [i] == string.Empty)) {
				string enemyInfo = enemys [i];
				string[] infos = enemyInfo.Split (';');
				string waveInfo = infos [1];
				string[] waves = waveInfo.Split (',');
				for (int j = 0; j < waves.Length; j++) {
					string[] enemyinfo = waves [j].Split ('_');
					int enemyid = int.Parse (enemyinfo [0]);
					if (!allEnemyIdArray.Contains (enemyid)) {
						allEnemyIdArray.Add (enemyid);
					}
				}
			}
		}
		// Each distinct enemy contributes its model, its skill id and up to four sounds. Empty
		// sound fields are skipped, and all paths are deduplicated against mPreLoadList.
		List<int> skillids = new List<int> ();
		for (int k = 0; k < allEnemyIdArray.Count; k++) {
			NpcData npcdata = ConfigManager.Instance.NpcConfigClass.GetNpcData (allEnemyIdArray [k]);
			if (npcdata == null) {
				Debug.LogError ("npc null:" + allEnemyIdArray [k]);
			}
			if (!mPreLoadList.Contains (npcdata.model)) {
				mPreLoadList.Add (npcdata.model);
			}
			if (npcdata.skillId != 0 && !skillids.Contains (npcdata.skillId)) {
				skillids.Add (npcdata.skillId);
			}
			if (npcdata.attacksound1 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound1)) {
				mPreLoadList.Add (npcdata.attacksound1);
			}
			if (npcdata.attacksound2 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound2)) {
				mPreLoadList.Add (npcdata.attacksound2);
			}
			if (npcdata.attacksound3 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound3)) {
				mPreLoadList.Add (npcdata.attacksound3);
			}
			if (npcdata.beattacksound != string.Empty && !mPreLoadList.Contains (npcdata.beattacksound)) {
				mPreLoadList.Add (npcdata.beattacksound);
			}
		}
		// For each distinct enemy skill, its effect, buff model, sounds and warning resources are
		// queued.
		for (int l = 0; l < skillids.Count; l++) {
			SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData (skillids [l]);
			if (data == null) {
				Debug.LogError ("skillid:" + skillids [l]);
			}
			if (data.effect != string.Empty && !mPreLoadList.Contains (data.effect)) {
				mPreLoadList.Add (data.effect);
			}
			if (data.buffmodel != string.Empty && !mPreLoadList.Contains (data.buffmodel)) {
				mPreLoadList.Add (data.buffmodel);
			}
			if (data.sound != string.Empty && !mPreLoadList.Contains (data.sound)) {
				mPreLoadList.Add (data.sound);
			}
			if (data.skillsound != string.Empty && !mPreLoadList.Contains (data.skillsound)) {
				mPreLoadList.Add (data.skillsound);
			}
			if (data.warning != string.Empty && !mPreLoadList.Contains (data.warning)) {
				mPreLoadList.Add (data.warning);
			}
		}
	}

	/// <summary>
	/// Queues the fixed sounds, effects, UI and hint resources every fight uses. It then decides
	/// which npcs fight and whether a baby joins. It runs in both modes.
	/// </summary>
	private void LoadRoleRes ()
	{
		List<int> fightskills = new List<int> ();
		int heroid = ServiceManager.ServiceScene.GetMainRole ().GetOcc ();
		OccData dt = ConfigManager.Instance.OccConfigClass.GetOccData (heroid);
		int fightskill = dt.skillId;
		if (fightskill != 0 && !fightskills.Contains (fightskill)) {
			fightskills.Add (fightskill);
		}
		fightskills.Add (4003);
		mPreLoadList.Add ("force/sound/walk");
		mPreLoadList.Add ("force/sound/win");
		mPreLoadList.Add ("force/sound/lose");
		mPreLoadList.Add ("force/sound/boom");
		mPreLoadList.Add ("force/effect/beattack");
		mPreLoadList.Add ("force/sound/fightbg");
		mPreLoadList.Add ("force/sound/fightbgboss");
		mPreLoadList.Add ("force/sound/bossdie");
		mPreLoadList.Add ("force/sound/jiasu");
		mPreLoadList.Add ("force/effect/qiehuan");
		mPreLoadList.Add ("force/effect/fuhuo");
		mPreLoadList.Add ("force/effect/chusheng");
		mPreLoadList.Add ("force/effect/yan");
		mPreLoadList.Add ("force/effect/blue");
		mPreLoadList.Add ("force/effect/red");
		mPreLoadList.Add ("force/effect/rolearrow");
		mPreLoadList.Add ("force/effect/baozha");
		mPreLoadList.Add ("force/effect/baozhaboss");
		mPreLoadList.Add ("force/effect/jiasu");
		mPreLoadList.Add ("force/effect/win_jinbi");
		mPreLoadList.Add ("force/ui/fightherosui/fightui");
		mPreLoadList.Add ("force/ui/battlelabel/numlabel");
		mPreLoadList.Add ("force/model/hp");
		mPreLoadList.Add (hintpath);
		mPreLoadList.Add (hintbosspath);
		mPreLoadList.Add ("force/model/card/4000000");
		// Without a trial hero, the player's formation fights. Otherwise a single level-1 trial
		// hero is built with isFormation 1, so InitMainModel makes it the active hero.
		if (mTryHeroId == -1) {
			mFightMainNpcs = ServiceManager.ServiceScene.GetMainRole ().GetFormationNpc ();
		} else {
			NpcObject trytrynpc = new NpcObject ();
			trytrynpc.id = ServiceManager.ServiceScene.GetRandomNpcId ();
			trytrynpc.npcId = mTryHeroId;
			trytrynpc.level = 1;
			trytrynpc.isFight = 1;
			trytrynpc.isFormation = 1;
			mFightMainNpcs = new List<NpcObject> ();
			mFightMainNpcs.Add (trytrynpc);
		}
		HeroData babydata = null;
		babydata = null;
		// A trial baby from mBabyId takes priority. Only when there is none is the formation baby
		// looked up. Either choice zeroes mTryBaby.
		if (mBabyId != 0) {
			babydata = ConfigManager.Instance.HeroConfigClass.GetHeroData (mBabyId);
			mTryBaby = 0;
		}
		if (babydata == null) {
			mFightBabyNpc = ServiceManager.ServiceScene.GetMainRole ().GetFormationBabyNpc ();
			if (mFightBabyNpc != null) {
				babydata = ConfigManager.Instance.HeroConfigClass.GetHeroData (mFightBabyNpc.npcId);
				mTryBaby = 0;
			}
		}
		string msg = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.StartLevel (msg);
		Debug.LogError ("load res over:");
	}

	/// <summary>
	/// A guide-driven start that spawns the heroes without a baby and without starting a wave.
	/// UserGuideShowBaby adds the baby later.
	/// </summary>
	public void FirstFightInit ()
	{
		InitEnvironment ();
		InitScript ();
		InitMainModel ();
		FightHeroController.getInstance ().InitFirstUI ();
		UserGuideController.getInstance ().FirstFightStart ();
	}

	/// <summary>
	/// The second guide fight. Like FirstFightInit, it skips the baby and the first wave.
	/// </summary>
	public void SecondFightInit ()
	{
		InitEnvironment ();
		InitScript ();
		InitMainModel ();
		FightHeroController.getInstance ().InitSecondUI ();
		UserGuideController.getInstance ().SecondFightStart ();
	}

	public void UserGuideShowBaby ()
	{
		InitBabyModel ();
	}

	/// <summary>
	/// Looks up scene objects by name. The scene must contain FightContainer with
	/// RoleCreater_&lt;mRoleCreatePos&gt; and EnemyCreater_1 to EnemyCreater_5 children. It also
	/// starts the normal background music at half volume.
	/// </summary>
	private void InitEnvironment ()
	{
		IHelp.SetSettings ();
		SceneBGSoundManager.Instance.SetVolume (0.5f);
		Debug.Log ("FightManager->Init()");
		InitSence ();
		Debug.LogError ("InitEnvironment:" + 1);
		Object fightbg = IResManager.Instance.GetRes ("force/sound/fightbg", "fightbg");
		SceneBGSoundManager.Instance.Play (fightbg);
		mFightContrainer = GameObjectTool.Find ("FightContainer").transform;
		Debug.LogError ("InitEnvironment:" + 2);
		string creatorname = "FightContainer/RoleCreater_" + mRoleCreatePos;
		mRoleCreater = GameObjectTool.Find (creatorname).transform;
		mEnemyCreater = new Dictionary<int, Transform> ();
		// The loop runs i = 1 to 5, so the spawn point keys are 1 to 5 and an enemy creator index
		// outside that range has no entry.
		for (int i = 1; i < 6; i++) {
			Transform trans = GameObjectTool.Find ("FightContainer/EnemyCreater_" + i).transform;
			mEnemyCreater.Add (i, trans);
		}
		Debug.LogError ("InitEnvironment:" + 3);
		FightSoundManager.Instance.SetStaticSoundPath ("force/sound/walk");
	}

	/// <summary>
	/// Must run before any model is spawned. AddToStateModel skips models while mModelStateInstance
	/// is null, so models created earlier would never be tracked.
	/// </summary>
	private void InitScript ()
	{
		mEnemyFightModel = new List<IFightModel> ();
		string enemyStr = mSubMissionData.enemy;
		// The wave manager parses the same enemy string that LoadEnemysRes scanned for resources.
		EnemyWaveManager.GetInstance ().Init (enemyStr);
		mModelStateInstance = new ModelStateInstance ();
		mModelStateInstance.ClassName = "ModelStateInstance";
		mModelStateInstance.Init ();
		SceneScriptManager.Reg (mModelStateInstance);
		mEnemyHintInstance = new EnemyHintInstance ();
		mEnemyHintInstance.ClassName = "EnemyHintInstance";
		mEnemyHintInstance.Init ();
		SceneScriptManager.Reg (mEnemyHintInstance);
		FightSkillManager.GetInstance ().Init ();
		BattleLabelManager.Instance.Init ();
	}

	/// <summary>
	/// Both modes share InitEnvironment. Level mode then uses InitScript and DelayInit, and label
	/// mode uses InitLabelScript and DelayInit2.
	/// </summary>
	public void Init ()
	{
		if (mFightType == 1) {
			InitEnvironment ();
			InitScript ();
			DelayInit ();
		} else if (mFightType == 2) {
			InitEnvironment ();
			InitLabelScript ();
			DelayInit2 ();
		}
	}

	/// <summary>
	/// The main heroes are created before the baby because InitBabyModel makes the baby follow
	/// mMainFightModel. TakeNextWave may play a story before the first wave starts.
	/// </summary>
	private void DelayInit ()
	{
		InitMainModel ();
		InitBabyModel ();
		FightHeroController.getInstance ().InitUI ();
		FightHeroController.getInstance ().SetFightTime (mSubMissionData.fight_time, mSubMissionData.starDic);
		TakeNextWave ();
	}

	/// <summary>
	/// The first round starts at once, its timer comes from mRounds[1] because preRoundNum starts
	/// at 1, and a magic point is created for round 1.
	/// </summary>
	private void DelayInit2 ()
	{
		InitMainModel ();
		InitBabyModel ();
		EnemyWaveManager.GetInstance ().NextWave ();
		FightHeroController.getInstance ().InitUI ();
		FightHeroController.getInstance ().SetFightTime (mRounds [preRoundNum].fight_time);
		FightHeroController.getInstance ().SetTitleHide ();
		mMagicPointInstance.CreatPoint ();
	}

	public List<IFightModel> GetEnemyModels ()
	{
		return mEnemyFightModel;
	}

	public IFightModel GetMainHero ()
	{
		return mMainFightModel;
	}

	public Transform GetContainer ()
	{
		return mFightContrainer;
	}

	public IFightModel GetMainBoss ()
	{
		return mMainBossModel;
	}

	public void AddToStateModel (IFightModel model)
	{
		if (mModelStateInstance != null) {
			mModelStateInstance.Add (model);
		}
	}

	/// <summary>
	/// Builds a new list on each call containing every spawned hero except the active one.
	/// </summary>
	public List<IFightModel> GetOtherFightModels ()
	{
		List<IFightModel> temp = new List<IFightModel> ();
		for (int i = 0; i < mMainFightModels.Count; i++) {
			if (mMainFightModels [i] != mMainFightModel) {
				temp.Add (mMainFightModels [i]);
			}
		}
		return temp;
	}

	/// <summary>
	/// Spawns every fighting hero at the role spawn point with an arrow marker and a weapon effect
	/// matching whether the hero has a quality-5 weapon. The hero marked isFormation 1 becomes
	/// active, and the others are shown small with isFight 0. The camera calls after the loop rely
	/// on at least one npc being marked isFormation 1.
	/// </summary>
	private void InitMainModel ()
	{
		mMainFightModels = new List<IFightModel> ();
		for (int i = 0; i < mFightMainNpcs.Count; i++) {
			NpcObject tempNpc = mFightMainNpcs [i];
			HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData (tempNpc.npcId);
			int id = tempNpc.id;
			string abName = ComTool.GetABNameByPath (herodata.model);
			Object heroRes = IResManager.Instance.GetRes (herodata.model, abName);
			GameObject gb = GameObjectTool.Instantiate (heroRes);
			gb.transform.parent = mFightContrainer;
			if (abName == "4000005") {
				gb.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			}
			gb.transform.localPosition = mRoleCreater.transform.position;
			gb.name = "role_" + id;
			Object fx = IResManager.Instance.GetRes ("force/effect/rolearrow", "rolearrow");
			GameObject fxGo = GameObjectTool.Instantiate (fx);
			fxGo.transform.parent = gb.transform;
			fxGo.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
			fxGo.transform.localPosition = Vector3.zero;
			fxGo.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fxGo.name = "rolearrow";
			int quality = herodata.quality;
			Debug.LogError ("quality:" + quality);
			if (quality == 4) {
			} else if (quality == 5) {
			}
			bool hasQualityWeapon = ServiceManager.ServiceScene.GetMainRole ().HasQuality5Weapon (id);
			if (hasQualityWeapon) {
				gb.GetComponent<RoleController> ().ShowWuqiEffect (true);
			} else {
				gb.GetComponent<RoleController> ().ShowWuqiEffect (false);
			}
			RoleController ctr = gb.GetComponent<RoleController> ();
			ctr.SetId (id);
			RoleManager.Instance.AddMainRole (ctr);
			int hp = herodata.hp;
			int curhp = ServiceManager.ServiceScene.GetMainRole ().GetHeroHp (tempNpc);
			int attack = ServiceManager.ServiceScene.GetMainRole ().GetHeroAttack (tempNpc);
			int dodge = herodata.hurtmiss;
			// The first argument is the model kind used in this class: 0 for heroes, 3 for the
			// baby, 1 for normal enemies and 2 for bosses.
			IFightModel model = IFightModel.CreateModel (0, 0, id, tempNpc.npcId, curhp, attack, 0, herodata.crit, herodata.hurtmiss, gb);
			if (tempNpc.isFormation == 1) {
				tempNpc.isFight = 1;
				mMainFightModel = model;
				RoleManager.Instance.SetMainRole (ctr);
			} else {
				tempNpc.isFight = 0;
				model.ShowLittleModel ();
			}
			mMainFightModels.Add (model);
		}
		ShadowCameraController.Instance.SetTarget (mMainFightModel.GetModel ().transform);
		CommandManager.GetInstance ().SetRole (mMainFightModel.GetModel ());
		AddToStateModel (mMainFightModel);
		CameraController.Instance.SetTarget (mMainFightModel.GetModel ().transform);
	}

	/// <summary>
	/// After the active hero changes, this re-points the shadow camera, role manager, command
	/// input, state tracking, camera, the baby's leader and every live enemy's target to the new
	/// hero.
	/// </summary>
	private void ResetControls ()
	{
		ShadowCameraController.Instance.SetTarget (mMainFightModel.GetModel ().transform);
		RoleController ctr = mMainFightModel.GetModel ().GetComponent<RoleController> ();
		RoleManager.Instance.SetMainRole (ctr);
		CommandManager.GetInstance ().SetRole (mMainFightModel.GetModel ());
		CommandManager.GetInstance ().ResetCommand ();
		AddToStateModel (mMainFightModel);
		CameraController.Instance.SetTarget (mMainFightModel.GetModel ().transform);
		if (mBabyFightModel != null) {
			BabyAIAgent ba = mBabyFightModel.GetModel ().GetComponent<BabyAIAgent> ();
			ba.SetLeader (mMainFightModel.GetController ());
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (mEnemyFightModel [i] != null && mEnemyFightModel [i].GetModel () != null) {
				EnemyAIAgent ea = mEnemyFightModel [i].GetModel ().GetComponent<EnemyAIAgent> ();
				ea.SetTarget (ctr);
			}
		}
	}

	/// <summary>
	/// Applies a try-use equipment bonus to the active hero and resumes the game. Only type 0 is
	/// handled. For example, base props {type 1: +50, type 2: +10} raise attack by 50, because only
	/// PropType 1 is added.
	/// </summary>
	public void SetTryUse (int type, int id)
	{
		IHelp.SetGamePause (false);
		if (type == 0) {
			EquitmentData equip = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData (id);
			List<EquitmentProp> baseprops = equip.baseprops;
			for (int i = 0; i < baseprops.Count; i++) {
				EquitmentProp item = baseprops [i];
				if (item.PropType == 1 && mMainFightModel != null) {
					mMainFightModel.attack += item.PropValue;
				}
			}
			if (mMainFightModel != null) {
				mMainFightModel.mController.ShowWuqiEffect (true);
			}
		}
	}

	/// <summary>
	/// Takes the formation baby after a purchase and spawns it mid-fight, then unpauses.
	/// </summary>
	public void InitVipBuyBabyModel ()
	{
		Debug.LogError ("InitVipBuyBabyModel");
		mFightBabyNpc = ServiceManager.ServiceScene.GetMainRole ().GetFormationBabyNpc ();
		InitBabyModel ();
		IHelp.SetGamePause (false);
	}

	/// <summary>
	/// A trial baby from mBabyId is built first, lowers the role's baby count, and clears mBabyId
	/// so it is granted once. A non-null mFightBabyNpc still replaces it. The method returns early
	/// when neither exists, leaving mBabyFightModel unchanged.
	/// </summary>
	private void InitBabyModel ()
	{
		NpcObject tryBabyNpc = null;
		if (mBabyId != 0) {
			tryBabyNpc = new NpcObject ();
			tryBabyNpc.id = ServiceManager.ServiceScene.GetRandomNpcId ();
			tryBabyNpc.npcId = mBabyId;
			tryBabyNpc.level = 1;
			tryBabyNpc.isFormation = 4;
			tryBabyNpc.isFight = 0;
			ServiceManager.ServiceScene.GetMainRole ().DelBabyNum ();
			mBabyId = 0;
		} else {
		}
		if (mFightBabyNpc != null) {
			tryBabyNpc = mFightBabyNpc;
		}
		Debug.LogError ("baby null:" + tryBabyNpc);
		if (tryBabyNpc == null) {
			return;
		}
		NpcObject tempNpc = tryBabyNpc;
		int heroId = tempNpc.npcId;
		HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData (heroId);
		int id = tempNpc.id;
		string abName = ComTool.GetABNameByPath (herodata.model);
		Object heroRes = IResManager.Instance.GetRes (herodata.model, abName);
		GameObject gb = GameObjectTool.Instantiate (heroRes);
		if (gb.transform.FindChild ("quality_4") != null) {
			gb.transform.FindChild ("quality_4").gameObject.SetActive (true);
		}
		if (gb.transform.FindChild ("quality_5") != null) {
			gb.transform.FindChild ("quality_5").gameObject.SetActive (true);
		}
		gb.transform.parent = mFightContrainer;
		// The NavMeshAgent is disabled while the transform is placed and enabled again afterwards,
		// so the agent starts from the spawn spot.
		gb.GetComponent<NavMeshAgent> ().enabled = false;
		// The baby spawns 2.5 units along z from the hero spawn point.
		gb.transform.localPosition = mRoleCreater.transform.position + new Vector3 (0, 0, 2.5f);
		gb.name = "role_" + id;
		RoleController ctr = gb.GetComponent<RoleController> ();
		ctr.SetId (id);
		RoleManager.Instance.AddMainRole (ctr);
		int hp = herodata.hp;
		int curhp = ServiceManager.ServiceScene.GetMainRole ().GetHeroHp (tempNpc);
		int attack = ServiceManager.ServiceScene.GetMainRole ().GetHeroAttack (tempNpc);
		IFightModel model = IFightModel.CreateModel (3, 0, id, heroId, curhp, attack, 0, herodata.crit, herodata.hurtmiss, gb);
		mBabyFightModel = model;
		gb.GetComponent<NavMeshAgent> ().enabled = true;
		BabyAIAgent ea = gb.AddComponent<BabyAIAgent> ();
		ea.SetAIData (0, 75, 75, 75, 75, 100, 1, 1);
		ea.SetLeader (mMainFightModel.GetController ());
		ea.SetTimeForAttack (1);
		ea.SetAttackDistance (3.5f);
		NavMeshAgent agent2 = gb.GetComponent<NavMeshAgent> ();
		agent2.speed = 7;
		AddToStateModel (model);
	}

	/// <summary>
	/// Hides the current hero, shows the hero with id newid at the last hero's position, and
	/// re-targets all controls through ResetControls. When lastid is -1 the same steps run without
	/// the null check on mMainFightModel.
	/// </summary>
	public void ChangeMainRole (int lastid, int newid)
	{
		if (lastid != -1) {
			if (mMainFightModel != null) {
				mLastMainRolePos = RoleManager.Instance.GetMainRolePos ();
				mMainFightModel.HideModel ();
				// GetModelById searches the baby first, then heroes, then enemies, and returns
				// null when no model has that id.
				IFightModel model = GetModelById (newid);
				model.ShowBigModel ();
				model.ShowModel ();
				mMainFightModel = model;
				mMainFightModel.SetPosition (mLastMainRolePos);
				ResetControls ();
				FightHeroController.getInstance ().SetHeroData ();
				FightSkillManager.GetInstance ().PlayEffect (mLastMainRolePos, mFightContrainer, "force/effect/qiehuan");
			}
		} else {
			mLastMainRolePos = RoleManager.Instance.GetMainRolePos ();
			mMainFightModel.HideModel ();
			IFightModel model = GetModelById (newid);
			model.ShowBigModel ();
			model.ShowModel ();
			mMainFightModel = model;
			mMainFightModel.SetPosition (mLastMainRolePos);
			ResetControls ();
			FightHeroController.getInstance ().SetHeroData ();
			FightSkillManager.GetInstance ().PlayEffect (mLastMainRolePos, mFightContrainer, "force/effect/qiehuan");
		}

	}

	public IFightModel GetMainRole ()
	{
		return mMainFightModel;
	}

	public IFightModel GetBaby ()
	{
		return mBabyFightModel;
	}

	private void InitSence ()
	{
		mScene = GameObjectTool.Find ("scene");
	}

	/// <summary>
	/// Spawns the door effect at the enemy spawn point keyed by door.pos and names it
	/// door_&lt;pos&gt;.
	/// </summary>
	public GameObject CreatDoor (EnemyDoor door)
	{
		string abName = ComTool.GetABNameByPath (labdoorpath);
		Object tempRes = IResManager.Instance.GetRes (labdoorpath, abName);
		GameObject fx = GameObjectTool.Instantiate (tempRes);
		fx.transform.parent = mFightContrainer;
		fx.transform.localPosition = mEnemyCreater [door.pos].localPosition;
		fx.name = "door_" + door.pos;
		fx.SetActive (true);
		return fx;
	}

	/// <summary>
	/// A boss shows the boss UI unless the first-fight guide is running. With a fight story
	/// configured, the boss spawn is delayed two seconds. Normal enemies spawn immediately.
	/// </summary>
	public void CreateEnemy (int enemyId, int creator)
	{
		NpcData enemydata = ConfigManager.Instance.NpcConfigClass.GetNpcData (enemyId);
		if (enemydata.isBoss == 1) {
			if (!UserGuideController.getInstance ().StartCheckFirstFight ()) {
				FightBossController.getInstance ().InitUI ();
			}
			if (mFightStoryId != 0) {
				CSharpEnumerator.Instance.YieldReturn (2f, enemyId, creator, new IntIntDelegate (CreateEnemyCallBack));
			} else {
				CreateEnemyCallBack (enemyId, creator);
			}
		} else {
			CreateEnemyCallBack (enemyId, creator);
		}
	}

	/// <summary>
	/// Returns early once the fight is over, which also covers a delayed boss spawn arriving after
	/// the fight ended. The enemy targets the current main role controller and is named
	/// npc_&lt;id&gt;, and HideEnemyModel relies on that name.
	/// </summary>
	private void CreateEnemyCallBack (int enemyId, int creator)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		NpcData enemydata = ConfigManager.Instance.NpcConfigClass.GetNpcData (enemyId);
		int id = ServiceManager.ServiceScene.GetRandomNpcId ();
		string abName = ComTool.GetABNameByPath (enemydata.model);
		Object enemyRes = IResManager.Instance.GetRes (enemydata.model, abName);
		GameObject gb = GameObjectTool.Instantiate (enemyRes);
		EnemyAIAgent ea = gb.AddComponent<EnemyAIAgent> ();
		ea.SetTarget (CommandManager.GetInstance ().GetMainRoleController ());
		ea.SetAttackDistance (enemydata.attackDistance);
		RoleController ctr = gb.GetComponent<RoleController> ();
		ctr.SetId (id);
		RoleManager.Instance.AddEnemyRole (ctr);
		gb.transform.parent = mFightContrainer;
		gb.GetComponent<NavMeshAgent> ().enabled = false;
		gb.transform.localPosition = new Vector3 (mEnemyCreater [creator].localPosition.x, mEnemyCreater [creator].localPosition.y, mEnemyCreater [creator].localPosition.z);
		gb.name = "npc_" + id;
		int hp = enemydata.hp;
		int attack = enemydata.attack;
		int def = enemydata.def;
		int crit = enemydata.crit;
		int type = 1;
		// A boss resets the boss-dead flag and shows its health bar. It also gets avoidance
		// priority 5 against 50 for normal enemies. In Unity a lower value is more important, so
		// other agents steer around it, and enemies with scale 1.5 or more get the same priority.
		if (enemydata.isBoss == 1) {
			SetBossDie (false);
			type = 2;
			FightHeroController.getInstance ().ShowBossHp (enemyId, hp);
			gb.GetComponent<NavMeshAgent> ().avoidancePriority = 5;
		} else {
			gb.GetComponent<NavMeshAgent> ().avoidancePriority = 50;
		}
		if (enemydata.scale >= 1.5f) {
			gb.GetComponent<NavMeshAgent> ().avoidancePriority = 5;
		}
		IFightModel model = IFightModel.CreateModel (type, enemydata.isBoss, id, enemyId, hp, attack, def, crit, enemydata.hurtmiss, gb);
		gb.GetComponent<NavMeshAgent> ().enabled = true;
		model.GetPosition ();
		mEnemyFightModel.Add (model);
		AddToStateModel (model);
		AddEnemyHint (enemydata.isBoss, model);
		EnemyWaveManager.GetInstance ().CreateEnemyEffect (creator, enemydata.isBoss);
		// With a fight story set, the cameras turn to the boss and PlayStory pauses everything.
		// StoryCallBack restores the hero view afterwards.
		if (enemydata.isBoss == 1) {
			mMainBossModel = model;
			if (mFightStoryId != 0) {
				CameraController.Instance.SetTarget (gb.transform);
				ShadowCameraController.Instance.SetTarget (gb.transform);
				PlayStory (mFightStoryId, new VoidDelegate (StoryCallBack));
			}
		}
	}

	/// <summary>
	/// Plays the spawn effect at the enemy spawn point: chusheng for normal enemies and fuhuo for
	/// bosses.
	/// </summary>
	public void PlayCreateEnemyEffect (int creator, int isBoss)
	{
		Vector3 pos = new Vector3 (mEnemyCreater [creator].localPosition.x, mEnemyCreater [creator].localPosition.y, mEnemyCreater [creator].localPosition.z);
		if (isBoss != 1) {
			FightSkillManager.GetInstance ().PlayEffect (pos, mFightContrainer, "force/effect/chusheng");
		} else {
			FightSkillManager.GetInstance ().PlayEffect (pos, mFightContrainer, "force/effect/fuhuo");
		}
	}

	/// <summary>
	/// Stops game time and every AI. The main hero's command is cleared, the baby pauses only if
	/// alive, and each enemy pauses.
	/// </summary>
	public void GamePause ()
	{
		IHelp.SetGamePause (true);
		Time.timeScale = 0;
		mMainFightModel.mController.SetCommandNone ();
		if (mBabyFightModel != null) {
			if (!mBabyFightModel.IsDie ()) {
				mBabyFightModel.mController.SetCommandPause ();
			}
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel [i].mController.SetCommandPause ();
		}
	}

	/// <summary>
	/// Restores time scale and resumes the baby and enemies. The main hero's command is left as
	/// GamePause set it.
	/// </summary>
	public void GameResume ()
	{
		IHelp.SetGamePause (false);
		Time.timeScale = 1f;
		if (mBabyFightModel != null) {
			if (!mBabyFightModel.IsDie ()) {
				mBabyFightModel.mController.SetCommandResume ();
			}
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel [i].mController.SetCommandResume ();
		}
	}

	/// <summary>
	/// A wave story: it pauses and blocks input but, unlike PlayStory, leaves the hero and baby
	/// visible.
	/// </summary>
	private void PlayStoryRound (int id, VoidDelegate callback)
	{
		Debug.LogError ("play story round :" + id);
		GamePause ();
		Camera uicamera = IHelp.GetUICamera ();
		uicamera.transform.parent.FindChild ("InputManager").gameObject.SetActive (false);
		StoryController.getInstance ().SetStoryId (id, callback);
		StoryController.getInstance ().InitUI ();
	}

	private void PlayStory (int id, VoidDelegate callback)
	{
		GamePause ();
		Camera uicamera = IHelp.GetUICamera ();
		uicamera.transform.parent.FindChild ("InputManager").gameObject.SetActive (false);
		if (mMainFightModel != null) {
			mMainFightModel.HideModel ();
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.HideModel ();
		}
		StoryController.getInstance ().SetStoryId (id, callback);
		StoryController.getInstance ().InitUI ();
	}

	/// <summary>
	/// Runs after a wave story. It resumes play, shows any enemy info for that wave, and only then
	/// advances the wave, which is the same order CheckStory uses when no story exists.
	/// </summary>
	private void StoryCalBackRound ()
	{
		StoryCallBack ();
		CheckEnemyInfo ();
		EnemyWaveManager.GetInstance ().NextWave ();
	}

	private void StoryCallBack ()
	{
		GameResume ();
		Camera uicamera = IHelp.GetUICamera ();
		uicamera.transform.parent.FindChild ("InputManager").gameObject.SetActive (true);
		if (mMainFightModel != null) {
			mMainFightModel.ShowModel ();
			CameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
			ShadowCameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.ShowModel ();
		}
	}

	/// <summary>
	/// Creates an inactive hint under the UI camera's hints node, named hint&lt;id&gt;, with the
	/// boss or normal prefab. It wraps the hint in an EnemyHint and hands it to mEnemyHintInstance,
	/// which drives it from then on.
	/// </summary>
	private void AddEnemyHint (int isboss, IFightModel target)
	{
		Object hintRes = null;
		Transform uiroot = IHelp.GetUICamera ().transform;
		if (isboss == 0) {
			string abName = ComTool.GetABNameByPath (hintpath);
			hintRes = IResManager.Instance.GetRes (hintpath, abName);
		} else {
			string abName = ComTool.GetABNameByPath (hintbosspath);
			hintRes = IResManager.Instance.GetRes (hintbosspath, abName);
		}
		GameObject hint = GameObjectTool.Instantiate (hintRes);
		hint.transform.parent = uiroot.FindChild ("hints");
		hint.transform.localPosition = Vector3.zero;
		hint.transform.localScale = UnityEngine.Vector3.one;
		hint.transform.localRotation = Quaternion.identity;
		hint.name = "hint" + target.id;
		hint.gameObject.SetActive (false);
		EnemyHint hintcom = EnemyHint.CreatHint (isboss, target, hint, uiroot.FindChild ("hints").localRotation.eulerAngles);
		mEnemyHintInstance.Add (hintcom);
	}

	public IFightModel GetModelById (int id)
	{
		if (mBabyFightModel != null) {
			if (mBabyFightModel.id == id) {
				return mBabyFightModel;
			}
		}
		for (int i = 0; i < mMainFightModels.Count; i++) {
			if (mMainFightModels [i].id == id) {
				return mMainFightModels [i];
			}
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (mEnemyFightModel [i].id == id) {
				return mEnemyFightModel [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns true when no hero is alive, and also for an empty list.
	/// </summary>
	private bool AllHerosDie ()
	{
		bool die = true;
		for (int i = 0; i < mMainFightModels.Count; i++) {
			if (!mMainFightModels [i].IsDie ()) {
				die = false;
				break;
			}
		}
		return die;
	}

	/// <summary>
	/// Counts enemies still alive, together with any entry whose model object is missing.
	/// </summary>
	public int GetEnemyCount ()
	{
		if (mEnemyFightModel == null) {
			return 0;
		}
		if (mEnemyFightModel.Count == 0) {
			return 0;
		}
		int _count = 0;
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (!mEnemyFightModel [i].IsDie () || mEnemyFightModel [i].mModel == null) {
				_count++;
			}
		}
		return _count;
	}

	/// <summary>
	/// Debug helper that applies -100000 damage to the active hero and every enemy through the
	/// normal damage path.
	/// </summary>
	public void TestSetAllDie ()
	{
		mMainFightModel.SetDamageAction (Vector3.zero, -100000, false, true, mMainFightModel.GetController ().GetCurrentAttackFlyData (0));
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel [i].SetDamageAction (Vector3.zero, -100000, false, true, mMainFightModel.GetController ().GetCurrentAttackFlyData (0));
		}
	}

	public void TestSetAllEnemyDie ()
	{
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			mEnemyFightModel [i].SetDamageAction (Vector3.zero, -100000, false, true, mMainFightModel.GetController ().GetCurrentAttackFlyData (0));
		}
	}

	/// <summary>
	/// When the upcoming wave has a story, the wave starts from StoryCalBackRound after the story
	/// ends instead of here.
	/// </summary>
	public void TakeNextWave ()
	{
		if (!CheckStory ()) {
			EnemyWaveManager.GetInstance ().NextWave ();
		}
	}

	public void SetCameraTarget ()
	{
		if (mMainFightModel != null) {
			CameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
		}
	}

	/// <summary>
	/// Looks at the wave after the current one. For example, with current wave 0 it checks key 1.
	/// With no story, the enemy info popup for that wave is shown before returning false.
	/// </summary>
	private bool CheckStory ()
	{
		int wave = EnemyWaveManager.GetInstance ().GetCurrentWave () + 1;
		Debug.Log ("story round :" + wave);
		if (mStorys.ContainsKey (wave)) {
			Debug.LogError ("start round");
			PlayStoryRound (mStorys [wave].storyid, new VoidDelegate (StoryCalBackRound));
			return true;
		}
		CheckEnemyInfo ();
		return false;
	}

	private bool CheckEnemyInfo ()
	{
		int wave = EnemyWaveManager.GetInstance ().GetCurrentWave () + 1;
		Debug.Log ("enemy round :" + wave);
		if (mEnemyInfos.ContainsKey (wave)) {
			Debug.LogError ("int info");
			mEnemyInfos [wave].ShowEnemyInfo ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Handles a model death in level mode. A boss death ends the fight. The last enemy of a wave
	/// starts the next wave. The active hero's death either hands control to another hero or, when
	/// all heroes are dead, opens a relive prompt or loses the fight. A baby death hides it and
	/// retargets the enemies.
	/// </summary>
	private void RemoveModel (IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if (mEnemyFightModel.Contains (model)) {
			// A boss death sets fight-over immediately, so later removals return at the guard
			// above, and the background music switches back to the normal track.
			if (model.boss == 1) {
				IHelp.SetFightOver (true);
				Object fightbg = IResManager.Instance.GetRes ("force/sound/fightbg", "fightbg");
				SceneBGSoundManager.Instance.Play (fightbg);
			} else { 
				FightSkillManager.GetInstance ().PlayEffect (model.GetPosition (), mFightContrainer, "force/effect/baozha");
				FightSoundManager.Instance.PlaySound ("force/sound/boom");
			}
			mEnemyFightModel.Remove (model);
			if (mEnemyFightModel.Count == 0) {
				TakeNextWave ();
			}
		} else if (model.id == mMainFightModel.id) {
			// Once the boss is dead, a hero death no longer counts against the player.
			if (GetBossDie ()) {
				return;
			}
			if (AllHerosDie ()) {
				IHelp.SetFightOver (true);
				// When the player holds item 4005, a message box offers Relive or FightLose.
				// Without it, the charge relive screen opens if the charge-relive setting is 1,
				// and otherwise the fight is lost.
				int relivenum = ServiceManager.ServiceScene.GetMainRole ().GetItemNum (4005);
				if (relivenum > 0) {
					string temptextzijie = TextItemManager.getInstance ().GetText ("ReliveTips_1");
					string temText = string.Format (temptextzijie, relivenum.ToString ());
					MsgBoxController.getInstance ().SetContent (temText, Relive, FightLose);
					MsgBoxController.getInstance ().InitUI ();
				} else {
					if (GameConfig.GetChargeRelive () == 1) {
						FightReliveController.getInstance ().InitUI ();
					} else {
						FightLose ();
					}
				}
			} else {
				if (mMainFightModel != null) {
					mLastMainRolePos = mMainFightModel.GetPosition ();
				}
				// While other heroes live, the hero UI picks a replacement, which reaches
				// ChangeMainRole.
				FightHeroController.getInstance ().SelectHeroDie (mMainFightModel.id);
			}
		} else if (mBabyFightModel != null) {
			if (mBabyFightModel.id == model.id) {
				// A dead baby is put in state 500 and hidden, and every live enemy targets the
				// main role controller again.
				mBabyFightModel.SetState (500);
				mBabyFightModel.HideModel ();
				for (int i = 0; i < mEnemyFightModel.Count; i++) {
					if (mEnemyFightModel [i] != null && mEnemyFightModel [i].GetModel () != null) {
						EnemyAIAgent ea = mEnemyFightModel [i].GetModel ().GetComponent<EnemyAIAgent> ();
						ea.SetTarget (CommandManager.GetInstance ().GetMainRoleController ());
					}
				}
			}
		}
	}


	#region  EnemyWaveManager 

	/// <summary>
	/// The label-mode counterpart of RemoveModel. A boss death does not end the fight, clearing a
	/// round advances preRoundNum, and losing all heroes always goes to the charge relive screen
	/// when item 4005 is absent.
	/// </summary>
	private void RemoveLabelMode (IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if (mEnemyFightModel.Contains (model)) {
			if (model.boss == 1) {
				Object fightbg = IResManager.Instance.GetRes ("force/sound/fightbg", "fightbg");
				SceneBGSoundManager.Instance.Play (fightbg);
			} else { 
				FightSkillManager.GetInstance ().PlayEffect (model.GetPosition (), mFightContrainer, "force/effect/baozha");
				FightSoundManager.Instance.PlaySound ("force/sound/boom");
			}
			mEnemyFightModel.Remove (model);
			// For example, with 3 rounds: clearing round 1 sets preRoundNum to 2 and loads that
			// round's timer, then starts it after its delay_time. Clearing round 3 makes it 4,
			// which exceeds the count, so it is clamped back to 3 and NextWave is called
			// immediately. A magic point appears whenever the new value is odd, here after rounds
			// 2 and 3.
			if (mEnemyFightModel.Count == 0) {
				preRoundNum++;
				if (preRoundNum <= mRounds.Count) {
					FightHeroController.getInstance ().SetFightTime (mRounds [preRoundNum].fight_time);
					CSharpEnumerator.Instance.YieldReturn (mRounds [preRoundNum].delay_time, new VoidDelegate (EnemyWaveManager.GetInstance ().NextWave));
				} else {
					preRoundNum = mRounds.Count;
					EnemyWaveManager.GetInstance ().NextWave ();
				}

				if (preRoundNum % 2 != 0) {
					mMagicPointInstance.CreatPoint ();
				}
			}
		} else if (model.id == mMainFightModel.id) {
			if (GetBossDie ()) {
				return;
			}
			if (AllHerosDie ()) {
				IHelp.SetFightOver (true);
				int relivenum = ServiceManager.ServiceScene.GetMainRole ().GetItemNum (4005);
				if (relivenum > 0) {
					string temptextzijie = TextItemManager.getInstance ().GetText ("ReliveTips_1");
					string temText = string.Format (temptextzijie, relivenum.ToString ());

					MsgBoxController.getInstance ().SetContent (temText, Relive, FightLose);
					MsgBoxController.getInstance ().InitUI ();
				} else {
					FightReliveController.getInstance ().InitUI ();
				}
			} else {
				if (mMainFightModel != null) {
					mLastMainRolePos = mMainFightModel.GetPosition ();
				}
				FightHeroController.getInstance ().SelectHeroDie (mMainFightModel.id);
			}
		} else if (mBabyFightModel != null) {
			if (mBabyFightModel.id == model.id) {
				mBabyFightModel.SetState (500);
				mBabyFightModel.HideModel ();
				for (int i = 0; i < mEnemyFightModel.Count; i++) {
					if (mEnemyFightModel [i] != null && mEnemyFightModel [i].GetModel () != null) {
						EnemyAIAgent ea = mEnemyFightModel [i].GetModel ().GetComponent<EnemyAIAgent> ();
						ea.SetTarget (CommandManager.GetInstance ().GetMainRoleController ());
					}
				}
			}
		}
	}

	#endregion


	/// <summary>
	/// Entry point for dead models. It ignores calls once the fight is over and dispatches by
	/// mFightType.
	/// </summary>
	public void RemoveFightModel (IFightModel model)
	{
		if (IHelp.GetFightOver ()) {
			return;
		}
		if (mFightType == 1) {
			RemoveModel (model);
		} else if (mFightType == 2) {
			RemoveLabelMode (model);
		}
	}

	/// <summary>
	/// Ends the fight, stores the configured trial baby id, and reloads the level's map. On the
	/// reloaded fight, LoadRoleRes and InitBabyModel use mBabyId. It reads MissionConfigClass
	/// regardless of mChapterType.
	/// </summary>
	private void OkBabyNum ()
	{
		IHelp.SetFightOver (true);
		mBabyId = ConfigManager.Instance.GameConfigClass.GetBabyId ();
		SubMissionData data = ConfigManager.Instance.MissionConfigClass.GetSubMissionData (mChapter, mSection);
		SwitchLevel.LoadLevel (data.map);
	}

	/// <summary>
	/// Applies the same relive decision as a full hero wipe in RemoveModel.
	/// </summary>
	private void CancelBabyNum ()
	{
		int relivenum = ServiceManager.ServiceScene.GetMainRole ().GetItemNum (4005);
		if (relivenum > 0) {
			string temptextzijie = TextItemManager.getInstance ().GetText ("ReliveTips_1");
			string temText = string.Format (temptextzijie, relivenum.ToString ());
			MsgBoxController.getInstance ().SetContent (temText, Relive, FightLose);
			MsgBoxController.getInstance ().InitUI ();
		} else {
			if (GameConfig.GetChargeRelive () == 1) {
				FightReliveController.getInstance ().InitUI ();
			} else {
				FightLose ();
			}
		}
	}

	private void SDK_Relive ()
	{
		Debug.LogError ("sdk->relive");
		FightLose ();
	}

	/// <summary>
	/// Clears fight-over and revives every hero (the active one is also in the list), revives the
	/// baby and makes it follow the active hero again, then consumes one item 4005 and reports its
	/// use.
	/// </summary>
	public void Relive ()
	{
		IHelp.SetFightOver (false);
		for (int i = 0; i < mMainFightModels.Count; i++) {
			mMainFightModels [i].ReLive ();
		}
		if (mMainFightModel != null) {
			mMainFightModel.ReLive ();
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.ReLive ();
			BabyAIAgent ba = mBabyFightModel.GetModel ().GetComponent<BabyAIAgent> ();
			ba.SetLeader (mMainFightModel.GetController ());
		}
		FightHeroController.getInstance ().Relive ();
		FightHeroController.getInstance ().ShowDanger (false);
		ServiceManager.ServiceScene.GetMainRole ().DelItem (4005, 1);
		CSharpRoot.Instance.UseItem ("fuhuoquan", 1, 1d);
	}

	/// <summary>
	/// Frames the active hero for the victory pose: it turns the hero to face the camera, hides its
	/// health bar, all UI and the enemies, and disables input. WinActionCallBack runs when the pose
	/// ends.
	/// </summary>
	private void PlayWinAction ()
	{
		if (mMainFightModel != null) {
			IHelp.SetPlayWinAction (true);
			CameraController.Instance.SetTarget (mMainFightModel.mModel.transform);
			CameraController.Instance.SetFov (-72f);
			mMainFightModel.mModel.transform.forward = -IHelp.GetMainCamera ().transform.forward;
			mMainFightModel.HideHpBar ();
			UIManager.HideAllUI ();
			HideEnemyModel ();
			IHelp.GetUICamera ().transform.parent.FindChild ("InputManager").gameObject.SetActive (false);
			FightSoundManager.Instance.PlaySound ("force/sound/win");
			mMainFightModel.mController.PlayWinAction (WinActionCallBack);
		}
	}

	public void PlayWinMoneyEffect (Transform t)
	{
		if (mFightType == 1) {
			FightSkillManager.GetInstance ().PlayEffect (t.position, mFightContrainer, "force/effect/win_jinbi");
			t.gameObject.SetActive (false);
		}
	}

	/// <summary>
	/// Hides every sibling of the hero whose name contains "npc", which matches the npc_&lt;id&gt;
	/// names given to enemies in CreateEnemyCallBack.
	/// </summary>
	private void HideEnemyModel ()
	{
		int count = mMainFightModel.mModel.transform.parent.childCount;
		for (int i = 0; i < count; i++) {
			Transform tr = mMainFightModel.mModel.transform.parent.GetChild (i);
			if (tr.name.Contains ("npc")) {
				tr.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// With a try-use offer under the default probation, the game is paused and index 2 of the
	/// try-use string picks a story: 3001 leads to the shop with flag 3, 3003 and 3004 to the shop
	/// with flag 2, 3002 to gift tab 1029, and 3005 to the suit gift bag. Each screen calls
	/// WinCallBack when closed.
	/// </summary>
	private void WinActionCallBack ()
	{
		UIManager.ShowAllUI ();
		if (mIsProbation == "No" && mTryUseInfo != string.Empty) {
			IHelp.SetGamePause (true);
			int type = int.Parse (mTryUseInfo.Split ('-') [2]);
			if (type == 3001 || type == 3003 || type == 3004) {
				if (type == 3001) {
					ShopController.getInstance ().Setflay (3);
				} else {
					ShopController.getInstance ().Setflay (2);
				}
				StoryController.getInstance ().SetStoryId (type, ShowWinShop);
				StoryController.getInstance ().InitUI ();
			} else if (type == 3002) {
				mGiftId = 1029;
				StoryController.getInstance ().SetStoryId (type, ShowWinSuit);
				StoryController.getInstance ().InitUI ();
			} else if (type == 3005) {
				StoryController.getInstance ().SetStoryId (type, ShowLingDangWin);
				StoryController.getInstance ().InitUI ();
			}
		} else {
			WinCallBack ();
		}
	}

	/// <summary>
	/// Only the first call shows a result, and FightLose shares the same latch.
	/// </summary>
	public void FightWin ()
	{
		if (mIsShowFightResult) {
			return;
		}
		mIsShowFightResult = true;
		PlayWinAction ();
	}

	/// <summary>
	/// Unpauses, runs the guide check, and settles by mode.
	/// </summary>
	private void WinCallBack ()
	{
		IHelp.SetGamePause (false);
		UserGuideController.getInstance ().StartCheck ();
		if (mFightType == 1) {
			FightWinLevel ();
		} else if (mFightType == 2) {
			FightWinLabel ();
		}
	}

	private void LoseCallBack ()
	{

		if (mFightType == 1) {
			FightFail ();
		} else if (mFightType == 2) {
			LabelFightFail ();
		}
	}

	private void ShowWinSuit ()
	{
		GiftShoppingController.getInstance ().SetGiftShopTab (mGiftId);
		GiftShoppingController.getInstance ().SetCloseCallBack (WinCallBack);
		GiftShoppingController.getInstance ().InitUI ();
	}

	private void ShowLingDangWin ()
	{
		SuitgiftbagController.getInstance ().SetCloseCallBack (WinCallBack);
		SuitgiftbagController.getInstance ().InitUI ();
	}

	private void ShowWinShop ()
	{
		ShopController.getInstance ().SetCloseCallBack (WinCallBack);
		ShopController.getInstance ().InitUI ();
	}

	private void ShowLoseSuit ()
	{
		GiftShoppingController.getInstance ().SetGiftShopTab (1029);
		GiftShoppingController.getInstance ().SetCloseCallBack (LoseCallBack);
		GiftShoppingController.getInstance ().InitUI ();
	}

	private void ShowLoseShop ()
	{
		ShopController.getInstance ().SetCloseCallBack (LoseCallBack);
		ShopController.getInstance ().InitUI ();
	}

	private void ShowLingDangLose ()
	{
		SuitgiftbagController.getInstance ().SetCloseCallBack (LoseCallBack);
		SuitgiftbagController.getInstance ().InitUI ();
	}

	/// <summary>
	/// Reports the finished level. During the first-fight guide it only clears state and returns.
	/// Under the default probation it pays gold, star rewards and VIP gold, records stars and
	/// combo, and opens the settlement screen. A probation fight goes straight back to the Main
	/// level.
	/// </summary>
	private void FightWinLevel ()
	{
		string msg = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.FinishLevel (msg);
		if (UserGuideController.getInstance ().StartCheckFirstFight ()) {
			mMainBossModel = null;
			mFightStart = false;
			MsgBoxController.getInstance ().DestroyUI ();
			SceneBGSoundManager.Instance.Pause ();
			return;
		}
		UIManager.CloseUI ("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance ().DestroyUI ();
		SceneBGSoundManager.Instance.Pause ();
		if (mIsProbation == "No") {
			SubMissionData data;
			if (mChapterType == 0) {
				data = ConfigManager.Instance.MissionConfigClass.GetSubMissionData (mChapter, mSection);
			} else {
				data = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData (mChapter, mSection);
			}
			int getGold = data.drop_gold;
			int starnum = FightHeroController.getInstance().GetFightStar();
			int userTime = FightHeroController.getInstance().GetUseTime();
			int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
			int goldforvip = vip * getGold;
			// star_get entries have the form stars,type,num separated by ';'. An entry pays out
			// when starnum is at least its star key. A repeated key keeps the last entry. Type -1
			// adds coins, -2 diamonds, -3 nothing, and any other type is an item id.
			string[] starrewards = data.star_get.Split(';');
			Dictionary<int, MissionReward> rewards = new Dictionary<int, MissionReward>();
			foreach (string reward in starrewards)
			{
				MissionReward tempreward = new MissionReward();
				string[] reviceData = reward.Split(',');
				tempreward.RewardType = int.Parse(reviceData[1]);
				tempreward.RewardNum = int.Parse(reviceData[2]);
				rewards[int.Parse(reviceData[0])] = tempreward;
			}
			int tempCoin = 0;
			int tempDiamond = 0;
			foreach (KeyValuePair<int, MissionReward> kv in rewards)
			{
				if (starnum >= kv.Key)
				{
					if (kv.Value.RewardType == -1)
					{
						tempCoin += kv.Value.RewardNum;
					}
					else if (kv.Value.RewardType == -2)
					{
						tempDiamond += kv.Value.RewardNum;
					}
					else if (kv.Value.RewardType == -3)
					{
						continue;
					}
					else
					{
						ServiceManager.AddItem(kv.Value.RewardType, kv.Value.RewardNum);
					}
				}
			}
			// Total coins are drop_gold plus vip times drop_gold plus the star coins. For example,
			// drop_gold 100, vip 2 and 50 star coins give 100 + 200 + 50 = 350.
			int totalCoin = getGold + goldforvip + tempCoin;
			CSharpRoot.Instance.BonusCoin(totalCoin);
			if (tempDiamond != 0)
			{
				CSharpRoot.Instance.BonusDiamond(tempDiamond);
			}
			SettleFightData settledata = new SettleFightData();
			settledata.isWin = 1;
			settledata.UserTime = userTime;
			settledata.Gold = getGold;
			settledata.Star = starnum;
			settledata.VipGold = goldforvip;
			mFightStart = false;
			ServiceManager.ServiceScene.GetMainRole().AddCoin(totalCoin);
			ServiceManager.ServiceScene.GetMainRole().AddGold(tempDiamond);
			SettleFightController.getInstance().SetFgihtData(settledata);
			SettleFightController.getInstance().InitUI();
			if (mShowFightAward > 0 && (GameConfig.GetChargeWin() == 1))
			{
				FightAwardController.getInstance().SetId(mShowFightAward);
				FightAwardController.getInstance().InitUI();
			}
			ServiceManager.ServiceScene.GetMainRole().UpdateMission(mChapterType, mChapter, mSection, starnum);
			ServiceManager.ServiceScene.GetMainRole().SetCombo(mFightCombo);
			ServiceManager.CheckMissionTask(mChapterType, mChapter, mSection);
			IHelp.SetFightOver(true);
		}
		else
		{
			SwitchLevel.LoadLevel("Main");
		}
	}


	/// <summary>
	/// The win uses preRoundNum unchanged, so a full clear rewards the last round, because
	/// RemoveLabelMode clamps it to the round count. The round index is reset to 1 for the next
	/// label fight.
	/// </summary>
	private void FightWinLabel ()
	{
		Debug.Log ("win !!!! ");
		UIManager.CloseUI ("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance ().DestroyUI ();
		SceneBGSoundManager.Instance.Pause ();
		FightSoundManager.Instance.PlaySound ("force/sound/win");
		ServiceManager.ServiceScene.GetMainRole ().SetCombo (mFightCombo);
		mFightStart = false;
		IHelp.SetFightOver (true);
		SetPvL (true);
		SettleLabelData data = new SettleLabelData ();
		data.isWin = 1;

		LabGerReward (data);

		SettleLabelController.getInstance ().SetFgihtData (data);
		SettleLabelController.getInstance ().InitUI ();

		preRoundNum = 1;
	}

	/// <summary>
	/// Mirrors WinActionCallBack: try-use story types route to the same shops and gift screens,
	/// whose close callback is LoseCallBack instead.
	/// </summary>
	public void FightLose ()
	{
		if (mIsShowFightResult) {
			return;
		}
		mIsShowFightResult = true;
		if (mTryUseInfo != string.Empty && mIsProbation == "No") {
			IHelp.SetGamePause (true);
			int type = int.Parse (mTryUseInfo.Split ('-') [2]);
			if (type == 3001 || type == 3003 || type == 3004) {
				Debug.LogError (222);
				StoryController.getInstance ().SetStoryId (type, ShowLoseShop);
				StoryController.getInstance ().InitUI ();
			} else if (type == 3002) {
				StoryController.getInstance ().SetStoryId (type, ShowLoseSuit);
				StoryController.getInstance ().InitUI ();
			} else if (type == 3005) {
				StoryController.getInstance ().SetStoryId (type, ShowLingDangLose);
				StoryController.getInstance ().InitUI ();
			}

		} else {
			LoseCallBack ();
		}
	}

	/// <summary>
	/// Reports the failed level, shows a losing settlement, stops the enemies and ends the fight.
	/// It returns early when a try-use offer is present.
	/// </summary>
	private void FightFail ()
	{
		string msg = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.FailLevel (msg);
		Debug.LogError ("FightLose");
		UIManager.CloseUI ("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance ().DestroyUI ();
		SceneBGSoundManager.Instance.Pause ();
		FightSoundManager.Instance.PlaySound ("force/sound/lose");
		SettleFightData data = new SettleFightData ();
		data.isWin = 0;
		mFightStart = false;
		SettleFightController.getInstance ().SetFgihtData (data);
		SettleFightController.getInstance ().InitUI ();
		ServiceManager.ServiceScene.GetMainRole ().SetCombo (mFightCombo);
		IHelp.SetFightOver (true);
		RoleManager.Instance.SetEnemeyStop ();
		if (mTryUseInfo != string.Empty) {
			return;
		}
		if (GameConfig.GetChargeSuit () == 1) {
			List<string> shops = ServiceManager.ServiceScene.GetMainRole ().GetAstrictshops ();
			if (!shops.Contains ("1025")) {
			}
		}

	}

	/// <summary>
	/// Ends a label fight as a loss. It also disables input and clears the active hero's command
	/// before settling the last completed round.
	/// </summary>
	private void LabelFightFail ()
	{
		Debug.LogError ("LabelFightLose");
		UIManager.CloseUI ("force/ui/fightherosui/pauseui");
		MsgBoxController.getInstance ().DestroyUI ();
		SceneBGSoundManager.Instance.Pause ();
		FightSoundManager.Instance.PlaySound ("force/sound/lose");
		mFightStart = false;
		ServiceManager.ServiceScene.GetMainRole ().SetCombo (mFightCombo);
		IHelp.SetFightOver (true);
		Camera uicamera = IHelp.GetUICamera ();
		uicamera.transform.parent.FindChild ("InputManager").gameObject.SetActive (false);
		RoleManager.Instance.SetEnemeyStop ();
		GetInstance ().GetMainHero ().mController.SetCommandNone ();
		SettleLabelData data = new SettleLabelData ();
		data.isWin = 0;

		LabGerReward (data);
		SetPvL (true);
		SettleLabelController.getInstance ().SetFgihtData (data);
		SettleLabelController.getInstance ().InitUI ();
		preRoundNum = 1;




	}

	/// <summary>
	/// On a loss, preRoundNum is lowered first so it names the last completed round. For example,
	/// losing in round 3 rewards round 2, and losing in round 1 gives 0 with the fixed zero reward
	/// "2,0;6,0". Reward entries are id,num pairs: id 2 adds coins, id 6 adds lab points after
	/// saving the old total, and other ids are ignored.
	/// </summary>
	private SettleLabelData LabGerReward (SettleLabelData data)
	{
		Debug.LogError ("preRoundNum" + preRoundNum);
		if (data.isWin != 1) {
			preRoundNum--;
		}
		data.Round = preRoundNum;

		string reward = string.Empty;
		if (preRoundNum == 0) {
			reward = "2,0;6,0";
		} else {
			reward = mRounds [preRoundNum].reward;
		}
		Debug.LogError (reward);
		string[] transReward = reward.Split (';');
		Debug.LogError ("round num :" + data.Round);
		data.UserTime = FightHeroController.getInstance ().GetUseLabelTime ();

		// The rank is recorded with the final round number and the label time taken.
		ServiceManager.ServiceScene.GetMainRole ().SetLabRank (data.Round, data.UserTime);

		foreach (string per in transReward) {
			string[] perreward = per.Split (',');
			int id = int.Parse (perreward [0]);
			int num = int.Parse (perreward [1]);
			if (id == 2) {
				ServiceManager.ServiceScene.GetMainRole ().AddCoin (num);
				data.Gold = num;
			} else if (id == 6) {

				data.OldPoint = ServiceManager.ServiceScene.GetMainRole ().GetLabPoint ();

				ServiceManager.ServiceScene.GetMainRole ().AddLabPoint (num);
				data.Point = num;
			}
		}
		return data;
	}

	/// <summary>
	/// Releases the preloaded resources and tears down the per-fight state so the next fight starts
	/// fresh. It expects Init to have run, since it clears mEnemyCreater, mEnemyFightModel and
	/// mFightMainNpcs without null checks. Chapter, section and mFightType are left as they were.
	/// </summary>
	public void UnLoad ()
	{
		Debug.LogError ("fight unload");
		IResManager.Instance.UnLoadRes (mPreLoadList);
		mPreLoadList = null;
		mResLoaded = false;
		mEnemyCreater.Clear ();
		mEnemyCreater = null;
		mIsShowFightResult = false;
		IHelp.SetPlayWinAction (false);
		mTryHeroId = -1;
		mTryBaby = 0;
		mFightStoryId = 0;
		mTryUseInfo = string.Empty;
		EnemyWaveManager.GetInstance ().Unload ();
		FightHeroController.getInstance ().DestroyUI ();
		FightSoundManager.Instance.Destroy ();


		CommandManager.GetInstance ().UnLoad ();
		SceneBGSoundManager.Instance.Destroy ();
		ObjectPool.Instance.Destroy ();
		// Scene scripts are unregistered before their references are dropped so the scene script
		// manager stops driving them.
		if (mModelStateInstance != null) {
			SceneScriptManager.UnReg (mModelStateInstance);
			mModelStateInstance = null;
		}
		if (mMagicPointInstance != null) {
			SceneScriptManager.UnReg (mMagicPointInstance);
			mMagicPointInstance = null;
		}
		if (mMainFightModel != null) {
			mMainFightModel.Destroy ();
			mMainFightModel = null;
		}
		if (mBabyFightModel != null) {
			mBabyFightModel.Destroy ();
			mBabyFightModel = null;
		}
		for (int i = 0; i < mEnemyFightModel.Count; i++) {
			if (mEnemyFightModel [i] != null) {
				mEnemyFightModel [i].Destroy ();
			}
		}
		FightSkillManager.GetInstance ().Unload ();
		mEnemyFightModel.Clear ();
		mEnemyFightModel = null;
		if (mEnemyHintInstance != null) {
			SceneScriptManager.UnReg (mEnemyHintInstance);
			mEnemyHintInstance.OnDestroy ();
			mEnemyHintInstance = null;
		}
		mFightMainNpcs.Clear ();
		mFightMainNpcs = null;
		mFightBabyNpc = null;
	}

	#region 战斗标签

	/// <summary>
	/// The label-mode counterpart of PreLoadLevelRes. It also queues the magic point effect, and
	/// here role resources are queued before enemy resources.
	/// </summary>
	public void PreLoadLabelRes ()
	{
		IHelp.SetFightOver (false);
		IHelp.SetGamePause (false);
		SetBossDie (false);

		IClientEventManager.ClientDispatcher.AddEventListener ("Event_FightPreLoadComplete", OnFightPreLoadComplete);
		mPreLoadList = new List<string> ();
		mPreLoadList.Add (labdoorpath);
		mPreLoadList.Add (labpointpath);

		LoadRoleRes ();
		PreLoadLabelEnemeyRes ();

		string msg = mChapterType + "-" + mChapter + "-" + mSection;
		CSharpRoot.Instance.StartLevel (msg);
		IResManager.Instance.AddResTask (mPreLoadList, "Event_FightPreLoadComplete");
	}

	/// <summary>
	/// Switches to label mode. It must be called before PreLoadRes so the label loaders run.
	/// </summary>
	public void SetLabelFightInfotmation (int id)
	{
		FightLabelId = id;
		mFightType = 2;
	}

	/// <summary>
	/// Loads the label config into the shared map, scene and spawn fields. It queues every distinct
	/// enemy across all rounds, plus the three fixed skills and each enemy's skill. Unlike the
	/// level loader, skill warning resources are not queued.
	/// </summary>
	private void PreLoadLabelEnemeyRes ()
	{
		Debug.LogError ("load enemy : " + FightLabelId);
		labeldata = ConfigManager.Instance.MissionLabelConfigClass.GetData (FightLabelId);
		mMap = labeldata.map;
		mSceneType = labeldata.sceneType;
		Debug.LogError (mMap);
		mRoleCreatePos = labeldata.rolecreate;
		mRounds = labeldata.mRounds;
		List<int> allEnemyIdArray = new List<int> ();
		foreach (LabelRoundData item in mRounds.Values) {
			for (int j = 0; j < item.enemys.Count; j++) {
				int enemyid = item.enemys [j].id;
				if (!allEnemyIdArray.Contains (enemyid)) {
					allEnemyIdArray.Add (enemyid);

				}
			}
		}
		List<int> skillids = new List<int> ();
		skillids.Add (5000001);
		skillids.Add (5000002);
		skillids.Add (5000003);

		for (int k = 0; k < allEnemyIdArray.Count; k++) {
			NpcData npcdata = ConfigManager.Instance.NpcConfigClass.GetNpcData (allEnemyIdArray [k]);
			if (npcdata == null) {
				Debug.LogError ("npc null:" + allEnemyIdArray [k]);
			}

			if (!mPreLoadList.Contains (npcdata.model)) {
				mPreLoadList.Add (npcdata.model);
			}

			if (npcdata.skillId != 0 && !skillids.Contains (npcdata.skillId)) {
				skillids.Add (npcdata.skillId);
			}

			if (npcdata.attacksound1 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound1)) {
				mPreLoadList.Add (npcdata.attacksound1);
			}

			if (npcdata.attacksound2 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound2)) {
				mPreLoadList.Add (npcdata.attacksound2);
			}

			if (npcdata.attacksound3 != string.Empty && !mPreLoadList.Contains (npcdata.attacksound3)) {
				mPreLoadList.Add (npcdata.attacksound3);
			}

			if (npcdata.beattacksound != string.Empty && !mPreLoadList.Contains (npcdata.beattacksound)) {
				mPreLoadList.Add (npcdata.beattacksound);
			}


		}


		for (int i = 0; i < skillids.Count; i++) {
			SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData (skillids [i]);
			if (data == null) {
				Debug.LogError ("skillid:" + skillids [i]);
			}
			if (data.effect != string.Empty && !mPreLoadList.Contains (data.effect)) {
				mPreLoadList.Add (data.effect);
			}
			if (data.buffmodel != string.Empty && !mPreLoadList.Contains (data.buffmodel)) {
				mPreLoadList.Add (data.buffmodel);
			}
			if (data.sound != string.Empty && !mPreLoadList.Contains (data.sound)) {
				mPreLoadList.Add (data.sound);
			}
			if (data.skillsound != string.Empty && !mPreLoadList.Contains (data.skillsound)) {
				mPreLoadList.Add (data.skillsound);
			}


		}
	}

	/// <summary>
	/// Builds the same scene scripts as InitScript, adding the magic point script that
	/// RemoveLabelMode and DelayInit2 use. The wave manager receives the rounds dictionary instead
	/// of an enemy string.
	/// </summary>
	private void InitLabelScript ()
	{
		mEnemyFightModel = new List<IFightModel> ();

		EnemyWaveManager.GetInstance ().Init (mRounds);

	
		mModelStateInstance = new ModelStateInstance ();
		mModelStateInstance.ClassName = "ModelStateInstance";
		mModelStateInstance.Init ();
		SceneScriptManager.Reg (mModelStateInstance);

		mMagicPointInstance = new MagicPointInstance ();
		mMagicPointInstance.ClassName = "MagicPointInstance";
		mMagicPointInstance.Init ();
		SceneScriptManager.Reg (mMagicPointInstance);

		mEnemyHintInstance = new EnemyHintInstance ();
		mEnemyHintInstance.ClassName = "EnemyHintInstance";
		mEnemyHintInstance.Init ();
		SceneScriptManager.Reg (mEnemyHintInstance);

		FightSkillManager.GetInstance ().Init ();
		BattleLabelManager.Instance.Init ();
	}

	#endregion
}
