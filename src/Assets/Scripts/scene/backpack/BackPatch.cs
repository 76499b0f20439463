/*
 * Builds one fragment entry in the backpack list. The entry compares the held count with the
 * recipe's required piecenum to decide which of two compose buttons is visible. Clicking the
 * enabled button shows a shared "geteffect" object and, 0.6 s later, registers for
 * EventPieceCompose and sends the compose request through the backpack controller. A further 0.6 s
 * later the effect is hidden. When the controller raises the event, GetItem unregisters itself and
 * shows a hint naming the composed hero or item. The disabled button only shows a "lacking pieces"
 * hint.
 */
using System.Collections.Generic;
using UnityEngine;

public class BackPatch : UIDragItem
{
    /// <summary>
    /// 目标数据
    /// </summary>
    private ItemObject data;

    /// <summary>图标</summary>
    private AsynTexture mIcon;
    /// <summary>数量</summary>
    private UILabel mNum;
    /// <summary>名字</summary>
    private UILabel mName;
    private UISprite mFrame;
    private UISprite mFrameBack;
    /// <summary>星级显示</summary>
    private List<GameObject> mStars;
    /// <summary>进行合成按钮</summary>
    private GameObject mConbiningBtnOn;
    /// <summary>不可合成按钮</summary>
    private GameObject mConbiningBtnOff;
    private GameObject mGetEffect;
    private Vector3 mEffectPosition;

    public static BackPatch CreateBackPatchItem(ItemObject _data, DragItemData _parameter)
    {
        BackPatch item = new BackPatch();
        item.data = _data;
        // mLimit1 and mLimit2 are assigned before CreatDragItem, so they are in place before the
        // drag item is created.
        item.mLimit1 = -1.5f;
        item.mLimit2 = 2;
        item.CreatDragItem(_parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();
        mConbiningBtnOn = ef.FindChild("content/btn").gameObject;
        mConbiningBtnOff = ef.FindChild("content/btn2").gameObject;
        mIcon = ef.FindChild("content/head/headpic").GetComponent<AsynTexture>();//头像
        mNum = ef.FindChild("content/prop/num/num").GetComponent<UILabel>();//数量
        mName = ef.FindChild("content/name").GetComponent<UILabel>();//名字
        mFrame = ef.FindChild("content/head/kuang").GetComponent<UISprite>();
        mFrameBack = ef.FindChild("content/head/back").GetComponent<UISprite>();


        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);

        // The effect is looked up under the list parent rather than under this entry, so every
        // entry created with the same parent uses the same object.
        mGetEffect = mParameter.parent.FindChild("geteffect").gameObject;

        mEffectPosition = mGetEffect.transform.position;

        // The cast requires this item's config row to be a PropData.
        PropData propdata = (PropData)ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
        mIcon.SetData(propdata.icon, Vector3.one);
        mName.text = propdata.name;

        // The recipe row keyed by this fragment's itemid gives the required count and, later, the
        // compose target.
        PieceData pieceData = ConfigManager.Instance.RecipeidConfigClass.GetData(data.itemid);
        int num = pieceData.piecenum;
        mFrame.spriteName = LHelp.GetPieceFrameSpriteNameByQuality(propdata.quality);
        mFrameBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(propdata.quality);

        string desc = string.Empty;
        //如果可合成就变色
        if (data.itemnum < num)
        {
            desc = TextItemManager.getInstance().GetText("GetShortNum");
            mConbiningBtnOn.SetActive(false);
            mConbiningBtnOff.SetActive(true);
        }
        else
        {
            desc = TextItemManager.getInstance().GetText("GetNormalNum");
            mConbiningBtnOn.SetActive(true);
            mConbiningBtnOff.SetActive(false);
        }

        mNum.color = Color.white;
        // Both texts receive the held count as {0} and the required count as {1}.
        mNum.text = string.Format(desc, data.itemnum, num);


        int quality = propdata.quality;

        ShowStar(quality);
        RisEventListener();
    }

    /// <summary>
    /// 显示星级
    /// </summary>
    /// <param name="starnum"></param>
    private void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 挂接监听
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mConbiningBtnOn).onClick = Conbining;
        UIEventListener.Get(mConbiningBtnOff).onClick = HintEvent;
        UIEventListener.Get(mIcon.gameObject).onClick = ShowInformation;
    }

    /// <summary>
    /// 移除监听
    /// </summary>
    private void RemoveListener()
    {
        UIEventListener.Get(mConbiningBtnOn).onClick = null;
        UIEventListener.Get(mConbiningBtnOff).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    /// <summary>
    /// 显示具体信息
    /// </summary>
    /// <param name="go"></param>
    private void ShowInformation(GameObject go)
    {
        PropDetailController.getInstance().SetType(1);//设置类型
        PropDetailController.getInstance().SetData(data.itemid);//设置数据
        PropDetailController.getInstance().InitUi();
    }



    /// <summary>
    /// 进行合成
    /// </summary>
    /// <param name="go"></param>
    private void Conbining(GameObject go)
    {
        Debug.Log("合成");

        // The effect is moved to the world origin before it is shown.
        mGetEffect.transform.position = Vector3.zero;
        mGetEffect.gameObject.SetActive(true);

        // The request is delayed by 0.6 s so the effect plays first.
        CSharpEnumerator.Instance.YieldReturn(0.6f, ComposeItem);
    }

    /// <summary>
    /// 重置
    /// </summary>
    private void Resume()
    {
        if (mGetEffect != null)
        {
            mGetEffect.gameObject.SetActive(false);
        }
    }

    private void ComposeItem()
    {
        // If ef is null when the delay ends, nothing is sent and Resume is not scheduled.
        if (null != ef)
        {
            //发送碎片合成
            BackpackController.getInstance().AddEventListener("EventPieceCompose", GetItem);
            BackpackController.getInstance().SetPicecCompose(data);

            // This hides the effect 0.6 s after the request, which is 1.2 s after the click.
            CSharpEnumerator.Instance.YieldReturn(0.6f, Resume);
        }
    }

    private void GetItem(object args)
    {
        // Unregistering first means one compose request gives one hint, even if the event fires
        // again.
        BackpackController.getInstance().RemoveEventListener("EventPieceCompose", GetItem);
        PieceData pdata = ConfigManager.Instance.RecipeidConfigClass.GetData(data.itemid);
        string itemname = string.Empty;
        // Recipe type 1 composes a hero, so the name comes from the hero config; any other type
        // reads the items config. Both look up by composeid.
        if (pdata.type == 1)
        {
            //英雄
            HeroData hdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(pdata.composeid);
            itemname = hdata.name;
        }
        else
        {
            ItemsData idata = ConfigManager.Instance.ItemsConfigClass.GetItemData(pdata.composeid);
            itemname = idata.name;
        }
        string hint = TextItemManager.getInstance().GetText("back_hint_piece_compose"); ;
        MsgHintController.getInstance().Hint(string.Format(hint,itemname));
    }

    private void HintEvent(GameObject go)
    {
        string hint = TextItemManager.getInstance().GetText("back_hint_lack_piece"); ;
        MsgHintController.getInstance().Hint(hint);
    }

    public override void OnDestroy()
    {
        // Release only happens for spawned entries; mGetEffect is not cleared here.
        if (isSpawn)
        {
            RemoveListener();
            data = null;
            mIcon = null;
            mName = null;
            mNum = null;
            mFrame = null;
            mFrameBack = null;
            mConbiningBtnOn = null;
            mConbiningBtnOff = null;
            mStars.Clear();
            mStars = null;
        }
        
        base.OnDestroy();
    }
}
