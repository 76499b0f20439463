/*
 * Runs every callback added with SetDelegate once per Update, before the base Update; DelDelegate
 * removes one, and nothing runs when none is registered.
 */
using UnityEngine;

public class UserGuideMono : IMonoBase
{
    public VoidDelegate mUpdateDelegate;

    public void SetDelegate(VoidDelegate callback)
    {
        mUpdateDelegate += callback;
    }

    public void DelDelegate(VoidDelegate callback)
    {
        mUpdateDelegate -= callback;
    }
	
	// Update is called once per frame
	public override void Update () 
    {
        if (mUpdateDelegate != null)
        {
            mUpdateDelegate();
        }
        base.Update();
	}
}
