/*
 * Singleton controller for a backpack icon popup. It sets the popup's layout values (anchor 4,
 * shown as a popup with pop effect 0, no offset) and leaves the prefab path to the base class.
 */
using UnityEngine;
public class BackpackIconController : IController
{
    private BackpackIconController()
    {

    }

    private static BackpackIconController _selg = null;
    public static BackpackIconController getInstance()
    {
        if (_selg == null)
        {
            _selg = new BackpackIconController();
        }
        return _selg;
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
        return base.GetUIPath();
    }
    public void InitUi()
    {
        if (GetUIInited)
            return;
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
