/*
 * Builds one equipment entry in the backpack list. The static factory stores the ItemObject before
 * calling CreatDragItem, so data is already set when the base class works with the parameter. Init
 * fills the entry from the equipment config found by itemid: icon, name, displayed level, one stat
 * line, worn tag and hint, quality frame and stars. It then routes icon clicks to the equipment
 * detail controller and upgrade clicks to the equipment info controller. OnDestroy detaches those
 * handlers and drops the references, but only when isSpawn is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackEquipment : UIDragItem
{
    /// <summary>
    /// 目标数据
    /// </summary>
    private ItemObject data;

    private AsynTexture mIcon;
    private UILabel mLv;
    private UILabel mName;
    private GameObject mAttack;
    private GameObject mHp;
    private GameObject mTag;
    private UILabel mHint;
    private List<GameObject> mStars;
    private GameObject mUpgradeBtn;
    private UISprite mFrame;
    private UISprite mFrameBack;

    public static BackEquipment CreateBackEquipmentItem(ItemObject _data, DragItemData _parameter)
    {
        BackEquipment item = new BackEquipment();
        item.data = _data;
        item.CreatDragItem(_parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();
        mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();//头像
        mLv = ef.FindChild("content/head/level/num").GetComponent<UILabel>();//等级
        mName = ef.FindChild("content/name").GetComponent<UILabel>();//名字

        mAttack = ef.FindChild("content/prop/attack").gameObject;//攻击增益
        mHp = ef.FindChild("content/prop/hp").gameObject;//血量增益
        mTag = ef.FindChild("content/tag").gameObject;//佩戴标签
        mHint = ef.FindChild("content/hint").GetComponent<UILabel>();//佩戴提示

        mUpgradeBtn = ef.transform.FindChild("content/btn").gameObject;
        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();


        // Every later step reads this config row, so data.itemid must have an equipment entry in
        // the items config.
        EquitmentData tempdata = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(data.itemid);
        // The level shown is addlevel + 1, so addlevel 0 shows level 1. When it reaches 60, the
        // upgrade button is hidden and hint2 is shown in its place.
        int tenupgarde = data.addlevel + 1;
        if (tenupgarde == 60)
        {
            mUpgradeBtn.gameObject.SetActive(false);
            ef.FindChild("content/hint2").gameObject.SetActive(true);
        }
        else
        {
            mUpgradeBtn.gameObject.SetActive(true);
            ef.FindChild("content/hint2").gameObject.SetActive(false);
        }

        mIcon.SetData(tempdata.icon, Vector3.one);
        mName.text = tempdata.name;
        mLv.text = "" + tenupgarde;
        // Only one stat line is shown. Subtype 1 shows attack and subtype 2 shows hp; any other
        // subtype leaves both objects as the prefab has them.
        if (tempdata.subtype == 1)
        {
            mAttack.SetActive(true);
            mHp.SetActive(false);
            // The stat grows linearly with addlevel. For example, base 100, increment 10 and
            // addlevel 4 give 100 + 4 × 10 = 140.
            int num = tempdata.baseprops[0].PropValue + data.addlevel * tempdata.inc_props[0].PropValue;
            mAttack.transform.FindChild("num").GetComponent<UILabel>().text = "" + num + "";
        }
        else if (tempdata.subtype == 2)
        {
            mAttack.SetActive(false);
            mHp.SetActive(true);
            int num = tempdata.baseprops[0].PropValue + data.addlevel * tempdata.inc_props[0].PropValue;
            mHp.transform.FindChild("num").GetComponent<UILabel>().text = "" + num + "";
        }

        // A nonzero equipheroid means a hero wears this item, which shows the tag and the "already
        // equipped" hint.
        if (data.equipheroid != 0)
        {
            mTag.gameObject.SetActive(true);
            mHint.text = TextItemManager.getInstance().GetText("back_hint_equip_aleady");
        }
        else
        {
            mTag.gameObject.SetActive(false);
            mHint.text = TextItemManager.getInstance().GetText("back_hint_equip_yield");
        }

        // Quality drives both frame sprites and the number of stars lit.
        int num1 = tempdata.quality;
        mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(tempdata.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(tempdata.quality);

        ShowStar(num1);

        RisEventListener();
    }


    /// <summary>
    /// Turns on the first starnum objects from star1 upward, so quality 3 lights star1 to star3.
    /// Stars past that count are not turned off here and keep the prefab state.
    /// </summary>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }

    private void RisEventListener()
    {
        // Plain assignment replaces any earlier delegate, so registering twice does not stack
        // handlers.
        UIEventListener.Get(mIcon.gameObject).onClick = OpenIcon;
        UIEventListener.Get(mUpgradeBtn).onClick = UpgradeBtn;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mUpgradeBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }
    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="go"></param>
    private void UpgradeBtn(GameObject go)
    {
        // The item is handed to the controller before InitUI, so the panel opens on this
        // equipment. SetEquipment is called with 1.
        EquipmentInfoController.getInstance().SetData(data);
        EquipmentInfoController.getInstance().SetEquipment(data, 1);
        EquipmentInfoController.getInstance().InitUI();
    }
    /// <summary>
    /// 详细信息
    /// </summary>
    /// <param name="go"></param>
    private void OpenIcon(GameObject go)
    {
        // Type and data are both set before InitUi builds the detail view.
        EquitmentDetailController.getInstance().SetType(2);
        EquitmentDetailController.getInstance().SetData(data);
        EquitmentDetailController.getInstance().InitUi();
        Debug.Log("详细信息");
    }

    public override void OnDestroy()
    {
        // Cleanup runs only for spawned entries; base.OnDestroy runs in every case.
        if (isSpawn)
        {
            RemoveListener();
            mIcon = null;
            mLv = null;
            mName = null;
            mAttack = null;
            mHp = null;
            mUpgradeBtn = null;
            mStars.Clear();
            mStars = null;
            mFrame = null;
            mFrameBack = null;
        }
        base.OnDestroy();
    }


}
