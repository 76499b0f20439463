/*
 * Dialog for one star-reward chest, opened from a RewardBox click. It reads the StarRewardState
 * that RewardBoxController holds and shows either a hint or a claim button depending on the state.
 * It also shows the star progress toward the chest's requirement and fills up to five reward
 * slots, centred by shifting them right. Claiming grants every reward through ServiceManager,
 * queues a staggered hint for each, records the claim on the main role, marks the data Locked and
 * sends it back through "RewardBoxClose" before closing. Closing through the mask sends the same
 * event with the data unchanged, so the RewardBox that opened the dialog always unsubscribes and
 * redraws.
 */
using UnityEngine;


public class UIRewardBox : UIBase
{
    private Transform mReward;
    private GameObject mMask;
    private GameObject mBtn;
    private UILabel mHint;
    private GameObject mHint2;
    private StarRewardState data;
    private UISprite mStarBar;
    private UILabel mStarNum;
    /// <summary>
    /// Full width in pixels of the star progress bar sprite; the fill is this times the earned
    /// fraction.
    /// </summary>
    private float StarBarLength = 364f;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    private void InitUI()
    {
        mReward = transform.FindChild("content/CC/content/giftitems");
        mMask = transform.FindChild("mask").gameObject;
        mHint = transform.FindChild("content/CC/hintlabel").GetComponent<UILabel>();
        mHint2 = transform.FindChild("content/CC/hint2").gameObject;
        mBtn = transform.FindChild("content/CC/okbtn").gameObject;
        mStarBar = transform.FindChild("content/CC/content/power/bar").GetComponent<UISprite>();
        mStarNum = transform.FindChild("content/CC/content/star/num").GetComponent<UILabel>();
        // This is the object set by RewardBox.OnClickPic, and it is shared with that chest, so
        // changing its state here also changes the chest's data.
        data = RewardBoxController.getInstance().GetData() as StarRewardState;
        int state = data.state;

        // Passed (1): not enough stars yet, so a hint names the star count required and there is
        // no button. Current (2): the claim button is shown. Locked (3): already taken, so an
        // already-claimed hint is shown. Any other state leaves both widgets as the prefab has
        // them.
        if (state == SectionState.Passed)
        {
            mBtn.gameObject.SetActive(false);
            mHint.gameObject.SetActive(true);
            string hint = TextItemManager.getInstance().GetText("carbon_reward_hint_lack_star");
            hint = string.Format(hint, data.rewarddata.starnum);
            mHint.text = hint;

        }
        else if (state == SectionState.Current)
        {
            mBtn.gameObject.SetActive(true);
            mHint.gameObject.SetActive(false);
        }
        else if (state == SectionState.Locked)
        {
            mBtn.gameObject.SetActive(false);
            mHint.gameObject.SetActive(true);
            string hint = TextItemManager.getInstance().GetText("carbon_reward_hint_had_get");
            mHint.text = hint;
        }

        // The label shows stars earned against stars required, through the star_formal1 text
        // entry.
        mStarNum.text = string.Format(TextItemManager.getInstance().GetText("star_formal1"), data.starnums, data.rewarddata.starnum);
        // Fill is earned over required, capped at 1: 12 of 20 gives 0.6 and a width of (int)(364 *
        // 0.6) = 218, while 25 of 20 caps at the full 364.
        float p = (float)data.starnums / (float)data.rewarddata.starnum;
        if (p > 1)
            p = 1;
        // With no stars earned the bar is hidden instead of being set to zero width.
        if (p == 0)
            mStarBar.gameObject.SetActive(false);
        else
        {
            if (!mStarBar.gameObject.activeSelf)
                mStarBar.gameObject.SetActive(true);
            mStarBar.width = (int)(StarBarLength * p);
        }

        InitRewards();
        RisEventListener();
    }
    private void InitRewards()
    {
        StarReward rdata = data.rewarddata;
        Debug.Log("stardata.rewards :" + rdata.rewards.Count);
        // Slots are laid out for five rewards. With 3 rewards the offset is 2, so each shown slot
        // moves right by 52 * 2 = 104 and the set stays centred.
        int offset = 5 - rdata.rewards.Count;
        // Slots are children named "1", "2" and so on, found by index + 1; rewards beyond the
        // number of child slots are not shown.
        for (int i = 0; i < mReward.childCount; i++)
        {

            if (rdata.rewards.Count > i)
            {
                CarbonReward cdata = rdata.rewards[i];
                GameObject item = mReward.FindChild((i + 1) + "").gameObject;
                AsynTexture pic = item.transform.FindChild("giftpic").GetComponent<AsynTexture>();
                UILabel num = item.transform.FindChild("num").GetComponent<UILabel>();
                UISprite frame = item.transform.FindChild("frame").GetComponent<UISprite>();
                UISprite back = item.transform.FindChild("back").GetComponent<UISprite>();
                Transform star = item.transform.FindChild("star");
                Vector3 pos = item.transform.localPosition;
                pos.x += 52 * offset;
                item.transform.localPosition = pos;
                Debug.Log("reward" + cdata.type + " reward :" + cdata.id + " reward num:" + cdata.num);
                // Gold uses the coin icon in a green frame and diamond uses the gold icon in an
                // orange frame, both with the quality stars hidden. Items and heroes take their
                // icon and quality from config, and hero or mount pieces use the piece background.
                // Player experience sets no visuals, so that slot keeps the prefab's look and only
                // gets its number and click handler.
                if (cdata.type == (int)enum_RewardType.GLOD)
                {
                    pic.SetData("force/icons/item/coin", Vector3.one);
                    frame.spriteName = LHelp.GetFrameSpriteNameByQuality((int)QUALITYTYPE.GREEN);
                    back.spriteName = LHelp.GetFrameBackSpriteNameByQuality((int)QUALITYTYPE.GREEN);
                    star.gameObject.SetActive(false);
                }
                else if (cdata.type == (int)enum_RewardType.DIAMOND)
                {
                    pic.SetData("force/icons/item/gold", Vector3.one);
                    frame.spriteName = LHelp.GetFrameSpriteNameByQuality((int)QUALITYTYPE.ORANGE);
                    back.spriteName = LHelp.GetFrameBackSpriteNameByQuality((int)QUALITYTYPE.ORANGE);
                    star.gameObject.SetActive(false);
                }
                else if (cdata.type == (int)enum_RewardType.ITEM)
                {
                    ItemsData idata = ConfigManager.Instance.ItemsConfigClass.GetItemData(cdata.id);
                    pic.SetData(idata.icon, Vector3.one);
                    if (idata.type == ITEMATTRIBUTE.HEROPIECE || idata.type == ITEMATTRIBUTE.MOUNTPIECE)
                        back.spriteName = LHelp.GetPieceFrameSpriteNameByQuality(idata.quality);
                    else
                        back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(idata.quality);
                    frame.spriteName = LHelp.GetFrameSpriteNameByQuality(idata.quality);
                    // Places the quality star row for items and heroes; gold and diamond slots
                    // hide it instead.
                    LHelp.SetStarPosition(idata.quality, star, star.childCount, 10f);
                }
                else if (cdata.type == (int)enum_RewardType.NPC)
                {
                    HeroData hdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(cdata.id);
                    pic.SetData(hdata.icon, Vector3.one);
                    frame.spriteName = LHelp.GetFrameSpriteNameByQuality(hdata.quality);
                    back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(hdata.quality);
                    LHelp.SetStarPosition(hdata.quality, star, star.childCount, 10f);
                }
                else if (cdata.type == (int)enum_RewardType.PLAYEREXPERIENCE)
                {

                }
                // The click handler finds the reward again from the slot's name, so the names must
                // stay "1" to "n" in reward order.
                UIEventListener.Get(item).onClick = ClickIconEvnt;
                num.text = cdata.num + "";

            }
            else
            {
                mReward.FindChild((i + 1) + "").gameObject.SetActive(false);
            }
        }
    }
    private void ClickIconEvnt(GameObject go)
    {
        // A slot named "3" maps to rewards[2].
        int Index = int.Parse(go.name) - 1;
        CarbonReward cdata = data.rewarddata.rewards[Index];

        if (cdata.type == (int)enum_RewardType.GLOD)
        {
            PropDetailController.getInstance().SetType((int)PropDetailControlData.EDETAILTYPE.COIN);
            PropDetailController.getInstance().SetData(cdata.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (cdata.type == (int)enum_RewardType.DIAMOND)
        {
            PropDetailController.getInstance().SetType((int)PropDetailControlData.EDETAILTYPE.GOLD);
            PropDetailController.getInstance().SetData(cdata.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (cdata.type == (int)enum_RewardType.ITEM)
        {

            ItemsData idata = ConfigManager.Instance.ItemsConfigClass.GetItemData(cdata.id);

            // Equipment opens the equipment detail view in LOOK mode, and every other item opens
            // the prop detail view.
            if (idata.type == ITEMATTRIBUTE.EQUIPMENT)
            {
                EquitmentDetailController.getInstance().SetType((int)PropDetailControlData.EDETAILTYPE.LOOK);
                EquitmentDetailController.getInstance().SetData(idata.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType((int)PropDetailControlData.EDETAILTYPE.ITEM);
                PropDetailController.getInstance().SetData(idata.id);
                PropDetailController.getInstance().InitUi();
            }

        }
        else if (cdata.type == (int)enum_RewardType.NPC)
        {
            HeroData hdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(cdata.id);
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(hdata.id);
            HeroDetailController.getInstance().InitUi();
        }
    }
    #region 监听事件
    private void RisEventListener()
    {
        UIEventListener.Get(mMask).onClick = OnClickClose;
        UIEventListener.Get(mBtn).onClick = OnClickBtn;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mMask).onClick = null;
        UIEventListener.Get(mBtn).onClick = null;
    }

    /// <summary>
    /// Grants each reward in list order, then records the claim and reports back to the chest.
    /// </summary>
    private void OnClickBtn(GameObject go)
    {
        StarReward rdata = data.rewarddata;
        for (int i = 0; i < rdata.rewards.Count; i++)
        {
            CarbonReward cdata = rdata.rewards[i];

            string str = string.Empty;
            if (cdata.type == (int)enum_RewardType.GLOD)
            {
                ServiceManager.AddCoin(cdata.num);
                CSharpRoot.Instance.BonusCoin(cdata.num);
                str = string.Format(TextItemManager.getInstance().GetText("coin_formation"), cdata.num);
            }
            else if (cdata.type == (int)enum_RewardType.DIAMOND)
            {
                ServiceManager.AddGold(cdata.num);
                CSharpRoot.Instance.BonusDiamond(cdata.num);
                str = string.Format(TextItemManager.getInstance().GetText("gold_formation"), cdata.num);
            }
            else if (cdata.type == (int)enum_RewardType.ITEM)
            {
                ServiceManager.AddItem(cdata.id, cdata.num);
                ItemsData idata = ConfigManager.Instance.ItemsConfigClass.GetItemData(cdata.id);
                str = idata.name;
            }
            else if (cdata.type == (int)enum_RewardType.NPC)
            {
                ServiceManager.AddNPC(cdata.id);
                HeroData hdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(cdata.id);
                str = hdata.name;
            }
            else if (cdata.type == (int)enum_RewardType.PLAYEREXPERIENCE)
            {

            }
            string getrwdformat = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            getrwdformat = string.Format(getrwdformat, str);
            // Hints are staggered 0.4 s apart, so the third reward's hint appears after 0.8 s. An
            // experience reward leaves str empty, so its hint carries an empty name.
            MsgHintController.getInstance().DelayHint(getrwdformat, 0.4f * i);
        }

        Debug.LogError(" type :" + data.type + " data.chapter " + data.chapter + " data.index :" + data.index);
        // The claim is recorded on the main role by type, chapter and index before the state
        // changes, so it persists beyond this dialog.
        ServiceManager.ServiceScene.GetMainRole().UpdateRewardMission(data.type, data.chapter, data.index);
        // Setting Locked on the shared object lets the chest redraw as an empty box when it
        // receives the event.
        data.state = SectionState.Locked;
        // The event is sent before closing, so the chest's listener runs and removes itself while
        // the data is still valid.
        RewardBoxController.getInstance().DispatchEvent("RewardBoxClose", data);
        UIManager.CloseUI("force/ui/gamelevelui/starrewardui");
    }
    private void OnClickClose(GameObject go)
    {
        // Closing without claiming still sends the event, so the chest unsubscribes; the data is
        // unchanged, so its look stays the same.
        RewardBoxController.getInstance().DispatchEvent("RewardBoxClose", data);
        UIManager.CloseUI("force/ui/gamelevelui/starrewardui");
    }
    #endregion
    public override void Destroy()
    {
        RemoveListener();
        // Slot click handlers are cleared by name for every child, including hidden slots, before
        // the references are dropped.
        for (int i = 0; i < mReward.childCount; i++)
        {
            UIEventListener.Get(mReward.FindChild((i + 1) + "").gameObject).onClick = null;
        }
        mReward = null;
        mMask = null;
        mHint = null;
        mHint2 = null;
        mBtn = null;
        mStarBar = null;
        mStarNum = null;
        data = null;
        base.Destroy();
    }
}
