/*
 * Opens a picker listing the main role's unworn equipment that fits one slot. InitList reads
 * EquipPanelData from EquipmentPanelController and takes the role's type-2 items. It keeps only
 * unworn items whose config subtype equals data.mType and lays them out in two columns as
 * EquipmentItem entries. Destroy runs the base teardown, then destroys every entry and empties the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 装备选择
/// </summary>
public class UIEquipmentPanel : UITop
{
    #region 组件变量
    /// <summary>
    /// 滑动界面
    /// </summary>
    private UIPanel mScrollView;

    private UIScrollBar mScrollBar;
    /// <summary>
    /// 装备父结点
    /// </summary>
    private Transform mEquipTrans;

    private GameObject mEquipItem;

    ///装备选择数据
    private EquipPanelData data;
    private List<EquipmentItem> mEquipList;
    #endregion

    #region 基础方法
    public UIEquipmentPanel() { }
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIPanel>();
        mEquipTrans = transform.FindChild("content/CC/content/ItemList/UIGrid");
        mEquipItem = transform.FindChild("content/CC/content/item").gameObject;
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();

        // The scroll panel's sort order is set before any entries are created under it.
        SetSortOrder(mScrollView);
        mEquipList = new List<EquipmentItem>();
        InitList();
    }


    private void InitList()
    {
        data = EquipmentPanelController.getInstance().GetEquipmentData();
        //设置滚动条
        mScrollBar.value = 0;


        List<ItemObject> equiplist = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
        int countnum = 0;

        #region 自定义排序法
        equiplist = LHelp.mFastEquipCountSort(equiplist);
        // The sorted list is walked from the end, so entries appear in reverse sort order.
        for (int i = equiplist.Count - 1; i >= 0; i--)
        {
            // Equipment a hero wears is skipped without using a slot.
            if (equiplist[i].equipheroid != 0)
            {
                Debug.LogError("equip hero :" + equiplist[i].equipheroid);
                continue;
            }
            ItemsData itemsdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(equiplist[i].itemid);
            // Only equipment whose subtype matches the requested slot type is listed.
            if (itemsdata.subtype == this.data.mType)
            {
                float x = 0;
                float y = -170;
                // Slot 0 goes to (−300, 0), 1 to (300, 0), 2 to (−300, −170), and so on.
                int modx = countnum % 2;

                int mody = countnum / 2;
                if (modx == 0)
                {
                    x = -300;
                }
                else
                {
                    x = 300;
                }
                EquipmentItem item = null;
                DragItemData param = new DragItemData();
                param.position = new Vector3(x, mody * y, 0);
                param.scale = Vector3.one;

                param.parent = mEquipTrans;
                param.root = mEquipItem;
                param.index = countnum;
                item = EquipmentItem.CreateItem(equiplist[i], param);
                mEquipList.Add(item);

                countnum++;
            }
        }
        #endregion

        // The "btm" marker sits at (countnum − 1) × 320 on x, clamped to 0. For example, 3 entries
        // put it at 640, and 0 or 1 entries put it at 0.
        int lastnum = countnum - 1;
        if (lastnum < 0)
        {
            lastnum = 0;
        }
        mEquipTrans.FindChild("btm").localPosition = new Vector3(lastnum * 320f, 0, 0);
    }


    public override void Destroy()
    {
        base.Destroy();
        // Each entry is destroyed from the end and its slot nulled before the list is cleared.
        for (int i = mEquipList.Count - 1; i >= 0; i--)
        {
            mEquipList[i].OnDestroy();
            mEquipList[i] = null;
        }
        mEquipList.Clear();
    }
    #endregion
}
