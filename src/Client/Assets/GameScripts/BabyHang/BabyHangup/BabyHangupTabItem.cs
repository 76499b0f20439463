using UnityEngine;

/// <summary>
/// One baby entry in the hangup baby list.
/// </summary>
public class BabyHangupTabItem : UIDragItem
{
    public NpcObject mNpcObject;
    public HeroData mHeroData;
    bool isChoosse;

    UITexture mBabyPic;
    UILabel mBabyName;
    GameObject mBabyLock;
    GameObject mHangupState;

    PosBabyData mPosBabyData;

    //创建条目
    public static BabyHangupTabItem CreateItem(NpcObject data, DragItemData _parameter)
    {
        BabyHangupTabItem item = new BabyHangupTabItem();
        item.mNpcObject = data;
        item.CreatDragItem(_parameter);
        return item;
    }

    //初始化
    public override void Init()
    {
        base.Init();
        mBabyPic = ef.FindChild("babypic").GetComponent<UITexture>();
        mBabyName = ef.FindChild("babyname").GetComponent<UILabel>();
        mBabyLock = ef.FindChild("lock").gameObject;
        mHangupState = ef.FindChild("hangupstate").gameObject;

        // Read only when a locked entry is clicked, to route the unlock path.
        mPosBabyData = ConfigManager.Instance.HeroConfigClass.BabyGetType(mNpcObject.npcId);

        SetData();
        RidEventListener();
    }

    //设置数据
    void SetData()
    {
        mHeroData = mNpcObject.GetHeroData();
        Texture texture = Resources.Load(mHeroData.icon, typeof(Texture)) as Texture;
        mBabyPic.mainTexture = texture;
        mBabyName.text = mHeroData.name;
        mHangupState.SetActive(mNpcObject.hangup);

        if (mNpcObject.isLock == 0)
        {
            mBabyLock.SetActive(true);
        }
        else
        {
            mBabyLock.SetActive(false);
        }
    }

    //解锁
    public void UnLock()
    {
        mBabyLock.SetActive(false);
    }

    //设置挂机状态
    public void SetHangupState()
    {
        // Refreshes the mark after hangup changes elsewhere.
        mHangupState.SetActive(mNpcObject.hangup);
    }

    //角色点击
    void OnBabyItemClick(GameObject go)
    {
        // Unlocked and idle: it can be sent. The hangup mark is shown here, while
        // mNpcObject.hangup itself is left unchanged.
        if (mNpcObject.isLock == 1 && mNpcObject.hangup == false)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_ChangeBaby, int.Parse(ef.name));
            mHangupState.SetActive(true);
        }
        else if (mNpcObject.isLock == 0)
        {
            // A CostType outside 2 to 6 does nothing on click.
            if (mPosBabyData.CostType == 3 || mPosBabyData.CostType == 2)//游戏币购买 钻石购买
            {
                IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_AddBaby, mPosBabyData);
            }
            else if (mPosBabyData.CostType == 4)//签到
            {
                SigninController.getInstance().InitUI();
            }
            else if (mPosBabyData.CostType == 5)//VIP
            {
                VipController.getInstance().InitUI();
            }
            else if (mPosBabyData.CostType == 6)//礼包兑换
            {
                BabyGiftController.getInstance().InitUI();
            }
        }
        else if (mNpcObject.hangup == true)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("babynowhangup"));
        }
    }

    #region 监听

    //添加监听
    void RidEventListener()
    {
        UIEventListener.Get(ef.gameObject).onClick = OnBabyItemClick;
    }

    //移除监听
    void RemoveListener()
    {

    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        mNpcObject = null;
        RemoveListener();
    }
    #endregion
}
