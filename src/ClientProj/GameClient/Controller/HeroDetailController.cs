/*
 * Opens the hero detail popup and holds the kind of hero it shows; SetType sets it before InitUi,
 * and GetType reads it back.
 */
using UnityEngine;

 //1,我的将领 2,关卡将领,3有辨识度的將領
public class HeroDetailController : IController
{
    /// <summary>
    /// Kept across openings, because DestroyUI does not reset it; it is 0 until SetType runs.
    /// </summary>
    private int type;
	HeroDetailController() : base() { }

    static HeroDetailController _self = null;
    public static HeroDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new HeroDetailController();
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
        return "force/ui/detailui/herodetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }

        UIHeroDetail ui = new UIHeroDetail();
        base.InitUI(ui);
        
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetType(int _type)
    {
        type = _type;
    }

    /// <summary>
    /// Code that holds this class's type gets this int instead of the System.Type from
    /// object.GetType.
    /// </summary>
    public int GetType()
    {
        return type;
    }
}
