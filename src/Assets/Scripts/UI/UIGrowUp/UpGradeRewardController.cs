/*
 * Keeps a lazily created, single shared queue of upgrade gifts and reopens the gift screen while
 * gifts remain. SetOpentype appends a gift unless it is type 2 and a type-2 gift is already
 * queued. GetUpGradeEvent takes gifts from the front. CloseRewardUI closes the screen and, if more
 * gifts wait, calls InitUI again after 0.3 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 显示领取新手礼包界面
/// </summary>
public class UpGradeRewardController : IController
{
	private UpGradeRewardController()
	{
		mGifts = new List<UpGradeEventData>();
	}
	private static UpGradeRewardController _self = null;
	public static UpGradeRewardController getInstance()
	{
		if (_self == null)
		{
			_self = new UpGradeRewardController();
		}
		
		return _self;
	}
	
	public override int GetAnchor()
	{
		return 4;
	}
	
	//为true则该界面会放入singleUI的栈中
	public override bool GetPop()
	{
		return true;
	}

	public override int GetPopEffect()
	{
		return 1;
	}

	public override UnityEngine.Vector3 GetOffset()
	{
		return Vector3.zero;
	}
	public override string GetUIPath()
	{
		return "force/ui/growupui/upgradereward";
	}
	
	public void InitUI()
	{
		if (GetUIInited) 
		{
			return;
		}
		UIUpGradeReward ui = new UIUpGradeReward();
		base.InitUI(ui);
	}

	
	List<UpGradeEventData> mGifts;//存储当前界面展示的礼品：卡牌礼品最多只能有一份
	//玩家领取新手礼包界面: 设置显示礼包类型，等级，id
	public void SetOpentype(UpGradeEventData giftdata)
	{
		// The check returns true when the gift may be added.
		if (CheckGiftAlreadyHave(giftdata))
		{
			mGifts.Add(giftdata);
		}
	}

	bool CheckGiftAlreadyHave(UpGradeEventData giftdata)
	{
		// For example, if the queue already holds one type-2 gift, a second type-2 gift is
		// dropped, while a gift of any other type is still added.
		if (giftdata.GetGiftType == 2)
		{
			for (int i = 0; i < mGifts.Count; i++)
			{
				if (mGifts[i].GetGiftType == 2)
				{
					return false;
				}
			}
		}
		return true;
	}
public UpGradeEventData GetUpGradeEvent()
	{
		if (mGifts.Count > 0)
		{
			UpGradeEventData giftdata = mGifts[0];
			// Removing the front entry keeps gifts in arrival order, and an empty queue gives
			// null.
			mGifts.RemoveAt(0);
			return giftdata;
		}
		return null;
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
	}
	/// <summary>
	/// 关闭UI之后 判断其它礼品已经展示
	/// </summary>
	public void CloseRewardUI()
	{
		UIManager.CloseUI("force/ui/growupui/upgradereward");
		if (mGifts.Count > 0)
		{
			// InitUI returns early while the screen is still marked as set up.
			CSharpEnumerator.Instance.YieldReturn(0.3f, new VoidDelegate(InitUI));
		}
	}
}


public class Openmode
{
	public int mType;
	public int mlevel;
	public int id;
}
