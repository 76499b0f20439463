/*
 * Runs every callback registered through SetDelegate on each Update, before the base Update, until
 * the callback is removed with DelDelegate.
 */
using UnityEngine;

public class UserGuideEquipMono : IMonoBase
{
    public VoidDelegate mUpdateDelegate;

    public void SetDelegate(VoidDelegate callback)
    {
        mUpdateDelegate += callback; // 添加function
    }

    public void DelDelegate(VoidDelegate callback)
    {
        mUpdateDelegate -= callback; // 移除function
    }

    public override void Update()
    {
        // The delegate is null while no callbacks are registered.
        if (mUpdateDelegate != null)
        {
            mUpdateDelegate();
        }
        base.Update();
    }
}
