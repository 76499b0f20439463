/*
 * Singleton controller for a detail popup. It sets the popup's layout values (anchor 4, shown as a
 * popup with pop effect 0, no offset) and leaves the prefab path to the base class. It also stores
 * an integer id through SetId that other code can read back with GetId.
 */
using UnityEngine;

public class BackdetailinfouiController : IController
{
    int id;
    private BackdetailinfouiController() { }

    private static BackdetailinfouiController _selg = null;
    public static BackdetailinfouiController getInstance()
    {
        if (_selg == null)
        {
            _selg = new BackdetailinfouiController();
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

    /// <summary>
    /// The stored id lives in the singleton, so it persists until the next SetId call.
    /// </summary>
    public void SetId(int _id)
    {
        id = _id;
    }
    public int GetId()
    {
        return id;
    }
}
