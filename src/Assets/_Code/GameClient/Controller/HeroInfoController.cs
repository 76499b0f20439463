/*
 * Opens the hero growth popup and holds the hero it shows. The caller sets the hero with
 * SetHerodata and the entry kind with SetGetInType, and the window reads them back through
 * getHerodata and GetInType. The data outlives the window, because DestroyUI only drops the UI
 * object.
 */
using UnityEngine;


public class HeroInfoController : IController
{
    private HerobackData mHerodata;
    private UIHeroinfo mUI;
    //InType 12345 6庄园7抽到9关卡将领10八仙单将11工具
    private int inType;
    HeroInfoController()
        : base()
    {
        // Starts as an empty record, so getHerodata returns no null before SetHerodata runs.
        mHerodata = new HerobackData();
    }

    static HeroInfoController _self = null;
    public static HeroInfoController getInstance()
    {
        if (_self == null)
        {
            _self = new HeroInfoController();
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
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/growupui/herogrowupui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        mUI = new UIHeroinfo();
        base.InitUI(mUI);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        this.mUI = null;
    }

    public void SetHerodata(int id, int npcid, int tab)
    {
        // Each call builds a new record instead of editing the old one, so a reference handed out
        // earlier keeps its old values.
        HerobackData data = new HerobackData();
        // npcdata is what the main role returns for npcid at this moment; it is not refreshed
        // later.
        NpcObject npcadata = ServiceManager.ServiceScene.GetMainRole().GetNpc(npcid);
        data.id = id;
        data.npcid = npcid;
        data.tab = tab;
        data.npcdata = npcadata;

        mHerodata = data;
    }

    public void PlayBuySuccessedSound()
    {
        if (mUI != null)
        {
            mUI.PlayBuySuccessedSound();
        }
    }

    public HerobackData getHerodata()
    {
        return mHerodata;
    }

    public void SetGetInType(int type)
    {
        inType = type;
    }

    public int GetInType()
    {
        return inType;
    }
}

public class HerobackData
{
    public int id;
    public int npcid;
    public int tab;
    public NpcObject npcdata;
}
