/*
 * Singleton controller for the label-level popup, with its prefab path, anchor 9 and event names.
 * GetFightStart starts a fight: it sets the fight information to label 1, reads that label's
 * mission config, and loads its map. It spends one label count only when no user guide is active.
 */
using UnityEngine;

public class CarbonLabelController : IController
{
    public const string Event_GetLabPoint = "Event_GetLabPoint";
    public const string Event_GetLabCount = "Event_GetLabCount";

    public CarbonLabelController() { }

    private static CarbonLabelController _self = null;
    public static CarbonLabelController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonLabelController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 9;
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
        return "force/ui/gamelevelui/gamelabelui";
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
    public void InitUI()
    {
        if (GetUIInited)
            return;

        UICarbonLabel ui = new UICarbonLabel();

        InitUI(ui);
    }

    public void GetFightStart()
    {
        FightManager.GetInstance().SetLabelFightInfotmation(1);

        LabelMissionData data = ConfigManager.Instance.MissionLabelConfigClass.GetData(1);
        SwitchLevel.LoadLevel(data.map);
        // During the user guide the fight is started without using up a label count.
        if (!UserGuideController.getInstance().IsGuide())
            ServiceManager.ServiceScene.GetMainRole().UseLabCount();
    }
}
