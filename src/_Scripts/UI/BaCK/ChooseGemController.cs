/*
 * Singleton controller for the gem selection popup, which uses the backpack UI's choosegemui
 * prefab. It sets the popup's layout values (anchor 4, shown as a popup with pop effect 0, no
 * offset).
 */
using UnityEngine;

public class ChooseGemController : IController
{
    private ChooseGemController()
    {
    }

    private static ChooseGemController _self = null;
    public static ChooseGemController getInstance()
    {
        if (_self == null)
        {
            _self = new ChooseGemController();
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
        return "force/ui/backpackui/choosegemui";
    }

    /// <summary>
    /// Creates a UIChoosegem view only when no UI is initialised, so repeated calls keep the
    /// existing view.
    /// </summary>
    public void Init()
    {
        if (GetUIInited)
            return;
       UIChoosegem ui = new UIChoosegem();
        InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
