/*
 * Singleton controller for the team formation screen. It returns fixed layout values and a
 * teamfrmation prefab path, and builds a UITeamFormation view once. It also stores an entry type
 * and the previously selected FormationItem for the view to read. DestroyUI clears the item but
 * not the type.
 */
using UnityEngine;
/// <summary>
/// 英雄阵型控制器
/// </summary>
public class TeamFormationController : IController {


    /// <summary>
    /// String constants equal to their own names; this class does not read them.
    /// </summary>
    public const string SetHeroPosition = "SetHeroPosition";
    public const string ChangeHeroData = "ChangeHeroData";
    public const string ShowCard = "ShowCard";
    public const string ShowBabyCard = "ShowBabyCard";
    public const string ShowParnterCard = "ShowParnterCard";
    public const string ShowWeaponCard = "ShowWeaponCard";
    public const string ShowEquipCard = "ShowEquipCard";
    public const string SetHeroEquitment = "SetHeroEquitment";
    public const string SetHeroWeapon = "SetHeroWeapon";

    /// <summary>
    /// Integer codes for the entry type. SetType accepts any int and does not check them.
    /// </summary>
    public const int MainCityIn = 1;
    public const int FightIn = 2;

    /// <summary>
    /// The constructor is public, so instances other than the getInstance one can be created.
    /// </summary>
    public TeamFormationController() { }
    private static TeamFormationController _self = null;
    public static TeamFormationController getInstance()
    {
        if (_self == null)
        {
            _self = new TeamFormationController();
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

    public override Vector3 GetOffset()
    {
        
        return Vector3.zero;
    }

    public override string GetUIPath()
    {

        

        return "force/ui/teamfrmation/teamfomationui";
    }
    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Clearing the previous item means each opening starts without a selection. mType is left
        // as it was.
        mPreItem = null;
    }

    private FormationItem mPreItem;

    /// <summary>
    /// Defaults to 0, which matches neither MainCityIn nor FightIn until SetType is called.
    /// </summary>
    private int mType = 0;
    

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

    public void SetPreItem(FormationItem item)
    {
        mPreItem = item;
    }

    public FormationItem GetPreItem()
    {
        return mPreItem;
    }
}
