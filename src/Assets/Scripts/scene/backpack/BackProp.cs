/*
 * Builds one plain prop entry in the backpack list. Init fills the name, held count, description,
 * quality frames and icon from the item's config row. Clicking the icon opens the prop detail view
 * with type 1. OnDestroy detaches that handler and drops references only when isSpawn is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackProp : UIDragItem
{
    /// <summary>
    /// 目标数据
    /// </summary>
    private ItemObject data;

    private AsynTexture mIcon;
    private UILabel mNum;
    private UILabel mInfo;
    private UILabel mName;
    private UISprite mFrame;
    private UISprite mFrameBack;
    private List<GameObject> mStars;

    public static BackProp CreateBackPropItem(ItemObject _data,DragItemData _parameter)
    {
        BackProp item = new BackProp();
        item.data = _data;
        item.CreatDragItem(_parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();
        mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();//头像
        mNum = ef.FindChild("content/head/num/num").GetComponent<UILabel>();//数量
        mName = ef.FindChild("content/name").GetComponent<UILabel>();//名字
        mInfo = ef.FindChild("content/info").GetComponent<UILabel>();//信息

        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();//品质
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();//品质


        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);

        // This reads the row as ItemsData with no PropData cast, so it works for any item type in
        // the items config.
        ItemsData itemdata =  ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        mName.text = itemdata.name;
        // The count is shown as a bare number, with no required total as in the fragment entry.
        mNum.text = "" + data.itemnum;
        mInfo.text = itemdata.desc;
       
        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);

        mIcon.SetData(itemdata.icon, Vector3.one);

        

        RisEventListener();
    }

    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
    private void RisEventListener()
    {
        // Assigning the delegate replaces any earlier one on the icon.
        UIEventListener.Get(mIcon.gameObject).onClick = ShowInformation;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    private void ShowInformation(GameObject go)
    {
        // The type is set before the data, and both are set before InitUi.
        PropDetailController.getInstance().SetType(1);//设置类型
        PropDetailController.getInstance().SetData(data.itemid);//设置数据
        PropDetailController.getInstance().InitUi();
    }

    private void OpenObtain(GameObject go)
    {
        Debug.Log("获取");
    }

    public override void OnDestroy()
    {
        // Only spawned entries release their references; base.OnDestroy always runs.
        if (isSpawn)
        {
            RemoveListener();
            data = null;
            mIcon = null;
            mName = null;
            mIcon = null;
            mStars.Clear();
            mStars = null;
            mFrame = null;
            mFrameBack = null;
        }
        
        base.OnDestroy();
    }

}
