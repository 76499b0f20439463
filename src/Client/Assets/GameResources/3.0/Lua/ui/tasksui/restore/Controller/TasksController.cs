/*
 * Singleton controller for the tasks popup, anchored top-right with the normal pop effect, with
 * its path taken from UIInfo.TasksUI.
 */
using UnityEngine;

public class TasksController : IController
{
    public TasksController() : base()
    {
    }

    private static TasksController _self = null;

    public static TasksController getInstance()
    {
        if (_self == null)
        {
            _self = new TasksController();
        }

        return _self;
    }

    public override int GetAnchor()
    {
        return (int)UIWidget.Pivot.TopRight;
    }

    public override bool GetPop()
    {
        return true;
    }

    public override int GetPopEffect()
    {
        return UIInfo.POP_NORMAL;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return UIInfo.TasksUI;
    }

    public void InitUI()
    {
        // Returns while the UI is already initialised, so repeated calls build only one UITasks.
        if (GetUIInited)
        {
            return;
        }
        UITasks ui = new UITasks();
        base.InitUI(ui);
    }


    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
