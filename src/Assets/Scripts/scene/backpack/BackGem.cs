/*
 * Builds one gem entry in the backpack list. Init casts the item's config row to PropData and
 * fills the icon, name, quality frames and stars. The hint depends on the gem's placement: if it
 * is set in equipment, the host equipment is found through the main role and its name is formatted
 * into the text; otherwise a plain hint is shown. Subtypes 4–6 show the value as attack and
 * subtypes 1–3 as hp. Clicking the icon opens the prop detail view.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 背包里的宝石
/// </summary>
public class BackGem : UIDragItem
{
    /// <summary>
    /// 目标数据
    /// </summary>
    private ItemObject data;

    private AsynTexture mIcon;
    private UILabel mName;
    private UILabel mHint;
    private GameObject mAttack;
    private GameObject mHp;
    private UISprite mFrame;
    private UISprite mFrameBack;
    private List<GameObject> mStars;

    public static BackGem CreateBackGemItem(ItemObject _data,DragItemData _parameter)
    {
        BackGem item = new BackGem();
        item.data = _data;
        item.CreatDragItem(_parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();
        mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();//头像
        mName = ef.FindChild("content/name").GetComponent<UILabel>();//名字

        mHp = ef.FindChild("content/prop/hp").gameObject;//血量
        mAttack = ef.FindChild("content/prop/attack").gameObject;//攻击
        mHint = ef.FindChild("content/label").GetComponent<UILabel>();//提示

        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();


        // The cast throws InvalidCastException unless this item's config row is a PropData.
        PropData propdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);

        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(propdata.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(propdata.quality);


        mIcon.SetData(propdata.icon, Vector3.one);
        mName.text = propdata.name;
        int quality = propdata.quality;
        ShowStar(quality);

        string hint = string.Empty;
        //已镶嵌
        if (data.equipitemid > 0)
        {
            hint = TextItemManager.getInstance().GetText("gemfunctioned");
            // The host equipment is resolved from the main role's items, and its config name fills
            // the {0} slot of the gemfunctioned text.
            ItemObject equipitem = ServiceManager.ServiceScene.GetMainRole().GetEquipmentByEquitGemId(data.equipitemid);
            ItemsData itemsdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(equipitem.itemid);
            mHint.text = string.Format(hint, itemsdata.name);
        }
        else
        {
            hint = TextItemManager.getInstance().GetText("gemfunction");
            mHint.text = hint;
        }
        

        // Subtypes 4, 5 and 6 show attack, and 1, 2 and 3 show hp. The value is shown flat, with
        // no level scaling as in the equipment entry. Other subtypes leave both objects untouched.
        if (propdata.subtype == 6 || propdata.subtype == 4 || propdata.subtype == 5)
        {
            mAttack.SetActive(true);
            mHp.SetActive(false);
            mAttack.transform.FindChild("num").GetComponent<UILabel>().text = "" + propdata.value + "";
        }
        else if (propdata.subtype == 3 || propdata.subtype == 2 || propdata.subtype == 1)
        {
            mAttack.SetActive(false);
            mHp.SetActive(true);
            mHp.transform.FindChild("num").GetComponent<UILabel>().text = "" + propdata.value + "";
        }
        RisEventListener();
    }
    /// <summary>
    /// 挂接事件
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = ShowInformation;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }


    private void ShowInformation(GameObject go)
    {
        // Type 1 with the item id is the same detail flow used by the prop and piece entries.
        PropDetailController.getInstance().SetType(1);//设置类型
        PropDetailController.getInstance().SetData(data.itemid);//设置数据
        PropDetailController.getInstance().InitUi();
    }

    /// <summary>
    /// Lights star1 up to star{quality}, with no reset of the others.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }  
    }

    public override void OnDestroy()
    {
        // Only spawned entries detach the icon handler and release references before the base
        // teardown.
        if (isSpawn)
        {
            RemoveListener();
            mHint = null;
            data = null;
            mIcon = null;
            mName = null;
            mHp = null;
            mAttack = null;
            mStars.Clear();
            mStars = null;
            mFrame = null;
            mFrameBack = null;
        }
       
        base.OnDestroy();
    }
}
