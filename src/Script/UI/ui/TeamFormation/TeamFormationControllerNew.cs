/*
 * Singleton controller for a second team formation screen, loaded from a different prefab path in
 * the same teamfrmation folder. It stores the entry type and the current hero NpcObject for the
 * view. It builds a UITeamFormation view once, and DestroyUI clears the hero but keeps the type.
 */
using UnityEngine;

/// <summary>
/// 武将阵型控制器New
/// </summary>
public class TeamFormationControllerNew : IController
{
    /// <summary>
    /// 当前界面进入类怀：主城、副本
    /// </summary>
    int mType;

    /// <summary>
    /// 当前武将
    /// </summary>
    NpcObject mCurrentHero;


    public TeamFormationControllerNew() { }
    //controller的单例模式
    private static TeamFormationControllerNew _instance = null;
    /// <summary>
    /// Unlike the other controllers, the accessor is named GetInstance with a capital G.
    /// </summary>
    public static TeamFormationControllerNew GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TeamFormationControllerNew();
        }
        return _instance;
    }



    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {

        return true;
    }

    public override Vector3 GetOffset()
    {

        return Vector3.zero;
    }

    public override string GetUIPath()
    {



        // This path differs from TeamFormationController's prefab path, although both controllers
        // create the same UITeamFormation view class.
        return "force/ui/teamfrmation/uiteamfomation";
    }
    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();

        // The hero is cleared on close, so SetCurrentHero must run again before the next opening.
        mCurrentHero = null;
    }

   
    public void SetType(int type)
    {
        mType = type;
    }

    public int GetType()
    {
        return mType;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UITeamFormation ui = new UITeamFormation();
        base.InitUI(ui);
    }

    
    public void SetCurrentHero(NpcObject no)
    {
        mCurrentHero = no;
    }

    public NpcObject GetCurrentHero()
    {
        return mCurrentHero;
    }
}
