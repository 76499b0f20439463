/*
 * Builds the post-fight settlement screen from the fight result held by SettleFightController. A
 * win shows star conditions with their rewards, earned and VIP gold, and, when the current
 * sub-mission names an unlocked catchable hero, a catch panel with a rendered model; a loss shows
 * the lose panel. OnInit runs InitUi, which looks up every widget by path, picks the win or lose
 * layout, then wires button clicks and three dispatcher events (model visibility, payment result,
 * VIP purchase). The catch fields parsed in ShowBabyModelAndData are shared state read later by
 * the coin, diamond and payment handlers, and Destroy clears the same clicks and events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class UISettle : UITop {

	/// <summary>
	/// Fight result fetched once in InitUi; its isWin, Star, UserTime, Gold and VipGold drive the
	/// win/lose layout and the number sprites.
	/// </summary>
	private SettleFightData data;

	private GameObject mWinPanel;
	private GameObject mLosePanel;

	private GameObject mBabyCatch;

	private GameObject mBtnAgain;
	private GameObject mBtnNext;
	private GameObject mBtnCompose;
	private GameObject mBtnShop;
	private GameObject mBtnVIP; //成为VIP
    private GameObject mBtnSuit;//礼包
	private GameObject mBtnClose;


	//捕捉宝宝控件
	private UITexture mBabyTexture;
	private GameObject mBabyStars;
	private UILabel mBabyHp;
	private UILabel mBabyAttack;
	private UILabel mBabyCrit;
	private GameObject mCoinBtn;
	private UILabel mCoinBtnLabel;
	private GameObject mDiamondBtn;
	private UILabel mDiamondBtnLabel;
	private GameObject mRMBBtn;
	private UILabel mBabyName;
	private UILabel mBabyDesc;
	private Transform mEnemyTrans;
	private Transform mEnemyCamera;

	/// <summary>
	/// Number of coin catches done on this screen; it multiplies mPayMoney for the next cost, so
	/// the first catch costs zero, and catches stop once it passes 5.
	/// </summary>
	private int mBabyCatchIndex = 0;

	//抓捕宝宝
	private BabyCatchData catchData;
	/// <summary>
	/// Compared with the code string delivered by Event_PayCallBack to tell whether a payment
	/// belongs to this catch.
	/// </summary>
	private string mPayCode;
	private int mBabyId;
	/// <summary>
	/// mBabyMin/mBabyMax and mItemMin/mItemMax are half-open bands on the 0..9999 roll taken in
	/// CoinBtnClick.
	/// </summary>
	private int mBabyMin;
	private int mBabyMax;
	private int mItemId;
	private int mItemNum;
	private int mItemMin;
	private int mItemMax;
	private int mPayType;
	/// <summary>
	/// Parsed from the cost string "payType_payMoney_catchMoney": mPayMoney is the per-catch coin
	/// step, mCatchMoney the price shown on the diamond or RMB button.
	/// </summary>
	private int mPayMoney;
	private int mCatchMoney;

	/// <summary>
	/// Raw coin reward entries in the "id_1_num_min_max" form, kept unparsed and split again on
	/// every coin catch.
	/// </summary>
	private List<string> mGainCoin;

	//星星关卡
	private UILabel mStarCon1Time;
	private UITexture mStarCon1ItemIcon;
    /// <summary>
    /// Containers whose children num1, num2, ... each show one digit sprite; a value needs one
    /// child per digit.
    /// </summary>
    private Transform mStarCon1ItemNum;
	private GameObject mStarCon1FinishGo;

	private UILabel mStarCon2Time;
	private UITexture mStarCon2ItemIcon;
    private Transform mStarCon2ItemNum;
	private GameObject mStarCon2FinishGo;

	private UILabel mStarCon3Time;
	private UITexture mStarCon3ItemIcon;
    private Transform mStarCon3ItemNum;
	private GameObject mStarCon3FinishGo;


	//额外收益
	private Transform mNormalEarningsGold;
	private Transform mVipEarningsGold;
	private GameObject mToBeVip;//成为VIP
	private GameObject mVipFinish;


	private GameObject mShowModel;
	private HeroData hero;
	private NpcObject mHeroNpc;

	/// <summary>
	/// SetTopClose(false) runs before InitUi; InitUi both builds the layout and registers
	/// listeners, so this must run once per panel instance.
	/// </summary>
	public override void OnInit() {
		base.OnInit();
		SetTopClose(false);
		InitUi();
	}

	private void InitUi() {
		mStarCon1Time = transform.FindChild("content/CC/win/con1/time").GetComponent<UILabel>();
		mStarCon1ItemIcon = transform.FindChild("content/CC/win/con1/itemicon").GetComponent<UITexture>();
        mStarCon1ItemNum = transform.FindChild("content/CC/win/con1/itemnum");
        mStarCon1FinishGo = transform.FindChild("content/CC/win/con1/finish").gameObject;

		mStarCon2Time = transform.FindChild("content/CC/win/con2/time").GetComponent<UILabel>();
		mStarCon2ItemIcon = transform.FindChild("content/CC/win/con2/itemicon").GetComponent<UITexture>();
        mStarCon2ItemNum = transform.FindChild("content/CC/win/con2/itemnum");
		mStarCon2FinishGo = transform.FindChild("content/CC/win/con2/finish").gameObject;

		mStarCon3Time = transform.FindChild("content/CC/win/con3/time").GetComponent<UILabel>();
		mStarCon3ItemIcon = transform.FindChild("content/CC/win/con3/itemicon").GetComponent<UITexture>();
        mStarCon3ItemNum = transform.FindChild("content/CC/win/con3/itemnum");
		mStarCon3FinishGo = transform.FindChild("content/CC/win/con3/finish").gameObject;


        mNormalEarningsGold = transform.FindChild("content/CC/win/normalearnings/goldnum");
        mVipEarningsGold = transform.FindChild("content/CC/win/vipearnings/goldnum");

		//关卡额外收益
		mToBeVip = transform.FindChild("content/CC/win/vipearnings/becomevip").gameObject;
		mVipFinish = transform.FindChild("content/CC/win/vipearnings/finish").gameObject;


		mWinPanel = transform.FindChild("content/CC/win").gameObject;
		mLosePanel = transform.FindChild("content/CC/lose").gameObject;
		mBtnAgain = transform.FindChild("content/CC/btnagain").gameObject;
		mBtnNext = transform.FindChild("content/CC/btnnext").gameObject;
		mBtnCompose = transform.FindChild("content/CC/btncompose").gameObject;
		mBtnShop = transform.FindChild("content/CC/btnshop").gameObject;
		mBtnVIP = transform.FindChild("content/CC/btnvip").gameObject;
        mBtnSuit = transform.FindChild("content/CC/btnlibao").gameObject;
		mBtnClose = transform.FindChild("content/LT/topcommes/close/returnbtn").gameObject;


		mBabyTexture = transform.FindChild("content/LT/Baby/babyTexture").GetComponent<UITexture>();
		mBabyStars = transform.FindChild("content/LT/Baby/stars").gameObject;
		mBabyHp = transform.FindChild("content/LT/Baby/detail/hp").GetComponent<UILabel>();
		mBabyAttack = transform.FindChild("content/LT/Baby/detail/attack").GetComponent<UILabel>();
		mBabyCrit = transform.FindChild("content/LT/Baby/detail/crit").GetComponent<UILabel>();
		mCoinBtn = transform.FindChild("content/LT/Baby/coinBtn").gameObject;
		mCoinBtnLabel = transform.FindChild("content/LT/Baby/coinBtn/Label").GetComponent<UILabel>();
		mDiamondBtn = transform.FindChild("content/LT/Baby/diamondBtn").gameObject;
		mDiamondBtnLabel = transform.FindChild("content/LT/Baby/diamondBtn/Label").GetComponent<UILabel>();
		mRMBBtn = transform.FindChild("content/LT/Baby/rmbbtn").gameObject;
		mBabyCatch = transform.FindChild("content/LT/Baby").gameObject;
		mBabyName = transform.FindChild("content/LT/Baby/desc/name/Label").GetComponent<UILabel>();
		mBabyDesc = transform.FindChild("content/LT/Baby/desc/desc/Label").GetComponent<UILabel>();
		// The enemy transform is a scene object outside this panel; the catch model is parented
		// under it and its child camera is switched on to render it.
		mEnemyTrans = GameObjectTool.Find("EnemyTrans").transform;
		mEnemyCamera = mEnemyTrans.FindChild("EnemyCamera");


		// In a try fight the Main level is loaded at once, and ReturnToMain leaves the PVE flag
		// untouched in that case.
		data = SettleFightController.getInstance().GetFightData();

		if (FightManager.GetInstance().GetTry()) {
			ReturnToMain(null);
		}
        // Works out whether a next section exists: when the cleared section is the last of its
        // chapter the step moves to section 1 of the next chapter, and if that chapter is past the
        // config maximum the Next button is hidden. Example: chapter 5 of max 5 with 10 subs and
        // section 10 gives chapter 6, so Next is hidden. Type 0 reads the normal mission config,
        // any other type the S mission config.
        if (data.isWin == 1)
        {
            int chapter = FightManager.GetInstance().GetChapter();
            int section = FightManager.GetInstance().GetSection();
            int type = FightManager.GetInstance().mGetChapterType();
            if (type == 0)
            {
                NMissionData nonData = ConfigManager.Instance.MissionConfigClass.GetMissionData(chapter);
                if (section >= nonData.subs.Count)
                {
                    chapter = chapter + 1;
                    section = 1;
                    int maxChapter = ConfigManager.Instance.MissionConfigClass.GetMaxChapter();
                    if (chapter > maxChapter)
                    {
                        mBtnNext.SetActive(false);
                    }
                }
            }
            else
            {
                SMissionData ssData = ConfigManager.Instance.SMissionConfigClass.GetMissionData(chapter);
                if (section >= ssData.subs.Count)
                {
                    chapter = chapter + 1;
                    section = 1;
                    int maxChapter = ConfigManager.Instance.SMissionConfigClass.GetMaxChapter();
                    if (chapter > maxChapter)
                    {
                        mBtnNext.SetActive(false);
                    }
                }
            }
           

            ShowWinData();
            ShowBabyModelAndData();
        }
        else
        {
            // With Next hidden the Again button is moved to the centre of the row.
            mBtnNext.SetActive(false);
            mBtnAgain.transform.localPosition = new Vector3(0, -205, 0);
            ShowLoseData();
        }
		// Listeners are registered for both win and lose layouts; RomveWinListener, called from
		// Destroy, removes the same set.
		RisWinEventListener();

        //充值礼包开关
        ShowChargeBtn();

	}

    /// <summary>
    /// Hides the gift-pack button when the config switch for viewing the gift charge button is off;
    /// otherwise the button keeps its prefab state.
    /// </summary>
    private void ShowChargeBtn()
    {
        if (!GameConfig.GetChargeBtn((int)ChargeType.CHARGE_TYPE_GIFT, (int)ChargeBtnClickType.CHARGEBTN_TYPE_VIEW))
        {
            mBtnSuit.transform.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Fills the win panel: star thresholds come from the current sub-mission's starDic, which
	/// needs keys 1, 2 and 3, and rewards from star_get, made of "star,rewardType,rewardNum"
	/// entries joined by ';'.
	/// </summary>
	private void InitStarCons() {
		mWinPanel.SetActive(true);
		mLosePanel.SetActive(false);
		string timeformal = IHelp.GetTimeFormal(data.UserTime);
		SubMissionData missionData = FightManager.GetInstance().GetCurrentMission();
		Dictionary<int, int> starCondition = missionData.starDic;
		mStarCon1Time.text = IHelp.GetTimeFormal(starCondition[1]);
		mStarCon2Time.text = IHelp.GetTimeFormal(starCondition[2]);
		mStarCon3Time.text = IHelp.GetTimeFormal(starCondition[3]);
        // Example: "1,-1,500;2,-2,10;3,1001,1" gives reward type -1 with 500 for star 1, type -2
        // with 10 for star 2 and item 1001 once for star 3; each star index 1 to 3 must appear,
        // and a repeated index overwrites the earlier entry.
        string[] starGains = missionData.star_get.Split(';');
        Dictionary<int, MissionReward> gainDic = new Dictionary<int, MissionReward>();
		Texture gainItemTexture = new Texture();
        foreach (string _gain in starGains)
        {
			MissionReward _reward = new MissionReward();
            string[] _strs = _gain.Split(',');
            _reward.RewardType = int.Parse(_strs[1]);//奖励类型
			_reward.RewardNum = int.Parse(_strs[2]);//奖励数量

			gainDic[int.Parse(_strs[0])] = _reward;
        }
		
		// The three negative reward types pick fixed icon paths; any other value is an item id
		// whose icon path comes from the items config.
		for (int i = 1; i < 4; i++) {
			if (gainDic[i].RewardType == -1) {//金币
                gainItemTexture = Resources.Load("force/icons/item/onlyjinbi", typeof(Texture)) as Texture;
			}else if (gainDic[i].RewardType == -2) {//钻石
                gainItemTexture = Resources.Load("force/icons/item/somezuanshi", typeof(Texture)) as Texture;
			}else if (gainDic[i].RewardType == -3) {//vip
                gainItemTexture = Resources.Load("", typeof(Texture)) as Texture;
			} else {
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(gainDic[i].RewardType);
                gainItemTexture = Resources.Load(itemData.icon, typeof(Texture)) as Texture;
			}
            if (i == 1)
            {
				mStarCon1ItemIcon.mainTexture = gainItemTexture;
                // Each digit of the count picks a sprite named "jiesuan" plus that digit; 25 turns
                // on num1 as "jiesuan2" and num2 as "jiesuan5".
                for (int j = 0; j < gainDic[i].RewardNum.ToString().Length; j++)
                {
                    mStarCon1ItemNum.FindChild("num" + (j + 1)).gameObject.SetActive(true);
                    mStarCon1ItemNum.FindChild("num" + (j + 1)).GetComponent<UISprite>().spriteName = "jiesuan" + gainDic[i].RewardNum.ToString()[j];
                }
            }
            else if (i == 2)
            {
				mStarCon2ItemIcon.mainTexture = gainItemTexture;
                for (int j = 0; j < gainDic[i].RewardNum.ToString().Length; j++)
                {
                    mStarCon2ItemNum.FindChild("num" + (j + 1)).gameObject.SetActive(true);
                    mStarCon2ItemNum.FindChild("num" + (j + 1)).GetComponent<UISprite>().spriteName = "jiesuan" + gainDic[i].RewardNum.ToString()[j];
                }
            }
            else if (i == 3)
            {
				mStarCon3ItemIcon.mainTexture = gainItemTexture;
                for (int j = 0; j < gainDic[i].RewardNum.ToString().Length; j++)
                {
                    mStarCon3ItemNum.FindChild("num" + (j + 1)).gameObject.SetActive(true);
                    mStarCon3ItemNum.FindChild("num" + (j + 1)).GetComponent<UISprite>().spriteName = "jiesuan" + gainDic[i].RewardNum.ToString()[j];
                }
            }

		}

        // Normal and VIP gold use the same digit-sprite scheme; a 4-digit amount such as 1200
        // needs children num1 to num4.
        string valuestr = data.Gold.ToString();
        for (int i = 0; i < valuestr.Length; i++)
        {
            mNormalEarningsGold.FindChild("num" + (i + 1)).gameObject.SetActive(true);
            mNormalEarningsGold.FindChild("num" + (i + 1)).GetComponent<UISprite>().spriteName = "jiesuan" + valuestr[i];
        }
        string vipvaluestr = data.VipGold.ToString();
        for (int i = 0; i < vipvaluestr.Length; i++)
        {
            mVipEarningsGold.FindChild("num" + (i + 1)).gameObject.SetActive(true);
            mVipEarningsGold.FindChild("num" + (i + 1)).GetComponent<UISprite>().spriteName = "jiesuan" + vipvaluestr[i];
        }
       
	}


	/// <summary>
	/// Star values outside 1 to 3 leave the finish marks as the prefab set them; VIP level 0 shows
	/// the become-VIP prompt, any higher level the finished mark.
	/// </summary>
	private void ShowWinData() {
		InitStarCons();
		if (data.Star == 1) {
			mStarCon1FinishGo.SetActive(true);
			mStarCon2FinishGo.SetActive(false);
			mStarCon3FinishGo.SetActive(false);
		} else if (data.Star == 2) {
			mStarCon1FinishGo.SetActive(true);
			mStarCon2FinishGo.SetActive(true);
			mStarCon3FinishGo.SetActive(false);
		} else if (data.Star == 3) {
			mStarCon1FinishGo.SetActive(true);
			mStarCon2FinishGo.SetActive(true);
			mStarCon3FinishGo.SetActive(true);
		}

		int vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
		if (vip == 0) {
			mToBeVip.SetActive(true);
			mVipFinish.SetActive(false);
		} else {
			mToBeVip.SetActive(false);
			mVipFinish.SetActive(true);
		}


	}


	private void ShowLoseData() {
		// The catch panel is hidden on a loss, so no model is created and mShowModel stays null.
		mBabyCatch.SetActive(false);
		mWinPanel.SetActive(false);
		mLosePanel.SetActive(true);
	}


	/// <summary>
	/// Shows the catch panel only when the current sub-mission's baby_catch hero exists and has
	/// isLock 0; otherwise the panel is hidden. It then loads the catch config for that hero,
	/// parses the price and reward bands, and spawns a display model.
	/// </summary>
	private void ShowBabyModelAndData() {
		SubMissionData missionData = FightManager.GetInstance().GetCurrentMission();

		if (missionData != null) {
			mHeroNpc = ConfigManager.Instance.HeroConfigClass.GetHeroById(missionData.baby_catch);

            
			if (mHeroNpc != null && mHeroNpc.isLock == 0) {
				hero = mHeroNpc.GetHeroData();
				mBabyCatch.SetActive(true);


				if (mHeroNpc.isLock == 0) {
					mDiamondBtn.GetComponent<UISprite>().color = new Color(1, 1, 1);
					mDiamondBtn.GetComponent<BoxCollider>().enabled = true;
					mRMBBtn.GetComponent<UISprite>().color = new Color(1, 1, 1);
					mRMBBtn.GetComponent<BoxCollider>().enabled = true;
				} else {
					mDiamondBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
					mDiamondBtn.GetComponent<BoxCollider>().enabled = false;
					mRMBBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
					mRMBBtn.GetComponent<BoxCollider>().enabled = false;
				}
					

				// Shifts the win panel up and the Again/Next buttons down to make room for the
				// catch panel.
				mWinPanel.transform.localPosition = new Vector3(0, 248, 0);
				mBtnAgain.transform.localPosition = new Vector3(41, -302, 0);
				mBtnNext.transform.localPosition = new Vector3(338, -302, 0);

				catchData = ConfigManager.Instance.BabyCatchConfigClass.GetData(hero.id);
				
				string model = hero.model;
				// The panel texture shows the fight's enemy RenderTexture, and the model is placed
				// under the enemy transform where the enemy camera sees it.
				RenderTexture enemyTexture = FightManager.GetInstance().GetEnemyRender();
				mBabyTexture.mainTexture = enemyTexture;
				string abname = ComTool.GetABNameByPath(model);
				UnityEngine.Object objHero = Resources.Load(model);
				mShowModel = GameObjectTool.Instantiate(objHero) as GameObject;
				mShowModel.transform.parent = mEnemyTrans;
				mShowModel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
				mShowModel.transform.localPosition = Vector3.zero;
				// Damage, collision and navigation components are turned off so the copy is
				// display-only; the prefab needs all three or GetComponent returns null here.
				mShowModel.GetComponent<DamageController>().enabled = false;
				mShowModel.GetComponent<BoxCollider>().enabled = false;
				mShowModel.GetComponent<NavMeshAgent>().enabled = false;
				mEnemyCamera.gameObject.SetActive(true);
				// Turns on star1 up to starN for quality N; stars above the quality keep their
				// prefab state.
				for (int i = 1; i <= hero.quality; i++) {
					mBabyStars.transform.FindChild("star" + i).gameObject.SetActive(true);
				}
				mBabyHp.text = hero.hp.ToString();
				mBabyAttack.text = hero.attack.ToString();
				mBabyCrit.text = hero.crit + "%";
				mBabyName.text = hero.name;
				mBabyDesc.text = hero.desc;

				mPayCode = catchData.paycode;

				mGainCoin = new List<string>();

				// Example cost "1_100_50": pay type 1 shows the diamond button, coin catches step
				// by 100 (0, 100, 200, ...), and the price label reads 50.
				mPayType = int.Parse(catchData.cost.Split('_')[0]);
				mPayMoney = int.Parse(catchData.cost.Split('_')[1]);
				mCatchMoney = int.Parse(catchData.cost.Split('_')[2]);
				if (mPayType == 1) {
					mDiamondBtn.SetActive(true);
					mRMBBtn.SetActive(false);
				} else if (mPayType == 2) {
					mDiamondBtn.SetActive(false);
					mRMBBtn.SetActive(true);
				}
				// Each '|' entry is "id_type_num_min_max": type 0 sets the hero id and band, type
				// 2 the item id, count and band, type 1 is kept in mGainCoin; a repeated type 0 or
				// 2 entry replaces the earlier values.
				string[] strs1 = catchData.baby.Split('|');
				for (int i = 0; i < strs1.Length; i++) {
					string[] strs2 = strs1[i].Split('_');
					if (int.Parse(strs2[1]) == 0) {
						mBabyId = int.Parse(strs2[0]);
						mBabyMin = int.Parse(strs2[3]);
						mBabyMax = int.Parse(strs2[4]);
					} else if (int.Parse(strs2[1]) == 2) {
						mItemId = int.Parse(strs2[0]);
						mItemNum = int.Parse(strs2[2]);
						mItemMin = int.Parse(strs2[3]);
						mItemMax = int.Parse(strs2[4]);
					} else if (int.Parse(strs2[1]) == 1) {
						mGainCoin.Add(strs1[i]);
					}
				}

				// Before any coin catch the cost is zero, so the label shows fixed text instead of
				// a number.
				if (mBabyCatchIndex == 0) {
					mCoinBtnLabel.text = "首次免费";
				}
				if (mPayType == (int)E_CostType.T_GOLD) {
					mDiamondBtnLabel.text = mCatchMoney + "";
				} else if (mPayType == (int)E_CostType.T_CASH) {
					mDiamondBtnLabel.text = mCatchMoney + "";
				} else if (mPayType == (int)E_CostType.T_RMB) {
					mRMBBtn.transform.FindChild("Label").GetComponent<UILabel>().text = mCatchMoney + "";
				}


			} else {
				mBabyCatch.SetActive(false);
			}

		}


	}


	/// <summary>
	/// Coin catch: cost is mPayMoney times the catches already done, so with mPayMoney 100 the
	/// first to sixth cost 0, 100, ..., 500, and a seventh attempt only shows a hint. Too little
	/// coin opens the gold shop and sends event_019 without charging.
	/// </summary>
	private void CoinBtnClick(GameObject go) {
		if (mBabyCatchIndex > 5) {
			MsgHintController.getInstance().DelayHint("只能抓捕6次", 0f);
			return;
		}
		int cost = mPayMoney * mBabyCatchIndex;
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		if (cost > coin) {
			GoldShopController.getInstance().InitUi();
			CSharpRoot.Instance.SendEvent("event_019");
			return;
		}
		ServiceManager.ServiceScene.GetMainRole().AddCoin(-cost);

		// Roll 0..9999; the hero band is tested first, then the item band, then each coin entry.
		// Example: hero 0-100 and item 100-600, roll 57 grants the hero and roll 300 the item.
		// Every coin entry whose band holds the roll pays out, and a roll in no band charges but
		// grants nothing.
		int rateRan = UnityEngine.Random.Range(0, 10000);
		if (rateRan >= mBabyMin && rateRan < mBabyMax) {
			ServiceManager.AddBaby(mBabyId);
			HeroData _hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(mBabyId);
			string hint = TextItemManager.getInstance().GetText("babycatch_item");
			hint = string.Format(hint, 1, _hero.name);
			MsgHintController.getInstance().Hint(hint);
		} else if (rateRan >= mItemMin && rateRan < mItemMax) {
			ServiceManager.AddItem(mItemId, mItemNum);
			ItemsData _item = ConfigManager.Instance.ItemsConfigClass.GetItemData(mItemId);
			string hint = TextItemManager.getInstance().GetText("babycatch_item");
			hint = string.Format(hint, mItemNum, _item.name);
			MsgHintController.getInstance().Hint(hint);
		} else {
			foreach (string _str in mGainCoin) {
				int start = int.Parse(_str.Split('_')[3]);
				int end = int.Parse(_str.Split('_')[4]);
				int num = int.Parse(_str.Split('_')[2]);
				if (rateRan >= start && rateRan < end) {
					ServiceManager.ServiceScene.GetMainRole().AddCoin(num);
					string hint = TextItemManager.getInstance().GetText("babycatch_coin");
					hint = string.Format(hint, num);
					MsgHintController.getInstance().Hint(hint);
				}
			}
		}
		mBabyCatchIndex++;
		// The label now shows the price of the next catch.
		mCoinBtnLabel.text = (mBabyCatchIndex * mPayMoney) + "";
	}

	/// <summary>
	/// The diamond button skips any confirmation and goes straight to OkCallBack.
	/// </summary>
	private void DiamondBtnClick(GameObject go) {
		OkCallBack();
	}

	/// <summary>
	/// The payment outcome arrives later through Event_PayCallBack, handled by PayCallBack.
	/// </summary>
	private void RMBBtnClick(GameObject go) {
		DXIGame.Pay(mPayCode);
	}

	/// <summary>
	/// The dispatcher passes the paid code as a string; only a match with this catch's pay code
	/// grants the hero, through a message box whose both buttons call CatchSuccessCallBack.
	/// </summary>
	private void PayCallBack(System.Object ob) {
		string code = (System.String)ob;
		if (code == mPayCode) {
			MsgBoxController.getInstance().SetContent("恭喜您！成功捕获" + hero.name, new VoidDelegate(CatchSuccessCallBack), new VoidDelegate(CatchSuccessCallBack));
			MsgBoxController.getInstance().InitUI();
		}
	}

	/// <summary>
	/// Compares mCatchMoney with the role's gold; short funds open the diamond shop, otherwise the
	/// price is deducted and the hero granted.
	/// </summary>
	private void OkCallBack() {
		int currDiamond = ServiceManager.ServiceScene.GetMainRole().GetGold();
		if (mCatchMoney > currDiamond) {
			GoShopCallBack();
		} else {
			ServiceManager.ServiceScene.GetMainRole().AddGold(-mCatchMoney);
			MsgHintController.getInstance().Hint("恭喜你获得了" + hero.name);
			CatchSuccessCallBack();
		}
	}

	/// <summary>
	/// Greys out and disables the diamond and RMB buttons so the hero is not bought again on this
	/// screen, then adds the hero; the coin button stays active.
	/// </summary>
	private void CatchSuccessCallBack() {
		mDiamondBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
		mDiamondBtn.GetComponent<BoxCollider>().enabled = false;
		mRMBBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
		mRMBBtn.GetComponent<BoxCollider>().enabled = false;
		ServiceManager.AddBaby(hero.id);
	}

	private void GoShopCallBack() {
		DiamondShopController.getInstance().InitUi();
		CSharpRoot.Instance.SendEvent("event_019");
	}

	/// <summary>
	/// On Event_BecomeVIP the current sub-mission's drop_gold is added as coin and the VIP marks
	/// switch to finished; type 0 reads the normal mission config, other types the S config.
	/// </summary>
	private void BecomeVIPCallBack(System.Object ob) {
		int chapter = FightManager.GetInstance().GetChapter();
		int section = FightManager.GetInstance().GetSection();
        int type = FightManager.GetInstance().mGetChapterType();
        SubMissionData subData;
        if (type == 0)
        {
            subData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(chapter, section);
        }
        else
        {
            subData = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(chapter, section);
        }

		int vipcoin = subData.drop_gold;


		ServiceManager.ServiceScene.GetMainRole().AddCoin(vipcoin);

		mToBeVip.SetActive(false);
		mVipFinish.SetActive(true);
	}

	/// <summary>
	/// Button clicks go through UIEventListener, the three named events through the client
	/// dispatcher; RomveWinListener undoes the same set.
	/// </summary>
	private void RisWinEventListener() {
        UIEventListener.Get(mBtnAgain).onClick = AgainBtn;
        UIEventListener.Get(mBtnNext).onClick = NextBtn;
        UIEventListener.Get(mBtnCompose).onClick = ComposeBtn;
        UIEventListener.Get(mBtnShop).onClick = ShopBtn;
        UIEventListener.Get(mBtnVIP).onClick = VIPBtn;
        UIEventListener.Get(mBtnSuit).onClick = SuitBtn;
		UIEventListener.Get(mBtnClose).onClick = ReturnToMain;

		UIEventListener.Get(mCoinBtn).onClick = CoinBtnClick;
		UIEventListener.Get(mDiamondBtn).onClick = DiamondBtnClick;
		UIEventListener.Get(mRMBBtn).onClick = RMBBtnClick;

		UIEventListener.Get(mToBeVip).onClick = ToVip;

		IClientEventManager.ClientDispatcher.AddEventListener("Event_SettleSetModel", new ObjectDelegate(SetModel));
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", new ObjectDelegate(PayCallBack));
		IClientEventManager.ClientDispatcher.AddEventListener("Event_BecomeVIP", new ObjectDelegate(BecomeVIPCallBack));
	}

	private void RomveWinListener() {
        UIEventListener.Get(mBtnAgain).onClick = null;
        UIEventListener.Get(mBtnNext).onClick = null;
        UIEventListener.Get(mBtnCompose).onClick = null;
        UIEventListener.Get(mBtnShop).onClick = null;
        UIEventListener.Get(mBtnVIP).onClick = null;
        UIEventListener.Get(mBtnSuit).onClick = null;
		UIEventListener.Get(mBtnClose).onClick = null;
		UIEventListener.Get(mToBeVip).onClick = null;

		UIEventListener.Get(mCoinBtn).onClick = null;
		UIEventListener.Get(mDiamondBtn).onClick = null;
		UIEventListener.Get(mRMBBtn).onClick = null;

		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SettleSetModel", new ObjectDelegate(SetModel));
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", new ObjectDelegate(PayCallBack));
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_BecomeVIP", new ObjectDelegate(BecomeVIPCallBack));
	}

	private void ToVip(GameObject go) {
		VipController.getInstance().SetVipPos((int)MCE_MENUTYPE.ME_VIP);
		VipController.getInstance().InitUI();
	}

	/// <summary>
	/// Outside a try fight the PVE flag is set before returning to Main.
	/// </summary>
	private void ReturnToMain(GameObject go) {
		if (!FightManager.GetInstance().GetTry()) {
			FightManager.GetInstance().SetPve(true);
		}
		SwitchLevel.LoadLevel("Main");
	}

	//检测VIP升级关系礼包
	private void CheckLevelGift(int oldlevel, int newlevel) {
        for (int i = oldlevel + 1; i <= newlevel; ++i)
        {
            UpGradeData upData = ConfigManager.Instance.GameConfigClass.GetUpdateCost((int)UpGradeTypeEnum.T_VIP, i);
            if (upData == null)
            {
                Debug.LogError("Error! UpGrade Cost is Null , Level :" + i);
                continue;
            }
            upData.upgradeEvent.CheckLevelGift((int)LevelUpEnum.E_GET_VIP);
        }
	}

	/// <summary>
	/// Plays the audio on content/CC after 0.3 s, only when the sound setting is 1.
	/// </summary>
	public void PlayerUpgradeSuccessedSound() {
		AudioSource mUpNumaudio = transform.FindChild("content/CC").GetComponent<AudioSource>();
		if (mUpNumaudio != null && IHelp.GetSound() == 1) {
			mUpNumaudio.PlayDelayed(0.3f);
		}
	}

	/// <summary>
	/// Charge diamond type 1 opens the not-diamond shop with type 1, type 2 opens the diamond shop,
	/// and any other value does nothing.
	/// </summary>
	private void ShowDiamondHint() {
		if (transform == null) {
			return;
		}
		//判断是直充信息提示还是直接跳入直充界面  宝石购买hint
		if (GameConfig.GetChargeDiamondType() == 1) {
            NotDiamondshopController.getInstance().SetType(1);
			NotDiamondshopController.getInstance().InitUI();
		} else if (GameConfig.GetChargeDiamondType() == 2) {
			DiamondShopController.getInstance().InitUi();
		}
	}

    private void Cancel() {
    }

	#region 底部按钮点击事件
	/// <summary>
	/// Hides the catch model before opening team formation, with carbon info set to the fight's
	/// chapter, section and chapter type.
	/// </summary>
	private void AgainBtn(GameObject go) {
		ChapterType chaptertype = (ChapterType)FightManager.GetInstance().mGetChapterType();
		int chapter = FightManager.GetInstance().GetChapter();
		int section = FightManager.GetInstance().GetSection();
		SetModel(false);
		CarbonMissionController.getInstance().SetClickCarbonInfo(chapter, section, (int)chaptertype, 0);
		TeamFormationControllerNew.GetInstance().SetType(2);
		TeamFormationControllerNew.GetInstance().InitUI();
	}

	/// <summary>
	/// Called both directly and by Event_SettleSetModel, so ob must be a boxed bool; with no catch
	/// model it does nothing.
	/// </summary>
	public void SetModel(System.Object ob) {
		bool show = (System.Boolean)ob;
		if (mShowModel != null) {
			mShowModel.SetActive(show);
		}
	}

	/// <summary>
	/// Next only returns to Main with the PVE flag set.
	/// </summary>
	private void NextBtn(GameObject go) {
		FightManager.GetInstance().SetPve(true);
		SwitchLevel.LoadLevel("Main");
	}

	private void ComposeBtn(GameObject go) {
		ComposeController.getInstance().InitUI();
	}

	private void ShopBtn(GameObject go) {
		ShopController.getInstance().InitUI();
	}

	private void VIPBtn(GameObject go) {
		VipController.getInstance().InitUI();
	}
    /// <summary>
    /// When any of the four charge switches is 1, opens the gift shop on the first gift id not in
    /// the role's restricted list, so at least one id must remain; when all are off, hides the
    /// button's parent.
    /// </summary>
    private void SuitBtn(GameObject go)
    {
        if (GameConfig.GetChargeNewUser() == 1 || GameConfig.GetChargeLucky() == 1 || GameConfig.GetChargeSuperSkill() == 1 || GameConfig.GetChargeSuit() == 1)
        {
            List<int> shoplist = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
            List<string> giftshoplist = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
            if (giftshoplist != null)
            {
                foreach (string s in giftshoplist)
                {
                    if (shoplist.Contains(int.Parse(s)))
                    {
                        shoplist.Remove(int.Parse(s));
                    }
                }
            }
            GiftShoppingController.getInstance().SetGiftShopTab(shoplist[0]);
            GiftShoppingController.getInstance().InitUI();
        }
        else
        {
            mBtnSuit.transform.parent.gameObject.SetActive(false);
        }
    }
	#endregion

	/// <summary>
	/// Clicks and dispatcher events are detached before the base teardown runs.
	/// </summary>
	public override void Destroy() {
		RomveWinListener();
		base.Destroy();
	}

}
