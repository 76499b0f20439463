/*
 * A tab entry in the gift shop list: it is built from a config id, and its "on" and "off" children
 * both show the name looked up for that id. A click on either child sends a "GiftShopChangeTab"
 * event to the gift shopping controller. The item's visible state changes only through BtnOnItem
 * and BtnOffItem, which show one child and hide the other. CreateItem stores the id before calling
 * CreatDragItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftTabItem : UIDragItem
{
    /// <summary>
    /// Config id that SetData passes to GetChargeShopData to get the displayed name.
    /// </summary>
    public int mData;

    private GameObject mOnBtn;
    private GameObject mOffBtn;
    private string mName;
    private UILabel mOnLabel;
    private UILabel mOffLabel;

    private List<int> mIdList;

    public GiftTabItem()
    {

    }
    public static GiftTabItem CreateItem(int _data, DragItemData _parameter)
    {
        GiftTabItem co = new GiftTabItem();
        co.mData = _data;
        co.CreatDragItem(_parameter);
        return co;
    }


    public override void Init()
    {
        base.Init();
        mOnBtn = ef.FindChild("on").gameObject;
        mOffBtn = ef.FindChild("off").gameObject;
        // Every tab starts in the off state.
        mOnBtn.SetActive(false);
        mOffBtn.SetActive(true);

        mOnLabel = ef.FindChild("on/Label").GetComponent<UILabel>();
        mOffLabel = ef.FindChild("off/Label").GetComponent<UILabel>();

    
        // SetData writes to the labels found above, so it has to run after those lookups.
        SetData();
        RisEventListener();
    }

    void SetData()
    {
        mIdList = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();


        // The same name goes on both labels, so the text stays the same when the tab switches
        // state.
        ChargeShopData temp =   ConfigManager.Instance.ChargeShopConfigClass.GetChargeShopData(mData);
        mName = temp.name;

        mOnLabel.text = mName;
        mOffLabel.text = mName;
    }

    void RisEventListener()
    {
        UIEventListener.Get(mOnBtn).onClick = ClickComPoseItemEvent;
        UIEventListener.Get(mOffBtn).onClick = ClickComPoseItemEvent;
    }

    void RemoveListener()
    {
        UIEventListener.Get(root).onClick = null;
        UIEventListener.Get(mOnBtn).onClick = null;
        UIEventListener.Get(mOffBtn).onClick = null;
    }

    public void BtnOffItem()
    {
        mOnBtn.SetActive(false);
        mOffBtn.SetActive(true);
    }

    public void BtnOnItem()
    {
        mOnBtn.SetActive(true);
        mOffBtn.SetActive(false);
    }

    void ClickComPoseItemEvent(GameObject go)
    {


        // The event carries the root object's name, not mData, so listeners identify the tab by
        // its object name.
        GiftShoppingController.getInstance().DispatchEvent("GiftShopChangeTab", root.name);
      
    }

    void ClickTabBtn(GameObject Go)
    {
        for (int i = 0; i < mIdList.Count; i++)
        {
            if ( i + string.Empty == root.name)
            {
                root.transform.FindChild("on").gameObject.SetActive(true);
                root.transform.FindChild("off").gameObject.SetActive(false);
            }
            else
            {

                root.transform.parent.FindChild(i+ "/on").gameObject.SetActive(false);
                root.transform.parent.FindChild(i + "/off").gameObject.SetActive(true);

            }
        }
    }



    public override void OnDestroy()
    {
        // Releases the id list that SetData fetched, before the base class runs its own cleanup.
        mIdList.Clear();
        mIdList = null;
        base.OnDestroy();
    }
}
