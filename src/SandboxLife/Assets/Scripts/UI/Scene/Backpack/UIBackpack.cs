/*
 * Shows a five-tab backpack (heroes, equipment, gems, props, pieces) as two-column lists inside an
 * NGUI scroll view. Tab clicks go to ChangePanel, which shows one tab's content root and tab
 * sprite and calls that tab's Init*List method. Each Init*List builds its items once from the main
 * role's data, sets a flag, and on later calls only asks the existing items to refresh through
 * GetShowItem. UIFresh clears one tab's items and flag, so the next build reads current data. The
 * *InList helpers sort source lists through LHelp and, within each call's entries, put those
 * meeting a condition ahead of the rest; BackHero is the per-entry view for the hero tab.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Backpack window; the item views it creates are kept in per-tab lists until UIFresh destroys
/// them.
/// </summary>
public class UIBackpack : UITop
{


    /// <summary>
    /// Scroll view that holds every tab's grid; its panel depth is set just above UIDepth in
    /// InitUi.
    /// </summary>
    UIScrollView mScrollView;
    UIScrollBar mScrollBar;
    Transform mUigrid;
    /// <summary>
    /// Per-tab parents for created items; after ChangePanel exactly one of the five is active.
    /// </summary>
    Transform mHeroItem;
    Transform mEquipmentItem;
    Transform mGemItem;
    Transform mPropItem;
    Transform mPatchItem;
    /// <summary>
    /// Objects passed to each created item as DragItemData.root, one per tab.
    /// </summary>
    GameObject mHeroli;
    GameObject mEquipmentli;
    GameObject mGemli;
    GameObject mPropli;
    GameObject mPatchli;
    /// <summary>
    /// Tab sprite pairs: for each tab one of on/off is active, and only the off objects carry click
    /// handlers.
    /// </summary>
    GameObject mHeroOn;
    GameObject mHeroOff;
    GameObject mEquipmentOn;
    GameObject mEquipmentOff;
    GameObject mGemOn;
    GameObject mGemOff;
    GameObject mPropOn;
    GameObject mPropOff;
    GameObject mPatchOn;
    GameObject mPatchOff;

    /// <summary>
    /// Item views built for each tab, indexed in grid order; they are destroyed and cleared only in
    /// UIFresh.
    /// </summary>
    private List<BackHero> mBackJijialist;
    private List<BackEquipment> mBackEquipment;
    private List<BackGem> mBackGem;
    private List<BackPatch> mBackPatch;
    private List<BackProp> mBackProp;

    /// <summary>
    /// Build flags: true once that tab's list has been created, so Init*List switches from building
    /// to refreshing.
    /// </summary>
    private bool mBjijia;
    private bool mBEquipment;
    private bool mBGem;
    private bool mBProp;
    private bool mBPatch;
    /// <summary>
    /// Last tab number passed to ChangePanel, 1 to 5.
    /// </summary>
    private int mPage = 0;

    /// <summary>
    /// Runs base initialisation before InitUi, which looks up children and builds the first tab.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        InitUi();
    }

    /// <summary>
    /// Caches scene children, sets initial tab state, builds the hero tab and registers tab
    /// handlers, in that order.
    /// </summary>
    void InitUi()
    {
        // Paths follow the prefab hierarchy; if one is missing FindChild returns null and the
        // following GetComponent or gameObject access throws.
        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();
        SetSortOrder(mScrollView.panel);
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();
        mHeroItem = transform.FindChild("content/CC/content/ItemList/UIGrid/hero");
        mEquipmentItem = transform.FindChild("content/CC/content/ItemList/UIGrid/equipment");
        mGemItem = transform.FindChild("content/CC/content/ItemList/UIGrid/gem");
        mPropItem = transform.FindChild("content/CC/content/ItemList/UIGrid/prop");
        mPatchItem = transform.FindChild("content/CC/content/ItemList/UIGrid/patch");
        mHeroli = transform.FindChild("content/CC/content/jijia").gameObject;
        mEquipmentli = transform.FindChild("content/CC/content/equipment").gameObject;
        mGemli = transform.FindChild("content/CC/content/gem").gameObject;
        mPropli = transform.FindChild("content/CC/content/prop").gameObject;
        mPatchli = transform.FindChild("content/CC/content/piece").gameObject;

        mHeroOn = transform.FindChild("content/LB/content/tab/1/on").gameObject;
        mHeroOff = transform.FindChild("content/LB/content/tab/1/off").gameObject;

        mEquipmentOn = transform.FindChild("content/LB/content/tab/2/on").gameObject;
        mEquipmentOff = transform.FindChild("content/LB/content/tab/2/off").gameObject;

        mGemOn = transform.FindChild("content/LB/content/tab/3/on").gameObject;
        mGemOff = transform.FindChild("content/LB/content/tab/3/off").gameObject;

        mPropOn = transform.FindChild("content/LB/content/tab/4/on").gameObject;
        mPropOff = transform.FindChild("content/LB/content/tab/4/off").gameObject;

        mPatchOn = transform.FindChild("content/LB/content/tab/5/on").gameObject;
        mPatchOff = transform.FindChild("content/LB/content/tab/5/off").gameObject;

        mScrollView = transform.FindChild("content/CC/content/ItemList").GetComponent<UIScrollView>();

        // Puts the list panel one depth above the window so the list draws over it.
        mScrollView.panel.depth = UIDepth + 1;  //配上depth
        mUigrid = mScrollView.transform.FindChild("UIGrid");

        // Lists must exist before ChangePanel(1) below, because InitHeorList adds to
        // mBackJijialist.
        mBackJijialist = new List<BackHero>();
        mBackEquipment = new List<BackEquipment>();
        mBackGem = new List<BackGem>();
        mBackPatch = new List<BackPatch>();
        mBackProp = new List<BackProp>();
        // Start in the hero tab's visual state; ChangePanel(1) below applies the full state again,
        // including the patch root.
        mHeroItem.gameObject.SetActive(true);
        mEquipmentItem.gameObject.SetActive(false);
        mGemItem.gameObject.SetActive(false);
        mPropItem.gameObject.SetActive(false);
        mHeroOn.SetActive(true);
        mHeroOff.SetActive(false);
        mEquipmentOn.SetActive(false);
        mEquipmentOff.SetActive(true);
        mGemOn.SetActive(false);
        mGemOff.SetActive(true);
        mPropOn.SetActive(false);
        mPropOff.SetActive(true);
        mPatchOn.SetActive(false);
        mPatchOff.SetActive(true);
        // All flags start false so the first visit to each tab builds its list.
        mBjijia = false;
        mBEquipment = false;
        mBGem = false;
        mBProp = false;
        mBPatch = false;

        // Builds the hero list first, then hooks the tab buttons, so no tab click can arrive
        // before the first list exists.
        ChangePanel(1);
        RisEventListener();
    }

    /// <summary>
    /// args must be a boxed int, or the cast throws InvalidCastException. Pages 1 and 13 rebuild
    /// heroes, 2 and 14 equipment, 3 gems, 4 props, 5 pieces; any other value rebuilds nothing but
    /// still scrolls and calls the base. The rebuilt tab does not need to be visible, since items
    /// go under that tab's own parent.
    /// </summary>
    public override void UIFresh(object args)
    {
        int page = (int)args;
        if (page == 13 || page == 1)
        {
            // Clearing the flag before InitHeorList makes it take the build path instead of
            // refreshing the destroyed items.
            mBjijia = false;
            for (int i = 0; i < mBackJijialist.Count; i++)
            {
                // Each old view's OnDestroy runs before the list is cleared, so their click
                // handlers are removed while the views are still reachable.
                mBackJijialist[i].OnDestroy();
            }
            mBackJijialist.Clear();

            InitHeorList();
        }
        else if (page == 2 || page == 14)
        {
            mBEquipment = false;
            for (int i = 0; i < mBackEquipment.Count; i++)
            {
                mBackEquipment[i].OnDestroy();
            }
            mBackEquipment.Clear();
            InitEqupmentList();
        }
        else if (page == 3)
        {
            mBGem = false;
            for (int i = 0; i < mBackGem.Count; i++)
            {
                mBackGem[i].OnDestroy();
            }
            mBackGem.Clear();
            InitGemList();
        }
        else if (page == 4)
        {
            mBProp = false;
            for (int i = 0; i < mBackProp.Count; i++)
            {
                mBackProp[i].OnDestroy();
            }
            mBackProp.Clear();
            InitPropList();
        }
        else if (page == 5)
        {
            mBPatch = false;
            for (int i = 0; i < mBackPatch.Count; i++)
            {
                mBackPatch[i].OnDestroy();
            }
            mBackPatch.Clear();
            InitPieceList();
        }
        // Applies a small scroll delta after any refresh, whichever page was given.
        mScrollView.Scroll(0.1f);
        base.UIFresh(args);
    }

    /// <summary>
    /// 切换
    /// </summary>
    /// <param name="flag"></param>
    void ChangePanel(int flag)
    {
        // Each case resets the scroll bar, shows only that tab's content root, sets the selected
        // tab to on and the other four to off, then builds or refreshes that tab's list. Values
        // outside 1 to 5 only update mPage.
        mPage = flag;
        switch (flag)
        {
            case 1:
                {
                    // Value 0 puts the newly shown list back at its start.
                    mScrollBar.value = 0;
                    mHeroItem.gameObject.SetActive(true);
                    mEquipmentItem.gameObject.SetActive(false);
                    mGemItem.gameObject.SetActive(false);
                    mPatchItem.gameObject.SetActive(false);
                    mPropItem.gameObject.SetActive(false);
                    mHeroOn.SetActive(true);
                    mHeroOff.SetActive(false);
                    mEquipmentOn.SetActive(false);
                    mEquipmentOff.SetActive(true);
                    mGemOn.SetActive(false);
                    mGemOff.SetActive(true);
                    mPatchOn.SetActive(false);
                    mPatchOff.SetActive(true);
                    mPropOn.SetActive(false);
                    mPropOff.SetActive(true);

                    InitHeorList();

                    break;
                }
            case 2:
                {
                    mScrollBar.value = 0;
                    mHeroItem.gameObject.SetActive(false);
                    mEquipmentItem.gameObject.SetActive(true);
                    mGemItem.gameObject.SetActive(false);
                    mPatchItem.gameObject.SetActive(false);
                    mPropItem.gameObject.SetActive(false);
                    mHeroOn.SetActive(false);
                    mHeroOff.SetActive(true);
                    mEquipmentOn.SetActive(true);
                    mEquipmentOff.SetActive(false);
                    mGemOn.SetActive(false);
                    mGemOff.SetActive(true);
                    mPatchOn.SetActive(false);
                    mPatchOff.SetActive(true);
                    mPropOn.SetActive(false);
                    mPropOff.SetActive(true);
                    InitEqupmentList();
                    break;
                }
            case 3:
                {
                    mScrollBar.value = 0;
                    mHeroItem.gameObject.SetActive(false);
                    mEquipmentItem.gameObject.SetActive(false);
                    mGemItem.gameObject.SetActive(true);
                    mPatchItem.gameObject.SetActive(false);
                    mPropItem.gameObject.SetActive(false);
                    mHeroOn.SetActive(false);
                    mHeroOff.SetActive(true);
                    mEquipmentOn.SetActive(false);
                    mEquipmentOff.SetActive(true);
                    mGemOn.SetActive(true);
                    mGemOff.SetActive(false);
                    mPatchOn.SetActive(false);
                    mPatchOff.SetActive(true);
                    mPropOn.SetActive(false);
                    mPropOff.SetActive(true);

                    InitGemList();
                    break;
                }
            case 4:
                {
                    mScrollBar.value = 0;
                    mHeroItem.gameObject.SetActive(false);
                    mEquipmentItem.gameObject.SetActive(false);
                    mGemItem.gameObject.SetActive(false);
                    mPropItem.gameObject.SetActive(true);
                    mPatchItem.gameObject.SetActive(false);

                    mHeroOn.SetActive(false);
                    mHeroOff.SetActive(true);
                    mEquipmentOn.SetActive(false);
                    mEquipmentOff.SetActive(true);
                    mGemOn.SetActive(false);
                    mGemOff.SetActive(true);
                    mPropOn.SetActive(true);
                    mPropOff.SetActive(false);
                    mPatchOn.SetActive(false);
                    mPatchOff.SetActive(true);
                    InitPropList();
                    break;
                }
            case 5:
                {
                    mScrollBar.value = 0;
                    mHeroItem.gameObject.SetActive(false);
                    mEquipmentItem.gameObject.SetActive(false);
                    mGemItem.gameObject.SetActive(false);
                    mPropItem.gameObject.SetActive(false);
                    mPatchItem.gameObject.SetActive(true);
                    mHeroOn.SetActive(false);
                    mHeroOff.SetActive(true);
                    mEquipmentOn.SetActive(false);
                    mEquipmentOff.SetActive(true);
                    mGemOn.SetActive(false);
                    mGemOff.SetActive(true);
                    mPropOn.SetActive(false);
                    mPropOff.SetActive(true);
                    mPatchOn.SetActive(true);
                    mPatchOff.SetActive(false);
                    InitPieceList();
                    break;
                }
        }
    }

    /// <summary>
    /// Only the off sprites get handlers, so clicking the already selected tab (its on sprite) does
    /// nothing. Assigning onClick replaces any earlier handler rather than stacking another.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mHeroOff).onClick = OpenHero;
        UIEventListener.Get(mEquipmentOff).onClick = OpenEquipment;
        UIEventListener.Get(mGemOff).onClick = OpenGem;
        UIEventListener.Get(mPropOff).onClick = OpenmProp;
        UIEventListener.Get(mPatchOff).onClick = OpenPatch;
    }

    /// <summary>
    /// Clears the handlers set in RisEventListener; Destroy calls it while the off objects are
    /// still referenced.
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mHeroOff).onClick = null;
        UIEventListener.Get(mEquipmentOff).onClick = null;
        UIEventListener.Get(mGemOff).onClick = null;
        UIEventListener.Get(mPatchOff).onClick = null;
        UIEventListener.Get(mPropOff).onClick = null;
    }

    /// <summary>
    /// 英雄
    /// </summary>
    private void InitHeorList()
    {
        // Already built: only ask each existing view to refresh its display and return without
        // reading role data.
        if (mBjijia == true)
        {
            for (int i = 0; i < mBackJijialist.Count; i++)
            {
                mBackJijialist[i].GetShowItem();
            }
            return;
        }
        // Set before building so a second call, for example from another tab switch, only
        // refreshes.
        mBjijia = true;

        List<NpcObject> npclist = new List<NpcObject>();
        // Heroes arrive sorted by HeroInList, with formation heroes ahead of the others.
        npclist = HeroInList(npclist, ServiceManager.ServiceScene.GetMainRole().GetNpcs());

        int index = 0;
        for (int i = 0; i < npclist.Count; i++)
        {
            // Entries with isBaby equal to 1 are skipped without advancing index, so the grid
            // stays gap-free.
            if (npclist[i].isBaby == 1)
            {
                continue;
            }

            // Two columns at x -9 and 587, rows 154 apart downward. Example: index 3 gives row 1,
            // column 1, position (587, -154).
            int row = index / 2;
            int colume = index % 2;
            int px = 0;
            if (colume == 0)
            {
                px = -9;
            }
            else
            {
                px = 587;
            }

            Vector3 pos = new Vector3(px, row * -154, 0);
            BackHero item = null;

            DragItemData parameter = new DragItemData();
            parameter.position = pos;
            parameter.parent = mHeroItem;
            parameter.scale = Vector3.one;
            parameter.root = mHeroli;
            // index counts only placed heroes, matching the grid slot rather than the position in
            // npclist.
            parameter.index = index;

            item = BackHero.CreateBackHeroItem(npclist[i], parameter);

            mBackJijialist.Add(item);
            index = index + 1;
        }
        // Places the "btm" child by row count: 5 heroes give 5/2 - 1 = 1 and y = -160; 0 or 1 hero
        // give -1, clamped to 0.
        int rownum = index / 2 - 1;
        if (rownum < 0)
        {
            rownum = 0;
        }
        mHeroItem.FindChild("btm").localPosition = new Vector3(0, rownum * -160, 0);
    }

    /// <summary>
    /// 装备
    /// </summary>
    private void InitEqupmentList()
    {
        // Same build-once, refresh-later pattern as InitHeorList.
        if (mBEquipment)
        {
            for (int i = 0; i < mBackEquipment.Count; i++)
            {
                mBackEquipment[i].GetShowItem();
            }
            return;
        }
        mBEquipment = true;

        List<ItemObject> itemlist = new List<ItemObject>();

        // Equipment items come sorted by EquipInList, equipped ones (equipheroid > 0) ahead of the
        // rest.
        itemlist = EquipInList(itemlist, ServiceManager.ServiceScene.GetMainRole().GetItemsByType((int)GameDefine.ITEM.ITEM_TYPE_EQUIP));
        for (int i = 0; i < itemlist.Count; i++)
        {
            int row = i / 2;
            int colume = i % 2;
            int px = 0;
            if (colume == 0)
            {
                px = -9;
            }
            else
            {
                px = 587;
            }
            Vector3 pos = new Vector3(px, row * -154, 0);
            BackEquipment item = null;
            DragItemData parameter = new DragItemData();
            parameter.position = pos;
            parameter.parent = mEquipmentItem;
            parameter.scale = Vector3.one;
            parameter.root = mEquipmentli;
            // Unlike the hero list nothing is skipped here, so the grid slot equals the list index
            // i.
            parameter.index = i;

            item = BackEquipment.CreateBackEquipmentItem(itemlist[i], parameter);

            mBackEquipment.Add(item);
        }
        // Example: 4 items give 4/2 - 1 = 1, placing "btm" at y = -160; 0 or 1 item give 0.
        int rownum = itemlist.Count / 2 - 1;
        if (rownum < 0)
        {
            rownum = 0;
        }
        mEquipmentItem.FindChild("btm").localPosition = new Vector3(0, rownum * -160, 0);
    }

    /// <summary>
    /// 宝石
    /// </summary>
    private void InitGemList()
    {
        if (mBGem)
        {
            for (int i = 0; i < mBackGem.Count; i++)
            {
                mBackGem[i].GetShowItem();
            }
            return;
        }
        mBGem = true;
        List<ItemObject> itemlist = new List<ItemObject>();
        // Gem-type items ordered by GemInList, those with equipitemid > 0 ahead of the others.
        itemlist = GemInList(itemlist, ServiceManager.ServiceScene.GetMainRole().GetItemsByType((int)GameDefine.ITEM.ITEM_TYPE_GEN));
        for (int i = 0; i < itemlist.Count; i++)
        {
            int row = i / 2;
            int colume = i % 2;
            int px = 0;
            if (colume == 0)
            {
                px = -9;
            }
            else
            {
                px = 587;
            }

            Vector3 pos = new Vector3(px, row * -154, 0);
            BackGem item = null;
            DragItemData parameter = new DragItemData();
            parameter.position = pos;
            parameter.parent = mGemItem;
            parameter.scale = Vector3.one;
            parameter.root = mGemli;
            parameter.index = i;


            item = BackGem.CreateBackGemItem(itemlist[i], parameter);
            mBackGem.Add(item);
        }
        int rownum = itemlist.Count / 2 - 1;
        if (rownum < 0)
        {
            rownum = 0;
        }
        mGemItem.FindChild("btm").localPosition = new Vector3(0, rownum * -160, 0);
    }

    /// <summary>
    /// 道具
    /// </summary>
    private void InitPropList()
    {
        if (mBProp)
        {
            for (int i = 0; i < mBackProp.Count; i++)
            {
                mBackProp[i].GetShowItem();
            }
            return;
        }
        mBProp = true;
        List<ItemObject> itemlist = new List<ItemObject>();
        // Items of ITEM_TYPE_QUANTUM are ordered through EquipInList, so here too equipheroid > 0
        // decides which come first.
        itemlist = EquipInList(itemlist, ServiceManager.ServiceScene.GetMainRole().GetItemsByType((int)GameDefine.ITEM.ITEM_TYPE_QUANTUM));
        for (int i = 0; i < itemlist.Count; i++)
        {
            int row = i / 2;
            int colume = i % 2;
            int px = 0;
            if (colume == 0)
            {
                px = -9;
            }
            else
            {
                px = 587;
            }

            Vector3 pos = new Vector3(px, row * -154, 0);
            BackProp item = null;
            DragItemData parameter = new DragItemData();
            parameter.position = pos;
            parameter.parent = mPropItem;
            parameter.scale = Vector3.one;
            parameter.root = mPropli;
            parameter.index = i;

            item = BackProp.CreateBackPropItem(itemlist[i], parameter);
            mBackProp.Add(item);
        }
        int rownum = itemlist.Count / 2 - 1;
        if (rownum < 0)
        {
            rownum = 0;
        }
        mPropItem.FindChild("btm").localPosition = new Vector3(0, rownum * -160, 0);
    }

    /// <summary>
    /// 碎片
    /// </summary>
    private void InitPieceList()
    {
        if (mBPatch)
        {
            for (int i = 0; i < mBackPatch.Count; i++)
            {
                mBackPatch[i].GetShowItem();
            }
            return;
        }
        mBPatch = true;
        // Two item types are merged: pieces first, then gem pieces. Each PieceInList call orders
        // only its own entries, because its insert point starts at the end of what is already in
        // the list.
        List<ItemObject> itemlist1 = ServiceManager.ServiceScene.GetMainRole().GetItemsByType((int)GameDefine.ITEM.ITEM_TYPE_PIECE);
        List<ItemObject> itemlist2 = ServiceManager.ServiceScene.GetMainRole().GetItemsByType((int)GameDefine.ITEM.ITEM_TYPE_GEM_PIECE);
        List<ItemObject> itemlist = new List<ItemObject>();
        itemlist = PieceInList(itemlist, itemlist1);
        itemlist = PieceInList(itemlist, itemlist2);
        Debug.LogError("itemlist :" + itemlist1.Count);
        // Same two-column layout as the other tabs, over the merged list.
        for (int i = 0; i < itemlist.Count; i++)
        {
            int row = i / 2;
            int colume = i % 2;
            int px = 0;
            if (colume == 0)
            {
                px = -9;
            }
            else
            {
                px = 587;
            }

            Vector3 pos = new Vector3(px, row * -154, 0);
            BackPatch item = null;
            DragItemData parameter = new DragItemData();
            parameter.position = pos;
            parameter.parent = mPatchItem;
            parameter.scale = Vector3.one;
            parameter.root = mPatchli;
            parameter.index = i;


            item = BackPatch.CreateBackPatchItem(itemlist[i], parameter);

            mBackPatch.Add(item);
        }
        int rownum = itemlist.Count / 2 - 1;
        if (rownum < 0)
        {
            rownum = 0;
        }
        mPatchItem.FindChild("btm").localPosition = new Vector3(0, rownum * -160, 0);
    }
    /// <summary>
    /// 英雄排序插入
    /// </summary>
    /// <param name="addlist"></param>
    /// <param name="countlist"></param>
    private List<NpcObject> HeroInList(List<NpcObject> addlist, List<NpcObject> countlist)
    {
        // Assumes the sorted list has as many entries as countlist, since the loop bound comes
        // from countlist but indexing uses mnpclist.
        List<NpcObject> mnpclist = LHelp.mFastHeroCountSort(countlist);
        // Formation heroes are inserted from here on, in sorted order; the others are appended
        // after them. Example: sorted [A(formation), B, C(formation)] into an empty list gives
        // [A], [A, B], then C at 1, giving [A, C, B].
        int inset_index = addlist.Count;

        for (int i = 0; i < countlist.Count; i++)
        {
            int forid = mnpclist[i].isFormation;
            if (forid > 0)
            {
                addlist.Insert(inset_index, mnpclist[i]);
                inset_index = inset_index + 1;
            }
            else
            {
                addlist.Add(mnpclist[i]);
            }
        }

        return addlist;
    }

    /// <summary>
    /// 装备排序插入
    /// </summary>
    /// <param name="addlist"></param>
    /// <param name="countlist"></param>
    private List<ItemObject> EquipInList(List<ItemObject> addlist, List<ItemObject> countlist)
    {
        // Walks the sorted list backwards, so each group ends up in reverse of the sort's order.
        // Example: sorted [A, B(equipped), C] gives [C], then B inserted at 0 for [B, C], then A
        // appended for [B, C, A].
        List<ItemObject> mItemlist = LHelp.mFastEquipCountSort(countlist);
        int inset_index = addlist.Count;
        for (int i = mItemlist.Count - 1; i >= 0; i--)
        {
            int forid = mItemlist[i].equipheroid;
            if (forid > 0)
            {
                addlist.Insert(inset_index, mItemlist[i]);
                inset_index = inset_index + 1;
            }
            else
            {
                addlist.Add(mItemlist[i]);
            }
        }

        return addlist;
    }

    /// <summary>
    /// 宝石排序插入
    /// </summary>
    /// <param name="addlist"></param>
    /// <param name="countlist"></param>
    private List<ItemObject> GemInList(List<ItemObject> addlist, List<ItemObject> countlist)
    {
        // Same backward walk and grouping as EquipInList, keyed on equipitemid > 0 instead.
        List<ItemObject> mItemlist = LHelp.mFastEquipCountSort(countlist);
        int inset_index = addlist.Count;
        for (int i = mItemlist.Count - 1; i >= 0; i--)
        {
            int forid = mItemlist[i].equipitemid;
            if (forid > 0)
            {
                addlist.Insert(inset_index, mItemlist[i]);
                inset_index = inset_index + 1;
            }
            else
            {
                addlist.Add(mItemlist[i]);
            }
        }

        return addlist;
    }

    /// <summary>
    /// 碎片排序插入
    /// </summary>
    /// <param name="addlist"></param>
    /// <param name="countlist"></param>
    private List<ItemObject> PieceInList(List<ItemObject> addlist, List<ItemObject> countlist)
    {
        // Same backward walk; an item goes into the front group when its count reaches the
        // piecenum configured for its itemid.
        List<ItemObject> mItemlist = LHelp.mFastEquipCountSort(countlist);
        int inset_index = addlist.Count;
        for (int i = mItemlist.Count - 1; i >= 0; i--)
        {
            int mData = ConfigManager.Instance.RecipeidConfigClass.GetData(mItemlist[i].itemid).piecenum;

            // Example: itemnum 30 with piecenum 30 qualifies, since the test is >=; 29 would be
            // appended after the front group.
            if (mItemlist[i].itemnum >= mData)
            {
                addlist.Insert(inset_index, mItemlist[i]);
                inset_index = inset_index + 1;
                Debug.LogError("count :" + addlist.Count + " inset_index" + inset_index + " id" + mItemlist[i].itemid);
            }
            else
            {
                addlist.Add(mItemlist[i]);
            }
        }

        return addlist;
    }

    #region 点击事件

    /// <summary>
    /// 合成英雄
    /// </summary>
    /// <param name="go"></param>
    void OpenHero(GameObject go)
    {
        // Each click handler ignores the clicked object and switches to its fixed tab number.
        ChangePanel(1);
    }

    /// <summary>
    /// 装备
    /// </summary>
    /// <param name="go"></param>
    void OpenEquipment(GameObject go)
    {
        ChangePanel(2);
    }

    /// <summary>
    /// 宝石
    /// </summary>
    /// <param name="go"></param>
    void OpenGem(GameObject go)
    {
        ChangePanel(3);
    }

    /// <summary>
    /// 道具
    /// </summary>
    /// <param name="go"></param>
    void OpenmProp(GameObject go)
    {
        ChangePanel(4);
    }

    /// <summary>
    /// 碎片
    /// </summary>
    /// <param name="go"></param>
    void OpenPatch(GameObject go)
    {
        ChangePanel(5);
    }

    #endregion

    /// <summary>
    /// Listeners are removed first because RemoveListener reads the off objects that are nulled
    /// below.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        mScrollView = null;
        mUigrid = null;
        mHeroItem = null;
        mEquipmentItem = null;
        mGemItem = null;
        mPatchItem = null;
        mPropItem = null;
        mHeroOn = null;
        mHeroOff = null;
        mEquipmentOn = null;
        mEquipmentOff = null;
        mGemOn = null;
        mGemOff = null;
        mPatchOn = null;
        mPatchOff = null;
        mPropOn = null;
        mPropOff = null;
        mHeroli = null;
        mEquipmentli = null;
        mGemli = null;
        mPropli = null;
        base.Destroy();
    }

    
}

/// <summary>
/// 合成英雄
/// </summary>
public class BackHero : UIDragItem
{
    /// <summary>
    /// Hero entry shown by this view, set by CreateBackHeroItem and read in Init and both click
    /// handlers.
    /// </summary>
    private NpcObject data;
    private AsynTexture mIcon;
    private UILabel mLv;
    private UILabel mName;
    private UILabel mHp;
    private UILabel mAttack;
    private UILabel mFight;
    private GameObject mTag;
    /// <summary>
    /// Six star objects, star1 to star6, shown by ShowStar according to hero quality.
    /// </summary>
    private List<GameObject> mStars;
    private GameObject mUpGradBtn;
    private UISprite mFrame;
    private UISprite mFrameBack;

    /// <summary>
    /// data is assigned before CreatDragItem runs, so it is already set if that call leads to Init,
    /// which reads data.
    /// </summary>
    public static BackHero CreateBackHeroItem(NpcObject _data, DragItemData _parameter)
    {
        BackHero item = new BackHero();
        item.data = _data;
        item.CreatDragItem(_parameter);
        return item;
    }

    /// <summary>
    /// Finds widgets by path under ef, fills them from the hero config and the main role, then
    /// registers the button handlers.
    /// </summary>
    public override void Init()
    {
        base.Init();
        this.mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();
        this.mLv = ef.FindChild("content/head/level/num").GetComponent<UILabel>();
        this.mName = ef.FindChild("content/name").GetComponent<UILabel>();
        this.mHp = ef.FindChild("content/prop/hp/num").GetComponent<UILabel>();
        this.mAttack = ef.FindChild("content/prop/attack/num").GetComponent<UILabel>();
        this.mFight = ef.FindChild("content/prop/power/num").GetComponent<UILabel>();
        this.mUpGradBtn = ef.FindChild("content/btn/btn").gameObject;
        this.mTag = ef.FindChild("content/tag").gameObject;
        this.mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();
        // Icon, name and quality come from hero config looked up by npcId, not from the hero
        // object itself.
        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);
        mIcon.SetData(heroData.icon, Vector3.one);
        int mlv = data.level;
        // At level 60 the upgrade button is hidden and the hint shown; any other level shows the
        // button and hides the hint.
        if (mlv == 60)
        {
            mUpGradBtn.gameObject.SetActive(false);
            ef.FindChild("content/hint").gameObject.SetActive(true);
        }
        else
        {
            mUpGradBtn.gameObject.SetActive(true);
            ef.FindChild("content/hint").gameObject.SetActive(false);
        }
        // HP and attack come from the main role for this hero; power is then derived from those
        // two by LHelp.GetHeroPower.
        int mHpn = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        int mAttackn = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        this.mLv.text = "" + mlv;
        this.mHp.text = "" + mHpn;
        this.mAttack.text = "" + mAttackn;
        int mFightn = LHelp.GetHeroPower(mAttackn, mHpn);
        this.mFight.text = "" + mFightn;
        this.mName.text = heroData.name;
        int mquality = heroData.quality;
        ShowStar(mquality);
        // The tag shows for any non-zero isFormation, while HeroInList puts a hero first only when
        // the value is above zero.
        if (data.isFormation != 0)
        {
            this.mTag.gameObject.SetActive(true);
        }
        else
        {
            this.mTag.gameObject.SetActive(false);
        }
        // Frame and frame background sprites are both chosen from the same quality value as the
        // star count.
        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(heroData.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(heroData.quality);

        // Handlers are set last, after every widget they use has been found.
        RisEventListener();
    }
    
    /// <summary>
    /// 显示星级
    /// </summary>
    /// <param name="starnum"></param>
    private void ShowStar(int starnum)
    {
        // Turns on the first starnum stars; quality 3 shows star1 to star3. starnum must be
        // between 0 and 6, the number of entries in mStars, or indexing throws.
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Upgrade button opens the upgrade screen; the icon opens the detail view.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mUpGradBtn).onClick = UpgradeBtn;
        UIEventListener.Get(mIcon.gameObject).onClick = OpenIcon;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mUpGradBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="go"></param>
    void UpgradeBtn(GameObject go)
    {
        // The controller gets the hero, its id and npcId, and the entry type before InitUI builds
        // the screen.
        Debug.Log("升级");
        //打开升级界面
        HeroInfoController.getInstance().SetData(data);
        HeroInfoController.getInstance().SetHerodata(data.id, data.npcId, 1);
        HeroInfoController.getInstance().SetGetInType(1);
        HeroInfoController.getInstance().InitUI();
    }
    /// <summary>
    /// 打开英雄详细信息
    /// </summary>
    /// <param name="go"></param>
    void OpenIcon(GameObject go)
    {
        // Type and hero are set before InitUi so the detail view opens with this hero's data.
        HeroDetailController.getInstance().SetType(2);
        HeroDetailController.getInstance().SetData(data);
        HeroDetailController.getInstance().InitUi();
        Debug.Log("详细信息");
    }

    /// <summary>
    /// Widget references and handlers are released only when isSpawn is true; base.OnDestroy runs
    /// in both cases. UIBackpack.UIFresh calls this before clearing its list.
    /// </summary>
    public override void OnDestroy()
    {
        if (isSpawn)
        {
            RemoveListener();
            this.mIcon = null;
            this.mLv = null;
            this.mName = null;
            this.mHp = null;
            this.mAttack = null;
            this.mFight = null;
            this.mUpGradBtn = null;
            this.mStars.Clear();
            this.mFrame = null;
            this.mFrameBack = null;
        }
        base.OnDestroy();
    }
}
