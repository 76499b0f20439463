using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hangup scene slot. haveType 1 means the scene is owned; currentType then drives the view: 0
/// idle, 2 counting down, 1 finished and waiting to be collected.
/// </summary>
public class BabyHangupSceneItem : UIDragItem
{
    BabyHangupObj mObjData;
    BabyHangupData mCfgData;

    GameObject mLightbg;
    UITexture mSceneIcon;
    UILabel mSceneName;
    UITexture mBabyIcon;
    UILabel mBabyName;
    GameObject mAddBtn;

    GameObject mHangupState;
    GameObject mHangupTimeBG;
    UILabel mHangupTime;
    GameObject mHangupFinish;
    GameObject mHangupBtn;

    GameObject mDiamondBtn;
    UILabel mDiamondNum;
    GameObject mCoinBtn;
    UILabel mCoinNum;
    BabaHangUpMono mMono;

    /// <summary>
    /// Hold the cost worked out in ClickTypeBtn, so ConfirmDia and ConfirmGold charge the same
    /// amount the dialog showed.
    /// </summary>
    float mCleancdDia = 0;
    float mCleancdGold = 0;

    //创建选项
    public static BabyHangupSceneItem CreateItem(BabyHangupObj data, DragItemData _parameter)
    {
        BabyHangupSceneItem item = new BabyHangupSceneItem();
        // Set before CreatDragItem because Init reads mObjData through SetData.
        item.mObjData = data;
        item.CreatDragItem(_parameter);
        return item;
    }

    public override void Init()
    {
        base.Init();

        mLightbg = ef.FindChild("scene/scenelight").gameObject;
        mSceneIcon = ef.FindChild("scene/scenebg").GetComponent<UITexture>();
        mSceneName = ef.FindChild("scene/scenename").GetComponent<UILabel>();
        mBabyIcon = ef.FindChild("baby/babypic").GetComponent<UITexture>();
        mBabyName = ef.FindChild("baby/babyname").GetComponent<UILabel>();
        mAddBtn = ef.FindChild("baby/add").gameObject;
        mHangupState = ef.FindChild("state/statebg").gameObject;
        mHangupTimeBG = ef.FindChild("state/statetime").gameObject;
        mHangupTime = ef.FindChild("state/statetime/statelabel").GetComponent<UILabel>();
        mHangupFinish = ef.FindChild("state/finish").gameObject;
        mHangupBtn = ef.FindChild("btn").gameObject;
        mDiamondBtn = ef.FindChild("btn/diamond").gameObject;
        mDiamondNum = ef.FindChild("btn/diamond/diamondnum").GetComponent<UILabel>();
        mCoinBtn = ef.FindChild("btn/coin").gameObject;
        mCoinNum = ef.FindChild("btn/coin/coinnum").GetComponent<UILabel>();

        SetData();
        RidEventListener();
    }

    //设置数据
    void SetData()
    {
        // Must load before ItemType, since the unowned branch reads pricetype and pricenum from
        // it.
        mCfgData = ConfigManager.Instance.BabyHangupConfigClass.GetData(mObjData.cfgid);
        Texture texture = Resources.Load(mCfgData.picpath, typeof(Texture)) as Texture;
        mSceneIcon.mainTexture = texture;
        mSceneName.text = mCfgData.name;
        mBabyName.text = TextItemManager.getInstance().GetText("choosebaby");

        OffChoose();
        ItemType();
    }

    #region 点击状态

    //点选
    public void OnChoose()
    {
        mLightbg.SetActive(true);
    }

    //取消点选
    public void OffChoose()
    {
        mLightbg.SetActive(false);
    }

    #endregion

    #region 挂机条目状态

    //条目状态
    public void ItemType()
    {
        if (mObjData.haveType == 1)
        {
            mDiamondBtn.gameObject.SetActive(false);
            mCoinBtn.gameObject.SetActive(false);

            if (mObjData.currentType == 2)
            {
                // endTime is built as this timestamp plus cd, so cd must use the same unit.
                int currenttime = int.Parse(LHelp.GetTimeStamp(true));
                // The countdown ran out while the view was closed: persist the finished state, and
                // ChooseCurrentType below shows it.
                if (currenttime >= mObjData.endTime)
                {
                    mObjData.currentType = 1;
                    ServiceManager.UpdateUserBabyHangupInfo(mObjData);
                }
                else
                {
                    // Worked numbers: endTime 1000 and now 940 show 59 on the label, while the
                    // mono starts from 60.
                    int lasttime = mObjData.endTime - currenttime - 1;
                    mHangupState.SetActive(true);
                    mHangupTimeBG.SetActive(true);
                    mHangupTime.text = LHelp.GetTimeFormal(lasttime);

                    mMono = new BabaHangUpMono();
                    mMono.ClassName = "BabyHangupMono";
                    mMono.Init(mObjData.endTime - currenttime, mHangupTime, mObjData.cfgid);
                    // This is the mMono that OnDestroy, ConfirmCleanCd and ChooseChangeBtnType
                    // unregister.
                    SceneScriptManager.Reg(mMono);
                }
                // Runs after the expiry check so it sees the updated currentType.
                ChooseCurrentType(mObjData.currentType);
                SetBabyData(mObjData.babyid);
            }
            else if (mObjData.currentType == 1)
            {
                ChooseCurrentType(mObjData.currentType);
                SetBabyData(mObjData.babyid);
            }
            else
            {
                mHangupState.SetActive(false);
                mHangupTimeBG.SetActive(false);

                ChooseCurrentType(mObjData.currentType);
                SetBabyData(mObjData.babyid);
            }
        }
        else
        {
            // Not owned yet: 1 shows a diamond price, 2 a coin price, and 3 shows neither because
            // that scene is bought through PayCallBack.
            switch (mCfgData.pricetype)
            {
                case 1:
                    mDiamondBtn.gameObject.SetActive(true);
                    mCoinBtn.gameObject.SetActive(false);

                    mHangupBtn.transform.FindChild("dispatch").gameObject.SetActive(false);
                    mHangupBtn.transform.FindChild("get").gameObject.SetActive(false);
                    mHangupBtn.transform.FindChild("getnow").gameObject.SetActive(false);
                    mDiamondNum.text = mCfgData.pricenum.ToString();
                    break;
                case 2:
                    mDiamondBtn.gameObject.SetActive(false);
                    mCoinBtn.gameObject.SetActive(true);

                    mHangupBtn.transform.FindChild("dispatch").gameObject.SetActive(false);
                    mHangupBtn.transform.FindChild("get").gameObject.SetActive(false);
                    mHangupBtn.transform.FindChild("getnow").gameObject.SetActive(false);
                    mCoinNum.text = mCfgData.pricenum.ToString();
                    break;
                case 3:
                    mDiamondBtn.gameObject.SetActive(false);
                    mCoinBtn.gameObject.SetActive(false);
                    break;
            }
            mBabyIcon.gameObject.SetActive(false);
            mAddBtn.gameObject.SetActive(true);
        }
    }

    //条目状态
    void ChooseCurrentType(int _type)
    {
        // Any value other than 0, 1 or 2 leaves the button and icons as they were.
        switch (_type)
        {
            case 0:
                mHangupBtn.GetComponent<UISprite>().spriteName = "bluebtn";
                mHangupFinish.SetActive(false);

                mHangupBtn.transform.FindChild("dispatch").gameObject.SetActive(true);
                mHangupBtn.transform.FindChild("get").gameObject.SetActive(false);
                mHangupBtn.transform.FindChild("getnow").gameObject.SetActive(false);
                mBabyIcon.gameObject.SetActive(false);
                mAddBtn.gameObject.SetActive(true);
                break;
            case 1:
                mHangupBtn.GetComponent<UISprite>().spriteName = "orangebtn";
                mHangupFinish.SetActive(true);

                mHangupBtn.transform.FindChild("dispatch").gameObject.SetActive(false);
                mHangupBtn.transform.FindChild("get").gameObject.SetActive(false);
                mHangupBtn.transform.FindChild("getnow").gameObject.SetActive(true);
                mBabyIcon.gameObject.SetActive(true);
                mAddBtn.gameObject.SetActive(false);
                break;
            case 2:
                mHangupBtn.GetComponent<UISprite>().spriteName = "greenbtn";
                mHangupFinish.SetActive(false);

                mHangupBtn.transform.FindChild("dispatch").gameObject.SetActive(false);
                mHangupBtn.transform.FindChild("get").gameObject.SetActive(true);
                mHangupBtn.transform.FindChild("getnow").gameObject.SetActive(false);
                mBabyIcon.gameObject.SetActive(true);
                mAddBtn.gameObject.SetActive(false);
                break;
        }
    }

    //设置孩子状态
    void SetBabyData(int _id)
    {
        // Id 0 means no baby is assigned; the icon is left unchanged.
        if (_id == 0)
        {
            mBabyName.text = TextItemManager.getInstance().GetText("choosebaby");
            return;
        }
        HeroData cdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(_id);

        string picpath = string.Empty;
        // The first matching substring wins.
        if (cdata.icon.Contains("1000001"))
        {
            picpath = "force/icons/role/baobao1";
        }
        else if (cdata.icon.Contains("1000002"))
        {
            picpath = "force/icons/role/baobao2";
        }
        else if (cdata.icon.Contains("1000003"))
        {
            picpath = "force/icons/role/baobao3";
        }
        else if (cdata.icon.Contains("1000004"))
        {
            picpath = "force/icons/role/baobao4";
        }
        else if (cdata.icon.Contains("1000005"))
        {
            picpath = "force/icons/role/baobao5";
        }
        else if (cdata.icon.Contains("1000006"))
        {
            picpath = "force/icons/role/baobao6";
        }
        else if (cdata.icon.Contains("1000007"))
        {
            picpath = "force/icons/role/baobao7";
        }
        Texture texture = Resources.Load(picpath, typeof(Texture)) as Texture;
        mBabyIcon.mainTexture = texture;
        mBabyName.text = cdata.name;
    }

    //按钮点击
    public void ClickTypeBtn(GameObject go)
    {
        if (mObjData.haveType == 1)
        {
            if (mObjData.currentType == 0)
            {
                // Another scene is selected, so that selection is reset before this one is
                // handled.
                if (BabyHangupController.GetInstance().ChooseSceneName != string.Empty
                    && BabyHangupController.GetInstance().ChooseSceneName != ef.name)
                {
                    IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_RepChooseBaby, null);
                }

                if (BabyHangupController.GetInstance().isChooseBaby)
                {
                    // Cleared first so that a second click cannot start another hangup with the
                    // same choice.
                    BabyHangupController.GetInstance().isChooseBaby = false;

                    mObjData.currentType = 2;
                    mObjData.babyid = BabyHangupController.GetInstance().ChooseBabyData.id;
                    int currenttime = int.Parse(LHelp.GetTimeStamp(true));
                    mObjData.startTime = currenttime;
                    // Worked numbers: now 5000 and cd 3600 give endTime 8600.
                    mObjData.endTime = currenttime + mCfgData.cd;
                    ServiceManager.UpdateUserBabyHangupInfo(mObjData);
                    IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_BabyRisk, mObjData.babyid);

                    ItemType();
                }
                else if (BabyHangupController.GetInstance().ChooseSceneName == ef.name)
                {
                    MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("nochoosebaby"));
                }
                else
                {
                    OnChoose();
                    // ef.name must be numeric, or int.Parse throws FormatException.
                    IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_ChangeScene, int.Parse(ef.name));
                    BabyHangupController.GetInstance().ChooseSceneName = ef.name;
                }
            }
            else if (mObjData.currentType == 1)
            {
                // Dispatched before babyid is reset, so the event carries the returning baby's id.
                IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_BabyRisk, mObjData.babyid);

                mObjData.currentType = 0;
                mObjData.babyid = 0;
                mObjData.startTime = 0;
                mObjData.endTime = 0;
                ServiceManager.UpdateUserBabyHangupInfo(mObjData);

                // Re-renders as idle before the scene is selected again and rewards are granted.
                ItemType();

                OnChoose();

                IClientEventManager.ClientDispatcher.DispatchEvent(BabyHangupController.Event_ChangeScene, int.Parse(ef.name));
                BabyHangupController.GetInstance().ChooseSceneName = ef.name;

                ConfirmAddReward();
            }
            else if (mObjData.currentType == 2)
            {
                // Cost of skipping the wait is cleannum times the remaining minutes. With no mMono
                // it is a flat cleannum; when mMono reports 0 minutes, the whole cd is used.
                // Worked numbers: 2 × 7 minutes = 14.
                switch (mCfgData.cleantype)
                {
                    case 1:
                        mCleancdDia = mCfgData.cleannum;
                        if (mMono != null)
                        {
                            mCleancdDia = mCfgData.cleannum * mMono.CurrentTimeMin;
                            if (mMono.CurrentTimeMin == 0)
                            {
                                mCleancdDia = mCfgData.cleannum * LHelp.GetTimeMinute(mCfgData.cd);
                            }
                        }
                        // A cost of 0 opens no dialog. A cost below 1 is raised to 1. The (int)
                        // cast truncates, so 2.7 is shown and charged as 2.
                        if (mCleancdDia != 0)
                        {
                            if (mCleancdDia < 1)
                            {
                                mCleancdDia = 1;
                            }
                            MsgBoxController.getInstance().SetContent(string.Format(TextItemManager.getInstance().GetText("cleancdhint"), (int)mCleancdDia, TextItemManager.getInstance().GetText("diamond")),
                                ConfirmDia, null);
                            MsgBoxController.getInstance().InitUI();
                        }
                        break;
                    case 2:
                        mCleancdGold = mCfgData.cleannum;
                        if (mMono != null)
                        {
                            mCleancdGold = mCfgData.cleannum * mMono.CurrentTimeMin;
                            if (mMono.CurrentTimeMin == 0)
                            {
                                mCleancdGold = mCfgData.cleannum * LHelp.GetTimeMinute(mCfgData.cd);
                            }
                        }
                        if (mCleancdGold != 0)
                        {
                            if (mCleancdGold < 1)
                            {
                                mCleancdGold = 1;
                            }
                            MsgBoxController.getInstance().SetContent(string.Format(TextItemManager.getInstance().GetText("cleancdhint"), (int)mCleancdGold, TextItemManager.getInstance().GetText("gold")),
                                ConfirmGold, null);
                            MsgBoxController.getInstance().InitUI();
                        }
                        break;
                    // No skip is offered for this clean type.
                    case 3:
                        break;
                }
            }
        }
        else
        {
            switch (mCfgData.pricetype)
            {
                case 1:
                    int needDia = mCfgData.pricenum;
                    // A false return means the balance is short; the shop opens instead of
                    // granting the scene.
                    bool consume = ServiceManager.ServiceScene.GetMainRole().CostDiamond(needDia);

                    if (!consume)
                    {
                        MsgHintController.getInstance().Hint("钻石不足，请进行充值！");
                        DiamondShopController.getInstance().InitUi();
                    }
                    else
                    {
                        ConfirmAddScene();
                    }
                    break;
                case 2:
                    int needGold = mCfgData.pricenum;
                    bool consumegold = ServiceManager.ServiceScene.GetMainRole().CostGold(needGold);

                    if (!consumegold)
                    {
                        MsgHintController.getInstance().Hint("金币不足，请进行充值！");
                        GoldShopController.getInstance().InitUi();
                    }
                    else
                    {
                        ConfirmAddScene();
                    }
                    break;
                // Bought through PayCallBack instead.
                case 3:
                    break;
            }
        }
    }

    //确定扣除钻石
    void ConfirmDia()
    {
        bool consume = ServiceManager.ServiceScene.GetMainRole().CostDiamond((int)mCleancdDia);

        if (!consume)
        {
            MsgHintController.getInstance().Hint("钻石不足，请进行充值！");
            DiamondShopController.getInstance().InitUi();
        }
        else
        {
            ConfirmCleanCd();
        }
    }

    //确定扣除金币
    void ConfirmGold()
    {
        bool consume = ServiceManager.ServiceScene.GetMainRole().CostGold((int)mCleancdGold);

        if (!consume)
        {
            MsgHintController.getInstance().Hint("金币不足，请进行充值！");
            GoldShopController.getInstance().InitUi();
        }
        else
        {
            ConfirmCleanCd();
        }
    }

    //确定清除cd
    void ConfirmCleanCd()
    {
        // Persisted as finished before the collect step below reads currentType.
        mObjData.currentType = 1;
        ServiceManager.UpdateUserBabyHangupInfo(mObjData);

        if (mMono != null)
        {
            SceneScriptManager.UnReg(mMono);
        }

        // Reuses the currentType 1 branch, so skipping the wait also collects rewards and resets
        // the slot to idle. go is unused, so null is accepted.
        ClickTypeBtn(null);

        ItemType();
    }

    //确定增加场景
    void ConfirmAddScene()
    {
        mObjData.haveType = 1;
        mObjData.currentType = 0;
        mObjData.babyid = 0;
        mObjData.startTime = 0;
        mObjData.endTime = 0;
        // Insert instead of Update, because this is the first time the slot is stored as owned.
        ServiceManager.InsertUserBabyHangupInfo(mObjData);
        ItemType();

        MsgHintController.getInstance().Hint(string.Format(TextItemManager.getInstance().GetText("gethangupscene"), mCfgData.name));
    }

    //确认增加奖励
    void ConfirmAddReward()
    {
        List<OneRewardData> rewards = new List<OneRewardData>();
        OneRewardData one = BabyHangupController.GetInstance().GetOneRandomReward(mCfgData.reward);
        OneRewardData two = BabyHangupController.GetInstance().GetFixReward(mCfgData.fixreward);
        OneRewardData three = BabyHangupController.GetInstance().GetCurrencyReward(mCfgData.currencyreward);

        // Each reward source may yield null; only non-null rewards are shown and granted.
        if (one != null)
        {
            rewards.Add(one);
        }
        if (two != null)
        {
            rewards.Add(two);
        }
        if (three != null)
        {
            rewards.Add(three);
        }
        // The hint lists every collected reward, but only types 1 to 4 are granted below.
        GainHintController.getInstance().InitUI(rewards);

        for (int i = 0; i < rewards.Count; i++)
        {
            OneRewardData data = rewards[i];
            if (data.type == 2)
            {
                ServiceManager.AddCoin(data.num);
            }
            else if (data.type == 1)
            {
                ServiceManager.AddGold(data.num);
            }
            else if (data.type == 3)
            {
                ServiceManager.AddItem(data.id, data.num);
                ItemsData iData = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.id);
            }
            else if (data.type == 4)
            {
                NpcObject npc = ServiceManager.ServiceScene.GetMainRole().GetNpcByNpcId(data.id);
                // Only a locked npc is unlocked and stored; an npc that is already unlocked is
                // left as is.
                if (npc.isLock == 0)
                {
                    npc.isLock = 1;
                    if (npc.isBaby == 1)
                    {
                        NpcObject onfor = ServiceManager.ServiceScene.GetMainRole().GetFormationBabyNpc();
                        // The new baby gets formation slot 4 only when no baby is in the formation
                        // yet.
                        if (onfor == null)
                        {
                            npc.isFormation = 4;
                        }
                    }
                    ServiceManager.InsertNpcInfo(npc);
                }
                HeroData hData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.id);
            }
        }
    }

    //改变按钮状态
    void ChooseChangeBtnType(object obj)
    {
        // The payload must be a boxed int, or the cast throws InvalidCastException. Every scene
        // item listens, and only the one with the matching cfgid reacts.
        int id = (int)obj;
        if (mObjData.cfgid == id)
        {
            mObjData.currentType = 1;
            ServiceManager.UpdateUserBabyHangupInfo(mObjData);
            if (mMono != null)
            {
                SceneScriptManager.UnReg(mMono);
            }
            ItemType();
        }
    }

    //购买回调
    void PayCallBack(object obj)
    {
        PayCallBackEventArgs args = obj as PayCallBackEventArgs;
        // Only purchases from this UI, for scenes priced by pay type 3, are handled here.
        if (args.uipath != "force/ui/babyhangup/babyhangupui" || mCfgData.pricetype != 3)
        {
            return;
        }
        string id = args.id;
        if (IAPPropID.IDContrains(mCfgData.pricepay, id))
        {
            ConfirmAddScene();
        }
    }

    #endregion

    #region 监听

    void RidEventListener()
    {
        // Assignment replaces any earlier click handler on the button.
        UIEventListener.Get(mHangupBtn).onClick = ClickTypeBtn;

        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_ChooseBabyHangupId, ChooseChangeBtnType);
    }

    void RemoveListener()
    {
        UIEventListener.Get(mHangupBtn).onClick = null;

        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_ChooseBabyHangupId, ChooseChangeBtnType);
    }

    public override void OnDestroy()
    {
        if (isSpawn == true)
        {
            RemoveListener();
            // Unregistered so the countdown stops writing to a destroyed label.
            if (mMono != null)
            {
                SceneScriptManager.UnReg(mMono);
            }
        }
        base.OnDestroy();
    }

    #endregion
}
