/*
 * Runs a six-tab shop panel: recommend, hero, equipment, gem, prop and baby, numbered 1 to 6 in
 * that order. OnInit calls InitUI, which finds every node by path, creates the item lists and
 * opens the starting tab read from ShopController. It then sets that stored tab back to 1 and
 * registers a click handler on each tab's "off" button. The first time a tab is opened,
 * ChangePanel builds its item widgets from config IDs. Later opens only refresh the existing
 * widgets, using a per-tab built flag and list. Destroy removes the handlers and tears down the
 * created items before the base teardown runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIShopping : UITop
{
    /// <summary>
    /// Tab number to open, from 1 to 6. InitUI overwrites it with the value ShopController holds.
    /// </summary>
    private int mFlag = 1;

    private UIScrollView mScrollView;
    private UIScrollBar mScrollBar;
    private Transform mUigrid;
    /// <summary>
    /// Per-tab containers under the scroll view's grid. Each tab's items are parented to its
    /// container, and ChangePanel keeps only the current tab's container active.
    /// </summary>
    private Transform mRecommendItem;
    private Transform mheroItem;
    private Transform mEquipmentItem;
    private Transform mGemItem;
    private Transform mPropItem;
    private Transform mBabyItem;

    /// <summary>
    /// Each tab's object here is passed as the root of every item created for that tab, through
    /// DragItemData.root.
    /// </summary>
    private GameObject mRecommendli;
    private GameObject mHeroli;
    private GameObject mEquipmentli;
    private GameObject mGemli;
    private GameObject mPropli;
    private GameObject mBabyli;

    /// <summary>
    /// Each tab button has an "on" child and an "off" child. After ChangePanel with a flag from 1
    /// to 6, only the current tab shows "on" and every other tab shows "off". Clicks are handled
    /// only on the "off" objects.
    /// </summary>
    private GameObject mRecommendOn;
    private GameObject mRecommendOff;

    private GameObject mHeroOn;
    private GameObject mHeroOff;
    private GameObject mEquipmentOn;
    private GameObject mEquipmentOff;
    private GameObject mGemOn;
    private GameObject mGemOff;
    private GameObject mPropOn;
    private GameObject mPropOff;
    private GameObject mBabyOn;
    private GameObject mBabyOff;


    /// <summary>
    /// The item wrappers created for each tab. The matching Open method fills a list once, and
    /// Destroy calls OnDestroy on each entry.
    /// </summary>
    private List<ShopRecommend> mShopRecommendList;
    private List<ShopHero> mShopHeroList;
    private List<ShopEquipment> mShopEquipmentList;
    private List<ShopGem> mShopGemList;
    private List<ShopProp> mShopPropList;
    private List<ShopBaby> mShopBabyList;    

    /// <summary>
    /// Whether a tab's items are already built. The first Open call sets the flag to true, so later
    /// switches to that tab refresh the items instead of creating them again.
    /// </summary>
    private bool mBRecommend = false;
    private bool mBHero = false;
    private bool mBEquipment = false;
    private bool mBGem = false;
    private bool mBProp = false;
    private bool mBBaby = false;

    #region Class Method
    /// <summary>
    /// The base setup runs before InitUI, so the panel's base state exists before any child lookup
    /// or tab build.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    /// <summary>
    ///  初始化UI
    /// </summary>
    private void InitUI()
    {
        // All paths are relative to this panel's transform. If a path is missing, FindChild
        // returns null and the chained GetComponent or .gameObject throws, stopping InitUI.
        mScrollView = transform.FindChild("content/CC/content/itemlist").GetComponent<UIScrollView>();

        // 设置层级
        SetSortOrder(mScrollView.panel);

        // ChangePanel resets this scroll bar's value to 0 on every tab switch.
        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();

        mUigrid = mScrollView.transform.FindChild("uigrid");
        mRecommendItem = transform.FindChild("content/CC/content/itemlist/uigrid/recommend");
        mheroItem = transform.FindChild("content/CC/content/itemlist/uigrid/hero");
        mEquipmentItem = transform.FindChild("content/CC/content/itemlist/uigrid/equipment");
        mGemItem = transform.FindChild("content/CC/content/itemlist/uigrid/gem");
        mPropItem = transform.FindChild("content/CC/content/itemlist/uigrid/prop");
        mBabyItem = transform.FindChild("content/CC/content/itemlist/uigrid/baby");

        mRecommendli = transform.FindChild("content/CC/content/recommend").gameObject;
        mHeroli = transform.FindChild("content/CC/content/hero").gameObject;
        mEquipmentli = transform.FindChild("content/CC/content/equipment").gameObject;
        mGemli = transform.FindChild("content/CC/content/gem").gameObject;
        mPropli = transform.FindChild("content/CC/content/prop").gameObject;
        mBabyli = transform.FindChild("content/CC/content/baby").gameObject;
        

        // The tab folder numbers 1 to 6 match the flag values handled in ChangePanel.
        mRecommendOn = transform.FindChild("content/LB/content/tab/1/on").gameObject;
        mRecommendOff = transform.FindChild("content/LB/content/tab/1/off").gameObject;

        mHeroOn = transform.FindChild("content/LB/content/tab/2/on").gameObject;
        mHeroOff = transform.FindChild("content/LB/content/tab/2/off").gameObject;

        mEquipmentOn = transform.FindChild("content/LB/content/tab/3/on").gameObject;
        mEquipmentOff = transform.FindChild("content/LB/content/tab/3/off").gameObject;

        mGemOn = transform.FindChild("content/LB/content/tab/4/on").gameObject;
        mGemOff = transform.FindChild("content/LB/content/tab/4/off").gameObject;

        mPropOn = transform.FindChild("content/LB/content/tab/5/on").gameObject;
        mPropOff = transform.FindChild("content/LB/content/tab/5/off").gameObject;

        mBabyOn = transform.FindChild("content/LB/content/tab/6/on").gameObject;
        mBabyOff = transform.FindChild("content/LB/content/tab/6/off").gameObject;

        // The lists must exist before ChangePanel runs below, because the first Open call for a
        // tab adds to them.
        mShopRecommendList = new List<ShopRecommend>();
        mShopHeroList = new List<ShopHero>();
        mShopEquipmentList = new List<ShopEquipment>();
        mShopGemList = new List<ShopGem>();
        mShopPropList = new List<ShopProp>();
        mShopBabyList = new List<ShopBaby>();

        // Clearing the built flags makes the first open of each tab create its items.
        mBRecommend = false;
        mBHero = false;
        mBEquipment = false;
        mBGem = false;
        mBProp = false;
        // The starting tab comes from ShopController. For example, if it holds 4, the gem tab is
        // built and shown first, and the stored value is then set back to 1.
        mFlag = ShopController.getInstance().Getflay();
        ChangePanel(mFlag);

        //用完之后重置flag
        ShopController.getInstance().Setflay(1);

        // The click handlers are attached after the first ChangePanel call has already built and
        // shown the starting tab.
        RisEventListener();

		CSharpRoot.Instance.SendEvent ("event_013");

    }

    /// <summary>
    /// 改变界面
    /// </summary>
    /// <param name="flag"></param>
    private void ChangePanel(int flag)
    {
        // Each case follows the same order. It resets the scroll bar, then builds or refreshes
        // that tab's items, then activates only that tab's container and swaps its on/off pair.
        // For example, flag 3 shows the equipment container, turns equipment "on" and every other
        // tab "off". A flag outside 1 to 6 matches no case, so nothing changes.
        switch (flag)
        {            
            case 1:
                // A value of 0 moves the scroll bar to the start of its range, so a newly chosen
                // tab begins at its first item.
                mScrollBar.value = 0;
                // The Open call runs before the container is activated. On a tab's first open, its
                // items are created while the container may still be inactive.
                OpenRecommend();
                mRecommendItem.gameObject.SetActive(true);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);
                mBabyItem.gameObject.SetActive(false);

                mRecommendOn.SetActive(true);
                mRecommendOff.SetActive(false);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(false);
                mEquipmentOff.SetActive(true);
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                mBabyOn.SetActive(false);
                mBabyOff.SetActive(true);
                break;
            case 2:
                mScrollBar.value = 0;
                OpenHero();
                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(true);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);
                mBabyItem.gameObject.SetActive(false);

                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(true);
                mHeroOff.SetActive(false);
                mEquipmentOn.SetActive(false);
                mEquipmentOff.SetActive(true);
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                mBabyOn.SetActive(false);
                mBabyOff.SetActive(true);
                break;
            case 3:
                mScrollBar.value = 0;
                OpenEquipment();
                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(true);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);
                mBabyItem.gameObject.SetActive(false);

                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(true);
                mEquipmentOff.SetActive(false);
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                mBabyOn.SetActive(false);
                mBabyOff.SetActive(true);
                break;
            case 4:
                mScrollBar.value = 0;
                OpenGem();
                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(true);
                mPropItem.gameObject.SetActive(false);
                mBabyItem.gameObject.SetActive(false);

                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(false);
                mEquipmentOff.SetActive(true);
                mGemOn.SetActive(true);
                mGemOff.SetActive(false);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                mBabyOn.SetActive(false);
                mBabyOff.SetActive(true);
                break;
            case 5:
                mScrollBar.value = 0;
                OpenProp();
                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(true);
                mBabyItem.gameObject.SetActive(false);

                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(false);
                mEquipmentOff.SetActive(true);
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(true);
                mPropOff.SetActive(false);
                mBabyOn.SetActive(false);
                mBabyOff.SetActive(true);

                break;
            case 6:
                mScrollBar.value = 0;
                OpenBaby();
                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);
                mBabyItem.gameObject.SetActive(true);

                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(false);
                mEquipmentOff.SetActive(true);
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                mBabyOn.SetActive(true);
                mBabyOff.SetActive(false);

                break;
        }
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    private void RisEventListener()
    {
        // UIEventListener.Get returns the listener on the object, adding one if needed. Assigning
        // onClick replaces any earlier handler instead of adding to it, so calling this twice does
        // not double the handlers.
        UIEventListener.Get(mRecommendOff).onClick = Openrecommend;
        UIEventListener.Get(mHeroOff).onClick = Openhero;
        UIEventListener.Get(mEquipmentOff).onClick = Openequipment;
        UIEventListener.Get(mGemOff).onClick = Opengem;
        UIEventListener.Get(mPropOff).onClick = Openprop;
        UIEventListener.Get(mBabyOff).onClick = Openbaby;
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    private void RemoveListener()
    {
        // Setting the handlers to null detaches them, so clicks during or after teardown reach no
        // method of this panel.
        UIEventListener.Get(mRecommendOff).onClick = null;
        UIEventListener.Get(mHeroOff).onClick = null;
        UIEventListener.Get(mEquipmentOff).onClick = null;
        UIEventListener.Get(mGemOff).onClick = null;
        UIEventListener.Get(mPropOff).onClick = null;
        UIEventListener.Get(mBabyOff).onClick = null;
    }

    /// <summary>
    /// Closes this panel through UIManager, using the panel's resource path.
    /// </summary>
    void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/shopping/shopping");
    }

    /// <summary>
    /// Each of these six click handlers ignores the clicked object and calls ChangePanel with a
    /// fixed tab number from 1 to 6.
    /// </summary>
    private void Openrecommend(GameObject go)
    {        
        ChangePanel(1);
    }

    private void Openhero(GameObject go)
    {
        ChangePanel(2);
    }

    private void Openequipment(GameObject go)
    {
        ChangePanel(3);
    }

    private void Opengem(GameObject go)
    {
        ChangePanel(4);
    }

    private void Openprop(GameObject go)
    {
        ChangePanel(5);
    }
    private void Openbaby(GameObject go)
    {
        ChangePanel(6);
    }

    #endregion

    /// <summary>
    /// On later calls, this only asks each existing item to refresh its display through
    /// GetShowItem. On the first call, it creates one item per hot-shop ID, in list order, and then
    /// positions the "btm" node.
    /// </summary>
    private void OpenRecommend()
    {
        if (mBRecommend)
        {
            for (int i = 0; i < mShopRecommendList.Count; i++)
            {
                mShopRecommendList[i].GetShowItem();
            }
            return;
        }
        mBRecommend = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllHotShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            // These are fixed per item. Y stays 0 and items step 300 apart along X, so index i
            // sits at X = i * 300.
            int posY = 0;
            int offY = 300;
            ShopRecommend tempShopRecommend = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mRecommendItem;
            tempData.scale = Vector3.one;
            tempData.root = mRecommendli;
            // The index passed to the item matches its position in cfglist and in
            // mShopRecommendList.
            tempData.index = i;
            tempShopRecommend = ShopRecommend.CreateRecommend(cfglist[i], tempData);

            mShopRecommendList.Add(tempShopRecommend);
        }
        // The "btm" node is placed at X = (count - 1) * 220. With 4 IDs, the items sit at X 0,
        // 300, 600 and 900, and "btm" sits at 660. With no IDs, no items are made and "btm" sits
        // at -220.
        mRecommendItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 220, 0, 0);

    }

    /// <summary>
    /// Uses the same build-once-then-refresh pattern as OpenRecommend, with the hero IDs, the hero
    /// container and mHeroli as the root.
    /// </summary>
    private void OpenHero()
    {
        if (mBHero)
        {
            for (int i = 0; i < mShopHeroList.Count; i++)
            {
                mShopHeroList[i].GetShowItem();
            }
            return;
        }
        mBHero = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllHeroShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            int posY = 0;
            int offY = 300;
            ShopHero tempShopHero = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mheroItem;
            tempData.scale = Vector3.one;
            tempData.root = mHeroli;
            tempData.index = i;
            tempShopHero = ShopHero.CreateHeroItem(cfglist[i], tempData);

            mShopHeroList.Add(tempShopHero);
        }
        // With 3 hero IDs, the items sit at X 0, 300 and 600, and "btm" sits at (3 - 1) * 220 =
        // 440.
        mheroItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 220, 0, 0);

    }

    /// <summary>
    /// Uses the same build-once-then-refresh pattern for the baby tab, creating the items through
    /// ShopBaby.CreateHeroItem.
    /// </summary>
    private void OpenBaby()
    {
        // mBBaby is set only here and is not among the flags cleared in InitUI.
        if (mBBaby)
        {
            for (int i = 0; i < mShopBabyList.Count; i++)
            {
                mShopBabyList[i].GetShowItem();
            }
            return;
        }
        mBBaby = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllBabyShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            int posY = 0;
            int offY = 300;
            ShopBaby tempShopHero = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mBabyItem;
            tempData.scale = Vector3.one;
            tempData.root = mBabyli;
            tempData.index = i;
            tempShopHero = ShopBaby.CreateHeroItem(cfglist[i], tempData);

            mShopBabyList.Add(tempShopHero);
        }
        // The "btm" X position follows the same formula, (count - 1) * 220.
        mBabyItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 220, 0, 0);

    }

    /// <summary>
    /// Uses the same pattern for the equipment tab, with the equipment IDs, container and root.
    /// </summary>
    private void OpenEquipment()
    {
        if (mBEquipment)
        {
            for (int i = 0; i < mShopEquipmentList.Count; i++)
            {
                mShopEquipmentList[i].GetShowItem();
            }
            return;
        }
        mBEquipment = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllEquipmentShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            int posY = 0;
            int offY = 300;
            ShopEquipment tempShopEquipment = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mEquipmentItem;
            tempData.scale = Vector3.one;
            tempData.root = mEquipmentli;
            tempData.index = i;
            tempShopEquipment = ShopEquipment.CreateEquipmentItem(cfglist[i], tempData);

            mShopEquipmentList.Add(tempShopEquipment);
        }
        mEquipmentItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 220, 0, 0);
    }

    /// <summary>
    /// Uses the same pattern for the gem tab, creating the items through ShopGem.CreateGemItem.
    /// </summary>
    private void OpenGem()
    {
        if (mBGem)
        {
            for (int i = 0; i < mShopGemList.Count; i++)
            {
                mShopGemList[i].GetShowItem();
            }
            return;
        }
        mBGem = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllGemShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            int posY = 0;
            int offY = 300;
            ShopGem tempShopGem = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mGemItem;
            tempData.scale = Vector3.one;
            tempData.root = mGemli;
            tempData.index = i;
            tempShopGem = ShopGem.CreateGemItem(cfglist[i], tempData);

            mShopGemList.Add(tempShopGem);
        }
        // With 5 gem IDs, "btm" sits at (5 - 1) * 220 = 880, while the last item sits at X 1200.
        mGemItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 220, 0, 0);
    }

    /// <summary>
    /// Uses the same pattern for the prop tab, creating the items through ShopProp.CreatePropItem.
    /// </summary>
    private void OpenProp()
    {
        if (mBProp)
        {
            for (int i = 0; i < mShopPropList.Count; i++)
            {
                mShopPropList[i].GetShowItem();
            }
            return;
        }
        mBProp = true;
        List<int> cfglist = ConfigManager.Instance.ShopConfigClass.GetAllPropShopId();

        for (int i = 0; i < cfglist.Count; i++)
        {
            int posY = 0;
            int offY = 300;
            ShopProp tempShopProp = null;

            DragItemData tempData = new DragItemData();
            Vector3 pos = new Vector3(i * offY, posY, 0);
            tempData.position = pos;
            tempData.parent = mPropItem;
            tempData.scale = Vector3.one;
            tempData.root = mPropli;
            tempData.index = i;
            tempShopProp = ShopProp.CreatePropItem(cfglist[i], tempData);

            mShopPropList.Add(tempShopProp);
        }
        // This tab uses a step of 200 for "btm". With 4 prop IDs, "btm" sits at 600.
        mPropItem.FindChild("btm").localPosition = new Vector3((cfglist.Count - 1) * 200, 0, 0);

    }

    /// <summary>
    /// Teardown runs in this order: detach the click handlers, then tear down every created item,
    /// then clear lists and drop references, then run the base teardown. Only the tabs that were
    /// opened have items, so unopened tabs have empty loops.
    /// </summary>
    public override void Destroy()
    {

        // The handlers are removed first, so no tab switch can start while items are being torn
        // down.
        RemoveListener();

        // Each item's OnDestroy runs before its list slot is set to null. A null slot leaves the
        // list count unchanged, so the loop still visits every index.
        for (int i = 0; i < mShopRecommendList.Count; i++)
        {
            mShopRecommendList[i].OnDestroy();
            mShopRecommendList[i] = null;
        }

        for (int i = 0; i < mShopBabyList.Count; i++)
        {
            mShopBabyList[i].OnDestroy();
            mShopBabyList[i] = null;
        }

        for (int i = 0; i < mShopHeroList.Count; i++)
        {
            mShopHeroList[i].OnDestroy();
            mShopHeroList[i] = null;
        }

        for (int i = 0; i < mShopEquipmentList.Count; i++)
        {
            mShopEquipmentList[i].OnDestroy();
            mShopEquipmentList[i] = null;
        }

        for (int i = 0; i < mShopGemList.Count; i++)
        {
            mShopGemList[i].OnDestroy();
            mShopGemList[i] = null;
        }

        for (int i = 0; i < mShopPropList.Count; i++)
        {
            mShopPropList[i].OnDestroy();
            mShopPropList[i] = null;
        }

        // Clearing and then nulling these lists drops every reference to the torn-down items.
        mShopHeroList.Clear();
        mShopHeroList = null;
        mShopEquipmentList.Clear();
        mShopEquipmentList = null;
        mShopGemList.Clear();
        mShopGemList = null;
        mShopPropList.Clear();
        mShopPropList = null;

        // These assignments only drop this panel's references. The scene objects themselves are
        // not destroyed here.
        mheroItem = null;
        mEquipmentItem = null;
        mGemItem = null;
        mPropItem = null;


        mHeroli = null;
        mEquipmentli = null;
        mGemli = null;
        mPropli = null;


        mHeroOn = null;
        mHeroOff = null;
        mEquipmentOn = null;
        mEquipmentOff = null;
        mGemOn = null;
        mGemOff = null;
        mPropOn = null;
        mPropOff = null;

        // The base teardown runs last, after this panel's own items and handlers are gone.
        base.Destroy();
    }

    /// <summary>
    /// Plays the AudioSource on "content/CC" after a 0.2 second delay, only when IHelp.GetSound()
    /// returns 1. If the node has no AudioSource, nothing plays. If the node itself is missing,
    /// FindChild returns null and the GetComponent call throws.
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        UnityEngine.AudioSource bgm = transform.FindChild("content/CC").GetComponent<UnityEngine.AudioSource>();
        if (bgm != null)
        {
            if (IHelp.GetSound() == 1)
            {
                bgm.PlayDelayed(0.2f);
            }
        }
    }
}
