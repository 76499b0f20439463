/*
 * Singleton controller for the star reward popup. It returns fixed layout values and a gamelevelui
 * prefab path. Its pop effect depends on the guide state from UserGuideController, and InitUI
 * builds a UIRewardBox view once.
 */
using UnityEngine;

public class RewardBoxController : IController 
{
    /// <summary>
    /// String constants equal to their own names; this class does not read them.
    /// </summary>
    public const string RewardBoxOpen = "RewardBoxOpen";
    public const string RewardBoxClose = "RewardBoxClose";


    public RewardBoxController() { }
    private static RewardBoxController _self = null;
    public static RewardBoxController getInstance()
    {
        if (_self == null)
        {
            _self = new RewardBoxController();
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

    public override string GetUIPath()
    {
	
        return "force/ui/gamelevelui/starrewardui";
    }


    public override int GetPopEffect()
    {
        // Returns 0 while UserGuideController's CheckOver() is false and 1 once it is true. The
        // check runs again on every call.
        if (UserGuideController.getInstance().CheckOver() == false)
        { return 0; }
        return 1;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void InitUI() {

        if (GetUIInited)
        {
            return;
        }
        UIRewardBox ui = new UIRewardBox();
        base.InitUI(ui);
    }
}
