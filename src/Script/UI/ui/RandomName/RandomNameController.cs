/*
 * Singleton controller for the random-name popup. It returns fixed anchor, pop, effect and offset
 * values and the randomnameui prefab path. InitUI creates a UIRandomName view only while
 * GetUIInited is false, and DestroyUI defers to the base. No state is kept on the controller.
 */
using UnityEngine;

public class RandomNameController : IController 
{

    private RandomNameController() { }
    private static RandomNameController _self = null;
    public static RandomNameController getInstance()
    {
        if (_self == null)
        {
            _self = new RandomNameController();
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
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
	
        return "force/ui/randomnameui/randomnameui";
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        // The view is held only in this local variable, not stored on the controller.
        UIRandomName ui = new UIRandomName();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
