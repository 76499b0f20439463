/*
 * Singleton controller for the mission details popup. It records which chapter, section, type and
 * star count the user clicked, and opens the matching mission by loading its map. Callers must
 * call SetClickCarbonInfo before GetInCarbon, because entry reads only that stored state. Type 0
 * reads MissionConfigClass and type 1 reads SMissionConfigClass.
 */
using UnityEngine;

public class CarbonMissionController : IController
{
    public const string MissionSetEvent = "MissionSetEvent";
    private int mClickedChapterId;
    private int mClickedSectionId;
    private int mClickedSectionType;
    private int mStarsNum;
    public CarbonMissionController()
    {
    }

    private static CarbonMissionController _self = null;
    public static CarbonMissionController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonMissionController();
        }
        return _self;
    }
    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }
    /// <summary>
    /// Uses pop effect 0 while the user guide is not over, and 1 afterward.
    /// </summary>
    public override int GetPopEffect()
    {
        if (!UserGuideController.getInstance().CheckOver())
        {
            return 0;
        }
        return 1;
    }
    public override string GetUIPath()
    {
        return "force/ui/gamelevelui/missiondetailsui";
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
            return;
        UICarbonMission ui = new UICarbonMission();
        InitUI(ui);
    }
    /// <summary>
    /// The values stay stored in the singleton until the next click overwrites them. starnum
    /// defaults to 0.
    /// </summary>
    public void SetClickCarbonInfo(int chapterId, int sectionId, int typeId, int starnum = 0)
    {
        mClickedChapterId = chapterId;
        mClickedSectionId = sectionId;
        mClickedSectionType = typeId;
        mStarsNum = starnum;
    }

    public int GetClickedChapter()
    {
        return mClickedChapterId;
    }

    public int GetClickedSection()
    {
        return mClickedSectionId;
    }

    public int GetChpaterType()
    {
        return mClickedSectionType;
    }

    public int GetStarNumsSection()
    {
        return mStarsNum;
    }

    /// <summary>
    /// FightManager receives the stored click first, then the map is read from the config for type
    /// 0 or type 1.
    /// </summary>
    public void GetInCarbon(string isProbation = "No")
    {
        FightManager.GetInstance().SetCarbon(mClickedSectionType, mClickedChapterId, mClickedSectionId, isProbation);
        SubMissionData data = null;
        if (mClickedSectionType == 0)
        {
            data = ConfigManager.Instance.MissionConfigClass.GetSubMissionData(mClickedChapterId, mClickedSectionId);
        }
        else if (mClickedSectionType == 1)
        {
            data = ConfigManager.Instance.SMissionConfigClass.GetSubMissionData(mClickedChapterId, mClickedSectionId);
        }
        SwitchLevel.LoadLevel(data.map);
    }

    /// <summary>
    /// Re-enters the last clicked section with the default "No" argument.
    /// </summary>
    public void ReStartCarbon()
    {
        GetInCarbon();
    }
}

/// <summary>
/// Integer states, from 1 to 3, used for rewards.
/// </summary>
public class RewardState
{
    public const int NoCanGetState = 1;
    public const int CanGetState = 2;
    public const int IsGetState = 3;
}
