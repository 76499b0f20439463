/*
 * Controller and helpers for the baby hang-up popup. The singleton controller keeps the user's
 * choice: the chosen baby, scene and left/right flags. It parses reward strings into
 * OneRewardData, either picked by weight, fixed, or drawn from a currency range. It also owns a
 * persistent BabyHangupMono that holds the tab scroll bar. BabaHangUpMono counts down one hang-up,
 * refreshes a label once per second, and dispatches Event_ChooseBabyHangupId with its id once the
 * time runs out.
 */
using System.Collections.Generic;
using UnityEngine;


public class BabyHangupController : IController
{
    public static BabyHangupController _self;
    private UIBabyHangup mUi;

    private bool mIsChooseBaby;
    private string mChooseSceneName;
    private HeroData mChooseBabyData;

    private bool mIsLeft;
    private bool mIsRight;

    /// <summary>
    /// Names of events raised through the client dispatcher, such as Event_ChooseBabyHangupId,
    /// which BabaHangUpMono sends.
    /// </summary>
    public static string Event_ChangeBaby = "Event_ChangeBaby";
    public static string Event_RepChooseBaby = "Event_RepChooseBaby";
    public static string Event_ChangeScene = "Event_ChangeScene";
    public static string Event_ChooseBabyHangupId = "Event_ChooseBabyHangupId";
    public static string Event_BabyRisk = "Event_BabyRisk";
    public static string Event_AddBaby = "Event_AddBabyInHangup";

    BabyHangupMono mBabyHangupMono;

    public BabyHangupController() { }

    public static BabyHangupController GetInstance()
    {
        if (_self == null)
        {
            _self = new BabyHangupController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return base.GetAnchor();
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
        return "force/ui/babyhangup/babyhangupui";
    }

    /// <summary>
    /// The view instance is cached, so a repeated call passes the same UIBabyHangup to InitUI
    /// again.
    /// </summary>
    public void InitUI()
    {
        if (mUi == null)
        {
            mUi = new UIBabyHangup();
        }
        InitUI(mUi);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    /// <summary>
    /// 获取单个随机奖励
    /// </summary>
    /// <param name="_str"> 数据解析  </param>
    public OneRewardData GetOneRandomReward(string _str)
    {
        // The input holds groups separated by '|'. Each group holds entries separated by ';', and
        // each entry is four comma-separated integers: three for the OneRewardData constructor,
        // then a weight. One group is chosen uniformly, then one of its entries by weight.
        string[] rank = _str.Split(new char[1] { '|' });
        int rankIndex = UnityEngine.Random.Range(0, rank.Length);
        string[] rewardList = rank[rankIndex].Split(new char[1] { ';' });

        int maxProbability = 0;
        List<RandomReward> rankReward = new List<RandomReward>();
        foreach (string info in rewardList)
        {
            RandomReward randomreward = new RandomReward();
            string[] info1 = info.Split(new char[1] { ',' });
            randomreward.Probability = int.Parse(info1[3]);
            maxProbability += randomreward.Probability;
            randomreward.RewardData = new OneRewardData(int.Parse(info1[0]), int.Parse(info1[1]), int.Parse(info1[2]));
            rankReward.Add(randomreward);
        }
        QuickSort(ref rankReward, 0, rankReward.Count);

        // Weighted pick over the running total. For the entries "1,2,3,10;4,5,6,30" the total is
        // 40. With rand = 25, the first weight of 10 is subtracted to leave 15, and 15 < 30
        // selects the second entry. When every weight is 0, no entry is selected and null is
        // returned.
        int rand = UnityEngine.Random.Range(0, maxProbability);
        RandomReward _outRew = new RandomReward();
        for (int i = 0; i < rankReward.Count; i++)
        {
            if (rand >= rankReward[i].Probability)
            {
                rand -= rankReward[i].Probability;
            }
            else
            {
                _outRew.Probability = rankReward[i].Probability;
                _outRew.RewardData = rankReward[i].RewardData;
                break;
            }
        }
        return _outRew.RewardData;
    }

    /// <summary>
    /// 排序算法按概率，越小概率越前
    /// </summary>
    void QuickSort(ref List<RandomReward> _rewardList, int left, int right)
    {
        // The right bound is exclusive, as in the call with rankReward.Count. Each pass takes the
        // middle element's weight as the pivot, moves L and R toward each other, swaps around the
        // pivot, and then recurses on [left, L) and [L+1, right).
        if (left < right)
        {
            int L = left, R = right - 1;
            int pivot = _rewardList[(left + right) / 2].Probability;
            while (true)
            {
                while (L < right && _rewardList[L].Probability < pivot) ++L;
                while (R > 0 && _rewardList[R].Probability > pivot) --R;
                if (L == R) break;
                RandomReward _change = new RandomReward();
                _change = _rewardList[L];
                _rewardList[L] = _rewardList[R];
                _rewardList[R] = _change;
                if (_rewardList[L].Probability == _rewardList[R].Probability)
                    --R;
            }
            QuickSort(ref _rewardList, left, L);
            QuickSort(ref _rewardList, L + 1, right);
        }
    }

    /// <summary>
    /// 获取确定物品奖励
    /// </summary>
    public OneRewardData GetFixReward(string _str)
    {
        // The input holds three comma-separated integers. It returns null for an empty string or
        // when the third value is 0. For example, "1,1001,5" becomes OneRewardData(1, 1001, 5).
        if (_str != string.Empty)
        {
            string[] rewardList = _str.Split(new char[1] { ',' });
            if (int.Parse(rewardList[2]) == 0)
                return null;
            OneRewardData _reward = new OneRewardData(int.Parse(rewardList[0]), int.Parse(rewardList[1]), int.Parse(rewardList[2]));
            return _reward;
        }
        return null;
    }

    /// <summary>
    /// 获取货币范围奖励
    /// </summary>
    public OneRewardData GetCurrencyReward(string _str)
    {
        if (_str != string.Empty)
        {
            string[] rewardList = _str.Split(new char[1] { ',' });
            // The third field is a "min-max" range, and the + 1 makes max inclusive. For
            // "2,0,100-200" the amount is drawn from 100 to 200. A result of 0, as with "0-0",
            // returns null.
            string[] count = rewardList[2].Split(new char[1] { '-' });
            int obj = UnityEngine.Random.Range(int.Parse(count[0]), int.Parse(count[1]) + 1);
            if (obj == 0)
                return null;
            OneRewardData _reward = new OneRewardData(int.Parse(rewardList[0]), int.Parse(rewardList[1]), obj);
            return _reward;
        }
        return null;
    }

    public string ChooseSceneName
    {
        get { return mChooseSceneName; }
        set { mChooseSceneName = value; }
    }

    public bool isChooseBaby
    {
        get { return mIsChooseBaby; }
        set { mIsChooseBaby = value; }
    }

    public HeroData ChooseBabyData
    {
        get { return mChooseBabyData; }
        set { mChooseBabyData = value; }
    }

    public bool IsLeft
    {
        get { return mIsLeft; }
        set { mIsLeft = value; ; }
    }

    public bool IsRight
    {
        get { return mIsRight; }
        set { mIsRight = value; }
    }

    /// <summary>
    /// Creates the helper only once and registers it to survive scene loads, so later calls reuse
    /// the same instance.
    /// </summary>
    public void InitBabyHangupMono()
    {
        if (mBabyHangupMono == null)
        {
            mBabyHangupMono = new BabyHangupMono();
            mBabyHangupMono.ClassName = "BabyHangupMono";
            mBabyHangupMono.DontDestroyOnLoad = true;
            SceneScriptManager.Reg(mBabyHangupMono);
        }
    }

    /// <summary>
    /// Requires InitBabyHangupMono to have run first, because this forwards to the helper it
    /// creates.
    /// </summary>
    public void SetTabScrollBar(UIScrollBar _bar)
    {
        mBabyHangupMono.SetTabScrollBar(_bar);
    }
}


public class BabyHangupMono : IMonoBase
{
    UIScrollBar mTabScrollBar;
    float mTabTime;

    public void SetTabScrollBar(UIScrollBar _bar)
    {
        mTabScrollBar = _bar;
    }

    void ClicklLeft()
    {
        // Each nudge moves the scroll bar by 0.002 of its full range.
        mTabScrollBar.value -= 0.002f;
    }

    void ClickReght()
    {
        mTabScrollBar.value += 0.002f;
    }

    public override void Update()
    {
        base.Update();
    }
}






public class BabaHangUpMono : IMonoBase
{
    /// <summary>
    /// Seconds since the label was last refreshed. It is reset to 0 at each refresh.
    /// </summary>
    float mIndex;
    float timeremaining;
    UILabel mLabel;
    int mId;

    bool IsChange;

    int mCurrentTimeMin;

    public int CurrentTimeMin
    {
        get { return mCurrentTimeMin; }
    }

    /// <summary>
    /// The time is in seconds. The countdown begins at the next Update.
    /// </summary>
    public void Init(int _time, UILabel _label, int _id)
    {
        timeremaining = _time;
        mLabel = _label;
        mId = _id;

    }

    public override void Update()
    {
        base.Update();
        mIndex += Time.deltaTime;
        timeremaining -= Time.deltaTime;
        // While time remains, the label refreshes once per accumulated second. The first refresh
        // therefore comes about one second after Init.
        if (timeremaining > 0)
        {
            if (mIndex >= 1)
            {
                mIndex = 0;
                SetLabel();
            }
        }
        else
        {
            // IsChange makes the expiry event fire once, even though Update keeps running after
            // the time is up.
            if (!IsChange)
            {
                IsChange = true;
                IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_ChooseBabyHangupId, mId);
            }
        }
    }

    void SetLabel()
    {
        if (mLabel != null)
        {
            // The cast truncates, so 59.7 seconds remaining shows as 59. CurrentTimeMin changes
            // only here, and only when a label was given.
            mLabel.text = LHelp.GetTimeFormal((int)timeremaining);
            mCurrentTimeMin = LHelp.GetTimeMinute((int)timeremaining);
        }
    }

}
