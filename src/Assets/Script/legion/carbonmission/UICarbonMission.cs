/*
 * Detail popup for one mission section. CarbonMissionController supplies the chapter type, the
 * chapter, the section and the earned star count. The chapter type selects the normal or special
 * mission config, and the resulting SubMissionData fills the name, description, recommended power
 * and gold drop. The player's own power is shown next to the recommended value, and up to three
 * star sprites are lit. The fight button asks CarbonMissionController to enter the mission, the
 * mask closes the popup by its resource path, and Destroy unhooks both buttons before dropping the
 * widget references.
 */
using UnityEngine;

public class UICarbonMission : UIBase
{
    private GameObject mCloseBtn;
    private GameObject mFightBtn;
    private SubMissionData mData;
    private UILabel mLabelName; 
    private UILabel mLabelDesc; 
    private UILabel mLabelForce1;
    private UILabel mLabelForce2;
    private UISprite mUISpriteStar1;
    private UISprite mUISpriteStar2;
    private UISprite mUISpriteStar3;
    private UILabel mMoney;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }
    private void InitUI()
    {
        mLabelName = transform.FindChild("content/CC/title/text").GetComponent<UILabel>();
        mLabelDesc = transform.FindChild("content/CC/content/info/text").GetComponent<UILabel>();
        mLabelForce1 = transform.FindChild("content/CC/content/power/recommondpower/num").GetComponent<UILabel>();
        mLabelForce2 = transform.FindChild("content/CC/content/power/teampower/num").GetComponent<UILabel>();
        mUISpriteStar1 = transform.FindChild("content/CC/title/star/star1").GetComponent<UISprite>();
        mUISpriteStar2 = transform.FindChild("content/CC/title/star/star2").GetComponent<UISprite>();
        mUISpriteStar3 = transform.FindChild("content/CC/title/star/star3").GetComponent<UISprite>();
        mMoney = transform.FindChild("content/CC/content/rewards/money/num").GetComponent<UILabel>();
        mCloseBtn = transform.Find("mask").gameObject;
        mFightBtn = transform.Find("content/CC/bottom/btn2").gameObject;
        // The chapter type decides which config table is read, NORMAL from MissionConfigClass and
        // SPECIAL from SMissionConfigClass, both keyed by chapter and section.
        int ChapterType = CarbonMissionController.getInstance().GetChpaterType();
        int Chapter = CarbonMissionController.getInstance().GetClickedChapter();
        int Section = CarbonMissionController.getInstance().GetClickedSection();
        int star = CarbonMissionController.getInstance().GetStarNumsSection();
        if (ChapterType == (int)EGameLevelMapType.NORMAL)
        {
            mData = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(Chapter, Section);
        }
        else if (ChapterType == (int)EGameLevelMapType.SPECIAL)
        {
            mData = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(Chapter, Section);
        }

        mLabelForce1.text = mData.fightpower.ToString();
        // The player's current power is shown beside the mission's recommended power so the two
        // can be compared.
        mLabelForce2.text = ServiceManager.ServiceScene.GetMainRole().GetUserPower() + "";
        mLabelName.text = mData.name;
        mLabelDesc.text = mData.desc;
        // The gold drop fills the {0} slot of the coin text entry.
        string moneyformat = TextItemManager.getInstance().GetText("coin_formal_1");
        mMoney.text = string.Format(moneyformat, mData.drop_gold);
        // Stars are lit from the left: 0 lights none, 1 lights the first, 2 the first two, and any
        // other value, including 3, lights all three.
        if (star == 0)
        {
            mUISpriteStar1.spriteName = "starhui";
            mUISpriteStar2.spriteName = "starhui";
            mUISpriteStar3.spriteName = "starhui";
        }
        else if (star == 1)
        {
            mUISpriteStar1.spriteName = "star";
            mUISpriteStar2.spriteName = "starhui";
            mUISpriteStar3.spriteName = "starhui";
        }
        else if (star == 2)
        {
            mUISpriteStar1.spriteName = "star";
            mUISpriteStar2.spriteName = "star";
            mUISpriteStar3.spriteName = "starhui";
        }
        else
        {
            mUISpriteStar1.spriteName = "star";
            mUISpriteStar2.spriteName = "star";
            mUISpriteStar3.spriteName = "star";
        }

        RisEventListener();
    }


    #region 监听事件
    /// <summary>
    /// The mask acts as the close button, so tapping outside the content closes the popup.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mFightBtn).onClick = OnClickFightBtn;
        UIEventListener.Get(mCloseBtn).onClick = OnCloseEvent;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mFightBtn).onClick = null;
        UIEventListener.Get(mCloseBtn).onClick = null;
    }
    private void OnClickFightBtn(GameObject go)
    {       
        //进入战斗关卡逻辑
        CarbonMissionController.getInstance().GetInCarbon("No");
    }

    private  void OnCloseEvent(GameObject go)
    {
        // The popup is closed by the same resource path it was opened from, which triggers
        // Destroy.
        UIManager.CloseUI("force/ui/gamelevelui/missiondetailsui");
    }
    #endregion

    /// <summary>
    /// Handlers are cleared first so no click arrives while references are being nulled;
    /// base.Destroy runs last.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        mCloseBtn = null;
        mFightBtn = null;
        mCloseBtn = null;
        mFightBtn = null;
        mData = null;
        mLabelName = null;
        mLabelDesc = null; 
        mLabelForce1 = null;
        mLabelForce2 = null;
        mUISpriteStar1 = null;
        mUISpriteStar2 = null;
        mUISpriteStar3 = null;
        base.Destroy();
    }

}
