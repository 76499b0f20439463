/*
 * Rolls lottery draws locally and grants their rewards. LotteryReward chooses a pool for each
 * draw, GetLotteryItem makes a weighted random pick from that pool's config, SetDrawCardList
 * broadcasts one- or ten-card results, and AddItemInBack grants one item to the main role. The
 * main role's lottery count, raised after paid draws, decides both the early-draw pool and the
 * pools forced by the config.
 */
using UnityEngine;
using System.Collections.Generic;


public class LotteryController : IController
{
    public const string EventDrawSingleCard = "EventDrawSingleCard";
    public const string EventDrawTenCard = "EventDrawTenCards";

    private const int FirstLotteryPoorId = 8;
    private const int UnLuckLotteryPoorId = 3;
    /// <summary>
    /// Draws whose running count is at most this number use UnLuckLotteryPoorId.
    /// </summary>
    private const int UnLuckLotteryCount = 5;

    public LotteryController()
        : base()
    {

    }

    private static LotteryController _self = null;
    public static LotteryController getInstance()
    {
        if (_self == null)
        {
            _self = new LotteryController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 9;
    }
    public override bool GetPop()
    {
        return true;
    }
    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/lotteryui/lotteryui";
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        UILottery _UI = new UILottery();
        base.InitUI(_UI);
    }

    public void SetDrawCardList(List<LotteryItem> list)
    {
        // Only batches of exactly 1 or 10 raise an event; for any other size nothing is
        // dispatched.
        int count = list.Count;
        if (count == 1)
        {
            DispatchEvent(EventDrawSingleCard, list);
        }
        else if (count == 10)
        {
            DispatchEvent(EventDrawTenCard, list);
        }
    }

    public void AddItemInBack(LotteryItem item)
    {
        // Type 2 adds coins, 3 adds an item and 4 adds a hero; any other type grants nothing but
        // still runs the task checks.
        if (item.type == 2)//金币
        {
            ServiceManager.ServiceScene.GetMainRole().AddCoin(item.num);
        }
        else if (item.type == 3)//道具
        {
            ServiceManager.AddItem(item.itemid, item.num);
        }
        else if (item.type == 4)//武将
        {
            ServiceManager.AddNPC(item.itemid);
        }

        ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
        ServiceManager.CheckUserTask(ETaskType.HERO_QUILITY);
        ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
    }

    /// <summary>
    /// Returns oldtype unless the config has an entry for this count whose cout equals the count;
    /// in that case the entry's poolid is used.
    /// </summary>
    private int CheckMustGetReward(int count , int oldtype)
    {
        LotteryRewardData itemList = ConfigManager.Instance.LotteryConfigClass.GetNestRewardItem(count);
        if (itemList == null) 
        {
            return oldtype;
        }

        Debug.LogError("lottery count :" + count + " reward count :" + itemList.cout + "type :" + oldtype);
        if (itemList.cout == count) 
        {
            return itemList.poolid; 
        }

        return oldtype;
    }

    //每次抽奖
    public List<LotteryItem> LotteryReward(int lotterytype,int type, int count)
    {
        List<LotteryItem> result = new List<LotteryItem>();

        int totalCount = ServiceManager.ServiceScene.GetMainRole().GetLotteryCount();
        bool toIncLotteryCount = false;
        // Only lotterytype 2 and 3, the values of LotteryType.PropLottery and HeroLottery, raise
        // the stored count and allow forced pools.
        if (lotterytype == 2 || lotterytype == 3)
        {
            toIncLotteryCount = true;
        }

        for (int i = 0; i < count; i++)
        {
            // Later checks override earlier ones: first the early-draw pool, then the guide pool,
            // then a forced pool. For example, with a stored count of 3, a ten draw of lotterytype
            // 2 gives running counts 3 to 12; counts 3, 4 and 5 use pool 3, and the rest keep the
            // caller's type unless the guide step is 8 or the config matches that count.
            int tp = type;
            Debug.LogError("lottery card : " + (totalCount+ i));

            //判断他是否是非酋
            if (CheckUnLuckyLotteryIsTrue(totalCount + i))
            {
                tp = UnLuckLotteryPoorId;
            }

            //判断是否是第一次抽卡
            if (CheckFirstLotteryIsTrue())
            {
                tp = FirstLotteryPoorId;
            }

            //判断是否是上限用户
            if (toIncLotteryCount)
            {
                tp = CheckMustGetReward((int)totalCount + i, tp);
            }

            LotteryItem item = GetLotteryItem(tp, false);
            result.Add(item);
        }

        //累积抽卡
        if (toIncLotteryCount)
        {
           // Added once for the whole batch, so each draw in the batch uses the stored count plus
           // its own index, not an updated total.
           ServiceManager.ServiceScene.GetMainRole().AddLotteryCount(count);
        }
        
        return result;
    }

    private bool CheckFirstLotteryIsTrue()
    {
        Debug.Log("in first lottery :" + UserGuideController.getInstance().GetStep());

        return UserGuideController.getInstance().GetStep() == 8;
    }

    //判断是否非酋
    private bool CheckUnLuckyLotteryIsTrue(int count)
    {
        return count <= UnLuckLotteryCount;
    }

    /// <summary>
    /// 获取物品
    /// </summary>
    /// <param name="type">物品类型</param>
    /// <param name="canEmpty">转了一圈是否可为空</param>
    /// <returns></returns>
    private LotteryItem GetLotteryItem(int type, bool canEmpty)
    {
        LotteryListData itemList = ConfigManager.Instance.LotteryConfigClass.GetDataList(type);
        int totalWeight = 0;
        // Random.Range with ints excludes the upper bound, so the roll runs from 1 to totaldegree
        // inclusive.
        int randomNumber = Random.Range(1, itemList.totaldegree + 1);

        // Walks the cumulative weights: with degrees 10, 30 and 60 and a roll of 35, the sum
        // reaches 40 at the second entry, which is returned.
        for (int i = 0; i < itemList.itemlist.Count; i++)
        {
            totalWeight += itemList.itemlist[i].degree;
            if (totalWeight >= randomNumber)
            {
                return new LotteryItem()
                {
                    type = itemList.itemlist[i].type,
                    itemid = itemList.itemlist[i].itemid,
                    num = itemList.itemlist[i].num,
                };
            }
        }

        // Reached only when the degrees add up to less than the roll; LotteryReward passes false,
        // so a new roll is made.
        if (canEmpty)
        {
            return null;
        }

        return GetLotteryItem(type, canEmpty);
    }

}

public class LotteryItem
{
    public int type;
    public int itemid;
    public int num;
}

public class LotteryType 
{
    public const int TotalLottery = 1;
    public const int PropLottery = 2;
    public const int HeroLottery = 3;
}
