/*
 * Singleton controller for the tasks popup. It returns fixed layout values and the tasksui prefab
 * path. It builds a UITasks view once through InitUi, spelled with a lowercase i, and defers
 * teardown to the base.
 */
using UnityEngine;

public class TasksController : IController 
{


    private TasksController() { }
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
        return 4;
    }


    public override bool GetPop()
    {
	
        return true;
    }
    public override int GetPopEffect()
    {
        return 1;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
	
        return "force/ui/tasksui/tasksui";
    }

    public  void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        // The view is held only locally; the controller keeps no reference to it.
        UITasks ui = new UITasks();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
