/*
 * Controls one hero slot in the fight bar: portrait, quality frame, health bar, death state and a
 * cooldown mask over the portrait. A slot is built either fully by CreateHero with stats, or from
 * a model alone with InitData supplying the data later, which lets a slot be reused. Health
 * changes go through ChangeHp, which scales the bar width and raises or clears the danger warning
 * through FightHeroController. Clicking a non-baby hero asks that controller to switch to it.
 * OnUpdate must be called every frame to run the cooldown countdown.
 */
using System.Collections.Generic;
using UnityEngine;

public class HeroItem
{
    //宠物条位置
    private int mPos;
    //技能位置
    private int mSkillPos;
    //英雄唯一编号
    private int mId;
    //英雄id
    private int mHeroId;
    //图标
    private string mIcom;
    private string mSIcom;
    private string mIcomBg;
    //能量条最小宽度
    private int mMinWidth;
    //技能条最大值
    private int mMaxSp;
    //技能当前值
    private int mCurrentSp;
    protected AsynTexture mHeroIcon;
    protected UISprite mBackGround;
    protected UISprite mDiepic;
    protected AsynTexture mSkillIcom;
    UISprite mCD;
    bool misCD;
    private UISprite mHpPower;
    private UISprite mHpBg;
    //最大生命值
    private int mMaxHp = 100;
    //当前生命值
    private int mCurrentHp = 100;
    /// <summary>
    /// -1 means the width has not been measured yet. The first Init records the bar's full width,
    /// so reusing the slot later never takes a shrunken bar as the maximum.
    /// </summary>
    private int mMaxWidth = -1;
    Transform transform;
    private GameObject mHero;
    //CD时间
    private float mCDTime = 5.0f;
    private List<VoidDelegate> taskList;

    private bool mActive;

    public HeroItem()
    {
    }

    public void SetActive(bool ac)
    {
        mActive = ac;
    }

    public bool GetActive()
    {
        return mActive;
    }

    /// <summary>
    /// Runs Init immediately; mId is not set here, only by InitData.
    /// </summary>
    public static HeroItem CreateHero(int pos, int heroid, string icon, int currenthp, int maxhp, GameObject model)
    {
        HeroItem newItem = new HeroItem();
        newItem.mHeroId = heroid;
        newItem.mIcom = icon;
        newItem.mCurrentHp = currenthp;
        newItem.mPos = pos;
        newItem.mMaxHp = maxhp;
        newItem.transform = model.transform;
        newItem.Init();

        return newItem;
    }

    /// <summary>
    /// Only binds the model. InitData must follow before any other call, since the sprite
    /// references are set in Init.
    /// </summary>
    public static HeroItem CreateHero(GameObject _model)
    {
        HeroItem newItem = new HeroItem();
        newItem.transform = _model.transform;
        Debug.Log(_model);
        return newItem;
    }

    public void InitData(int id, int heroid, string icon, int currenthp, int maxhp)
    {
        mId = id;
        mHeroId = heroid;
        mIcom = icon;
        mCurrentHp = currenthp;
        mMaxHp = maxhp;
        transform.gameObject.SetActive(true);
        Init();
    }

    private void Init()
    {
        taskList = new List<VoidDelegate>();
        mHero = transform.FindChild("hero").gameObject;
        mHeroIcon = transform.FindChild("hero/rolepic").GetComponent<AsynTexture>();
        mBackGround = transform.FindChild("hero/kuangpic").GetComponent<UISprite>();
        mHpPower = transform.FindChild("power/hp/power").GetComponent<UISprite>();
        mHpBg = transform.FindChild("power/hp/bg").GetComponent<UISprite>();
        mDiepic = transform.FindChild("hero/diepic").GetComponent<UISprite>();
        if (transform.FindChild("hero/mask") != null)
        {
            mCD = transform.FindChild("hero/mask").GetComponent<UISprite>();
        }

        if (mMaxWidth == -1)
        {
            mMaxWidth = mHpPower.width;
            mMinWidth = mHpPower.minWidth;
        }
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mHeroId);

        // Non-baby heroes use "frame0" and "back0" plus the quality, so quality 3 gives "frame03"
        // and "back03"; baby heroes get their names from LHelp.
        if (data.isbaby != 1)
        {


            mBackGround.spriteName = "frame0" + data.quality;
            mBackGround.transform.parent.FindChild("kuangpic 1").GetComponent<UISprite>().spriteName = "back0" + data.quality;
        }
        else
        {
            mBackGround.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
            mBackGround.transform.parent.FindChild("kuangpic 1").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
        }
        //主角图片
        if (mIcom != string.Empty)
        {
            mHeroIcon.ClearData();
            mHeroIcon.SetData(mIcom, Vector3.one);
        }

        //计算生命条宽度
        float b = (float)mCurrentHp / (float)mMaxHp;
        float cha = (float)mMaxWidth * b;
        mHpPower.width = Mathf.FloorToInt(cha);

        mHero.SetActive(true);

        // A dead hero has its portrait dimmed to 0.4 alpha, the bar hidden and the death picture
        // shown.
        if (mCurrentHp <= 0)
        {
            mCurrentHp = 0;
            mHeroIcon.GetComponent<AnimatedAlpha>().alpha = 0.4f;
            mHpPower.gameObject.SetActive(false);
            mDiepic.gameObject.SetActive(true);
        }
        else
        {
            mHeroIcon.GetComponent<AnimatedAlpha>().alpha = 1f;
            mHpPower.gameObject.SetActive(true);
            mDiepic.gameObject.SetActive(false);
        }

        // Only non-baby heroes get the click handler for switching.
        if (data.isbaby != 1)
        {
            UIEventListener.Get(mHero).onClick = OnClickChangeHero;
        }
    }

    /// <summary>
    /// Restores full health and redraws the bar at full width with the portrait at full alpha.
    /// </summary>
    public void Relive()
    {
        mCurrentHp = mMaxHp;
        //计算生命条宽度
        float b = (float)mCurrentHp / (float)mMaxHp;
        float cha = (float)mMaxWidth * b;
        mHpPower.width = Mathf.FloorToInt(cha);

        mHero.SetActive(true);

        if (mCurrentHp <= 0)
        {
            mCurrentHp = 0;
            mHeroIcon.GetComponent<AnimatedAlpha>().alpha = 0.4f;
            mHpPower.gameObject.SetActive(false);
            mDiepic.gameObject.SetActive(true);
        }
        else
        {
            mHeroIcon.GetComponent<AnimatedAlpha>().alpha = 1f;
            mHpPower.gameObject.SetActive(true);
            mDiepic.gameObject.SetActive(false);
        }
    }

    private void OnClickChangeHero(GameObject go)
    {
        // Clicks are ignored once the fight is over, once the boss is dead, or while this slot is
        // cooling down.
        if (IHelp.GetFightOver() || FightManager.GetInstance().GetBossDie())
        {
            return;
        }

        if (misCD)
        {
            return;
        }
        // Uses mId, the unique number set by InitData, rather than the config hero id.
        FightHeroController.getInstance().SetChangeHeroCD(true);
        FightHeroController.getInstance().ChangeHero(mId);
    }

    /// ///////////////特效////////
    private void HpPowerEffect()
    {
        // Hides the bar only when its width has reached the minimum and health is at or below
        // zero.
        float b = (float)mCurrentHp / (float)mMaxHp;
        float ow = mHpPower.width;
        float cha = (float)mMaxWidth * b;
        mHpPower.width = Mathf.FloorToInt(cha);

        if (cha <= mMinWidth && mCurrentHp <= 0)
        {
            mHpPower.gameObject.SetActive(false);
        }
        else
        {
            mHpPower.gameObject.SetActive(true);
        }
    }

    private bool Compare(float a, float b)
    {
        // True when b lies strictly within 0.05 of a.
        if (b > a - 0.05f && b < a + 0.05f)
        {
            return true;
        }

        return false;
    }

    public void OnUpdate()
    {
        Cd();
    }

    public void SetCD(bool _bool)
    {
        misCD = _bool;
        // The mask is shown only for a living hero whose model has a "hero/mask" child.
        if (misCD && mCD != null && mCurrentHp > 0)
        {
            mCD.gameObject.SetActive(true);
        }
    }

    //CD
    private void Cd()
    {
        if (mCD == null)
        {
            return;
        }
        if (misCD)
        {
            // Drains 1/5 of the mask per second, so a full mask empties in about 5 s. At 0.02 or
            // less the mask is reset to full and hidden, and the cooldown ends.
            mCD.fillAmount -= (1.0f / mCDTime) * Time.deltaTime;
            if (mCD.fillAmount <= 0.02)
            {
                mCD.fillAmount = 1.0f;
                misCD = false;
                mCD.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 血量改变
    /// </summary>
    public void ChangeHp(int hp)
    {
        // hp is a change, negative for damage. The danger check uses the ratio before clamping: 25
        // of 100 gives 0.25 and shows the warning, while any ratio above 0.3 hides it.
        mCurrentHp += hp;

        float ada = (float)mCurrentHp / (float)mMaxHp;
        if (ada <= 0.3f)
        {
            FightHeroController.getInstance().ShowDanger(true);
        }
        else
        {
            FightHeroController.getInstance().ShowDanger(false);
        }

        if (mCurrentHp > mMaxHp)
        {
            mCurrentHp = mMaxHp;
        }

        if (mCurrentHp <= 0)
        {
            mCurrentHp = 0;
            mHeroIcon.GetComponent<AnimatedAlpha>().alpha = 0.4f;
        }

        HpPowerEffect();
    }

    public void Clear()
    {
        // taskList is only created in Init, so a slot made from a model alone may still have it
        // null.
        if (taskList != null)
        {
            taskList.Clear();
        }
    }
}
