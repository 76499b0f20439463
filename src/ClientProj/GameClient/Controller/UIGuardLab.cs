using UnityEngine;

/// <summary>
/// 护符界面（UIDefine.UI_guardlab）：只有关闭按钮，护符没有配置数据
/// </summary>
public class UIGuardLab : UIBase
{
    private GameObject mCloseBtn;

    public UIGuardLab()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mCloseBtn = transform.FindChild("content/CC/content/btn/closebtn").gameObject;
        RisEventListener();
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = CloseBtn;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
    }

    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/guardlabui/guardlabui");
    }

    public override void Destroy()
    {
        RemoveListener();
        mCloseBtn = null;
        base.Destroy();
    }
}
