/// <summary>
/// Opens the enemy info window for one NPC. SetNpcData stores the id, then InitModel builds an
/// EnemyInfoData that loads and shows that NPC's model. DestroyUI disposes that model before the
/// base tears down the window. The id must be set before InitModel, since ShowEnemy reads it at
/// that moment.
/// </summary>
public class EnemyInfoController : IController
{
    private int npcid;

    public EnemyInfoController()
    {
    }

    private static EnemyInfoController _self = null;

    public static EnemyInfoController getInstance()
    {
        if (_self == null)
        {
            _self = new EnemyInfoController();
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

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/newenemyinfo/enemyinfo";
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    private EnemyInfoData enemyModel;

    public override void DestroyUI()
    {
        // Releases the model's load listener and spawned objects before the window goes away.
        enemyModel.OnDestroy();
        enemyModel = null;
        base.DestroyUI();
    }

  

    public void InitModel(UnityEngine.GameObject texture)
    {
        enemyModel = EnemyInfoData.CreatEnemyInfoModel();
        enemyModel.ShowEnemy(texture, npcid);
    }



    public void SetNpcData(int id)
    {
        npcid = id;
    }

    public int GetNpcData()
    {
        return npcid;
    }
    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UIEnemyInfo ui = new UIEnemyInfo();
        InitUI(ui);
    }
}
