/*
 * Builds and runs the main city panel. InitUI finds every widget by its child path under the
 * panel, fills the coin, gold, name, VIP, power and portrait widgets from the main role, and wires
 * button clicks and dispatcher events to handlers. It then reopens any panel owed after returning
 * from a fight, and greys out features the role's mission progress has not reached. A three-hero
 * carousel is driven by shared state: index, isChange, mTarget and mRoles. SetTarget must run, on
 * Event_MainCityRoleLoadOver, before any hero click, because the rotation reads mTarget and
 * mRoles. Destroy unregisters what InitUI and ShowLevel registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIMainCity : UIBase
{
	#region UI控件

	private GameObject mBackPack;
	private GameObject mShop;
	private GameObject mAdjustments;
	private GameObject mSignin;
	private GameObject mGoldShop;
	private GameObject mDiamondShop;
	private GameObject mVip;
	private GameObject mTasks;
	private GameObject mOnline;
	private GameObject mBabyGift;
	private UILabel mOnlineLabel;
	private GameObject mBtnFight;
	private GameObject mFormation;
	private GameObject mLottery;
	private GameObject mCompose;
	private GameObject mNoviceBack;
	private GameObject mBaoshi;
	private GameObject mBabyHangup;
	private GameObject mBabyHangupLock;
	private GameObject mSuitGift;
	private GameObject mBabyPVP;
	private GameObject mBabyPVPLock;
	private GameObject mGameLabel;
	private GameObject mLabLock;
	private GameObject mHeroHint;

	private GameObject mExchange;
	private GameObject mSheQu;
	private GameObject mKeFu;

	private UILabel mCoinLabel;
	private UILabel mGoldLabel;
	private UILabel mUserNameLabel;
	private UISprite mVipSprite;
	private UILabel mUserFightLabel;
	private AsynTexture mUserIcon;
	private UISprite mUserIconBg;

	/// <summary>
	/// Particle effect under the fight button, played on click just before the delayed opening of
	/// the fight panel.
	/// </summary>
	ParticleSystem mClickPs;

	#endregion

	/// <summary>
	/// The base init runs first so that transform lookups in InitUI work against a ready panel.
	/// </summary>
	public override void OnInit()
	{
		base.OnInit();
		InitUI();
	}

	/// <summary>
	/// Created lazily by ShowLevel and registered with SceneScriptManager; Destroy unregisters it
	/// and sets it back to null.
	/// </summary>
	private MainCityMono mMainCityMono;

	/// <summary>
	/// Scene object whose local Y rotation turns the hero carousel; set by SetTarget and rotated in
	/// steps of 120 degrees.
	/// </summary>
	private GameObject mTarget;
	private Vector3 mTargetRotation;
	/// <summary>
	/// Hero objects keyed by carousel slot 0, 1 or 2, taken from MainCityController when the scene
	/// roles finish loading.
	/// </summary>
	private Dictionary<int, GameObject> mRoles;
	private float speed = 1;
	private float mForward = 1;
	/// <summary>
	/// Carousel slot currently facing the camera, always 0, 1 or 2; reset to 0 in SetTarget and
	/// mirrored to MainCityController after each turn.
	/// </summary>
	private int index;
	/// <summary>
	/// Set while a carousel click is being handled, so further clicks are ignored; cleared at once
	/// for a centre click, or by Resume after a turn.
	/// </summary>
	private bool isChange;
	private GameObject mHeroClickLeft;
	private GameObject mHeroClickCenter;
	private GameObject mHeroClickRight;
	/// <summary>
	/// Pointer positions at press and at release on the centre hero, compared to detect a
	/// horizontal swipe.
	/// </summary>
	private Vector3 mDragStart;
	private Vector3 mDragOver;

	/// <summary>
	/// Every FindChild result is dereferenced straight away, so each path must exist in the panel
	/// prefab. The panel state is filled before handlers are registered, and the fight-return logic
	/// runs after them.
	/// </summary>
	private void InitUI()
	{
		mBackPack = transform.FindChild("content/LB/content/items01/pic").gameObject;
		mShop = transform.FindChild("content/LC/content/items03/pic").gameObject;
		mAdjustments = transform.FindChild("content/RT/content/items02/setup").gameObject;
		mSignin = transform.FindChild("content/RC/content/items01/pic").gameObject;
		mBtnFight = transform.FindChild("content/RB/content/items02").gameObject;
		mGoldShop = transform.FindChild("content/CT/content/golditems/addsz").gameObject;
		mDiamondShop = transform.FindChild("content/CT/content/diamondsitems/addsz").gameObject;
		mVip = transform.FindChild("content/LC/content/items01/pic").gameObject;
		mExchange = transform.FindChild("content/LT/content/items04/pic").gameObject;
		mSheQu = transform.FindChild("content/LT/content/items05/pic").gameObject;
		mKeFu = transform.FindChild("content/LT/content/items06/pic").gameObject;
		mNoviceBack = transform.FindChild("content/RC/content/items03/pic").gameObject;
		mBaoshi = transform.FindChild("content/RC/content/items05/pic").gameObject;
		mOnline = transform.FindChild("content/RC/content/items04/pic").gameObject;
		mBabyGift = transform.FindChild("content/RC/content/items06/pic").gameObject;
		mOnlineLabel = transform.FindChild("content/RC/content/items04/Label").GetComponent<UILabel>();
		mFormation = transform.FindChild("content/LB/content/items02/pic").gameObject;
		mUserNameLabel = transform.FindChild("content/LT/content/hero/heroname/label").GetComponent<UILabel>();
		mVipSprite = transform.FindChild("content/LT/content/hero/heroname/vip").GetComponent<UISprite>();
		mUserFightLabel = transform.FindChild("content/LT/content/hero/herofighting/label").GetComponent<UILabel>();
		mUserIcon = transform.FindChild("content/LT/content/hero/rolepic").GetComponent<AsynTexture>();
		mUserIconBg = transform.FindChild("content/LT/content/hero/kuangpic").GetComponent<UISprite>();
		mCoinLabel = transform.FindChild("content/CT/content/golditems/txt").GetComponent<UILabel>();
		mGoldLabel = transform.FindChild("content/CT/content/diamondsitems/txt").GetComponent<UILabel>();
		mLottery = transform.FindChild("content/LC/content/items02/pic").gameObject;
		mCompose = transform.FindChild("content/LB/content/items03/pic").gameObject;
		mBabyHangup = transform.FindChild("content/LB/content/items06/pic").gameObject;
		mBabyHangupLock = transform.FindChild("content/LB/content/items06/lock").gameObject;
		mBabyPVP = transform.FindChild("content/LB/content/items07/pic").gameObject;
		mBabyPVPLock = transform.FindChild("content/LB/content/items07/lock").gameObject;
		mTasks = transform.FindChild("content/LB/content/items04/pic").gameObject;
		mSuitGift = transform.FindChild("content/LB/content/items08/pic").gameObject;
		mGameLabel = transform.FindChild("content/LB/content/items05/pic").gameObject;
		mLabLock = transform.FindChild("content/LB/content/items05/lock").gameObject;

		// Child names do not follow screen order: "2" is the left slot, "0" the centre and "1" the
		// right.
		mHeroClickLeft = transform.FindChild("content/CC/content/2").gameObject;
		mHeroClickCenter = transform.FindChild("content/CC/content/0").gameObject;
		mHeroClickRight = transform.FindChild("content/CC/content/1").gameObject;
		mHeroHint = transform.FindChild("content/CC/content/hint").gameObject;
		mClickPs = transform.FindChild("content/RB/content/items02/Effect/dian ji/shandian").GetComponent<ParticleSystem>();

		// A community setting of 0 hides the whole community entry by deactivating its parent
		// item, not just the icon.
		if (GameConfig.GetCommunity() == 0)
		{
			mSheQu.transform.parent.gameObject.SetActive(false);
		}
		// The hero hint starts hidden; it is shown only when the centre slot holds an object whose
		// name contains "left".
		mHeroHint.SetActive(false);
		var coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		mCoinLabel.text = IHelp.GetNumFormat(coin);
		var gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		mGoldLabel.text = IHelp.GetNumFormat(gold);

		// When the role has no main hero, a default one is built, added to the role and stored
		// through ServiceManager. This ensures the hero config lookup below always has an npcId to
		// read.
		var n = ServiceManager.ServiceScene.GetMainRole().GetMainHeroNpc();
		if (n == null)
		{
			NpcObject nnpc = new NpcObject();
			nnpc.id = ServiceManager.ServiceScene.GetRandomNpcId();
			nnpc.isFight = 1;
			nnpc.isFormation = 1;
			nnpc.npcId = 3000015;
			nnpc.level = 1;
			nnpc.isBaby = 0;
			ServiceManager.ServiceScene.GetMainRole().AddNpcs(nnpc);
			ServiceManager.InsertNpcInfo(nnpc);
			n = nnpc;
		}
		Debug.LogError(n);
		var hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(n.npcId);

		mUserNameLabel.text = ServiceManager.ServiceScene.GetMainRole().GetName();
		// The portrait frame sprite is chosen from the main hero's configured quality, the same
		// rule OnOccChange applies when the hero changes.
		mUserIconBg.spriteName = LHelp.GetFrameSpriteNameByQuality(hero.quality);

		// The VIP badge is only activated here. Its sprite name is "vip" plus the level, so level
		// 3 gives "vip3".
		if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
		{
			mVipSprite.gameObject.SetActive(true);
		}
		mVipSprite.spriteName = ("vip" + ServiceManager.ServiceScene.GetMainRole().GetVip());
		mUserFightLabel.text = ServiceManager.ServiceScene.GetMainRole().GetUserPower() + "";
		var iconpath = ServiceManager.ServiceScene.GetMainRole().GetIconPath();
		mUserIcon.SetData(iconpath, Vector3.one);


		// Registered after all widgets are resolved, because each UIEventListener.Get call needs a
		// found object.
		RisEventListener();

		// Returning from PVE reopens the chapter panel, unless one of the three guide checks says
		// a new feature was just reached. Each flag is reset so the reopening happens once per
		// return.
		var fight = FightManager.GetInstance().GetPve();
		if (fight)
		{
			if (!CheckBabyHangupGuideOver() && !CheckBabyPVPGuideOver() && !CheckLabelGuideOver())
			{
				CarbonController.getInstance().InitUI();
				FightManager.GetInstance().SetPve(false);
			}

		}
		else if (FightManager.GetInstance().GetPvl())
		{
			CarbonLabelController.getInstance().InitUI();
			FightManager.GetInstance().SetPvL(false);
		}
		// The try flag is checked independently of the PVE and PVL branches, so the formation
		// panel can open alongside either one.
		if (FightManager.GetInstance().GetTry())
		{
			TeamFormationControllerNew.GetInstance().SetType(1);
			TeamFormationControllerNew.GetInstance().InitUI();
			FightManager.GetInstance().SetTry(false);
		}

		// Shows the current countdown and hands the timer callback to the controller; Destroy
		// clears it again with null.
		ShowOnlineAward();

		// Both blocks test this local copy, so clearing the static flag inside the first block
		// does not stop the second block from running on the same visit.
		var isfirst = MainCityController.isfirstToMain;
		Debug.LogError("getstep:" + UserGuideController.getInstance().GetStep());
		if (isfirst && UserGuideController.getInstance().GetStep() >= 9)
		{
			MainCityController.isfirstToMain = false;
			CSharpRoot.Instance.SendEvent("event_002");
			if (GameConfig.GetNoticeOn() == 1)
			{
				NoticeController.getInstance().InitUI();
			}
		}
		if (isfirst && UserGuideController.getInstance().CheckOver())
		{
			MainCityController.isfirstToMain = false;
			//新手礼包
			if (GameConfig.GetChargeSuit() == 1)
			{
				// Offers the last gift shop id in config, but only when the role's restricted-shop
				// list does not already hold that id as a string.
				var idlist = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
				var shoplist = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
				if (!shoplist.Contains(idlist[idlist.Count - 1].ToString()))
				{
					GiftShoppingController.getInstance().SetGiftShopTab(idlist[idlist.Count - 1]);
					GiftShoppingController.getInstance().InitUI();
				}
			}
		}

		#region baby功能

		// The suit gift entry is hidden only when all four charge settings are 0; any one enabled
		// keeps it.
		if (GameConfig.GetChargeNewUser() == 0 && GameConfig.GetChargeLucky() == 0 && GameConfig.GetChargeSuperSkill() == 0 && GameConfig.GetChargeSuit() == 0)
		{
			mSuitGift.transform.parent.gameObject.SetActive(false);

		}

		DrakesfightController.getInstance().InitMono();

		#endregion

		// Called with null because these methods ignore their argument; the same methods take an
		// object so they could serve as event handlers.
		CheckUnLockLabel(null);
		CheckHangupUnLock(null);
		CheckPVPLock(null);

		// May swap the novice pack entry in for the gem pack entry, then reports the login to the
		// platform SDK.
		FreshPack();
		RENBENEXGame.SendRoleData("Login");
	}

	/// <summary>
	/// Only ever shows the novice pack and hides the gem pack. Nothing here reverses this when the
	/// suit limit check later fails.
	/// </summary>
	void FreshPack()
	{
		if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
		{
			mNoviceBack.transform.parent.gameObject.SetActive(true);
			mBaoshi.transform.parent.gameObject.SetActive(false);
		}
	}

	#region guide

	/// <summary>
	/// True when progress has just reached the trial stage, element 0 at 2 with element 1 at least
	/// 3, or any later chapter. It is forced to false once the user guide is over, so after the
	/// guide it never blocks the PVE reopen.
	/// </summary>
	private bool CheckLabelGuideOver()
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 2 && pve[1] >= 3)
		{
			flag = true;
		}
		else if (pve[0] > 2)
		{
			flag = true;
		}
		if (UserGuideController.getInstance().CheckOver())
		{
			flag = false;
		}
		return flag;
	}

	/// <summary>
	/// Unlike CheckHangupUnLock, this matches only element 0 equal to 1 with element 1 at least 4,
	/// not later chapters. It is also false once the guide is over.
	/// </summary>
	private bool CheckBabyHangupGuideOver()
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 1 && pve[1] >= 4)
		{
			flag = true;
		}
		if (UserGuideController.getInstance().CheckOver())
		{
			flag = false;
		}
		return flag;
	}

	/// <summary>
	/// Matches only element 0 equal to 2 with element 1 at least 2, such as {2,5}; {3,0} gives
	/// false. It is also false once the guide is over.
	/// </summary>
	private bool CheckBabyPVPGuideOver()
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 2 && pve[1] >= 2)
		{
			flag = true;
		}
		if (UserGuideController.getInstance().CheckOver())
		{
			flag = false;
		}
		return flag;
	}

	/// <summary>
	/// Unlocked at {2,3} or any chapter above 2, so {2,2} stays locked and {3,0} unlocks. Unlocked
	/// icons are tinted white with the lock hidden; locked icons are black with the lock shown.
	/// </summary>
	private void CheckUnLockLabel(object args)
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 2 && pve[1] >= 3)
		{
			flag = true;
		}
		else if (pve[0] > 2)
		{
			flag = true;
		}
		if (flag)
		{
			mGameLabel.GetComponent<UISprite>().color = Color.white;
			mLabLock.gameObject.SetActive(false);
		}
		else
		{
			mGameLabel.GetComponent<UISprite>().color = Color.black;
			mLabLock.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Unlocks from {1,4} onward, or from any chapter above 1, matching the check in
	/// OnClickBabyHangup.
	/// </summary>
	private void CheckHangupUnLock(object args)
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 1 && pve[1] >= 4)
		{
			flag = true;
		}
		else if (pve[0] > 1)
		{
			flag = true;
		}
		if (flag)
		{
			mBabyHangup.GetComponent<UISprite>().color = Color.white;
			mBabyHangupLock.gameObject.SetActive(false);
		}
		else
		{
			mBabyHangup.GetComponent<UISprite>().color = Color.black;
			mBabyHangupLock.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Unlocks from {2,2} onward, or from any chapter above 2, matching the check in
	/// OnClickBabyPVP.
	/// </summary>
	private void CheckPVPLock(object args)
	{
		bool flag = false;
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		if (pve[0] == 2 && pve[1] >= 2)
		{
			flag = true;
		}
		else if (pve[0] > 2)
		{
			flag = true;
		}
		if (flag)
		{
			mBabyPVP.GetComponent<UISprite>().color = Color.white;
			mBabyPVPLock.gameObject.SetActive(false);
		}
		else
		{
			mBabyPVP.GetComponent<UISprite>().color = Color.black;
			mBabyPVPLock.gameObject.SetActive(true);
		}
	}

	#endregion

	//触发更改名字
	private void ChangeName(object go)
	{
		mUserNameLabel.text = ServiceManager.ServiceScene.GetMainRole().GetName();
	}

	private void OnRefreshPack(object go)
	{
		FreshPack();
	}

	/// <summary>
	/// Sets the label once at open; later updates arrive through OnlineTimerCallBack, which the
	/// controller invokes.
	/// </summary>
	private void ShowOnlineAward()
	{
		var time = OnlineAwardController.getInstance().GetTime();
		var txt = IHelp.GetTimeFormal(time);
		mOnlineLabel.text = txt;
		OnlineAwardController.getInstance().SetTimerCallBack(OnlineTimerCallBack);
	}

	private void OnlineTimerCallBack()
	{
		var time = OnlineAwardController.getInstance().GetTime();
		var txt = IHelp.GetTimeFormal(time);
		mOnlineLabel.text = txt;
	}

	/// <summary>
	/// The argument is a boxed hero config id and must unbox as int. A null argument leaves the
	/// portrait unchanged. The old texture is cleared before the new icon path is loaded.
	/// </summary>
	private void OnOccChange(object obj)
	{
		if (obj != null)
		{
			HeroData hd = ConfigManager.Instance.HeroConfigClass.GetHeroData((int)obj);
			string iconpath = hd.icon;
			mUserIcon.ClearData();
			mUserIcon.SetData(iconpath, Vector3.one);

			mUserIconBg.spriteName = LHelp.GetFrameSpriteNameByQuality(hd.quality);
		}
	}

	private void OnPowerChange(object obj)
	{
		mUserFightLabel.text = ServiceManager.ServiceScene.GetMainRole().GetUserPower() + "";
	}

	/// <summary>
	/// Same rule as InitUI: the badge is activated above level 0 and its sprite name always tracks
	/// the level.
	/// </summary>
	private void OnVipChange(object obj)
	{
		if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
		{
			mVipSprite.gameObject.SetActive(true);
		}
		mVipSprite.spriteName = ("vip" + ServiceManager.ServiceScene.GetMainRole().GetVip());
	}

	private void GetVipPower(GameObject go)
	{
		var ids = ConfigManager.Instance.HeroConfigClass.GetAllHeroId();
		for (int i = 0; i < ids.Count; i++)
		{
			ServiceManager.AddNPC(ids[i]);
		}
	}

	/// <summary>
	/// Each dispatcher listener here has a matching RemoveEventListener in RemoveListener, which
	/// Destroy calls. Without it the dispatcher would keep calling into this panel after it is
	/// gone.
	/// </summary>
	private void RisEventListener()
	{
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PowerChange", OnPowerChange);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_OccChange", OnOccChange);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_VipChange", OnVipChange);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_MainPropertyChange", GetMoney);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_MainCityRoleLoadOver", SetTarget);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_ChangeName", ChangeName);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_QuitGame", OnQuitGame);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_UserUserBuyGift", OnRefreshPack);

		// Click handlers replace any earlier onClick delegate on the same object, as the fields
		// are assigned with = rather than +=.
		UIEventListener.Get(mBtnFight).onClick = OnClickFight;
		UIEventListener.Get(mBackPack).onClick = OnClickKanpsack;
		UIEventListener.Get(mShop).onClick = OnClickShop;
		UIEventListener.Get(mAdjustments).onClick = OnClickAdjustmetns;
		UIEventListener.Get(mSignin).onClick = OnClickSignin;
		UIEventListener.Get(mGoldShop).onClick = OnClickGoldShop;
		UIEventListener.Get(mDiamondShop).onClick = OnClickDiamondShop;
		UIEventListener.Get(mVip).onClick = OnClickVip;
		UIEventListener.Get(mTasks).onClick = OnClickTasks;
		UIEventListener.Get(mOnline).onClick = OnClickOnline;
		UIEventListener.Get(mBabyGift).onClick = OnClickBabyGift;
		UIEventListener.Get(mFormation).onClick = OnClickFormation;
		UIEventListener.Get(mLottery).onClick = OnClickLottery;
		UIEventListener.Get(mCompose).onClick = OnClickCompose;
		UIEventListener.Get(mBabyHangup).onClick = OnClickBabyHangup;
		UIEventListener.Get(mBabyPVP).onClick = OnClickBabyPVP;
		UIEventListener.Get(mHeroClickLeft).onClick = ClickLeft;
		UIEventListener.Get(mHeroClickCenter).onClick = ClickCenter;
		UIEventListener.Get(mHeroClickRight).onClick = ClickRight;
		// The centre hero carries both a click handler and a press handler, so a press with no
		// swipe also counts as a centre click.
		UIEventListener.Get(mHeroClickCenter).onPress = OnPressCenter;
		UIEventListener.Get(mHeroHint).onClick = OnClickHint;
		UIEventListener.Get(mNoviceBack).onClick = OnClickNovicePack;
		UIEventListener.Get(mBaoshi).onClick = OnClickBaoshiPack;
		UIEventListener.Get(mSuitGift).onClick = OnClickSuitGift;
		UIEventListener.Get(mGameLabel).onClick = OnClickFightLabel;

		UIEventListener.Get(mExchange).onClick = OnClickExchange;
		UIEventListener.Get(mSheQu).onClick = OnClickSheQu;
		UIEventListener.Get(mKeFu).onClick = OnClickKeFu;
	}

	private void RemoveListener()
	{
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PowerChange", OnPowerChange);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_VipChange", OnVipChange);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_OccChange", OnOccChange);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainPropertyChange", GetMoney);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_MainCityRoleLoadOver", SetTarget);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_QuitGame", OnQuitGame);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ChangeName", ChangeName);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_UserUserBuyGift", OnRefreshPack);
		UIEventListener.Get(mBtnFight).onClick = null;
		UIEventListener.Get(mBackPack.gameObject).onClick = null;
		UIEventListener.Get(mShop.gameObject).onClick = null;
		UIEventListener.Get(mAdjustments.gameObject).onClick = null;
		UIEventListener.Get(mSignin).onClick = null;
		UIEventListener.Get(mGoldShop).onClick = null;
		UIEventListener.Get(mDiamondShop).onClick = null;
		UIEventListener.Get(mVip).onClick = null;
		UIEventListener.Get(mTasks).onClick = null;
		UIEventListener.Get(mOnline).onClick = null;
		UIEventListener.Get(mBabyGift).onClick = null;

		UIEventListener.Get(mFormation).onClick = null;
		UIEventListener.Get(mLottery).onClick = null;
		UIEventListener.Get(mCompose).onClick = null;
		UIEventListener.Get(mBabyHangup).onClick = null;
		UIEventListener.Get(mBabyPVP).onClick = null;
		UIEventListener.Get(mHeroClickLeft).onClick = null;
		UIEventListener.Get(mHeroClickCenter).onClick = null;
		UIEventListener.Get(mHeroClickRight).onClick = null;
		UIEventListener.Get(mHeroClickCenter).onDrag = null;
		UIEventListener.Get(mHeroHint).onClick = null;
		UIEventListener.Get(mNoviceBack).onClick = null;
		UIEventListener.Get(mBaoshi).onClick = null;
		UIEventListener.Get(mSuitGift).onClick = null;
		UIEventListener.Get(mGameLabel).onClick = null;
		UIEventListener.Get(mExchange).onClick = null;
		UIEventListener.Get(mSheQu).onClick = null;
		UIEventListener.Get(mKeFu).onClick = null;
	}

	/// <summary>
	/// When the super charge setting is 1, the quit event opens the end novice package panel
	/// instead of calling the SDK exit.
	/// </summary>
	private void OnQuitGame(object obj)
	{
		if (GameConfig.GetChargeSuper() == 1)
		{
			EndNovicePackageController.getInstance().InitUI();

		}
		else
		{
			CSharpRoot.Instance.SdkExit();
		}
	}

	private void GetMoney(object ary)
	{
		var coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		mCoinLabel.text = IHelp.GetNumFormat(coin);
		var gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		mGoldLabel.text = IHelp.GetNumFormat(gold);
	}

	/// <summary>
	/// The fight button does nothing at guide step 2. Otherwise the click effect plays and the
	/// panel opens 0.2 seconds later.
	/// </summary>
	private void OnClickFight(GameObject go)
	{
		if (UserGuideController.getInstance().GetStep() == 2)
		{
			return;
		}
		mClickPs.Play();
		CSharpEnumerator.Instance.YieldReturn(0.2f, DelayOpenFight);
	}
	private void DelayOpenFight()
	{
		// Guards against the panel being destroyed during the 0.2 second delay.
		if (transform == null)
		{
			return;
		}
		CarbonController.getInstance().InitUI();
		CSharpRoot.Instance.SendEvent("event_022");
	}
	private void OnClickKanpsack(GameObject go)
	{
		BackpackController.getInstance().InitUi();
	}

	private void OnClickShop(GameObject go)
	{
		ShopController.getInstance().Setflay(1);
		ShopController.getInstance().InitUI();
	}

	private void OnClickAdjustmetns(GameObject go)
	{
		AdjustmentsController.getInstance().InitUi();
	}

	private void OnClickSignin(GameObject go)
	{
		SigninController.getInstance().InitUI();
	}

	private void OnClickGoldShop(GameObject go)
	{
		GoldShopController.getInstance().InitUi();
		CSharpRoot.Instance.SendEvent("event_019");
	}

	private void OnClickDiamondShop(GameObject go)
	{
		DiamondShopController.getInstance().InitUi();
		CSharpRoot.Instance.SendEvent("event_020");
	}

	private void OnClickVip(GameObject go)
	{
		VipController.getInstance().InitUI();
	}

	private void OnClickTasks(GameObject go)
	{
		TasksController.getInstance().InitUi();
	}

	/// <summary>
	/// A remaining time of 0 or less means the award can be claimed, so the award panel opens.
	/// Otherwise the charge settings choose a shop: coin type 1 opens the non-diamond shop with
	/// type 2, and type 2 opens the gold shop. Any other type does nothing.
	/// </summary>
	private void OnClickOnline(GameObject go)
	{
		var time = OnlineAwardController.getInstance().GetTime();
		if (time <= 0)
		{
			OnlineAwardController.getInstance().InitUI();
		}
		else
		{
			if (GameConfig.GetChargeCoinOnline() == 0)
			{
				return;
			}
			if (GameConfig.GetChargeCoinType() == 1)
			{
				NotDiamondshopController.getInstance().SetType(2);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if (GameConfig.GetChargeCoinType() == 2)
			{
				GoldShopController.getInstance().InitUi();
			}
		}
	}

	private void OnClickBabyGift(GameObject go)
	{
		// Opens the gift panel only when the role passes its baby gift check; otherwise it shows
		// the localized "suitgift_limit" hint.
		if (ServiceManager.ServiceScene.GetMainRole().CheckBabyGift())
		{
			BabyGiftController.getInstance().InitUI();
		}
		else
		{
			var str = TextItemManager.getInstance().GetText("suitgift_limit");
			MsgHintController.getInstance().Hint(str);
		}
	}

	private void OnClickFormation(GameObject go)
	{
		TeamFormationControllerNew.GetInstance().SetType(1);
		TeamFormationControllerNew.GetInstance().InitUI();
	}

	private void OnClickLottery(GameObject go)
	{
		LotteryController.getInstance().InitUI();
	}

	private void OnClickCompose(GameObject go)
	{
		ComposeController.getInstance().InitUI();
	}

	private void OnClickBabyHangup(GameObject go)
	{
		// Unlocked when element 0 exceeds 1, or equals 1 with element 1 at least 4; {1,3} shows
		// the unlock hint instead.
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		var unlock = false;
		if (pve[0] > 1)
		{
			unlock = true;
		}
		else if (pve[0] == 1 && pve[1] >= 4)
		{
			unlock = true;
		}
		if (unlock)
		{
			BabyHangupController.GetInstance().InitUI();
		}
		else
		{
			var str = TextItemManager.getInstance().GetText("guidelab_unlockhangup");
			MsgHintController.getInstance().Hint(str);
		}
	}

	private void OnClickBabyPVP(GameObject go)
	{
		// Unlocked when element 0 exceeds 2, or equals 2 with element 1 at least 2.
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		var unlock = false;
		if (pve[0] > 2)
		{
			unlock = true;
		}
		else if (pve[0] == 2 && pve[1] >= 2)
		{
			unlock = true;
		}
		if (unlock)
		{
			DrakesfightController.getInstance().InitUi();
		}
		else
		{
			var str = TextItemManager.getInstance().GetText("guidelab_unlockpvp");
			MsgHintController.getInstance().Hint(str);
		}
	}

	private void OnClickNovicePack(GameObject go)
	{
		if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
		{
			SuitgiftbagController.getInstance().InitUI();
		}
		else
		{
			var str = TextItemManager.getInstance().GetText("suitgift_limit");
			MsgHintController.getInstance().Hint(str);
		}

	}

	private void OnClickBaoshiPack(GameObject go)
	{
		GiftShoppingController.getInstance().SetGiftShopTab(1010);
		GiftShoppingController.getInstance().InitUI();
	}
	private void OnClickSuitGift(GameObject go)
	{
		// Uses the first configured gift shop id, while the first-visit offer in InitUI uses the
		// last.
		var idlist = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
		GiftShoppingController.getInstance().SetGiftShopTab(idlist[0]);
		GiftShoppingController.getInstance().InitUI();
	}

	private void OnClickExchange(GameObject go)
	{
		RENBENEXGame.ExchangeCDKEY();
	}

	private void OnClickSheQu(GameObject go)
	{
		RENBENEXGame.StartBBSActivity();
	}

	private void OnClickKeFu(GameObject go)
	{
		RENBENEXGame.GetCustomerService();
	}

	private void OnClickFightLabel(GameObject go)
	{
		var pve = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
		//试炼战斗开启
		var unlock = false;
		// Same threshold as CheckUnLockLabel: chapter above 2, or chapter 2 with section 3 or
		// more, opens the trial panel and sends its event.
		if (pve[0] > 2)
		{
			unlock = true;
		}
		else if (pve[0] == 2 && pve[1] >= 3)
		{
			unlock = true;
		}
		if (unlock)
		{
			CarbonLabelController.getInstance().InitUI();
			CSharpRoot.Instance.SendEvent("event_021");
		}
		else
		{
			var str = TextItemManager.getInstance().GetText("guidelab_unlockhint");
			MsgHintController.getInstance().Hint(str);
		}
	}

	#region 英雄旋转

	/// <summary>
	/// Runs when the scene heroes finish loading. It resets the carousel to slot 0 with identity
	/// rotation so the index matches the scene, and re-reads the hero map.
	/// </summary>
	public void SetTarget(object go)
	{
		index = 0;
		mTarget = GameObjectTool.Find("Scene/center/center");

		mTarget.transform.localRotation = Quaternion.identity;

		mRoles = MainCityController.getInstance().GetHeros();
		mHeroHint.gameObject.SetActive(false);
	}

	private void ClickLeft(GameObject go)
	{
		if (isChange)
		{
			return;
		}
		isChange = true;
		// Steps one slot left with wrap-around, so from slot 0 the target becomes slot 2.
		var left = index;
		if (left == 0)
		{
			left = 2;
		}
		else
		{
			left--;
		}
		GetHeroClick(left);
	}

	private void ClickRight(GameObject go)
	{
		if (isChange)
		{
			return;
		}
		isChange = true;
		// Steps one slot right with wrap-around, so from slot 2 the target becomes slot 0.
		var right = index;
		if (right == 2)
		{
			right = 0;
		}
		else
		{
			right++;
		}

		GetHeroClick(right);
	}

	private void ClickCenter(GameObject go)
	{
		if (isChange)
		{
			return;
		}
		isChange = true;
		GetHeroClick(index);
	}

	/// <summary>
	/// On release the horizontal offset is start minus end in screen pixels. Start x 500 and end x
	/// 350 give 150, which is over 100, so the carousel moves right; movements within 100 pixels do
	/// nothing here.
	/// </summary>
	private void OnPressCenter(GameObject go, bool flag)
	{
		if (flag)
		{
			mDragStart = Input.mousePosition;
		}
		else
		{
			mDragOver = Input.mousePosition;
			var dis = mDragStart - mDragOver;
			if (dis.x > 100)
			{
				//右移
				ClickRight(null);
			}
			else if (dis.x < -100)
			{
				//左移
				ClickLeft(null);
			}
		}
	}

	/// <summary>
	/// Opens the formation panel when any hero is not yet in formation. Otherwise it opens gift
	/// shop tab 1029 if the role's check on "1029" with count 1 passes, or else the shop with flag
	/// 2.
	/// </summary>
	private void OnClickHint(GameObject go)
	{
		var count = ServiceManager.ServiceScene.GetMainRole().GetUnFormationNpc().Count;
		if (count > 0)
		{
			OnClickFormation(null);
		}
		else
		{
			if (ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1029", 1))
			{
				GiftShoppingController.getInstance().SetGiftShopTab(1029);
				GiftShoppingController.getInstance().InitUI();
			}
			else
			{
				ShopController.getInstance().Setflay(2);
				ShopController.getInstance().InitUI();
			}

		}
	}

	/// <summary>
	/// A pos equal to index acts on the hero in front without turning: the hero plays its pose, or
	/// the hint shows when its object name contains "left". Any other pos starts a 1 second turn
	/// toward that slot.
	/// </summary>
	private void GetHeroClick(int pos)
	{
		var clickPos = pos;
		mHeroHint.SetActive(false);
		//点击中间
		if (clickPos == index)
		{
			// Skips starting the pose when the hero is already posing, so repeated taps do not
			// restart it.
			if (!mRoles[clickPos].name.Contains("left"))
			{
				var tpose = mRoles[clickPos].GetComponent<TeamRolePose>();
				//已经开始召唤
				if (!tpose.GetPlayPosing())
				{
					tpose.PlayPose();
				}
			}
			else
			{
				mHeroHint.SetActive(true);
			}
			isChange = false;
		}
		else
		{
			// Every move one slot right adds 120 degrees of Y and every move one slot left
			// subtracts 120. From index 0, clicking slot 1 gives +120 and slot 2 gives -120; from
			// index 2, slot 0 gives +120.
			if (index == 0)
			{
				if (clickPos == 1)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y += 120;
				}
				else if (clickPos == 2)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y -= 120;

				}
			}
			else if (index == 1)
			{
				if (clickPos == 0)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y -= 120;
				}
				else if (clickPos == 2)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y += 120;
				}
			}
			else if (index == 2)
			{
				if (clickPos == 0)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y += 120;
				}
				else if (clickPos == 1)
				{
					mTargetRotation = mTarget.transform.localRotation.eulerAngles;
					mTargetRotation.y -= 120;
				}
			}
			// Turns on the click sound for the duration of the turn; Resume turns it off again.
			mHeroClickCenter.GetComponent<UIPlaySound>().enabled = true;
			iTween.RotateTo(mTarget, iTween.Hash("rotation", mTargetRotation, "time", 1f, "easetype", "linear"));
			// The index is updated immediately, before the tween finishes, so MainCityController
			// sees the new slot at once.
			index = clickPos;
			MainCityController.getInstance().SetIndex(index);
			// Waits 1.2 seconds, longer than the 1 second tween, so Resume acts only after the
			// carousel has stopped.
			CSharpEnumerator.Instance.YieldReturn(1.2f, Resume);
		}
	}

	private void Resume()
	{
		// Returns early when the panel is gone or the hero map is empty, and in that case isChange
		// stays set.
		if (transform == null || mRoles.Count == 0)
		{
			return;
		}
		isChange = false;
		mHeroClickCenter.GetComponent<UIPlaySound>().enabled = false;
		if (!mRoles[index].name.Contains("left"))
		{
			var tpose = mRoles[index].GetComponent<TeamRolePose>();
			//已经开始召唤
			if (!tpose.GetPlayPosing())
			{
				tpose.PlayPose();
			}
		}
		else
		{
			mHeroHint.SetActive(true);
		}
	}
	#endregion


	/// <summary>
	/// Creates and registers the helper once, reusing it on later calls. Each call collects Level1,
	/// Level2 and Level3 under the centre content in that order and passes them with the heroes to
	/// the helper's Init.
	/// </summary>
	public void ShowLevel(List<Transform> heros)
	{
		if (mMainCityMono == null)
		{
			mMainCityMono = new MainCityMono();
			mMainCityMono.ClassName = "MainCityMono";
			SceneScriptManager.Reg(mMainCityMono);
		}
		var teamLevel = new List<Transform>();
		for (int i = 1; i < 4; i++)
		{
			var team = transform.FindChild("content/CC/content/Level" + i);
			teamLevel.Add(team);
		}
		mMainCityMono.Init(teamLevel, heros);
	}

	/// <summary>
	/// Unregisters the level helper and the PVP mono, then removes listeners before fields are
	/// cleared. RemoveListener still reads those fields, so it must run first.
	/// </summary>
	public override void Destroy()
	{
		if (mMainCityMono != null)
		{
			SceneScriptManager.UnReg(mMainCityMono);
			mMainCityMono = null;
		}
		DrakesfightController.getInstance().DestroyMono();
		RemoveListener();
		mBackPack = null;
		mShop = null;
		mAdjustments = null;
		mSignin = null;
		mGoldShop = null;
		mDiamondShop = null;
		mVip = null;
		mTasks = null;

		mBtnFight = null;

		mFormation = null;
		mLottery = null;
		mCompose = null;

		mCoinLabel = null;
		mGoldLabel = null;
		mUserNameLabel = null;
		mVipSprite = null;
		mUserFightLabel = null;
		mUserIcon = null;
		mSuitGift = null;
		// Clears the online timer callback so the controller no longer writes to this panel's
		// label after it is destroyed.
		OnlineAwardController.getInstance().SetTimerCallBack(null);
		base.Destroy();
	}
}
