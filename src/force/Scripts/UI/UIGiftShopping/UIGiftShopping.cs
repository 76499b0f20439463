/*
 * Gift shop screen with a tab column and a matching info panel. It loads every gift shop id from
 * config and builds one tab and one info item per id, keyed by the id as text. It then selects the
 * tab number given by GiftShoppingController. The controller's "GiftShopChangeTab" event calls
 * both ChangeTab and ChangeInfo with the same id, so the highlighted tab and the visible panel
 * change together. Destroy unbinds the listeners and destroys every item.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGiftShopping : UIBase
{
    private UIScrollView mScrollerViewTab;   // 滚动条
    private UIScrollBar mScrollerBarTab;
    private Transform mScrollerViewInfo;
    
    private GameObject mClose;               // 关闭图标

    // 商店
    private Transform mTabParent;                   //标签父节点 
    private GameObject mTabItem;                    // 标签物体
    private Transform mInfoParent;                  // 信息父节点 
    private GameObject mInfoItem;                   // 信息物体


    // 数据
    public Dictionary<string, GiftTabItem> mGIftTabItems;
    public Dictionary<string, GiftInfoItem> mGIftInfoItems;

    /// <summary>
    /// The currently selected tab and info item. Both stay null until the first ChangeTab and
    /// ChangeInfo calls.
    /// </summary>
    GiftTabItem mGiftTabItem;
    GiftInfoItem mGiftInfoItem;

    private int mTabNum;

    private List<int> mIdList;
    private List<string> mAstrictshopsList;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mScrollerViewTab = transform.FindChild("content/CC/content/tab/itemlist").GetComponent<UIScrollView>();
        SetSortOrder(mScrollerViewTab.panel);
        mScrollerViewInfo = transform.FindChild("content/CC/content/info/itemlist");
        mTabParent = mScrollerViewTab.transform.FindChild("uigrid/gifttab");
        mTabItem = mTabParent.FindChild("tab").gameObject;
        mInfoParent = mScrollerViewInfo.transform.FindChild("uigrid");
        mInfoItem = mInfoParent.FindChild("giftinfo").gameObject;
        mClose = transform.FindChild("content/CC/content/bg/btn/closebtn").gameObject;

        // 礼包配置表中所有的Id
        mIdList = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
        mAstrictshopsList = ServiceManager.ServiceScene.GetMainRole().GetAstrictshops();
        // 初始化
        mGIftTabItems = new Dictionary<string, GiftTabItem>();
        mGIftInfoItems = new Dictionary<string, GiftInfoItem>();

        InitTabList();
        InitInfoList();
        // 初始化Shop_tab
        mTabNum = GiftShoppingController.getInstance().GetGiftShopTab();
        // The tab number is passed as an object, and ToString turns it into the same key the
        // dictionaries use, so 5 becomes "5". An id that is not in the dictionaries makes the
        // indexer throw KeyNotFoundException.
        ChangeTab(mTabNum);
        ChangeInfo(mTabNum);
        RisEventListener();
    }
    // 初始化Item
    private void InitTabList()
    {
        for (int i = 0; i < mIdList.Count; i++)
        {
            // Tabs are stacked downward 85 units apart, so the tab at index 2 sits at y -170.
            float h = -85;          // item高度
            // Each new tab goes into this local variable. The field of the same name is set only
            // by ChangeTab.
            GiftTabItem mGiftTabItem = null;
            DragItemData data = new DragItemData();
            data.position = new Vector3(0, i * h, 0);  //新的item的localPosition.y
            data.scale = Vector3.one;
            data.parent = mTabParent;
            data.root = mTabItem;
            data.index = mIdList[i];
            mGiftTabItem = GiftTabItem.CreateItem(mIdList[i], data);
            // Dictionary.Add throws ArgumentException if the config lists the same id twice.
            mGIftTabItems.Add(mIdList[i].ToString(), mGiftTabItem);
        }
    }
    // 初始化Info
    private void InitInfoList()
    {
        for (int i = 0; i < mIdList.Count; i++)
        {
            GameObject go = GameObjectTool.Instantiate(mInfoItem) as GameObject;
            go.SetActive(true);
            go.name = mIdList[i] + string.Empty;
            // Every info item is placed at the same spot. ChangeInfo calls Activefalse on the
            // previous item and Activetrue on the chosen one.
            Vector3 pos = new Vector3(0, 0, 0);  //新的item的localPosition.y
            go.transform.parent = mInfoParent;
            go.transform.localPosition = pos;
            go.transform.localScale = Vector3.one;
            GiftInfoItem mGIftInfoItem = GiftInfoItem.CreateItem(mIdList[i], go);
            mGIftInfoItems.Add(mIdList[i].ToString(), mGIftInfoItem);
        }
    }

    #region 事件相关
    private void RisEventListener()
    {
        GiftShoppingController.getInstance().AddEventListener("GiftShopChangeTab", ChangeTab);
        GiftShoppingController.getInstance().AddEventListener("GiftShopChangeTab", ChangeInfo);
        UIEventListener.Get(mClose.gameObject).onClick = CloseUI;
    }
    // 移除事件绑定
    private void RemoveListener()
    {
        GiftShoppingController.getInstance().RemoveEventListener("GiftShopChangeTab", ChangeTab);
        GiftShoppingController.getInstance().RemoveEventListener("GiftShopChangeTab", ChangeInfo);
        UIEventListener.Get(mClose.gameObject).onClick = null;
    }
    // 改变左侧Tab
    private void ChangeTab(object args)
    {
        string _id = args.ToString();
        // On the first call there is no previous tab, so only BtnOnItem runs.
        if (mGiftTabItem != null)
        {
            mGiftTabItem.BtnOffItem();
        }
        mGiftTabItem = mGIftTabItems[_id];
        mGiftTabItem.BtnOnItem();
    }
    // 改变右侧Info
    private void ChangeInfo(object args)
    {
        string _id = args.ToString();
        if (mGiftInfoItem != null)
        {
            mGiftInfoItem.Activefalse();
        }
        mGiftInfoItem = mGIftInfoItems[_id];
        mGiftInfoItem.Activetrue();
    }
    #endregion

    #region 按钮事件
    /// <summary>
    /// 关闭礼包购买界面
    /// </summary>
    /// <param name="go"></param>
    private void CloseUI(GameObject go)
    {
        UIManager.CloseUI("force/ui/giftshopping/giftshopping");
    }
    #endregion


    // 删除所有事件
    public override void Destroy()
    {
        RemoveListener();
        // Both loops look up items by their position in mIdList. This works because each
        // dictionary was built with exactly one entry per id in that list. Setting an entry to
        // null keeps Count the same, so every id is still visited.
        for (int i = 0; i < mGIftTabItems.Count; i++)
        {
            mGIftTabItems[mIdList[i].ToString()].OnDestroy();
            mGIftTabItems[mIdList[i].ToString()] = null;
        }
        for (int i = 0; i < mGIftInfoItems.Count; i++)
        {
            mGIftInfoItems[mIdList[i].ToString()].Destroy();
            mGIftInfoItems[mIdList[i].ToString()] = null;
        }
        // mIdList is cleared only after both loops have finished reading it.
        mIdList.Clear();
        mIdList = null;
        base.Destroy();
    }
}
