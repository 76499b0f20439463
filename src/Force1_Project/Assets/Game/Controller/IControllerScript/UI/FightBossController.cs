/// <summary>
/// Shows the boss fight view through one shared controller and forwards per-frame updates to it.
/// FightHeroController.OnUpdate calls OnUpdate here after its own fight-over and pause checks.
/// </summary>
public class FightBossController : IController
{

    private FightBossController() { }

    private static FightBossController _self = null;

    public static FightBossController getInstance()
    {
        if (_self == null)
        {
            _self = new FightBossController();
        }
        return _self;
    }

    private UIFightBoss mUIFightBoss;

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
        return "force/ui/fightherosui/bossui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIFightBoss = new UIFightBoss();
        InitUI(mUIFightBoss);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void OnUpdate()
    {
        // Skips the view update while paused or after the fight ends. Before InitUI builds the
        // view, there is nothing to forward to.
        if (IHelp.GetGamePause() || IHelp.GetFightOver())
        {
            return;
        }

        if (mUIFightBoss != null)
        {
            mUIFightBoss.OnUpdate();
        }
    }
}
