/*
 * Shows one selectable gem in the choose-gem window. Init fills the icon, name, quality frames and
 * stars from the gem's PropData row. Subtypes 1–3 show the value as hp, and every other subtype
 * shows it as attack. The choose button takes the target equipment from ChooseGemController, asks
 * the main role to set this gem in it, closes the window, and then broadcasts Event_ChooseGem.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 宝石项
/// </summary>
public class GemItem : UIDragItem
{
    /// <summary>
    /// 数据
    /// </summary>
    private ItemObject data;

    private AsynTexture mIcon;
    private UILabel mName;
    private Transform mAttack;
    private Transform mHp;
    private GameObject mChooseBtn;

    private UISprite mFrame;
    private UISprite mFrameBack;
    private List<GameObject> mStars;


    public static GemItem CreateItem(ItemObject _data, DragItemData _parameter)
    {
        GemItem item = new GemItem();
        item.data = _data;
        item.CreatDragItem(_parameter);
        return item;
    }
    public override void Init()
    {
        base.Init();
        mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();//头像
        mName = ef.FindChild("content/head/name").GetComponent<UILabel>();//名字

        mAttack = ef.FindChild("content/prop/attack");
        mHp = ef.FindChild("content/prop/hp");
        mChooseBtn = ef.FindChild("content/btn").gameObject;

        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();


        // The cast requires the gem's config row to be a PropData.
        PropData propdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        mIcon.SetData(propdata.icon, Vector3.one);
        mName.text = propdata.name;
        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(propdata.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(propdata.quality);

        // Unlike the backpack gem entry, any subtype outside 1–3 falls to the attack line, so one
        // of the two lines is always shown.
        if (propdata.subtype == 1 || propdata.subtype == 2 || propdata.subtype == 3)
        {
            mAttack.gameObject.SetActive(false);
            mHp.gameObject.SetActive(true);

            mHp.FindChild("num").GetComponent<UILabel>().text = "" + propdata.value + "";
        }
        else
        {
            mAttack.gameObject.SetActive(true);
            mHp.gameObject.SetActive(false);

            mAttack.FindChild("num").GetComponent<UILabel>().text = "" + propdata.value + "";
        }
        ShowStar(propdata.quality);
        RisEventListener();
    }

    /// <summary>
    /// Lights the first quality-count stars without hiding the rest.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 事件监听
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mChooseBtn).onClick = ChooseBtn;
    }
    /// <summary>
    /// 移除监听
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mChooseBtn).onClick = null;
    }

    /// <summary>
    /// 镶嵌
    /// </summary>
    private void ChooseBtn(GameObject go)
    {

        // The controller must already hold the target equipment as an ItemObject; any other type
        // makes this cast throw.
        ItemObject equipmentdata = (ItemObject)ChooseGemController.getInstance().GetData();
        ServiceManager.ServiceScene.GetMainRole().SetEquipmentDiamond(equipmentdata, data);
        // The window is closed before the event is dispatched, so listeners react after it is
        // gone. The event carries null as its argument.
        UIManager.CloseUI("force/ui/backpackui/choosegemui");
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChooseGem", null);
    }




    public override void OnDestroy()
    {
        // Unlike the backpack entries, there is no isSpawn guard, so cleanup runs on every
        // destroy.
        RemoveListener();
        mIcon = null;
        mName = null;
        mAttack = null;
        mHp = null;
        mChooseBtn = null;
        mStars.Clear();
        mStars = null;
        mFrame = null;
        mFrameBack = null;
        base.OnDestroy();
    }
}
