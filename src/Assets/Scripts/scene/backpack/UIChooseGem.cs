/*
 * Opens a window listing the main role's loose gems so one can be chosen. OnInit runs Init, which
 * finds the scroll view, grid and item template, then SetInfo builds the list. SetInfo takes the
 * role's type-5 items, orders them with GemInList, skips gems already set in equipment, and lays
 * the rest out as GemItem entries in two columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/// <summary>
/// 选择宝石ui
/// </summary>
public class UIChoosegem : UITop
{
    #region 组件变量
    /// <summary>
    /// 滑动界面
    /// </summary>
    private UIScrollView mScrollView;

    private UIScrollBar mScrollBar;
    /// <summary>
    /// 宝石父结点
    /// </summary>
    private Transform mGemParent;
    private GameObject mGemItem;
    private List<GemItem> mGemList;
    #endregion


    #region 基础方法
    public UIChoosegem() { }
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        // Depth is set one above UIDepth so the list panel draws over the window.
        mScrollView.panel.depth = UIDepth + 1;
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        mGemParent = transform.FindChild("content/CC/content/ItemList/UIGrid");
        mGemItem = transform.FindChild("content/CC/content/gem").gameObject;

        SetSortOrder(mScrollView.GetComponent<UIPanel>());
        mGemList = new List<GemItem>();

        SetInfo();
    }


    /// <summary>
    /// 设置信息
    /// </summary>
    private void SetInfo()
    {
        // Resets the scroll bar to its start before entries are added.
        mScrollBar.value = 0;

        List<ItemObject> aa = new List<ItemObject>();
        aa = GemInList(aa, ServiceManager.ServiceScene.GetMainRole().GetItemsByType(5));
        Debug.LogError(aa.Count);

        //计数
        int countnum = 0;
        for (int i = 0; i < aa.Count; i++)
        {
            // Gems already set are skipped without using a slot, so countnum counts only the gems
            // shown and the grid has no gaps.
            if (aa[i].equipitemid != 0)
            {
                Debug.LogError("equip hero :" + aa[i].equipheroid);
                continue;
            }
            ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(aa[i].itemid);

            float x = 0;
            float y = -150;
            // Slots run in two columns. For example, count 0 goes to (0, 0), 1 to (560, 0), 2 to
            // (0, −150) and 3 to (560, −150).
            int modx = countnum % 2;

            int mody = countnum / 2;
            if (modx == 0)
            {
                x = 0;
            }
            else
            {
                x = 560;
            }
            GemItem item = null;
            DragItemData param = new DragItemData();
            param.position = new Vector3(x, mody * y, 0);
            param.scale = Vector3.one;

            param.parent = mGemParent;
            // Every entry gets the same template as root and the grid as parent; index is its slot
            // number.
            param.root = mGemItem;
            param.index = countnum;
            item = GemItem.CreateItem(aa[i], param);
            mGemList.Add(item);

            countnum++;
        }


    }

    /// <summary>
    /// 宝石排列
    /// </summary>
    /// <param name="addlist"></param>
    /// <param name="countlist"></param>
    /// <returns></returns>
    private List<ItemObject> GemInList(List<ItemObject> addlist, List<ItemObject> countlist)
    {
        // The sorted list is walked from the end. Set gems are inserted at mlen, a cursor that
        // starts at the old count and grows, so they form a block ahead of the appended loose
        // gems. For example, with an empty addlist and sorted [A(set), B, C(set), D], the result
        // is [C, A, D, B]. Both groups end up in reverse sort order.
        List<ItemObject> fastlist = LHelp.mFastEquipCountSort(countlist);
        int mlen = addlist.Count;
        for (int i = fastlist.Count - 1; i >= 0; i--)
        {
            int itemposition = fastlist[i].equipitemid;
            if (itemposition > 0)
            {
                addlist.Insert(mlen, fastlist[i]);
                mlen++;
            }
            else
            {
                addlist.Add(fastlist[i]);
            }
        }

        return addlist;
    }

   
    public override void Destroy()
    {
        base.Destroy();
    }
    #endregion
}
