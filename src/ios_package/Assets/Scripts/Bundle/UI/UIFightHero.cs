/*
 * Runs the battle HUD. Init looks up widgets by fixed child paths, reads item counts and hero and
 * skill config, builds the hero portraits and the list of switchable heroes, and registers
 * client-event and button listeners. It then either pauses and opens a trial panel or flags the
 * fight as started. Button handlers check fight-state guards, a shared one-second lock (isCdAll)
 * and per-button cooldown flags, then spend items or gold and trigger skills, buffs or purchase
 * prompts. OnUpdate does nothing until Inited; after that it refreshes counts, drains cooldown
 * sprites, regenerates MP, expires combos and repeats attacks while the button is held. Destroy
 * removes the listeners that RisEventListener added.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIFightHero : UIBase {
	private GameObject mAttack0;
	private GameObject mAttack1;
	private UISprite mAttack1_1;
	private UILabel mCDLabel1;
	private UILabel mMoneyLabel1;

	private GameObject mAttack2;
	private UISprite mAttack2_1;
	private UILabel mCDLabel2;
	private GameObject mAttack3;
	private UISprite mAttack3_1;
	private UILabel mCDLabel3;
	private UILabel mMoneyLabel3;

	private GameObject mItem0;
	private UISprite mItem0_1;
	private UILabel mItem0Label;
	private UILabel mCDItemLabel0;
	private GameObject mItemDiamond0;
	private GameObject mItemEffect0;

	private GameObject mItem1;
	private UISprite mItem1_1;
	private UILabel mItem1Label;
	private UILabel mCDItemLabel1;
	private GameObject mItemDiamond1;

	private GameObject mSound;

	/// <summary>
	/// Cooldown length in seconds for button 1. Init overwrites it with 15, the same duration as
	/// the buff that mAttack1Btn and the Strong_Skill pay callback create.
	/// </summary>
	private float mAttack1Cold = 1f;
	/// <summary>
	/// Shared lock that skill 2, skill 3 and the Super_Skill callback set. While it is set, buttons
	/// 1 to 3 refuse. CdAll counts cdAll down from 1 second to 0.01 or less, then clears the lock
	/// and puts cdAll back to 1.
	/// </summary>
	private bool isCdAll = false;
	private float cdAll = 1f;

	private bool isCd1 = false;

	/// <summary>
	/// Default only. SetHeroSkill replaces it with the cd from the current hero's skill config.
	/// </summary>
	private float mAttack2Cold = 2f;
	private bool isCd2 = false;

	/// <summary>
	/// Replaced in Init by the cd configured for skill 4003.
	/// </summary>
	private float mAttack3Cold = 3f;
	private bool isCd3 = false;

	/// <summary>
	/// Both item cooldowns are fixed at 12 seconds and are not read from config.
	/// </summary>
	private float mItem0Cold = 12f;
	private bool itemCd0 = false;

	private float mItem1Cold = 12f;
	private bool itemCd1 = false;
	
	/// <summary>
	/// MP is tracked by this HUD alone. It starts full, gains 1 per real second in OnUpdate and 45
	/// from mItem1Btn, is capped at mMaxMp, and is spent by mAttack2Btn.
	/// </summary>
	private int mMaxMp = 60;
	private int mCurrentMp = 60;

	private UISprite mMpSprite;

	private Transform mHeroTrans;
	/// <summary>
	/// Slot 0 is the main role's portrait (player/hero0). Slots 1 and 2 are CB/hero1 and CB/hero2.
	/// SetHeroData fills them with the main role first, then GetOtherFightModels in order.
	/// </summary>
	private List<HeroItem> herolists;

	private HeroItem mBabyItem;

	private int mHeroId;

	private int mSkillId1 = -1;
	/// <summary>
	/// -1 means no skill is assigned yet. mAttack2Btn returns early while it is -1.
	/// </summary>
	private int mSkillId2 = -1;
	private UILabel mSkill3NumLabel;
	private UILabel mTimeLabel;
	private UILabel mSectionLabel;
	private int mFightTime;
	private UISprite timebar;

	/// <summary>
	/// Matched by index to mHeroSelectUIs: entry 0 is the starting main role, the others follow.
	/// isFight 1 marks the hero under control and isDie 1 a dead one. OnClickChangeHero reads the
	/// slot object's name as this index.
	/// </summary>
	private List<FightHeroSelect> mHeroSelects;
	private List<Transform> mHeroSelectUIs;
	/// <summary>
	/// Id of the hero currently under control. ChangeMainRole receives it as the outgoing id.
	/// </summary>
	private int mLastSelectId = 0;

	private Transform mCombo;
	private UISprite mComboNum0;
	private UISprite mComboNum1;
	private GameObject mNums;
	/// <summary>
	/// Seconds since the last Combo call. OnUpdate clears the combo once this passes mComboTime (2
	/// s).
	/// </summary>
	private float mComboIndex = 0;
	private float mComboTime = 2f;
	private int mComboNum = 0;
	private bool mComboing = false;
	/// <summary>
	/// Both MP timestamps use realtimeSinceStartup, so Time.timeScale does not affect regeneration
	/// timing.
	/// </summary>
	private float mMpStartTime;
	private float mMpCurrentTime;

	private GameObject mDanger;
	private GameObject mPause;

	private UILabel mWaveLabel;

	private GameObject mBossPanel;
	private int mMaxBossHp = 100;
	private int mCurrentBossHp = 100;
	private int mMaxBossWidth = 0;
	private int mMinBossWidth = 0;
	private BossHpData mBossHpData;


	private GameObject mKO;

	private GameObject mRound;
	
	private GameObject mKaishi;
	private bool mItemChanged = false;

	private List<FightStar> mTimeStars;
	/// <summary>
	/// Width used to place the star markers along the time track. TimeStarHintTime is the number of
	/// seconds added to each star's second time argument.
	/// </summary>
	private const int TimeStarLength = 134;
	private const int TimeStarHintTime = 10;
	private GameObject mTimeStarTrans;
	private GameObject mTimeBarEffect;
	

	/// <summary>
	/// Hold-to-attack state: whether the button is held, and the scaled time accumulated since the
	/// last repeated attack.
	/// </summary>
	private bool mClickPressed = false;
	private float mClickPressIndex = 0f;

	private GameObject mTryBaby;
	private bool mShowKOed;


	override public void OnInit()
	{
		base.OnInit();
		Init();

		// Starts the MP regeneration clock once the HUD is initialised.
		mMpStartTime = Time.realtimeSinceStartup;
		

	}

	private void Init()
	{
		// Must exist before CreateHeroUI adds to it.
		herolists = new List<HeroItem>();
		//获取控件
		mAttack0 = transform.FindChild("content/RB/content/skillitem/skill0/Btn/Btn0").gameObject;
		
		mAttack1 = transform.FindChild("content/RB/content/skillitem/skill1/Btn/Btn1").gameObject;
		mAttack1_1 = transform.FindChild("content/RB/content/skillitem/skill1/Btn/Btn1bg").GetComponent<UISprite>();
		mCDLabel1 = transform.FindChild("content/RB/content/skillitem/skill1/Btn/LabelCD").GetComponent<UILabel>();
		
		mAttack2 = transform.FindChild("content/RB/content/skillitem/skill2/Btn/Btn2").gameObject;
		mAttack2_1 = transform.FindChild("content/RB/content/skillitem/skill2/Btn/Btn2bg").GetComponent<UISprite>();
		mCDLabel2 = transform.FindChild("content/RB/content/skillitem/skill2/Btn/LabelCD").GetComponent<UILabel>();
		
		mAttack3 = transform.FindChild("content/RB/content/skillitem/skill3/Btn/Btn3").gameObject;
		mAttack3_1 = transform.FindChild("content/RB/content/skillitem/skill3/Btn/Btn3bg").GetComponent<UISprite>();
		mCDLabel3 = transform.FindChild("content/RB/content/skillitem/skill3/Btn/LabelCD").GetComponent<UILabel>();
		mSkill3NumLabel = transform.FindChild("content/RB/content/skillitem/skill3/Btn/Label").GetComponent<UILabel>();
		mMoneyLabel3 = transform.FindChild("content/RB/content/skillitem/skill3/Btn/LabelMoney").GetComponent<UILabel>();
		mMoneyLabel1 = transform.FindChild("content/RB/content/skillitem/skill1/Btn/LabelMoney").GetComponent<UILabel>();
		
		mTimeLabel = transform.FindChild("content/CT/TimeLabel").GetComponent<UILabel>();
		mTimeStarTrans = transform.FindChild("content/CT/stars").gameObject;
		mSectionLabel = transform.FindChild("content/CT/SectionLabel").GetComponent<UILabel>();
		mWaveLabel = transform.FindChild("content/RB/content/LabelWave").GetComponent<UILabel>();
		
		mHeroTrans = transform.FindChild("content/LT/content/player");
		mCombo = transform.FindChild("content/LT/combo");
		mNums = transform.FindChild("content/LT/combo/nums").gameObject;
		mComboNum0 = transform.FindChild("content/LT/combo/nums/num0").GetComponent<UISprite>();
		mComboNum1 = transform.FindChild("content/LT/combo/nums/num1").GetComponent<UISprite>();
		
		mDanger = transform.FindChild("content/CC/Sprite").gameObject;
		mMpSprite = transform.FindChild("content/LT/content/player/sp/power").GetComponent<UISprite>();
		
		mSound = transform.FindChild("content/RB/content/skillitem/sound").gameObject;
		
		
		mItem0 = transform.FindChild("content/RB/content/skillitem/item0/Btn/Btn3").gameObject;
		mItem0_1 = transform.FindChild("content/RB/content/skillitem/item0/Btn/Btn3bg").GetComponent<UISprite>();
		mItem0Label = transform.FindChild("content/RB/content/skillitem/item0/Btn/Label").GetComponent<UILabel>();
		mCDItemLabel0 = transform.FindChild("content/RB/content/skillitem/item0/Btn/LabelCD").GetComponent<UILabel>();
		mItemDiamond0 = transform.FindChild("content/RB/content/skillitem/item0/Btn/diamond").gameObject;
		mItemEffect0 = transform.FindChild("content/RB/content/skillitem/item0/Btn/quan").gameObject;
		
		mItem1 = transform.FindChild("content/RB/content/skillitem/item1/Btn/Btn3").gameObject;
		mItem1_1 = transform.FindChild("content/RB/content/skillitem/item1/Btn/Btn3bg").GetComponent<UISprite>();
		mItem1Label = transform.FindChild("content/RB/content/skillitem/item1/Btn/Label").GetComponent<UILabel>();
		mCDItemLabel1 = transform.FindChild("content/RB/content/skillitem/item1/Btn/LabelCD").GetComponent<UILabel>();
		mItemDiamond1 = transform.FindChild("content/RB/content/skillitem/item1/Btn/diamond").gameObject;
		
		mPause = transform.FindChild("content/RT/stop").gameObject;
		
		mBossPanel = transform.FindChild("content/RT/boss").gameObject;
		mKO = transform.FindChild("content/CC/KO").gameObject;
		mRound = transform.FindChild("content/CC/round").gameObject;
		
		mKaishi = transform.FindChild ("content/CC/kaishi").gameObject;


		mTryBaby = transform.FindChild("content/LT/content/player/trybaby").gameObject;
		
		// The section title is shown until HideTitle or the guide layouts hide it.
		mSectionLabel.text = FightManager.GetInstance().GetSectionName();
		//隐藏时间图标
		mTimeLabel.gameObject.SetActive (false);
		mTimeStarTrans.SetActive (false);
		



		// Counts are read once here for the initial state. OnUpdate then rewrites the same labels
		// and icons every frame.
		RoleObject mainrole = ServiceManager.ServiceScene.GetMainRole();
		
		int item0Num = mainrole.GetItemNum(4001);
		int item1Num = mainrole.GetItemNum (4002);
		
		mItem0Label.text = item0Num.ToString ();
		mItem1Label.text = item1Num.ToString ();


		//没有道具时显示钻石图标
		if (item0Num <= 0) 
		{
			mItemDiamond0.SetActive(true);
		}
		else
		{
			mItemDiamond0.SetActive(false);
		}

		if (item1Num <= 0) 
		{
			mItemDiamond1.SetActive(true);
		}
		else
		{
			mItemDiamond1.SetActive(false);
		}



		// CreateHeroUI must come before SetHeroData, because SetHeroData indexes herolists and
		// fills mBabyItem.
		CreateHeroUI();

		SetHeroData();
		//创建英雄切换
		mHeroSelectUIs = new List<Transform>();

		// Three fixed selector slots named CB/0 to CB/2. Each name doubles as the index into
		// mHeroSelects in OnClickChangeHero.
		for(int i =0; i < 3; i++)
		{
			Transform mhero = transform.FindChild("content/CB/"+i);
			mHeroSelectUIs.Add(mhero);
		}



		//创建英雄切换菜单
		mHeroSelects = new List<FightHeroSelect>();
		// The main role is entered first with isFight 1 and becomes mLastSelectId. Other fight
		// models are appended with isFight 0.
		IFightModel mainRole = FightManager.GetInstance().GetMainRole();

		HeroData mainrole1 = ConfigManager.Instance.HeroConfigClass.GetHeroData(mainRole.heroId);

		FightHeroSelect mainSelect = new FightHeroSelect();
		mainSelect.id = mainRole.id;
		mainSelect.isFight = 1;
		mainSelect.isDie = 0;
		mainSelect.heroId = mainRole.heroId;
		mainSelect.icon = mainrole1.icon;
		
		mHeroSelects.Add(mainSelect);
		mLastSelectId = mainSelect.id;
		
		List<IFightModel> others = FightManager.GetInstance().GetOtherFightModels();
		for(int i =0; i < others.Count; i++)
		{
			HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(others[i].heroId);
			
			FightHeroSelect  otherSelect= new FightHeroSelect();
			otherSelect.id = others[i].id;
			otherSelect.isFight = 0;
			otherSelect.isDie = 0;
			otherSelect.heroId = others[i].heroId;
			otherSelect.icon = data.icon;
			
			mHeroSelects.Add(otherSelect);
		}
		
		// Every slot starts hidden. The icon of the hero in control gets alpha 1 and the rest get
		// 0.5.
		for(int i=0;i<mHeroSelects.Count;i++)
		{
			mHeroSelectUIs[i].gameObject.SetActive(false);

			mHeroSelectUIs[i].FindChild("heroicon").GetComponent<AsynTexture>().SetData(mHeroSelects[i].icon,Vector3.one);
			if(mHeroSelects[i].isFight == 1)
				mHeroSelectUIs[i].FindChild("heroicon").GetComponent<AnimatedAlpha>().alpha=1;
			else
				mHeroSelectUIs[i].FindChild("heroicon").GetComponent<AnimatedAlpha>().alpha=0.5f;
		}
		
		
		//神器
		SkillData skillGod = ConfigManager.Instance.SkillConfigClass.GetSkillData(4003);
		mAttack3Cold = skillGod.cd;
		
		// With none owned, the price label is shown, and a press of button 3 then leads to the
		// purchase prompt.
		int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum (4003);
		mSkill3NumLabel.text = num.ToString();
		if(num <= 0)
		{
			mMoneyLabel3.gameObject.SetActive(true);
		}
		else
		{
			mMoneyLabel3.gameObject.SetActive(false);
		}

		// Fixed 15 seconds, as with the buff duration below.
		mAttack1Cold = 15f;
		int stroNum = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4006);
		if(stroNum <= 0)
		{
			mMoneyLabel1.gameObject.SetActive(true);
		}
		else
		{
			mMoneyLabel1.gameObject.SetActive(false);
		}
		
		SetWave();
		
		// Registration runs after mHeroSelectUIs is filled, because it attaches click handlers to
		// every slot icon.
		RisEventListener();

		FightHeroController.getInstance().CheckUserGuideUi();

		//试用界面
		string tryUse = FightManager.GetInstance().GetTryUseInfo();
		// The trial info is read as two integers split on '-'. For example "2-15" gives type 2 and
		// id 15, and int.Parse throws on anything else. On this path the game is paused for the
		// trial panel and SetFightStart is not called here.
		if(tryUse != string.Empty)
		{
			IHelp.SetGamePause(true);
			int type = int.Parse(tryUse.Split('-')[0]);
			int id = int.Parse(tryUse.Split('-')[1]);
			TryUseController.getInstance().SetType(type);
			TryUseController.getInstance().SetId(id);
			TryUseController.getInstance().InitUI();
		}
		else
		{
			FightManager.GetInstance().SetFightStart(true);
		}

		ShowChargeBtn();
	}

	private void ShowChargeBtn()
	{
		// Hides the try-baby button when GameConfig.GetChargeBtn(2,0) returns false.
		if(!GameConfig.GetChargeBtn(2,0))
		{
			mTryBaby.gameObject.SetActive(false);
		}
	}
	
	
	public void ShowKO()
	{
		if (mShowKOed && mKO == null) {
			return;
		}
		// Shows the KO banner and hides it 2 seconds later through DelayHideKO.
		mShowKOed = true;
		mKO.SetActive(true);
		//延时2秒隐藏
		CSharpEnumerator.Instance.YieldReturn(2f, DelayHideKO);
	}
	
	public void ShowRound()
	{
		mRound.gameObject.SetActive(true);
		int wave = FightHeroController.getInstance().GetCurrentWave();
		// The localized "guidelab_nextroundhint" template is filled with the current wave number.
		// ReClearRound hides the banner 3 seconds later.
		UILabel text = mRound.transform.FindChild("label").GetComponent<UILabel>();
		string str = TextItemManager.getInstance().GetText("guidelab_nextroundhint");
		str = string.Format(str, wave);
		text.text = str;
		
		CSharpEnumerator.Instance.YieldReturn(3f, ReClearRound);
	}
	
	private void ReClearRound()
	{
		// Unity's == returns true for destroyed objects, so this check stops the delayed callback
		// from touching a torn-down banner.
		if (mRound == null) {
			return;
		}
		// Rewinds every tween so the next ShowRound plays them from the start, then restores label
		// and background alpha to 1 in case the tweens faded them.
		UITweener[] com = mRound.GetComponentsInChildren<UITweener>();
		foreach(UITweener c in com)
		{
			c.ResetToBeginning();
			c.enabled = true;
		}
		
		mRound.gameObject.SetActive(false);
		UILabel text = mRound.transform.FindChild("label").GetComponent<UILabel>();
		UISprite sprite = mRound.transform.FindChild("bg").GetComponent<UISprite>();
		
		text.alpha = 1;
		sprite.alpha = 1;
	}
	
	private  void DelayHideKO()
	{
		if (mKO != null) {
			mKO.SetActive(false);
		}
	}
	
	public void HideTitle()
	{
		mSectionLabel.gameObject.SetActive(false);
	}

	public void ShowKaishi()
	{
		mKaishi.SetActive(true);
		//声音开启
		if (IHelp.GetSound() == 1)
		{
			mKaishi.GetComponent<AudioSource>().Play();
		}
		CSharpEnumerator.Instance.YieldReturn(2f, DelayHideKaishi);
	}

	private  void DelayHideKaishi()
	{
		if (mKaishi != null) {
			mKaishi.SetActive(false);
		}
	}

	public void SetWave()
	{
		int wave = FightHeroController.getInstance().GetCurrentWave();
		int maxWave = FightHeroController.getInstance().GetMaxWave();
		string text = TextItemManager.getInstance().GetText("WaveNum");
		
		// ShowBoss hides the wave label and its sibling "Label"; this shows both again before
		// writing "WaveNum" formatted with current and maximum wave.
		if(mWaveLabel.gameObject.activeSelf == false)
		{
			mWaveLabel.transform.parent.FindChild("Label").gameObject.SetActive(true);
			mWaveLabel.gameObject.SetActive(true);
		}
		mWaveLabel.text = string.Format(text,wave.ToString(),maxWave.ToString());
	}
	
	public void ChangeWave()
	{
		SetWave();
	}

	public void ShowDanger(bool show)
	{
		// The glow on item 0 follows the danger overlay, on and off together.
		mDanger.SetActive(show);
		if(show)
		{
			mItemEffect0.SetActive(true);
		}
		else
		{
			mItemEffect0.SetActive(false);
		}
	}

	public void Combo()
	{
		mComboing =true;
		// The count goes up before it is reported to FightManager and is clamped to 99 only
		// afterwards. Once it reaches 99, each further hit reports 100 and then drops back to 99
		// for display.
		mComboNum++;
		mComboIndex = 0f;
		if(mComboNum > 0)
		{
			mCombo.gameObject.SetActive(true);
		}
		FightManager.GetInstance().SetCombo(mComboNum);
		if (mComboNum > 99)
		{
			mComboNum = 99;
		}
		
		
		// Splits the count into tens and units sprites. For example 37 gives "d3" and "d7", and 5
		// gives "d0" and "d5".
		int num1 = mComboNum / 10;
		int num2 = mComboNum - num1 * 10;
		
		mComboNum0.spriteName = "d" + num1;
		
		mComboNum1.gameObject.SetActive(true);
		mComboNum1.spriteName = "d" + num2;
		
		//重置并播放缩放动画
		iTween.Stop(mCombo.gameObject);
		mCombo.localScale = new Vector3(0.3f,0.3f,1);
		iTween.ScaleTo(mCombo.gameObject,iTween.Hash("time",0.2f,"scale",new Vector3(1, 1f, 1), "easeType",iTween.EaseType.easeOutBack));
	}
	//显示剩余时间
	public void SetTimeLabel(int time)
	{
		if(mTimeLabel != null)
		{
			if(mTimeLabel.gameObject.activeSelf == false)
			{
				mTimeLabel.gameObject.SetActive(true);
			}
			mTimeLabel.text = IHelp.GetTimeFormal(time);
		}
		// timebar and mTimeStars are only set by InitTimeStars, so before that call (or outside
		// PVE) only the label updates.
		if(timebar!=null){
			//经过的时间除以总时间
			int currentTime = mFightTime-time;
			float per = (float)currentTime/(float)mFightTime;
			timebar.fillAmount = per;
		}
		if(mTimeStars!=null){
			for(int i=0;i<mTimeStars.Count;i++){
				// Only stars whose Alive() is true receive the remaining time.
				if(mTimeStars[i].Alive()){
					mTimeStars[i].GetTime(time);
				}
			}	
		}
	}
	
	public void InitTimeStars(){
		// Only PVE fights get the star track.
		if(FightManager.GetInstance().GetFightType() == (int)FightManager.FightType.PVE){
			mFightTime = FightHeroController.getInstance().GetFightTime();
			
			mTimeStarTrans.SetActive(true);
			timebar = transform.FindChild("content/CT/stars/shader").GetComponent<UISprite>();
			mTimeStars = new List<FightStar>();
			
			Dictionary<int,int> starTime = FightHeroController.getInstance().GetStarTime();
			// Stars 1 to 3 each need a key in the star-time dictionary; a missing key throws.
			for(int i=1;i<4;i++){
				Transform star = transform.FindChild("content/CT/stars/"+i);
				int overTime = mFightTime - starTime[i];
				Debug.Log("overtime :"+overTime+"  mFightTime"+mFightTime);
				// x = 134 * overTime / mFightTime + 6 * i. For mFightTime 120 and starTime[1] 90,
				// overTime is 30 and x = 33.5 + 6 = 39.5.
				star.localPosition = new Vector3((float)TimeStarLength*overTime/mFightTime+6*i,0,0);
				// The second time argument is overTime plus TimeStarHintTime, 10 seconds later.
				FightStar newStar = FightStar.CreatStar(star,overTime,mFightTime-starTime[i]+TimeStarHintTime);
				mTimeStars.Add(newStar);
			}
		}
	}

	//创建玩家英雄UI
	private void CreateHeroUI()
	{
		// Builds the main portrait from player/hero0, two more from CB/hero1 and CB/hero2, and the
		// baby panel from player/baby.
		string key = "hero0";
		GameObject go = mHeroTrans.FindChild(key).gameObject;
		HeroItem item = HeroItem.CreateHero(go);
		herolists.Add(item);
		
		for(int i = 1; i< 3; i++)
		{
			GameObject other = transform.FindChild("content/CB/hero"+i).gameObject;
			HeroItem hero = HeroItem.CreateHero(other);
			
			herolists.Add(hero);
		}
		GameObject baby = mHeroTrans.FindChild ("baby").gameObject;
		mBabyItem = HeroItem.CreateHero (baby);
	}
	
	public void SetHeroData()
	{
		IFightModel mainrole = FightManager.GetInstance().GetMainRole();
		// A ratio at or below 0.3 turns the danger overlay on. For example 300 of 1000 HP is 0.3
		// and triggers it.
		float per = (float) mainrole.currentHp/(float)mainrole.maxHp;
		//血量低于百分之三十时提示危险
		if(per <= 0.3f)
		{
			ShowDanger(true);
		}
		else
		{
			ShowDanger(false);
		}

		List<IFightModel> others = FightManager.GetInstance().GetOtherFightModels();
		
		// All slots are cleared and then refilled. Any slot past the main role plus the number of
		// other models stays cleared.
		for(int i =0; i< herolists.Count;i++)
		{
			herolists[i].Clear();
		}
		
		
		HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mainrole.heroId);
		herolists[0].InitData(mainrole.id, mainrole.heroId, data.icon, mainrole.currentHp, mainrole.maxHp);
		herolists[0].SetActive(true);
		
		for(int i = 0; i < others.Count; i++)
		{
			int next = i+1;
			HeroData hdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(others[i].heroId);
			herolists[next].InitData(others[i].id, others[i].heroId, hdata.icon, others[i].currentHp, others[i].maxHp);
			herolists[next].SetActive(true);
		}
		
		// Button 2 is rebuilt from the main role's hero config each time hero data is set.
		SetHeroSkill(mainrole.heroId);
		

		IFightModel baby = FightManager.GetInstance().GetBaby();
		// The baby panel is filled only when FightManager has a baby. Otherwise it keeps its
		// current state.
		if(baby != null)
		{
			HeroData hbaby = ConfigManager.Instance.HeroConfigClass.GetHeroData(baby.heroId);
			
			mBabyItem.InitData(baby.id, baby.heroId, hbaby.icon, baby.currentHp, baby.maxHp);
			
			mBabyItem.SetActive(true);
		}
		int tryBaby = FightManager.GetInstance().GetTryBaby();

	}
	//设置英雄技能
	private void SetHeroSkill(int heroId)
	{
		// Clears the button 2 texture before loading the new skill icon, then takes that skill's
		// cd and id for button 2 and the MP checks.
		mHeroId = heroId;

		HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
		SkillData skill2 = ConfigManager.Instance.SkillConfigClass.GetSkillData(hero.skillId);
		mAttack2.GetComponent<AsynTexture>().ClearData();
		mAttack2.GetComponent<AsynTexture>().SetData(skill2.icon,Vector3.one);
		mAttack2Cold = skill2.cd;
		mSkillId2 = hero.skillId;
	}

	
	private void OnItemChange(object obj)
	{
		// Sets mItemChanged the first time the property-change event fires. Later events return at
		// once.
		if(mItemChanged)
			return;
		
		mItemChanged = true;
	}

	
	/// <summary>
	/// Every delegate added here is removed by RemoveListener with the same reference, which the
	/// dispatcher needs in order to match them. Button 0 gets both a press handler for holding and
	/// a click handler for single taps.
	/// </summary>
	private void RisEventListener()
	{
		IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", OnItemChange);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_QuitGame", OnQuitGame);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);

		IClientEventManager.ClientDispatcher.AddEventListener("Event_VipTryBabyGet", OnTryBabyCallBack);
		
		UIEventListener.Get(mAttack0).onPress = mAttack0Btn;
		UIEventListener.Get(mAttack0).onClick = mAttack0BtnClick;
		UIEventListener.Get (mAttack1).onClick = mAttack1Btn;
		UIEventListener.Get (mAttack2).onClick = mAttack2Btn;
		UIEventListener.Get (mAttack3).onClick = mAttack3Btn;
		
		UIEventListener.Get (mItem0).onClick = mItem0Btn;
		UIEventListener.Get (mItem1).onClick = mItem1Btn;
		UIEventListener.Get (mPause).onClick = OnClickPause;

		UIEventListener.Get (mTryBaby).onClick = OnClickTryBaby;


		for(int i=0;i<mHeroSelectUIs.Count;i++){
			UIEventListener.Get(mHeroSelectUIs[i].FindChild("heroicon").gameObject).onClick = OnClickChangeHero;
		}
	}
	
	private void RemoveListener()
	{
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", OnItemChange);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_QuitGame", OnQuitGame);
		
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_VipTryBabyGet", OnTryBabyCallBack);
		
		UIEventListener.Get(mAttack0).onPress = null;
		UIEventListener.Get(mAttack0).onClick = null;
		UIEventListener.Get (mAttack1).onClick = null;
		UIEventListener.Get (mAttack2).onClick = null;
		UIEventListener.Get (mAttack3).onClick = null;
		
		UIEventListener.Get (mItem0).onClick = null;
		UIEventListener.Get (mItem1).onClick = null;
		
		UIEventListener.Get (mPause).onClick = null;
		UIEventListener.Get (mTryBaby).onClick = null;

		for(int i=0;i<mHeroSelectUIs.Count;i++){
			UIEventListener.Get(mHeroSelectUIs[i].FindChild("heroicon").gameObject).onClick = null;
		}
	}

	private void OnTryBabyCallBack(object obj)
	{
		// The message is written to the error log channel.
		Debug.LogError ("OnTryBabyCallBack");
		mTryBaby.SetActive(false);
		
		int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
		int tempId = 0;
		// VIP levels 1 to 4 each select one formation id. Any other level leaves 0, which is still
		// passed to SetBabyFormation.
		if(vip == 1)
		{
			tempId = 3100001;
		}
		else if(vip == 2)
		{
			tempId = 3100002;
		}
		else if(vip == 3)
		{
			tempId = 3100003;
		}
		else if (vip == 4)
		{
			tempId = 3100004;
		}
		
		// After the formation is set, FightManager builds the baby model and the baby panel is
		// refilled the same way as in ShowBaby.
		ServiceManager.ServiceScene.GetMainRole().SetBabyFormation(tempId,4);
		FightManager.GetInstance().InitVipBuyBabyModel();
		
		IFightModel baby = FightManager.GetInstance().GetBaby();
		
		if(baby != null)
		{
			HeroData hbaby = ConfigManager.Instance.HeroConfigClass.GetHeroData(baby.heroId);
			
			mBabyItem.InitData(baby.id, baby.heroId, hbaby.icon, baby.currentHp, baby.maxHp);
			
			mBabyItem.SetActive(true);
		}
	}

	private void OnQuitGame(object obj)
	{
		// While StartCheckFirstFight reports the guide fight, the quit request is ignored.
		if(UserGuideController.getInstance().StartCheckFirstFight())
		{
			return;
		}
		
		IHelp.SetGamePause (true);
		// With GetChargeSuper() equal to 1, the package panel opens and CloseQuitGame unpauses on
		// close. Otherwise the SDK exit is called.
		if(GameConfig.GetChargeSuper() == 1)
		{
			EndNovicePackageController.getInstance().SetCloseCallBack(CloseQuitGame);
			EndNovicePackageController.getInstance().InitUI();
		}
		else
		{
			
			CSharpRoot.Instance.SdkExit();
		}
	}
	
	private void OnPayCallBack(object obj)
	{
		
		// The payload is cast to string, so the event must carry the purchased id.
		string payid = (string)obj;
		// The button handlers paused the game and set timeScale to 0, so both branches undo that
		// first.
		if(IAPPropID.IDContrains("Super_Skill", payid))
		{
			IHelp.SetGamePause(false);
			Time.timeScale = 1f;

			// Starts the button 3 cooldown and shared lock if not already running, then plays
			// skill 4003 without taking an item.
			if(!isCd3){
				mAttack3_1.fillAmount = 1f;
				isCd3 = true;
				isCdAll = true;
			}

			IFightModel mainrole = FightManager.GetInstance().GetMainRole();
			
			FightSkillManager.GetInstance().PlayBehavior(4003, mainrole);
			SkillData skill = ConfigManager.Instance.SkillConfigClass.GetSkillData(4003);
			
			if(skill.skillsound != string.Empty)
			{
				FightSoundManager.Instance.PlaySound(skill.skillsound);
			}
		}
		else if(IAPPropID.IDContrains("Strong_Skill", payid))
		{
			IHelp.SetGamePause(false);
			Time.timeScale = 1f;
			// Applies the same 15 s buff as mAttack1Btn and starts the button 1 cooldown from
			// whatever fill the sprite has.
			isCd1 = true;
			FightSoundManager.Instance.PlaySound("force/sound/jiasu");
			IFightModel mainrole = FightManager.GetInstance().GetMainRole();
			string path = "force/effect/jiasu";
			string ab = ComTool.GetABNameByPath(path);
			UnityEngine.Object p = IResManager.Instance.GetRes (path, ab );
			GameObject mBuff = GameObjectTool.Instantiate(p) as GameObject;
			IBuffBase buff = IBuffBase.CreateBuff(1, 15f, mBuff,mainrole);
			
			mainrole.AddBuff(buff);
		}
	}

	private void CloseQuitGame()
	{
		IHelp.SetGamePause (false);
	}
	
	private void OnClickPause(GameObject go)
	{
		// timeScale drops to 0 at once here, not through the 0.2 s delay the purchase prompts use.
		Time.timeScale = 0f;
		
		IHelp.SetGamePause(true);
		FightPauseController.getInstance().InitUI();
	}

	public void HidePause()
	{
		mPause.SetActive(false);
	}

	private void OnClickTryBaby(GameObject go)
	{
		// Pauses and opens the VIP panel in try-baby mode at position 3. The purchase result
		// arrives through Event_VipTryBabyGet.
		IHelp.SetGamePause(true);
		

		VipController.getInstance().SetTryBaby(true);
		VipController.getInstance().SetVipPos(3);
		VipController.getInstance().InitUI();


		CSharpRoot.Instance.SendEvent("event_007");
	}

	public void ChangeHero(int id)
	{
		// Looks the hero up by id. An unknown, dead or already-fighting hero leaves everything
		// unchanged.
		FightHeroSelect hero = null;
		for(int i=0;i<mHeroSelects.Count;i++)
		{
			if(mHeroSelects[i].id == id)
			{
				hero = mHeroSelects[i];
				break;
			}
		}
		if(hero == null) return;
		if(hero.isDie == 1) return;
		
		if(hero.isFight == 1) return;
		hero.isFight = 1;
		
		for(int i =0; i<mHeroSelects.Count;i++)
		{
			if(mHeroSelects[i].id != id)
			{
				mHeroSelects[i].isFight = 0;
			}
		}
		
		//更换人物；
		FightManager.GetInstance().ChangeMainRole(mLastSelectId, hero.id);
		
		ResetSelectHeroUI();
		mLastSelectId = hero.id;
		
		//重置cd
		isCd2 =false;
		mCDLabel2.gameObject.SetActive(false);

	}
	private void OnClickChangeHero(GameObject go)
	{
		// The parent slot is named "0", "1" or "2", which gives the index into mHeroSelects. This
		// path leaves the skill 2 cooldown running.
		int index = int.Parse(go.transform.parent.name);
		
		FightHeroSelect hero = mHeroSelects[index];
		if(hero.isDie == 1) return;
		if(hero.isFight == 1) return;
		hero.isFight = 1;
		
		for(int i =0; i<mHeroSelects.Count;i++)
		{
			if(i != index)
			{
				mHeroSelects[i].isFight = 0;
			}
		}
		
		FightManager.GetInstance().ChangeMainRole(mLastSelectId, hero.id);
		
		ResetSelectHeroUI();
		mLastSelectId = hero.id;
	}
	
	public void SelectHeroDie(int id)
	{
		int index = -1;
		// Marks the dead hero and records its index. If the id is not found, index stays -1 and no
		// successor is picked.
		for(int i=0;i<mHeroSelects.Count;i++)
		{
			if(mHeroSelects[i].id == id)
			{
				mHeroSelects[i].isDie = 1;
				mHeroSelects[i].isFight = 0;
				
				index = i;
				break;
			}
		}

		// The successor is the next living hero in cyclic order. From 0 it tries 1 then 2, from 1
		// it tries 2 then 0, from 2 it tries 0 then 1, and with two heroes it tries the other one.
		// For example, if hero 1 dies while hero 2 is already dead, hero 0 takes over.
		int nextId = -1;
		if(mHeroSelects.Count == 2)
		{
			
			if(index == 0)
			{
				if(mHeroSelects[1].isDie == 0)
				{
					nextId = mHeroSelects[1].id;
					mHeroSelects[1].isFight = 1;
				}
			}
			else if(index == 1)
			{
				if (mHeroSelects[0].isDie == 0) {

					nextId = mHeroSelects[0].id;
					mHeroSelects[0].isFight = 1;
				}
			}
		}
		else if(mHeroSelects.Count == 3)
		{
			
			if(index == 0)
			{
				if(mHeroSelects[1].isDie == 0)
				{
					nextId = mHeroSelects[1].id;
					mHeroSelects[1].isFight = 1;
				}
				else
				{
					if (mHeroSelects[2].isDie == 0) {

						nextId = mHeroSelects[2].id;
						mHeroSelects[2].isFight = 1;
					}
				}
			}
			else if(index == 1)
			{
				if(mHeroSelects[2].isDie == 0)
				{
					nextId = mHeroSelects[2].id;
					mHeroSelects[2].isFight = 1;
				}
				else
				{
					if (mHeroSelects[0].isDie == 0)
					{
						nextId = mHeroSelects[0].id;
						mHeroSelects[0].isFight = 1;
					}
				}
			}
			else if(index == 2)
			{
				if(mHeroSelects[0].isDie == 0)
				{
					nextId = mHeroSelects[0].id;
					mHeroSelects[0].isFight = 1;
				}
				else
				{
					if (mHeroSelects[1].isDie == 0)
					{
						nextId = mHeroSelects[1].id;
						mHeroSelects[1].isFight = 1;
					}
				}
			}
		}
		// No successor means the fight is lost. Otherwise the switch passes -1 as the outgoing id,
		// since the outgoing hero is dead.
		if(nextId == -1)
		{
			FightManager.GetInstance().FightLose();
		}
		else
		{
			FightManager.GetInstance().ChangeMainRole(-1, nextId);
		}
		
		ResetSelectHeroUI();
	}
	private void ResetSelectHeroUI()
	{
	}
	
	private void mAttack0BtnClick(GameObject go)
	{
		// Single taps send one attack command, but only while the fight has started and no win or
		// fight-over state is active.
		if(IHelp.GetFightOver() || IHelp.GetPlayWinAction() || !FightManager.GetInstance().GetFightStart())
			return;
		
		CommandManager.GetInstance().SetAttackCommand();
	}
	
	private void mAttack0Btn(GameObject go,bool pressed)
	{
		// Releasing resets the accumulator, so the next hold waits a full 0.2 s before its first
		// repeat.
		if(pressed)
		{
			mClickPressed = true;
		}
		else
		{
			mClickPressed = false;
			mClickPressIndex = 0f;
		}
	}
	
		/// <summary>
		/// Debounce for button 1. The flag is set before any guard and cleared 1 second later by
		/// DelayBtn1, so even a rejected press blocks further presses for that second.
		/// </summary>
		private bool isBtn1Click = false;
	private void mAttack1Btn(GameObject go)
	{
		if(isBtn1Click)
		{
			return;
		}
		isBtn1Click = true;
		CSharpEnumerator.Instance.YieldReturn(1f, DelayBtn1);
		//防止战斗结束玩家乱点
		if(IHelp.GetFightOver() || IHelp.GetPlayWinAction() || FightManager.GetInstance().GetBossDie() || !FightManager.GetInstance().GetFightStart())
			return;
		
		if(isCdAll)
			return;
		
		if(isCd1)
			return;
		
		IFightModel attacker = FightManager.GetInstance().GetMainRole();
		if (attacker == null)
		{
			return;
		}
		
		// The event is sent before the item check, so it also fires when the purchase prompt
		// opens.
		CSharpRoot.Instance.SendEvent("event_024");
		int numHp = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4006);
		// Consumes one owned item. With none, the game pauses, timeScale goes to 0 after 0.2 s via
		// GamePause, and a purchase prompt opens. OK calls Pay("Strong_Skill") and the result
		// comes back through OnPayCallBack; Cancel restores the pause state and timeScale.
		if(numHp >= 1)
		{
			ServiceManager.ServiceScene.GetMainRole().DelItem(4006, 1);
		}
		else
		{
			IHelp.SetGamePause (true);
			CSharpEnumerator.Instance.YieldReturn(0.2f, GamePause);
			MsgBoxController.getInstance().SetContent("是否花费1元购买元素强化？",Attack1OKCallBack,Attack1CancelCallBack);
			MsgBoxController.getInstance().InitUI();
			return;
		}
		
		CSharpRoot.Instance.UseItem("doulongjinhua",1,1);
		isCd1 = true;
		
		FightSoundManager.Instance.PlaySound("force/sound/jiasu");
		string path = "force/effect/jiasu";
		string ab = ComTool.GetABNameByPath(path);
		UnityEngine.Object p = IResManager.Instance.GetRes (path, ab );
		GameObject mBuff = GameObjectTool.Instantiate(p) as GameObject;
		// The buff lasts 15 s, which matches the 15 s cooldown set in Init.
		IBuffBase buff = IBuffBase.CreateBuff(1, 15f, mBuff,attacker);
		
		attacker.AddBuff (buff);
	}
	
	private void Attack1OKCallBack()
	{
		PelriNix.Pay("Strong_Skill");
	}
	
	private void Attack1CancelCallBack()
	{
		IHelp.SetGamePause(false);
		Time.timeScale = 1f;
	}
	
	private void DelayBtn1()
	{
		isBtn1Click = false;
	}
	private void Cd1()
	{
		if(isCd1)
		{
			// Each frame removes deltaTime/cold from the fill, so a full bar empties in cold
			// seconds. Time.deltaTime is 0 while timeScale is 0, so the cooldown stops during
			// pauses.
			mAttack1_1.fillAmount -= 1f/mAttack1Cold*Time.deltaTime;
			
			if(mCDLabel1.gameObject.activeSelf == false)
			{
				mCDLabel1.gameObject.SetActive(true);
			}
			// The label shows the remaining seconds as fill × cold. For example 0.4 × 15 = 6,
			// formatted by IHelp.GetFloatDot with 1.
			float num = mAttack1_1.fillAmount*mAttack1Cold;
			mCDLabel1.text = IHelp.GetFloatDot(num,1);
			
			// The cooldown ends once fill is at or below 0.02, which is 0.3 s early for a 15 s
			// cooldown. The fill is then reset to 1 for the next use.
			if(mAttack1_1.fillAmount <= 0.02)
			{
				mAttack1_1.fillAmount = 1;
				isCd1 = false;
				mCDLabel1.gameObject.SetActive(false);
			}
		}
	}
	
	private void mAttack2Btn(GameObject go)
	{
		if(IHelp.GetFightOver() || IHelp.GetPlayWinAction() || FightManager.GetInstance().GetBossDie() || !FightManager.GetInstance().GetFightStart())
			return;
		
		if(isCdAll)
			return;
		
		if(isCd2)
			return;
		
		IFightModel attacker = FightManager.GetInstance().GetMainRole();
		if(attacker == null || mSkillId2 == -1)
		{
			return;
		}
		
		SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData(mSkillId2);
		// The MP cost comes from the skill config. Without enough MP, a localized hint is shown
		// and nothing is spent.
		if(mCurrentMp < data.mp)
		{
			string text = TextItemManager.getInstance().GetText("notenoug_mp");
			MsgHintController.getInstance().Hint(text);
			return;
		}
		
		// isCd2 is already false at this point, so this always starts the cooldown at full fill
		// and sets the shared lock.
		if(!isCd2)
		{
			mAttack2_1.fillAmount = 1;
			isCd2 = true;
			isCdAll = true;
		}
		
		HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mHeroId);
		
		// MP is deducted and the bar redrawn before the skill panel opens. The panel receives the
		// skill name and the hero's modelicon.
		mCurrentMp -= data.mp;
		ChangeMpSprite();
		FightSkillController.getInstance().SetIFightSkillData(attacker,mSkillId2,data.name,heroData.modelicon,false);
		FightSkillController.getInstance().InitUI();
		FightManager.GetInstance().SetCameraTarget();
		if(data.skillsound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(data.skillsound);
		}
	}
	
	private void Cd2()
	{
		if(isCd2)
		{
			mAttack2_1.fillAmount -= 1f/mAttack2Cold*Time.deltaTime;
			
			if(mCDLabel2.gameObject.activeSelf == false)
			{
				mCDLabel2.gameObject.SetActive(true);
			}
			
			float num = mAttack2_1.fillAmount*mAttack2Cold;
			mCDLabel2.text = IHelp.GetFloatDot(num,1);
			
			if(mAttack2_1.fillAmount <= 0.02)
			{
				mAttack2_1.fillAmount = 1;
				isCd2 = false;
				mCDLabel2.gameObject.SetActive(false);
			}
		}
	}
	
	private bool isBtn3Click = false;
	/// <summary>
	/// Works like button 1: a 1 s debounce, the same guards, an item or a purchase prompt, then
	/// skill 4003 with a cooldown from config.
	/// </summary>
	private void mAttack3Btn(GameObject go)
	{
		if(isBtn3Click)
		{
			return;
		}
		isBtn3Click = true;
		CSharpEnumerator.Instance.YieldReturn(1f, DelayBtn3);
		if(IHelp.GetFightOver() || IHelp.GetPlayWinAction() || FightManager.GetInstance().GetBossDie() || !FightManager.GetInstance().GetFightStart())
			return;
		
		if(isCdAll)
			return;
		
		if(isCd3)
			return;
		IFightModel attacker = FightManager.GetInstance().GetMainRole();
		if (attacker == null) 
		{
			return;
		}
		
		CSharpRoot.Instance.SendEvent("event_023");
		int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4003);
		if(num >= 1)
		{
			ServiceManager.ServiceScene.GetMainRole().DelItem(4003, 1);
			// The label is set to the new count right away, and OnUpdate rewrites it from the item
			// count next frame.
			mSkill3NumLabel.text = (num - 1).ToString();
		}
		else
		{
			IHelp.SetGamePause (true);
			CSharpEnumerator.Instance.YieldReturn(0.2f, GamePause);
			// OK leads to Pay("Super_Skill"), handled in OnPayCallBack, which plays the skill
			// without taking an item.
			MsgBoxController.getInstance().SetContent("是否花费两元购买魔晶转盘？",Attack3OKCallBack,Attack3CancelCallBack);
			MsgBoxController.getInstance().InitUI();
			return;
		}
		
		
		CSharpRoot.Instance.UseItem("doulongchuji",1,1);
		
		if(!isCd3)
		{
			mAttack3_1.fillAmount = 1;
			isCd3 = true;
			isCdAll = true;
		}
		
		//执行技能
		FightSkillManager.GetInstance().PlayBehavior(4003, attacker);
		SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData(4003);
		if(data.skillsound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(data.skillsound);
		}
	}
	
	private void Attack3OKCallBack()
	{
		PelriNix.Pay("Super_Skill");
	}
	
	private void Attack3CancelCallBack()
	{
		IHelp.SetGamePause(false);
		Time.timeScale = 1f;
	}
	
	private void DelayBtn3()
	{
		isBtn3Click = false;
	}
	
	private void Cd3()
	{
		if(isCd3)
		{
			mAttack3_1.fillAmount -= 1f/mAttack3Cold*Time.deltaTime;
			
			if(mCDLabel3.gameObject.activeSelf == false)
			{
				mCDLabel3.gameObject.SetActive(true);
			}
			float num = mAttack3_1.fillAmount*mAttack3Cold;
			mCDLabel3.text = IHelp.GetFloatDot(num,1);
			if(mAttack3_1.fillAmount <= 0.02)
			{
				mAttack3_1.fillAmount = 1;
				isCd3 = false;
				mCDLabel3.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// A plain countdown from cdAll. Because it uses Time.deltaTime, it also stops while timeScale
	/// is 0.
	/// </summary>
	private void CdAll()
	{
		if(isCdAll)
		{
			cdAll -= Time.deltaTime;
			if(cdAll <= 0.01f)
			{
				isCdAll = false;
				cdAll = 1f;
			}
		}
	}

	private void OKToShop()
	{
		// Opens the shop with flag 5. CloseShop runs on close and clears the pause and timeScale.
		ShopController.getInstance().Setflay(5);
		ShopController.getInstance().SetCloseCallBack(CloseShop);
		ShopController.getInstance().InitUI();
	}
	
	
	private void CloseShop()
	{
		IHelp.SetGamePause(false);
		Time.timeScale = 1f;
	}
	
	private void OKToSDKBisha()
	{
		IHelp.SetGamePause(false);
	}
	
	private void CancelBuy()
	{
		IHelp.SetGamePause(false);
	}
	
	//使用回血药水
	private void mItem0Btn(GameObject go)
	{
		// Unlike the skill buttons, the items do not check fight start or the win action, and they
		// ignore the shared lock.
		if(IHelp.GetFightOver() ||
		   FightManager.GetInstance().GetBossDie())
			return;
		
		if(itemCd0)
		{
			MsgHintController.getInstance().Hint("恢复中，稍后使用");
			return;
		}
		
		IFightModel main = FightManager.GetInstance().GetMainRole();
		if(main == null)
		{
			return;
		}
		// A dead main role cannot drink.
		if(main.state == (int)IFightModel.STATE.DEAD)
		{
			return;
		}
		//新手引导战斗中不消耗道具
		if(!UserGuideController.getInstance().StartCheckFirstFight())
		{
			int numObj = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4001);
			if(numObj >= 1)
			{
				ServiceManager.ServiceScene.GetMainRole().DelItem(4001, 1);
				
				//直接修改显示UI
				mItem0Label.text = (numObj - 1).ToString();
			}
			else
			{
				int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
				if(gold < 10)
				{
					if(GameConfig.GetChargeDiamondType() == 1)
					{
						NotDiamondshopController.getInstance().SetCloseCallBack(CloseNotDiamondshop);
						NotDiamondshopController.getInstance().SetType(1);
						NotDiamondshopController.getInstance().InitUI();
					}
					else if(GameConfig.GetChargeDiamondType() == 2)
					{
						DiamondShopController.getInstance().SetCloseCallBack(CloseNotDiamondshop);
						DiamondShopController.getInstance().InitUi();
					}
					IHelp.SetGamePause(true);
					CSharpEnumerator.Instance.YieldReturn(0.2f, GamePause);
					return;
				}
				ServiceManager.ServiceScene.GetMainRole().AddGold(-10);
			}
			
		}
		
		
		// itemCd0 was already checked false above, so the cooldown always restarts at full fill.
		if(!itemCd0)
		{
			mItem0_1.fillAmount = 1;
			itemCd0 = true;
		}
		CSharpRoot.Instance.UseItem("xueping",1,1);
		mSound.SetActive(true);
		mSound.SetActive(false);
		// Heals 20% of max HP plus a flat 1000, floored. For example maxHp 5000 gives 2000.
		int hp = Mathf.FloorToInt(main.maxHp * 0.2f + 1000f);
		main.AddHp(hp);
		CSharpRoot.Instance.SendEvent("event_027");
	}
	
	private void CloseNotDiamondshop()
	{
		IHelp.SetGamePause(false);
		Time.timeScale = 1f;
	}
	
	private void CdItem0()
	{
		if(itemCd0)
		{
			// Same draining pattern as Cd1, over the fixed 12 s item cooldown.
			mItem0_1.fillAmount -= 1f/mItem0Cold*Time.deltaTime;
			
			if(mCDItemLabel0.gameObject.activeSelf == false)
			{
				mCDItemLabel0.gameObject.SetActive(true);
			}
			
			float num = mItem0_1.fillAmount*mItem0Cold;
			mCDItemLabel0.text = IHelp.GetFloatDot(num,1);
			
			if(mItem0_1.fillAmount <= 0.02)
			{
				mItem0_1.fillAmount = 1;
				itemCd0 = false;
				
				mCDItemLabel0.gameObject.SetActive(false);
				
			}
			
		}
	}
	
	private void mItem1Btn(GameObject go)
	{
		if(IHelp.GetFightOver() || FightManager.GetInstance().GetBossDie())
			return;
		
		if(itemCd1)
		{
			MsgHintController.getInstance().Hint("恢复中，稍后使用");
			return;
		}
		
		IFightModel main = FightManager.GetInstance().GetMainRole();
		if(main == null)
		{
			return;
		}
		if(main.state == (int)IFightModel.STATE.DEAD)
		{
			return;
		}
		
		if(!UserGuideController.getInstance().StartCheckFirstFight())
		{
			int numObj = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4002);
			if(numObj >= 1)
			{
				ServiceManager.ServiceScene.GetMainRole().DelItem(4002, 1);
				
				//直接修改显示UI
				mItem1Label.text = (numObj - 1).ToString();
			}
			else
			{
				int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
				if(gold < 10)
				{
					if(GameConfig.GetChargeDiamondType() == 1)
					{
						NotDiamondshopController.getInstance().SetCloseCallBack(CloseNotDiamondshop);
						NotDiamondshopController.getInstance().SetType(1);
						NotDiamondshopController.getInstance().InitUI();
					}
					else if(GameConfig.GetChargeDiamondType() == 2)
					{
						DiamondShopController.getInstance().SetCloseCallBack(CloseNotDiamondshop);
						DiamondShopController.getInstance().InitUi();
					}
					IHelp.SetGamePause(true);
					CSharpEnumerator.Instance.YieldReturn(0.2f, GamePause);
					return;
				}
				ServiceManager.ServiceScene.GetMainRole().AddGold(-10);
			}
		}
		
		if(!itemCd1)
		{
			mItem1_1.fillAmount = 1;
			itemCd1 = true;
		}
		CSharpRoot.Instance.UseItem("lanping",1,1);
		
		// Adds 45 MP and clamps at mMaxMp. For example 30 + 45 = 75 becomes 60. The fight model is
		// also told through AddMp.
		int mMaxMpValue = 45;
		mCurrentMp += mMaxMpValue;
		if(mCurrentMp > mMaxMp)
		{
			mCurrentMp = mMaxMp;
		}
		mSound.SetActive(true);
		mSound.SetActive(false);
		ChangeMpSprite();
		FightManager.GetInstance().GetMainRole().AddMp();
		CSharpRoot.Instance.SendEvent("event_028");
	}
	
	private void CdItem1()
	{
		if(itemCd1)
		{
			// Same pattern as CdItem0 for the second item.
			mItem1_1.fillAmount -= 1f/mItem1Cold*Time.deltaTime;
			
			if(mCDItemLabel1.gameObject.activeSelf == false)
			{
				mCDItemLabel1.gameObject.SetActive(true);
			}
			
			float num = mItem1_1.fillAmount*mItem1Cold;
			mCDItemLabel1.text = IHelp.GetFloatDot(num,1);
			
			if(mItem1_1.fillAmount <= 0.02)
			{
				mItem1_1.fillAmount = 1;
				itemCd1 = false;
				
				mCDItemLabel1.gameObject.SetActive(false);
				
			}
		}
	}
	
	
	
	
	
	private void mStopBtn(GameObject go)
	{
		// Loads the scene named "Main".
		SwitchLevel.LoadLevel("Main");
	}
	public void OnUpdate()
	{
		// Inited gates the whole update, so nothing here runs before OnInit.
		if(!Inited)
			return;
		
		RoleObject mainrole = ServiceManager.ServiceScene.GetMainRole();
		
		int item0Num = mainrole.GetItemNum(4001);
		int item1Num = mainrole.GetItemNum (4002);
		int attack3Num = mainrole.GetItemNum (4003);
		int strongNum = mainrole.GetItemNum(4006);
		
		mItem0Label.text = item0Num.ToString ();
		mItem1Label.text = item1Num.ToString ();
		mSkill3NumLabel.text = attack3Num.ToString();
		
		// Each icon or price label is toggled only when its state must change, not every frame.
		if(item0Num <= 0)
		{
			if(mItemDiamond0.activeSelf == false)
			{
				mItemDiamond0.SetActive(true);
			}
		}
		else
		{
			if(mItemDiamond0.activeSelf == true)
			{
				mItemDiamond0.SetActive(false);
			}
		}

		if(item1Num <= 0)
		{
			if(mItemDiamond1.activeSelf == false)
			{
				mItemDiamond1.SetActive(true);
			}
		}
		else
		{
			if(mItemDiamond1.activeSelf == true)
			{
				mItemDiamond1.SetActive(false);
			}
		}

		if(attack3Num <= 0)
		{
			if(mMoneyLabel3.gameObject.activeSelf == false)
			{
				mMoneyLabel3.gameObject.SetActive(true);
			}
		}
		else
		{
			if(mMoneyLabel3.gameObject.activeSelf == true)
			{
				mMoneyLabel3.gameObject.SetActive(false);
			}
		}

		if(strongNum <= 0)
		{
			if(mMoneyLabel1.gameObject.activeSelf == false)
			{
				mMoneyLabel1.gameObject.SetActive(true);
			}
		}
		else
		{
			if(mMoneyLabel1.gameObject.activeSelf == true)
			{
				mMoneyLabel1.gameObject.SetActive(false);
			}
		}
		
		// The shared lock is ticked first. Each cooldown sprite is then shown only while its flag
		// is set, and drained by its Cd method.
		if(isCdAll)
		{
			CdAll();
		}
		
		mAttack3_1.gameObject.SetActive(isCd3);
		if(isCd3)
		{
			Cd3();
		}

		mAttack2_1.gameObject.SetActive (isCd2);
		if(isCd2)
		{
			Cd2();
		}
		
		mAttack1_1.gameObject.SetActive(isCd1);
		if(isCd1)
		{
			Cd1();
		}
		
		mItem0_1.gameObject.SetActive(itemCd0);
		if(itemCd0)
		{
			CdItem0();
		}
		
		mItem1_1.gameObject.SetActive(itemCd1);
		if(itemCd1)
		{
			CdItem1();
		}

		
		if(mComboing)
		{
			// Combo time uses scaled deltaTime, so a paused game keeps the combo alive.
			mComboIndex += Time.deltaTime;
			if(mComboIndex > mComboTime)
			{
				mComboing = false;
				mComboIndex = 0;
				mComboNum = 0;
				mCombo.gameObject.SetActive(false);
			}
		}
		
		//根据时间增加蓝量
		mMpCurrentTime = Time.realtimeSinceStartup;
		if(mMpCurrentTime - mMpStartTime >= 1f)
		{
			mCurrentMp ++;
			mMpStartTime = mMpCurrentTime;
			
			// Above the cap, MP is clamped and the bar is left as is. Reaching exactly the cap
			// still redraws.
			if(mCurrentMp > mMaxMp)
			{
				mCurrentMp = mMaxMp;
			}
			else
			{
				ChangeMpSprite();
			}
		}
		for(int i = 0; i < herolists.Count;i++)
		{
			herolists[i].OnUpdate();
		}
		//长按连续攻击
		if(mClickPressed)
		{
			mClickPressIndex += Time.deltaTime;
			if(mClickPressIndex > 0.2f)
			{
				mClickPressIndex = 0f;
				CommandManager.GetInstance().SetAttackCommand();
			}
		}
		
		
		if(mBossHpData!=null){
			mBossHpData.OnUpdate();
		}
	}

	/// <summary>
	/// Lets other code start or stop the hold-to-attack repeat. It always resets the accumulator.
	/// </summary>
	public void SetClickPress(bool b)
	{
		mClickPressed = b;
		mClickPressIndex = 0f;
	}

	/// <summary>
	/// Passes the switch cooldown state to every portrait slot.
	/// </summary>
	public void SetChangeHeroCD(bool _bool)
	{
		for(int i = 0; i < herolists.Count;i++)
		{
			herolists[i].SetCD(_bool);
		}
		
	}
	//刷新mp条
	private void ChangeMpSprite()
	{
		// The bar width is the MP ratio on the x scale. For example 45/60 gives 0.75. mSkillId2
		// must already have a config entry, which SetHeroSkill provides.
		float per = (float)mCurrentMp/(float)mMaxMp;
		mMpSprite.transform.localScale = new Vector3(per,1,1);
		
		SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData(mSkillId2);
		// The button 2 icon is opaque when its MP cost is affordable and half-transparent
		// otherwise.
		if(mCurrentMp >= data.mp)
		{
			mAttack2.GetComponent<AnimatedAlpha>().alpha = 1;
		}
		else
		{
			mAttack2.GetComponent<AnimatedAlpha>().alpha = 0.5f;
		}
	}

	public void ChangeHp(int hp, bool isBaby)
	{
		// Non-baby HP changes go to slot 0, the main role's portrait.
		if(!isBaby)
		{
			HeroItem item = herolists[0];
			item.ChangeHp(hp);
		}
		else
		{
			
			mBabyItem.ChangeHp(hp);
		}
	}
	public void Relive()
	{
		// Restores full MP, relives every visible portrait, clears every selector's isDie flag,
		// and relives the baby panel if it is shown.
		mCurrentMp = mMaxMp;
		ChangeMpSprite();
		
		for(int i = 0; i < herolists.Count; i++)
		{
			if(herolists[i].GetActive())
			{
				herolists[i].Relive();
			}
		}
		
		for(int i = 0; i < mHeroSelects.Count; i++)
		{
			mHeroSelects[i].isDie = 0;
		}
		
		if(mBabyItem!=null && mBabyItem.GetActive())
		{
			mBabyItem.Relive();
		}
	}
	
	public void ShowBoss(int id,int maxHp)
	{
		// The wave label and its sibling are hidden while a boss bar is up. The bar is created on
		// first use and reset for later bosses.
		mWaveLabel.gameObject.SetActive(false);
		mWaveLabel.transform.parent.FindChild("Label").gameObject.SetActive(false);
		if(mBossHpData == null)
			mBossHpData = BossHpData.CreatBossHp(mBossPanel,id,maxHp);
		else
			mBossHpData.ReSetBoss(id,maxHp);

	}
	
	public void HideBossHp()
	{
		// Restores the wave labels and hides the boss panel, keeping mBossHpData for the next
		// ShowBoss.
		mWaveLabel.gameObject.SetActive(true);
		mWaveLabel.transform.parent.FindChild("Label").gameObject.SetActive(true);
		mBossPanel.gameObject.SetActive(false);
	}

	public void ChangeBossHp(int currentHp)
	{
		// ShowBoss must have run first, since mBossHpData is created there.
		mBossHpData.ChangeHp(currentHp);
	}

	public void InitFirstFightUi()
	{
		// The first-fight guide layout hides all skill and item buttons, the extra portraits, the
		// title, pause, wave and timer. The ShowFirst methods below then reveal them one at a
		// time.
		mAttack0.transform.parent.gameObject.SetActive(false);
		mAttack1.transform.parent.gameObject.SetActive(false);
		mAttack2.transform.parent.gameObject.SetActive(false);
		mAttack3.transform.parent.gameObject.SetActive(false);

		transform.FindChild("content/CB/hero1").gameObject.SetActive(false);
		transform.FindChild("content/CB/hero2").gameObject.SetActive(false);

		mSectionLabel.gameObject.SetActive(false);
		mPause.gameObject.SetActive(false);
		mWaveLabel.gameObject.SetActive(false);
		mItem0.transform.parent.gameObject.SetActive(false);
		mItem0.transform.parent.FindChild("Label").gameObject.SetActive(false);
		mItem1.transform.parent.FindChild("Label").gameObject.SetActive(false);
		mItem1.transform.parent.gameObject.SetActive(false);
		
		mTimeLabel.gameObject.SetActive(false);
		
		transform.FindChild("content/RB/content/Label").gameObject.SetActive(false);
		transform.FindChild("content/CT/bg").gameObject.SetActive(false);
	}
	
	public void InitSecondFightUi()
	{
		//隐藏演示战斗UI
		transform.FindChild("content/CB/hero1").gameObject.SetActive(false);
		transform.FindChild("content/CB/hero2").gameObject.SetActive(false);
		
		mAttack1.transform.parent.gameObject.SetActive(false);
		mAttack3.transform.parent.gameObject.SetActive(false);
		
		mSectionLabel.gameObject.SetActive(false);
		mPause.gameObject.SetActive(false);
		mWaveLabel.gameObject.SetActive(false);
		
		mTimeLabel.gameObject.SetActive(false);
		
		transform.FindChild("content/RB/content/Label").gameObject.SetActive(false);
		transform.FindChild("content/CT/bg").gameObject.SetActive(false);
	}
	
	public void FirstAttackShow()
	{
		mAttack0.transform.parent.gameObject.SetActive(true);
	}

	public void ShowFirstSkill()
	{
		mAttack2.transform.parent.gameObject.SetActive(true);
	}

	public void ShowFirstMagic()
	{
		mItem1.transform.parent.gameObject.SetActive(true);
	}
	
	public void ShowFirstHp()
	{
		mItem0.transform.parent.gameObject.SetActive(true);
	}
	
	public void ShowFirstChange()
	{
		// Shows or hides the first extra portrait slot, CB/hero1, during the guide.
		transform.FindChild("content/CB/hero1").gameObject.SetActive(true);
	}
	
	public void ShowFirstChangeHide()
	{
		transform.FindChild("content/CB/hero1").gameObject.SetActive(false);
	}
	
	public void ShowFirstKill()
	{
		mAttack3.transform.parent.gameObject.SetActive(true);
	}
	
	public void ShowBaby()
	{
		// Same baby panel refresh as in SetHeroData, for when the baby appears later.
		IFightModel baby = FightManager.GetInstance().GetBaby();
		
		if(baby != null)
		{
			HeroData hbaby = ConfigManager.Instance.HeroConfigClass.GetHeroData(baby.heroId);
			
			mBabyItem.InitData(baby.id, baby.heroId, hbaby.icon, baby.currentHp, baby.maxHp);
			
			mBabyItem.SetActive(true);
		}
	}
	
	private void GamePause()
	{
		// Called 0.2 s after SetGamePause(true) in the purchase paths, so timeScale reaches 0 only
		// after that delay.
		Time.timeScale = 0f;
	}

	override public void Destroy()
	{
		// Cleans up the boss bar if one exists and unregisters every listener added in
		// RisEventListener.
		base.Destroy();
		if(mBossHpData != null)
			mBossHpData.OnDestroy();
		RemoveListener();
	}
	
}
