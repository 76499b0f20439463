/// <summary>
/// Keeps one lazily created compose-screen controller, its layout values and its resource path for
/// the IController base, along with a selected hero index. InitUI builds a UICompose view only
/// while GetUIInited is false, so repeat calls do nothing.
/// </summary>
public class ComposeController : IController
{
    public const string ShowUnGetCard = "ShowUnGetCard";

    public const string ChangeHeroData = "ChangeHeroData";

    /// <summary>
    /// Starts at 1 and keeps whatever SetHeroIndex stores, with no range check. Because the
    /// constructor is public, a second instance would get its own copy.
    /// </summary>
    private int mHeroIndex = 1;

    public ComposeController()
    {
    }

    private static ComposeController _self = null;

    public static ComposeController getInstance()
    {
        if (_self == null)
        {
            _self = new ComposeController();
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

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/composeui/composeui";
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetHeroIndex(int index)
    {
        mHeroIndex = index;
    }

    public int GetHeroIndex()
    {
        return mHeroIndex;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UICompose ui = new UICompose();
        InitUI(ui);
    }




}
