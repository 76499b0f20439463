/*
 * Singleton UI controller for the VIP panel. It supplies the layout settings and resource path
 * that the IController base uses to build UIVip. It also keeps a small first-in, first-out queue
 * of ids, plus flags that other code sets and reads.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class VipController : IController
{
    private VipController()
    {
	    mListId = new List<int>();
	}
	private static VipController _self = null;
	public static VipController getInstance()
	{
	    if (_self == null)
	    {
	        _self = new VipController();
	    }
		return _self;
	}

	public List<int> mListId ;
	bool isSigninTo = false ;
	private int mid ;
    public int VipPos = 0;
    public int sortOeder=0;
    public bool isOpenSign
    {
        get
        {
            return isSigninTo;
        }
        set
        {
            isSigninTo = value ;
        }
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
		return "force/ui/vipui/vipui";
	}

    private bool mTryBaby = false;

    private UIVip mUI;
	public void InitUI()
	{
		// Does nothing once the UI has been built, so repeated calls don't create a second UIVip.
		if (GetUIInited)
		{
			return;
		}
        
		mUI = new UIVip();
		InitUI(mUI);
	}
	public void Setliatid( int id ) 
	{
		mListId.Add (id);
	}
	/// <summary>
	/// Pops the oldest queued id. When the queue is empty it returns the last id popped, or 0 if
	/// none has been popped. For example, after Setliatid(7) and Setliatid(9), calls return 7, 9,
	/// 9.
	/// </summary>
	public int Getid()
	{
		if( mListId.Count > 0 )
		{
			mid = mListId[0];
			mListId.RemoveAt(0);
			return mid ;
		}
		return mid ;
	}
	public List<int> GetListid()
	{
		return mListId;
	}

    /// <summary>
    /// Ignored while the panel's UI object hasn't been created.
    /// </summary>
    public void ShowVipEffect(AsynTexture texture, string name)
    {
        if (mUI != null)
            mUI.ShowEffect(texture,name);
    }

    public void SetTryBaby(bool b)
    {
        mTryBaby = b;
    }

    public bool GetTryBaby()
    {
        return mTryBaby;
    }
    public void SetSortOeder(int _num)
    {
        sortOeder = _num;
    }

    public int GetSortOeder()
    {
        return sortOeder;
    }

    public void SetVipPos(int _pos)
    {
        VipPos = _pos;
    }

    public int GetVipPos()
    {
        return VipPos;
    }
    /// <summary>
    /// Clears the try-baby flag when the panel closes; the id queue, position and sort order keep
    /// their values.
    /// </summary>
    public override void DestroyUI()
    {
        base.DestroyUI();

        mTryBaby = false;
        Debug.LogError("destroyui");
    }
}
