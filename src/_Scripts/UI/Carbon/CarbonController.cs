/*
 * Singleton controller for the game level screen. InitUI creates the UICarbon view and registers a
 * CarBonMono. The mono's Update calls OnUpdate each frame, which forwards to the view only while
 * the UI is initialised. DestroyUI unregisters and destroys that mono before the base teardown.
 */
using UnityEngine;

public class CarbonController : IController
{
	public const string LevelLoadComplete = "LevelLoadComplete";
    public CarbonController()
    {
    }

    private static CarbonController _self = null;
    public static CarbonController getInstance()
    {
        if (_self == null)
        {
            _self = new CarbonController();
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
        return "force/ui/gamelevelui/gamelevelsui";
    }

    /// <summary>
    /// Expects InitUI to have created mCarBonMono. Unregistering it first stops further per-frame
    /// OnUpdate calls into a view that is being torn down.
    /// </summary>
    public override void DestroyUI()
    {
        uicarbon = null;
        SceneScriptManager.UnReg(mCarBonMono);
        mCarBonMono.OnDestroy();
        mCarBonMono = null;
		
        base.DestroyUI();
		
    }
	
	UICarbon uicarbon;
	
	CarBonMono mCarBonMono;
    public void InitUI()
    {
        if (GetUIInited)
            return;
		
        uicarbon = new UICarbon();
        InitUI(uicarbon);
		
		mCarBonMono = new CarBonMono();
		
		mCarBonMono.ClassName = "CarBonMono";
		
		SceneScriptManager.Reg(mCarBonMono);
		
    }

    /// <summary>
    /// The GetUIInited check keeps the per-frame call from reaching uicarbon when the view does not
    /// exist.
    /// </summary>
    public void OnUpdate()
    {
        if (!GetUIInited)
            return;
        uicarbon.OnUpdate();
    }
}


public class CarBonMono : IMonoBase
{	
	public CarBonMono() {}
	
	
	public override void Update()
	{
		base.Update ();
		
		CarbonController.getInstance().OnUpdate();
	}
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		
	}
}
