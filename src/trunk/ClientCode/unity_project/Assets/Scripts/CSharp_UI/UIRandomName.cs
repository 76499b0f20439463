/*
 * A name-entry panel whose label starts with the inputname placeholder text. The random button
 * fills the label with a name from RandomNameManager, and the confirm button accepts the label's
 * text as the main role's name. Confirm acts only when the label holds something other than an
 * empty string or the placeholder. It then sets the name, dispatches Event_ChangeName, closes the
 * panel, and reports role creation through DXIGame and event_005.
 */
using UnityEngine;

public class UIRandomName : UIBase
{
    private UILabel mLabel;
    private GameObject mRandomNameBtn;
    private GameObject mConfirmBtn;

    public UIRandomName()
    {
    }

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mLabel = transform.FindChild("content/CC/content/Name").GetComponent<UILabel>();
        mRandomNameBtn = transform.FindChild("content/CC/content/randombtn/bg").gameObject;
        mConfirmBtn = transform.FindChild("content/CC/content/btn").gameObject;

        mLabel.text = TextItemManager.getInstance().GetText("inputname");

        RisEventListener();
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mRandomNameBtn).onClick = new UIEventListener.VoidDelegate(RandomOnClick);
        UIEventListener.Get(mConfirmBtn).onClick = new UIEventListener.VoidDelegate(ConfirmOnClick);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mRandomNameBtn).onClick = null;
        UIEventListener.Get(mConfirmBtn).onClick = null;
    }

    private void RandomOnClick(GameObject go)
    {
        // Each click replaces the label with whatever name the manager returns.
        mLabel.text = RandomNameManager.getInstance().GetName();

    }

    private void ConfirmOnClick(GameObject go)
    {
        // For example, right after init the label equals the placeholder, so confirm does nothing
        // until the random button has put a name in.
        if (mLabel.text != string.Empty && mLabel.text != TextItemManager.getInstance().GetText("inputname"))
        {
            // The name is set before Event_ChangeName is dispatched, so anything handling that
            // event sees the new name on the main role.
            ServiceManager.ServiceScene.GetMainRole().SetName(mLabel.text);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_ChangeName", null);
			// CloseOnClick ignores its argument, so null is passed.
			CloseOnClick(null);
            DXIGame.SendRoleData("CreateRole");
            CSharpRoot.Instance.SendEvent("event_005");
        }
    }

    private void CloseOnClick(GameObject go)
    {
        UIManager.CloseUI("force/ui/randomnameui/randomnameui");
    }

    public override void Destroy()
    {
        base.Destroy();
        // Both buttons' handlers are cleared before the references are dropped.
        RemoveListener();

        mLabel = null;
        mConfirmBtn = null;
        mRandomNameBtn = null;
    }
}
