/*
 * Drives one hero card. It fills the nature tag, portrait, quality background, name, star row and
 * six-digit power display from an NpcObject, and animates level-ups and star-ups. Level-ups arrive
 * either as the Event_HeroLevelUp event carrying a hero id or as a pay result for "Hero_Max";
 * star-ups arrive as pay results for "Hero_Evo4" or "Hero_Evo5". Each one plays an effect and
 * schedules timed callbacks through CSharpEnumerator, and isStarUp blocks level-ups from the
 * moment the star-up dialog confirms until the star-up finishes. Cards are created through
 * CreatHeroCard so that Init runs and listeners are registered; OnDestroy removes them.
 */
using UnityEngine;

public class HeroCardData : ICard 
{
	public const string Event_HeroLevelUp = "Event_HeroLevelUp";
	
	/// <summary>
	/// Delay after a level-up effect starts before the card's power is refreshed; the effect then
	/// stays visible Level_Up_Behind_Time longer.
	/// </summary>
	private const float Level_Up_Front_Time = 0.9f;
	private const float Level_Up_Behind_Time = 0.3f;

	/// <summary>
	/// Delay after a star-up effect starts before StarUpOverCallBack refreshes the card.
	/// </summary>
	private const float Star_Up_Front_Time = 1.1f;
	private const float Star_Up_Behind_Time = 1.9f;
	
	protected NpcObject mData;
	
	//等级升级状态
	private bool isLevelUp = false;
	//星级升级状态
	private bool isStarUp = false;
	//升级特效
	private GameObject mLevelUpEffect;
	//升星特效
	private GameObject mStarUpEffect;

	public HeroCardData(Transform mTran, NpcObject data) : base(mTran)
	{
		mData = data;
	}

	public NpcObject CardData
	{
		get {return mData;}
	}

	/// <summary>
	/// Init must run after construction, because it reads mData and hooks up the events.
	/// </summary>
	public static HeroCardData CreatHeroCard(Transform mTran, NpcObject data)
	{
		HeroCardData cell = new HeroCardData(mTran, data);
		cell.Init();

		return cell;
	}

	protected override void Init()
	{
		base.Init();

		preLevel = mData.level;
		SetsHeroCardUI();
		RisEventListener();
		
		Debug.Log("init");
	}

	private void SetsHeroCardUI()
	{
		SetHeroNatural();
		SetHeroCardPic();
		SetHeroCardBgQuilty();
		SetHeroCardName();
		SetHeroCardPower();
		SetHeroCardStars();

		SetHeroCardEffect();
	}

	/// <summary>
	/// Refreshes only the name, stars and background; power and portrait are left as they are.
	/// </summary>
	public override void FrushCardData()
	{
		SetHeroCardName();
		SetHeroCardStars();
		SetHeroCardBgQuilty();
	}

	/// <summary>
	/// Swaps the hero shown on a card that already exists. The listeners stay registered from Init,
	/// so they are not added a second time.
	/// </summary>
	public override void SetNewCardData(object data)
	{
		mData = (NpcObject)data;
		preLevel = mData.level;
		SetsHeroCardUI();
		
		Debug.Log("reset");
	}

	public override void OnDestroy ()
	{
		RemoveListener();
		
		mLevelUpEffect = null;
		mStarUpEffect = null;

		mData = null;

		base.OnDestroy();
	}

	//注册事件
	private void RisEventListener()
	{
		IClientEventManager.ClientDispatcher.AddEventListener(Event_HeroLevelUp, LevelUpCallBack);
		IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", PayCallBack);
	}

	//解除事件
	private void RemoveListener()
	{
		IClientEventManager.ClientDispatcher.RemoveEventListener(Event_HeroLevelUp, LevelUpCallBack);
		IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", PayCallBack);
	}

	private void SetHeroCardEffect()
	{
		// Looked up again on every SetsHeroCardUI call, so new card data still gets valid effect
		// references.
		mLevelUpEffect = mRoot.FindChild("levelupeffect").gameObject;
		mStarUpEffect = mRoot.FindChild("starupeffect").gameObject;
	}

	private void SetHeroNatural()
	{
		// A natural of 0 hides the tag entirely.
		if(mData.GetHeroData().natural != 0)
		{
			mRoot.FindChild("tag").gameObject.SetActive(true);
			mRoot.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName(mData.GetHeroData().natural);
		}
		else
		{
			mRoot.FindChild("tag").gameObject.SetActive(false);
		}
	}
	
	private void SetHeroCardPic()
	{
		AsynTexture sp = mRoot.FindChild("pic").GetComponent<AsynTexture>();
		if(sp == null)
		{
			return;
		}
		sp.ClearData();
		sp.SetData(mData.GetHeroData().modelicon, Vector3.one);
	}
	
	private void SetHeroCardName()
	{
		UILabel name = mRoot.FindChild("name").GetComponent<UILabel>();
		if(name == null)
		{
			return;
		}
		
		name.text = mData.GetHeroData().name;
	}
	
	private void SetHeroCardStars()
	{
		Transform stars = mRoot.FindChild("stars");
		if(stars == null)
		{
			return;
		}
		
		// Stars follow the hero's quality: children named "1" through childCount are shown up to
		// that value. With quality 3 and five children, 1–3 are on and 4–5 are off.
		int num = mData.GetHeroData().quality;
		for(int i = 1; i <= stars.childCount; i ++)
		{
			if(num >= i)
			{
				stars.FindChild(i.ToString()).gameObject.SetActive(true);
			}
			else
			{
				stars.FindChild(i.ToString()).gameObject.SetActive(false);
			}
		}
	}
	
	public void SetHeroCardPower()
	{
		Transform power = mRoot.FindChild("power");
		Transform powerNum = power != null ? power.FindChild("num") : null;
		if(power == null || powerNum == null)
		{
			return;
		}
		
		// Index 0 holds the highest-order digit sprite, named "5", and index 5 the lowest, named
		// "0".
		UISprite[] nums = new UISprite[6]{powerNum.FindChild("5").GetComponent<UISprite>(),
			powerNum.FindChild("4").GetComponent<UISprite>(),
			powerNum.FindChild("3").GetComponent<UISprite>(),
			powerNum.FindChild("2").GetComponent<UISprite>(),
			powerNum.FindChild("1").GetComponent<UISprite>(),
			powerNum.FindChild("0").GetComponent<UISprite>()};

		int attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(mData);
		int hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(mData);

		int num = LHelp.GetHeroPower(attack, hp);
		
		// Shifts the digit row left 17 units for each unused leading slot. Power 1234 has 4
		// digits, so len is 2 and x becomes -34.
		int len = nums.Length - num.ToString().Length;
		Vector3 pos = powerNum.localPosition;
		pos.x = -len * 17;
		powerNum.localPosition = pos;

		LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum( num), nums);
	}
	
	private void SetHeroCardBgQuilty()
	{
		Transform item = mRoot.FindChild("bg");

		if(!item)
		{
			return;
		}
		
		int quality = mData.GetHeroData().quality;
		
		item.FindChild("top/l").GetComponent<UISprite>().spriteName = LHelp.GetQualityTopSpriteName(quality);
		item.FindChild("top/r").GetComponent<UISprite>().spriteName = LHelp.GetQualityTopSpriteName(quality);
		
		item.FindChild("btm/l").GetComponent<UISprite>().spriteName = LHelp.GetQualityBtmSpriteName(quality);
		item.FindChild("btm/r").GetComponent<UISprite>().spriteName = LHelp.GetQualityBtmSpriteName(quality);
		
		item.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(quality);
	}

	//升级回调
	private void LevelUpCallBack(object obj)
	{
		// Every card receives this event, so the hero id in the payload picks the one card to
		// animate.
		int heroId = (int)obj;
		if(heroId == mData.id)
		{
			Debug.Log("in level call back");
			PlayLevelUpEffect();
			CheckLevelGift(1, mData.level);
			CSharpEnumerator.Instance.YieldReturn(Level_Up_Front_Time, LevelUpOverCallBack);
		}
	}

	//支付结果回调
	private void PayCallBack(object obj)
	{
		// Pay results reach every registered card; the product id in the payload decides which
		// upgrade is applied to this card's hero.
		string pid = (string)obj;
		if(IAPPropID.IDContrains("Hero_Max", pid))
		{
			ServiceManager.ServiceScene.GetMainRole().SetHeroSuperLevelUp(mData);
			PlayLevelUpEffect();
			CheckLevelGift(1, mData.level);
			CSharpEnumerator.Instance.YieldReturn(Level_Up_Front_Time, LevelUpOverCallBack);
		}

		if(IAPPropID.IDContrains("Hero_Evo4", pid) || IAPPropID.IDContrains("Hero_Evo5", pid))
		{
			ServiceManager.ServiceScene.GetMainRole().SetHeroStarUp(mData);
			PlayStarUpEffect();
			CSharpEnumerator.Instance.YieldReturn(Star_Up_Front_Time, StarUpOverCallBack);
			Debug.Log("升星成功");
		}
	}

	/// <summary>
	/// Returns true only when the paid level-up was applied. The first call made while mIsShow is
	/// set, outside the level guide and with GetChargeMaxHero() equal to 1, opens the max-upgrade
	/// offer instead and clears mIsShow so the offer appears once.
	/// </summary>
	public bool HeroLevelUpEvent()
	{
		if(mIsShow && !UserGuideController.getInstance().isLevelGuide() && GameConfig.GetChargeMaxHero() == 1)
		{
			SuperHeroLevelUpEventOne();
			mIsShow = false;
			return false;
		}

		// A star-up in progress blocks levelling until StarUpOverCallBack clears isStarUp.
		if(!isStarUp && PayUpgradeCost(1, mData.level))
		{
			ServiceManager.ServiceScene.GetMainRole().SetHeroLevelUp(mData);
			return true;
		}

		return false;
	}

	public void SuperHeroLevelUpEventOne()
	{
		if(isStarUp)
		{
			return;
		}

		// The dialog calls SuperHeroLevelUpEventTwo on confirm; the purchase result later arrives
		// through PayCallBack.
		MaxUpgradeController.getInstance().SetNpcdata(1, mData, SuperHeroLevelUpEventTwo);
		MaxUpgradeController.getInstance().InitUI();
	}

	private void SuperHeroLevelUpEventTwo()
	{
		DXIGame.Pay("Hero_Max");
		CSharpRoot.Instance.SendEvent("event_006");
	}

	public void HeroStarUpEventOne()
	{
		UpStarController.getInstance().SetNpcdata(1, mData, HeroStarUpEventTwo);
		UpStarController.getInstance().InitUI();
	}

	/// <summary>
	/// Set when the star-up dialog confirms. It stays true until StarUpOverCallBack, blocking
	/// level-ups in between.
	/// </summary>
	public void HeroStarUpEventTwo()
	{
		isStarUp = true;
	}

	protected override void LevelUpOverCallBack()
	{
		base.LevelUpOverCallBack();
		SetHeroCardPower();
		// Power is refreshed partway through the level-up effect, and the effect is switched off
		// 0.3 s later.
		CSharpEnumerator.Instance.YieldReturn(Level_Up_Behind_Time, StopLevelUpEffect);
	}

	protected override void StarUpOverCallBack()
	{
		base.StarUpOverCallBack();
		SetHeroCardPower();
		FrushCardData();
		isStarUp = false;
	}

	/// <summary>
	/// If an earlier level-up effect is still showing, it is stopped and the power refreshed at
	/// once so that earlier result still shows. Turning the effect off and then on restarts it.
	/// </summary>
	private void PlayLevelUpEffect()
	{
		if(isLevelUp)
		{
			StopLevelUpEffect();
			SetHeroCardPower();
		}

		if(mLevelUpEffect.activeSelf)
		{
			mLevelUpEffect.SetActive(false);
		}
		
		isLevelUp = true;
		mLevelUpEffect.SetActive(true);
	}

	private void PlayStarUpEffect()
	{
		// A star-up likewise cuts short a running level-up effect before its own effect starts.
		if(isLevelUp)
		{
			StopLevelUpEffect();
			SetHeroCardPower();
		}

		if(mStarUpEffect.activeSelf)
		{
			mStarUpEffect.SetActive(false);
		}
		
		mStarUpEffect.SetActive(true);
	}

	private void StopLevelUpEffect()
	{
		isLevelUp = false;
		mLevelUpEffect.SetActive(false);
	}
}
