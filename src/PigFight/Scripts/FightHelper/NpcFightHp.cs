/*
 * Drives a health bar over a fighter's head. Init finds the hp sprite and name label, colors the
 * bar by type and fills it. ChangeHp and Relive then update the current value and the sprite's
 * fill ratio.
 */
using UnityEngine;

/// <summary>
/// 战斗模型头上的血条: 子节点 hp (UISprite, 按血量填充) 和 name (UILabel)
/// 类型 0 英雄/宝宝(绿), 1 怪物(红), 2 BOSS(黄)
/// </summary>
public class NpcFightHp : MonoBehaviour
{
	private UISprite mHp;
	private UILabel mName;
	private int mMaxHp = 1;
	private int mCurrentHp = 1;

	public void Init(int type, int maxHp, string name)
	{
		mHp = transform.FindChild("hp").GetComponent<UISprite>();
		mName = transform.FindChild("name").GetComponent<UILabel>();
		if(type == 0)
		{
			mHp.color = Color.green;
		}
		else if(type == 1)
		{
			mHp.color = Color.red;
		}
		else if(type == 2)
		{
			mHp.color = Color.yellow;
		}
		mName.text = name;
		// A max of zero or less is treated as 1, so the fill ratio never divides by zero.
		mMaxHp = maxHp > 0 ? maxHp : 1;
		mCurrentHp = mMaxHp;
		ShowHp();
	}

	/// <summary>
	/// 血量变化, 负数为扣血
	/// </summary>
	public void ChangeHp(int hp)
	{
		mCurrentHp = Mathf.Clamp(mCurrentHp + hp, 0, mMaxHp);
		ShowHp();
	}

	public void Relive()
	{
		mCurrentHp = mMaxHp;
		ShowHp();
	}

	private void ShowHp()
	{
		if(mHp != null)
		{
			mHp.fillAmount = (float)mCurrentHp / mMaxHp;
		}
	}
}
