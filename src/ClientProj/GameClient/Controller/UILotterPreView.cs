/*
 * A preview panel that lists every entry of one lottery pool. On init it caches nodes, hides the
 * item template and reads the pool id from LotterPreViewController. It copies each pool entry into
 * a new LotteryItem and has LotteryRewardItem build it from the template into a five-column grid.
 * Both close buttons close the panel through UIManager. Destroy removes the listeners and calls
 * OnDestroy on every created item before releasing references.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 抽卡预览：列出一个抽卡池（lottery_conf的pool，id由LotterPreViewController.SetData给出）里能抽到的东西
/// </summary>
public class UILotterPreView : UIBase
{
    private const int Column = 5;
    private const float ItemWidth = 120f;
    private const float ItemHeight = 130f;

    private UIScrollView mScrollView;
    private Transform mGrid;
    private GameObject mItem;
    private GameObject mCloseBtn;
    private GameObject mBgCloseBtn;
    private List<LotteryRewardItem> mItems;

    public UILotterPreView()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mScrollView = transform.FindChild("content/CC/content/itemlist").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mGrid = mScrollView.transform.FindChild("uigrid");
        mItem = transform.FindChild("content/CC/content/item").gameObject;
        mItem.SetActive(false);
        mCloseBtn = transform.FindChild("content/CC/content/btn/closebtn").gameObject;
        mBgCloseBtn = transform.FindChild("bg").gameObject;
        mItems = new List<LotteryRewardItem>();

        CreateItems();
        RisEventListener();
    }

    private void CreateItems()
    {
        // GetData's result is unboxed to int, which throws if it holds anything other than a boxed
        // int.
        int poolId = (int)LotterPreViewController.getInstance().GetData();
        LotteryListData pool = ConfigManager.Instance.LotteryConfigClass.GetDataList(poolId);
        // A missing pool logs an error and leaves the list empty; the close buttons are still
        // wired because RisEventListener runs afterwards.
        if (pool == null)
        {
            Debug.LogError("lottery pool is null :" + poolId);
            return;
        }

        for (int i = 0; i < pool.itemlist.Count; i++)
        {
            LotteryItem item = new LotteryItem();
            item.type = pool.itemlist[i].type;
            item.itemid = pool.itemlist[i].itemid;
            item.num = pool.itemlist[i].num;

            DragItemData data = new DragItemData();
            // Five entries per row, filling downward. For example, i = 7 is column 2 and row 1,
            // giving x = 240 and y = -130.
            data.position = new Vector3((i % Column) * ItemWidth, -(i / Column) * ItemHeight, 0);
            data.scale = Vector3.one;
            data.parent = mGrid;
            data.root = mItem;
            data.index = i;
            // Each created item is kept so that Destroy can call OnDestroy on it.
            mItems.Add(LotteryRewardItem.CreatItem(item, data));
        }
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
        UIEventListener.Get(mBgCloseBtn).onClick = CloseBtn;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(mBgCloseBtn).onClick = null;
    }

    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/lotteryui/lotterycardsui");
    }

    public override void Destroy()
    {
        RemoveListener();
        for (int i = 0; i < mItems.Count; i++)
        {
            mItems[i].OnDestroy();
        }
        mItems.Clear();
        mItems = null;
        mScrollView = null;
        mGrid = null;
        mItem = null;
        mCloseBtn = null;
        mBgCloseBtn = null;
        base.Destroy();
    }
}
