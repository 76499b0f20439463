/// <summary>
/// Opens the end-of-novice package window through one shared controller, building a
/// UIEndNovicePackage once and passing a purchase sound on to it.
/// </summary>
public class EndNovicePackageController : IController
{
    /// <summary>
    /// Assigned in InitUI and kept through DestroyUI, which only calls the base.
    /// </summary>
    private UIEndNovicePackage mUi;

    private EndNovicePackageController()
    {
    }

    private static EndNovicePackageController _self = null;

    public static EndNovicePackageController getInstance()
    {
        if (_self == null)
        {
            _self = new EndNovicePackageController();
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

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/chargeui/endnovicepackage";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUi = new UIEndNovicePackage();
        InitUI(mUi);
    }

    public void PlayBuySuccessedSound()
    {
        // Does nothing until InitUI has created the view.
        if (mUi != null)
        {
            mUi.PlayBuySuccessedSound();
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }


}
