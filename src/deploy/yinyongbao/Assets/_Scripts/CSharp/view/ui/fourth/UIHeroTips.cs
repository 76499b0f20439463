/*
 * Hero tips popup that adds nothing to UIBaseTips, so it closes through the inherited mask click.
 */
using UnityEngine;

public class UIHeroTips : UIBaseTips
{
    public UIHeroTips() 
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {

    }


    public override void Destroy()
    {
        base.Destroy();
    }
}
