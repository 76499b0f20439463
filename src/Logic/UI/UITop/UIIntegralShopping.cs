/*
 * Builds and runs a points-shop window with five tabs. On init it looks up child widgets by
 * hierarchy path and shows the main role's current points. It then opens the first tab and wires
 * tab clicks and a points-changed event. Each tab click goes through ChangePanel with an index
 * from 1 to 5, which resets the scroll bar, shows one grid container and swaps the tab images. The
 * first tab's entries are built once from configured shop ids, kept in mShopRecommendList and only
 * refreshed on later visits. Destroy removes the listeners and tears down those entries, so it
 * relies on the fields OnInit set.
 */
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// 积分商店
/// </summary>

public class UIIntegralShopping : UITop
{
    /// <summary>
    /// 积分显示
    /// </summary>
    UILabel mIntegralLabel;

    UIScrollView mScrollView;

    UIScrollBar mScrollBar;

    Transform mUigrid;

    /// <summary>
    /// Per-tab containers under the scroll grid; ChangePanel keeps exactly one of them active for a
    /// valid flag.
    /// </summary>
    Transform mRecommendItem;

    Transform mheroItem;

    Transform mEquipmentItem;

    Transform mGemItem;

    Transform mPropItem;


    /// <summary>
    /// Tab content objects; mRecommendli is passed as the root of every recommendation entry in
    /// OpenRecommend.
    /// </summary>
    GameObject mRecommendli;

    GameObject mHeroli;

    GameObject mEquipmentli;

    GameObject mGemli;

    GameObject mPropli;

    //商店页签的不同状态 用于gameObject active false

    GameObject mRecommendOn;

    /// <summary>
    /// Only the off image of each tab gets a click handler, so the selected tab, whose off image is
    /// hidden, cannot be clicked again.
    /// </summary>
    GameObject mRecommendOff;


    GameObject mHeroOn;

    GameObject mHeroOff;

    GameObject mEquipmentOn;

    GameObject mEquipmentOff;

    GameObject mGemOn;

    GameObject mGemOff;

    GameObject mPropOn;

    GameObject mPropOff;


    /// <summary>
    /// Recommendation entries created by the first OpenRecommend call, refreshed on later calls and
    /// destroyed in Destroy.
    /// </summary>
    List<IntegralShopRecommend> mShopRecommendList;

    /// <summary>
    /// mBRecommend marks the recommend entries as built so OpenRecommend creates them only once;
    /// InitUI resets every flag to false before the first tab opens.
    /// </summary>
    bool mBRecommend;
    bool mBHero;
    bool mBEquipment;
    bool mBGem;
    bool mBProp;


    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    void InitUI()
    {
        mScrollView = transform.FindChild("content/CC/content/itemlist").GetComponent<UIScrollView>();
        base.SetSortOrder(mScrollView.panel);

        mIntegralLabel = transform.FindChild("content/RT/integral/Label").GetComponent<UILabel>();

        mScrollBar = transform.FindChild("content/CC/content/dropdown").GetComponent<UIScrollBar>();

        mUigrid = mScrollView.transform.FindChild("uigrid");

        mRecommendItem = transform.FindChild("content/CC/content/itemlist/uigrid/recommend");

        mheroItem = transform.FindChild("content/CC/content/itemlist/uigrid/hero");

        mEquipmentItem = transform.FindChild("content/CC/content/itemlist/uigrid/equipment");

        mGemItem = transform.FindChild("content/CC/content/itemlist/uigrid/gem");

        mPropItem = transform.FindChild("content/CC/content/itemlist/uigrid/prop");


        mRecommendli = transform.FindChild("content/CC/content/recommend").gameObject;

        mHeroli = transform.FindChild("content/CC/content/hero").gameObject;

        mEquipmentli = transform.FindChild("content/CC/content/equipment").gameObject;

        mGemli = transform.FindChild("content/CC/content/gem").gameObject;

        mPropli = transform.FindChild("content/CC/content/prop").gameObject;


        mRecommendOn= transform.FindChild("content/LB/content/tab/1/on").gameObject;

        mRecommendOff = transform.FindChild("content/LB/content/tab/1/off").gameObject;

        mHeroOn = transform.FindChild("content/LB/content/tab/2/on").gameObject;

        mHeroOff = transform.FindChild("content/LB/content/tab/2/off").gameObject;
     
        mEquipmentOn = transform.FindChild("content/LB/content/tab/3/on").gameObject;

        mEquipmentOff = transform.FindChild("content/LB/content/tab/3/off").gameObject;

        mGemOn = transform.FindChild("content/LB/content/tab/4/on").gameObject;

        mGemOff = transform.FindChild("content/LB/content/tab/4/off").gameObject;

        mPropOn = transform.FindChild("content/LB/content/tab/5/on").gameObject;

        mPropOff = transform.FindChild("content/LB/content/tab/5/off").gameObject;

        // The list must exist before Openrecommend(null) below, because the first OpenRecommend
        // call adds entries to it.
        mShopRecommendList = new List<IntegralShopRecommend>();


        // Shows the value at open time; ChangeIntegral refreshes it whenever the points-changed
        // event fires.
        mIntegralLabel.text = ServiceManager.ServiceScene.GetMainRole().GetLabPoint().ToString();



        mBRecommend = false;
        mBHero = false;
        mBEquipment = false;
        mBGem = false;
        mBProp = false;

         // Opens the recommend tab directly with a null sender, before any click handlers are
         // registered; the sender is never read.
         Openrecommend(null);

        RisEventListener();
    }


    /// <summary>
    /// 购买成功的声音
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        // The AudioSource is looked up again on every call. It plays, 0.2 seconds late, only when
        // the component exists and the sound setting returns 1.
        AudioSource DuiHuanSound = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (DuiHuanSound != null && IHelp.GetSound() == 1)
        {
            DuiHuanSound.PlayDelayed(0.2f);
        }
    }

    /// <summary>
    /// flag 1 to 5 selects recommend, hero, equipment, gem or prop, and any other value changes
    /// nothing. Each case resets the scroll bar to 0, activates the matching container, shows that
    /// tab's on image and shows the off image for the other four tabs. Only case 1 also fills
    /// content, through OpenRecommend.
    /// </summary>
    void ChangePanel(int flag)
    {
        switch (flag)
        {
            case 1:
                mScrollBar.value = 0;

                // Runs before the recommend container is activated; on the first visit it creates
                // the entries under mRecommendItem.
                OpenRecommend();


                mRecommendItem.gameObject.SetActive(true);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);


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
              
                break;
            case 2:

                mScrollBar.value = 0;


                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(true);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);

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
              
                break;
            case 3:
                mScrollBar.value = 0;



                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(true);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(false);

                
                mRecommendOn.SetActive(false);
                mRecommendOff.SetActive(true);
                mHeroOn.SetActive(false);
                mHeroOff.SetActive(true);
                mEquipmentOn.SetActive(true);
                mEquipmentOff.SetActive(false); ;
                mGemOn.SetActive(false);
                mGemOff.SetActive(true);
                mPropOn.SetActive(false);
                mPropOff.SetActive(true);
                break;

            case 4:

                mScrollBar.value = 0;

                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(true);
                mPropItem.gameObject.SetActive(false);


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
                
                break;

            case 5:
                mScrollBar.value = 0;

                mRecommendItem.gameObject.SetActive(false);
                mheroItem.gameObject.SetActive(false);
                mEquipmentItem.gameObject.SetActive(false);
                mGemItem.gameObject.SetActive(false);
                mPropItem.gameObject.SetActive(true);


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

                break;


        }

    }

    

    /// <summary>
    /// 改变积分
    /// </summary>
    void ChangeIntegral(object obj)
    {
        // The event payload is ignored; the label always re-reads the points from the main role.
        mIntegralLabel.text = ServiceManager.ServiceScene.GetMainRole().GetLabPoint().ToString();
    }


    /// <summary>
    /// Registrations must be undone by RemoveListener, which Destroy calls. Otherwise the
    /// dispatcher keeps a reference to ChangeIntegral after the window is gone.
    /// </summary>
    void RisEventListener()
    {

         //推荐
         UIEventListener.Get(mRecommendOff).onClick = this.Openrecommend;

         //英雄
         UIEventListener.Get(mHeroOff).onClick = this.Openhero;

         //装备
         UIEventListener.Get(mEquipmentOff).onClick = this.Openequipment;

         //宝石
         UIEventListener.Get(mGemOff).onClick = this.Opengem;

         //道具
         UIEventListener.Get(mPropOff).onClick = this.Openprop;

        //积分变化
        IClientEventManager.ClientDispatcher.AddEventListener("Event_ChangeIntegral", ChangeIntegral);

        
    }

    void RemoveListener()
    {
        UIEventListener.Get(mRecommendOff).onClick = null;

        UIEventListener.Get(mHeroOff).onClick = null;

        UIEventListener.Get(mEquipmentOff).onClick = null;

        UIEventListener.Get(mGemOff).onClick = null;

        UIEventListener.Get(mPropOff).onClick = null;


        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_ChangeIntegral", ChangeIntegral);
    }


    //打开推荐界面
    private void Openrecommend(GameObject go)
    {
        // The clicked object is ignored; each Open handler only passes its fixed tab index to
        // ChangePanel.
        ChangePanel(1);
    }

    //打开英雄界面
    private void Openhero(GameObject go)
    {
        ChangePanel(2);

    }

    //打开装备界面
    private void Openequipment(GameObject go)
    {

        ChangePanel(3);
    }

    //打开宝石界面
    private void Opengem(GameObject go)
    {

        ChangePanel(4);
    }


    //打开道具界面
    private void Openprop(GameObject go)
    {

        ChangePanel(5);
    }


    /// <summary>
    /// 打开推荐界面
    /// </summary>
    void OpenRecommend()
    {

        // On repeat visits no entries are created; GetShowItem is called on each existing entry
        // instead.
        if (mBRecommend)
        {
           for (int i = 0; i < mShopRecommendList.Count; ++i)
            {
                mShopRecommendList[i].GetShowItem();
            }

            return;
        }

        mBRecommend = true;

        // The order of the configured ids sets each entry's index and position.
        List<int> ids = ConfigManager.Instance.IntegralShopClass.GetAllShopsId();
        for (int i = 0; i < ids.Count; i++)
        {

            int x = 0;
            int py = 300;
            IntegralShopRecommend ss = null;
          
            DragItemData _data = new DragItemData();
            // Entries are laid out along x, 300 units apart, with y and z at 0. For example, index
            // 0 sits at x 0 and index 2 at x 600.
            Vector3 pos = new Vector3(i * py, x, 0);
            _data.position = pos;

            _data.parent = mRecommendItem;
            _data.scale = Vector3.one;
            _data.root = mRecommendli;
            _data.index = i;

            ss = IntegralShopRecommend.CreateRecommend(ids[i], _data);

            mShopRecommendList.Add(ss);

          
        }
        // Places the btm child at x = (count - 1) * 230. With 4 ids, x is 690; with no ids, x is
        // -230.
        mRecommendItem.FindChild("btm").localPosition = new Vector3((ids.Count - 1) * 230, 0, 0);

    }



    public override void Destroy()
    {
        // Listeners go first, then each entry's OnDestroy runs and the list is cleared and set to
        // null.
        RemoveListener();
        for (int i = 0; i < mShopRecommendList.Count; i++)
        {
            mShopRecommendList[i].OnDestroy();
            mShopRecommendList[i] = null;
        }

        mShopRecommendList.Clear();
        mShopRecommendList = null;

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


        base.Destroy();
    }



}
