/*
 * Singleton controller for tips popups. InitUI stores the value through SetData and the type in
 * mType, then builds a UIHeroTips view once. GetUIPath picks the prefab from mType: all five
 * TipsType values map to the same herotips path, and any other value gives null.
 */
using UnityEngine;

public class TipsController : IController
{
    /// <summary>
    /// Public and never reset on close, so GetUIPath reflects the type from the last InitUI.
    /// </summary>
    public int mType;

    private TipsController() { }
    private static TipsController _self = null;
    public static TipsController getInstance()
    {
        if (_self == null)
        {
            _self = new TipsController();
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
        // Example: mType 3, which is Type_Prop, returns the herotips path, while 0 or 6 reaches
        // the else branch and returns null.
        if (mType == TipsType.Type_Hero)
        {
            return "force/ui/tipsui/herotipsui";
        }
        else if (mType == TipsType.Type_Equip)
        {
            return "force/ui/tipsui/herotipsui";
        }
        else if (mType == TipsType.Type_Gem)
        {
            return "force/ui/tipsui/herotipsui";
        }
        else if(mType == TipsType.Type_Prop)
        {
            return "force/ui/tipsui/herotipsui";
        }
        else if(mType == TipsType.Type_Piece)
        {
            return "force/ui/tipsui/herotipsui";
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// 初始化Ui界面
    /// </summary>
    /// <param name="value"> 内容 </param>
    public void InitUI(int type, object value)
    {
        // When the UI is already built, neither the value nor the type is updated by this call.
        if (GetUIInited)
        {
            return;
        }
        SetData(value);
        // mType is assigned before base.InitUI, so any GetUIPath call made from there sees the new
        // type.
        mType = type;
        UIHeroTips ui = new UIHeroTips();
        base.InitUI(ui);
    } 
    
    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    /// <summary>
    /// 提示 
    /// </summary>
    public void ShowTips(int type, object value)
    {

    }
}
