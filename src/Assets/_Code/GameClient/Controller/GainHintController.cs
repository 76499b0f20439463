/*
 * Feeds reward data to the shared gain hint popup. Each InitUI overload records a kind code in
 * mType (1 text, 2 OneRewardData list, 3 CarbonReward list), stores the data, and then opens the
 * window unless it is already open; the window reads the data back through the properties. The
 * lists are appended to rather than replaced, and nothing in this class clears them, so entries
 * from earlier calls remain. A second overload called while the window is open only changes mType
 * and the stored data.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 通用获取显示提示
/// </summary>
public class GainHintController : IController {

    private int mType; //1：string类型、2：OneRewardData类型、3：CarbonReward类型
    private UIGainhint mUi;
    private string mRewardStr;
    private List<OneRewardData> mOneRewardList;
    private List<CarbonReward> mCarbonRewardList;

    GainHintController()
        : base()
    {
        mOneRewardList = new List<OneRewardData>();
        mCarbonRewardList = new List<CarbonReward>();
    }

    static GainHintController _self = null;
    public static GainHintController getInstance()
    {
        if (_self == null)
        {
            _self = new GainHintController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }
    public override bool GetPop()
    {
        return true;
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/gainhint/gainhintui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        // mUi is created once and reused for later openings, because DestroyUI does not clear it.
        if (mUi == null)
        {
            mUi = new UIGainhint();
        }

        base.InitUI(mUi);
    }

    #region 碎片合成 只显示一个合成所需要的材料
    /// <summary>
    /// 显示字符串
    /// </summary>
    /// <param name="_str">字符串</param>
    public void InitUI(string _str)
    {
        // Only an empty string is rejected; a null string passes and is stored.
        if (_str == string.Empty)
        {
            return;
        }
        mType = 1;
        mRewardStr = _str;
        if (GetUIInited)
        {
            return;
        }

        if (mUi == null)
        {
            mUi = new UIGainhint();
        }

        base.InitUI(mUi);
    }
    #endregion



    #region 军团战，军团商店
    /// <summary>
    /// 显示OneRewardData列表
    /// </summary>
    /// <param name="_list"></param>
    public void InitUI(List<OneRewardData> _list)
    {
        // An empty list returns before mType changes; a null list throws here.
        if (_list.Count == 0)
        {
            return;
        }
        mType = 2;
        // For example, two calls with 2 and 3 items leave 5 entries in OneRewardList.
        mOneRewardList.AddRange(_list);
        if (GetUIInited)
        {
            return;
        }

        if (mUi == null)
        {
            mUi = new UIGainhint();
        }

        base.InitUI(mUi);
    }   
    #endregion

    #region 关卡
    /// <summary>
    /// 显示CarbonReward列表
    /// </summary>
    /// <param name="_list"></param>
    public void InitUI(List<CarbonReward> _list)
    {
        if (_list.Count == 0)
        {
            return;
        }
        mType = 3;
        mCarbonRewardList.AddRange(_list);
        if (GetUIInited)
        {
            return;
        }

        if (mUi == null)
        {
            mUi = new UIGainhint();
        }

        base.InitUI(mUi);
    }   
    #endregion

    #region getter setter

    public int Type
    {
        get { return mType; }
    }

    public string RewardStr
    {
        get { return mRewardStr; }
    }

    public List<OneRewardData> OneRewardList
    {
        get { return mOneRewardList; }
    }

    public List<CarbonReward> CarbonRewardList
    {
        get { return mCarbonRewardList; }
    }

    #endregion


    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
