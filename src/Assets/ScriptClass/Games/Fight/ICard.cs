/*
 * Holds the card's root transform and two optional completion callbacks that subclasses fire
 * through LevelUpOverCallBack and StarUpOverCallBack; OnDestroy drops all three references.
 * PayUpgradeCost checks coin and then diamonds against the upgrade_conf row for the current level
 * before deducting anything, and CheckLevelGift walks every level gained since preLevel.
 */
using UnityEngine;

/// <summary>
/// 成长界面左侧的卡牌（英雄卡HeroCardData、装备卡ItemCardData）的基类：
/// 卡牌节点、升级消耗、升级礼包检测和升级/升星结束的回调
/// </summary>
public class ICard
{
	//卡牌的根节点
	protected Transform mRoot;
	//第一次点击升级时是否先弹出一键满级
	protected bool mIsShow;
	//上次检测升级礼包时的等级
	protected int preLevel;

	private VoidDelegate mLevelUpCallBack;
	private VoidDelegate mStarUpCallBack;

	public ICard(Transform root)
	{
		mRoot = root;
	}

	protected virtual void Init()
	{
		// Only mIsShow is reset here; preLevel starts at 0 unless a subclass assigns it.
		mIsShow = true;
	}

	//刷新卡牌显示
	public virtual void FrushCardData()
	{

	}

	//换一个卡牌数据
	public virtual void SetNewCardData(object data)
	{

	}

	public virtual void OnDestroy()
	{
		mLevelUpCallBack = null;
		mStarUpCallBack = null;
		mRoot = null;
	}

	//升级特效播放完后通知界面
	public void SetLevelUpCallBack(VoidDelegate callBack)
	{
		mLevelUpCallBack = callBack;
	}

	//升星特效播放完后通知界面
	public void SetStarUpCallBack(VoidDelegate callBack)
	{
		mStarUpCallBack = callBack;
	}

	protected virtual void LevelUpOverCallBack()
	{
		// The callback may never have been set, or OnDestroy may have cleared it.
		if(mLevelUpCallBack != null)
		{
			mLevelUpCallBack();
		}
	}

	protected virtual void StarUpOverCallBack()
	{
		if(mStarUpCallBack != null)
		{
			mStarUpCallBack();
		}
	}

	/// <summary>
	/// 扣除升一级的消耗（upgrade_conf），金币或钻石不够时提示并打开商店
	/// </summary>
	/// <param name="type">UpGradType：1英雄，2装备</param>
	/// <param name="level">当前等级</param>
	/// <returns>是否扣除成功</returns>
	protected bool PayUpgradeCost(int type, int level)
	{
		UpGradeData cost = ConfigManager.Instance.GameConfigClass.GetUpdateCost(type, level);
		if(cost == null)
		{
			Debug.LogError("Error! UpGrade Cost is Null , Level :" + level);
			return false;
		}

		RoleObject role = ServiceManager.ServiceScene.GetMainRole();
		if(cost.coin > role.GetCoin())
		{
			MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("notenoughgold"));
			// GameConfig.GetChargeCoinType returns 1, so the coin popup with type 2 opens and
			// GoldShopController is reached only for 2.
			if(GameConfig.GetChargeCoinType() == 1)
			{
				NotDiamondshopController.getInstance().SetType(2);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if(GameConfig.GetChargeCoinType() == 2)
			{
				GoldShopController.getInstance().InitUi();
			}
			return false;
		}

		if(cost.gold > role.GetGold())
		{
			MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("notenoughdiamond"));
			if(GameConfig.GetChargeDiamondType() == 1)
			{
				NotDiamondshopController.getInstance().SetType(1);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if(GameConfig.GetChargeDiamondType() == 2)
			{
				DiamondShopController.getInstance().InitUi();
			}
			return false;
		}

		// Reached only after both checks pass, so a shortfall never leaves one currency spent
		// without the other; zero costs skip the calls.
		if(cost.coin > 0)
		{
			role.AddCoin(-cost.coin);
		}
		if(cost.gold > 0)
		{
			role.AddGold(-cost.gold);
		}
		return true;
	}

	/// <summary>
	/// 检测从上次的等级到新等级之间的升级礼包（upgrade_conf的tag）
	/// </summary>
	/// <param name="type">UpGradType：1英雄，2装备</param>
	/// <param name="level">新等级</param>
	protected void CheckLevelGift(int type, int level)
	{
		// Example: preLevel 3 and level 6 check rows 4, 5 and 6, skipping missing rows; if level
		// is not above preLevel the loop runs zero times but preLevel still becomes level.
		for(int i = preLevel + 1; i <= level; i++)
		{
			UpGradeData data = ConfigManager.Instance.GameConfigClass.GetUpdateCost(type, i);
			if(data == null)
			{
				continue;
			}
			data.upgradeEvent.CheckLevelGift(type);
		}
		preLevel = level;
	}
}
