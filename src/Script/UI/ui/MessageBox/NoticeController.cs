/*
 * Singleton controller for the notice popup. It returns fixed anchor, pop, effect and offset
 * values and the notice prefab path. InitUI creates the view once and keeps it in mUINotice, while
 * DestroyUI only defers to the base.
 */
using UnityEngine;

public class NoticeController : IController
{
    private UINotice mUINotice;

    private NoticeController() { }
    private static NoticeController _self = null;
    public static NoticeController getInstance()
    {
        if (_self == null)
        {
            _self = new NoticeController();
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

        return "force/ui/noticeui/noticeui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        // mUINotice is not cleared by DestroyUI and keeps the last view created.
        mUINotice = new UINotice();
        base.InitUI(mUINotice);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        
    }
}
